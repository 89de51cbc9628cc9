/*
 * Draws an image loaded from its uri attribute at the block's position plus the pen offset, scaled
 * and tinted by the shared options.
 */
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;

namespace AdvGame.RichText
{
    public class RichTextElementImage : RichTextElement
    {
        public FImage Image
        {
            get;
            private set;
        }

        public RichTextElementImage(RichTextBlock block)
            : base(block)
        {

        }

        public override UnityEngine.Vector2 GetSize(RichtTextElementGraphicsOpations opations)
        {
            if (Image == null)
            {
                return UnityEngine.Vector2.zero;
            }

            // A 32 by 16 image at scale 2 takes up 64 by 32.
            return new UnityEngine.Vector2(Image.Width * opations.DrawScale.x, Image.Height * opations.DrawScale.y);
        }

        public override void ProcessAttribute(string attributeName, string value)
        {
            // The name must be exactly "uri", unlike the case-insensitive matching of the color
            // and scale elements.
            if (attributeName == "uri")
            {
                Image = FContent.LoadImage(value);
            }
        }

        public override void Enter(RichtTextElementGraphicsOpations opations)
        {
            // With no image loaded, the element draws nothing and takes up no space.
            if (Image == null)
            {
                return;
            }

            opations.Graphics.Draw(Image,
                Block.X + opations.DrawOffsetX,
                Block.Y + opations.DrawOffsetY,
                color: opations.DrawColor,
                origin: UnityEngine.Vector2.zero,
                rotation: 0,
                scale: opations.DrawScale);
        }
    }
}
