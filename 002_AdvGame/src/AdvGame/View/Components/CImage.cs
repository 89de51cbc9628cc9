/*
 * Draws one FImage at the parent's position plus its own, applying Rotation, Scale and LayerDepth.
 * Setting Image sizes the component to the image, or to zero for null.
 */
using AdvGame.FScene.Graphics;
using UnityEngine;

namespace AdvGame.View.Components
{
    public class CImage : ComponentBase
    {
        private FImage image;

        public CImage(FrmBase parent) : base(parent)
        {
        }

        public FImage Image
        {
            get
            {
                return this.image;
            }
            set
            {
                this.image = value;
                if (value != null)
                {
                    this.Width = image.Width;
                    this.Height = image.Height;
                    return;
                }

                this.Width = 0;
                this.Height = 0;
            }
        }

        public int LayerDepth
        {
            get;
            set;
        }

        public UnityEngine.Color? BGColor
        {
            get;
            set;
        }

        protected override void OnDraw(FGraphics g)
        {
            float x = base.Parent.X + base.X;
            float y = base.Parent.Y + base.Y;
            if (image != null)
            {
                // The background fill uses the image's unscaled width and height, so it does not
                // follow Scale or Rotation.
                if (BGColor != null)
                {
                    Primitives2D.FillRectangle(g, x, y, image.Width, image.Height, (UnityEngine.Color)BGColor);
                }

                g.Draw(image, x, y, null, null, Rotation, this.Scale, LayerDepth, null, null, true, true);
            }

            base.OnDraw(g);
        }

        public double Rotation
        {
            get;
            set;
        }
    }
}
