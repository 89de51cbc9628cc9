/*
 * Draws a fill image over a zoom button, showing only its bottom part. The visible height is
 * proportional to Value. The zoom button then draws on top.
 */
using AdvGame.FScene.Graphics;

namespace AdvGame.View.Components
{
    public class CButtomZoomProgMask : CButtonZoom
    {
        int m_layerDepth = 0;
        FImage m_imgValue;

        public float Value { get; set; }

        public CButtomZoomProgMask(FrmBase parent, FImage normal,  FImage imgValue, int layerDepth = 0) : base(parent, normal, null, layerDepth)
        {
            m_imgValue = imgValue;

            m_layerDepth = layerDepth;
        }

        protected override void OnDraw(FGraphics g)
        {
            int drawX = (int)(X + Parent.X);
            int drawY = (int)(Y + Parent.Y);
            // Value is a fraction of the image height and is not clamped. For a 100-pixel image,
            // Value 0.3 gives drawHeight 30 and the clip starts 70 pixels down, so only the bottom
            // 30 rows show.
            int drawHeight = (int)(this.Value * m_imgValue.Height);

            g.Clip(drawX, drawY + (m_imgValue.Height - drawHeight), m_imgValue.Width, drawHeight);
                g.Draw(m_imgValue, drawX, drawY, m_layerDepth);
            g.EndClip();
            base.OnDraw(g);
        }
    }
}
