/*
 * Draws its text at the block's position plus the pen offset with the current color and scale. It
 * also reports the measured size that RichTextBlock uses to advance the pen and wrap lines.
 */
using AdvGame.FScene.Graphics;
using UnityEngine;

namespace AdvGame.RichText
{
    public class RichTextElementString : RichTextElement
    {
        public string Content
        {
            get;
            set;
        }

        public RichTextElementString(RichTextBlock block)
            : base(block)
        {

        }

        public override UnityEngine.Vector2 GetSize(RichtTextElementGraphicsOpations opations)
        {
            return AdvGame.FScene.Graphics.FGraphics.MeasureString(Content, opations.DrawScale);
        }

        public override void Enter(RichtTextElementGraphicsOpations opations)
        {
            // Always drawn at layer depth 110, whatever the block's depth.
            opations.Graphics.Text(Content,
                Block.X + opations.DrawOffsetX,
                Block.Y + opations.DrawOffsetY,
                color: opations.DrawColor,
                origin: UnityEngine.Vector2.zero,
                rotation: 0,
                scale: opations.DrawScale,
                layerDepth: 110);
        }
    }
}
