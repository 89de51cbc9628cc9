/*
 * Zoom button that draws a second image after its main one, centred at a fixed offset from the
 * button position and scaled by the same CurrentScale, so both zoom together.
 */
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using AdvGame.View.Forms;
using UnityEngine;

namespace AdvGame.View.Components
{
    /// <summary>
    /// 带第二张叠加图片的缩放按钮
    /// </summary>
    public class CButtonZoomTwoImage : CButtonZoom
    {
        FImage m_otherImage;
        Vector2 m_origin;

        int m_offsetX;
        int m_offsetY;

        public CButtonZoomTwoImage(FrmBase parent, FImage normal,FImage otherImage,int offsetX, int offsetY, FImage disenable = null, int layerDepth = 0)
            : base(parent, normal, disenable, layerDepth)
        {
            m_otherImage = otherImage;
            m_origin = new Vector2(m_otherImage.Width / 2, m_otherImage.Height / 2);

            m_offsetX = offsetX;
            m_offsetY = offsetY;
        }
        
        protected override void OnDraw(FGraphics g)
        {
            base.OnDraw(g);

            // The offsets add to the parent plus button position; the extra plus before m_offsetY
            // is a unary plus and changes nothing.
            g.Draw(this.m_otherImage, Parent.X + X + m_offsetX, Parent.Y + Y + +m_offsetY, Color.white,
                origin: m_origin, scale: Vector2.one * CurrentScale, layerDepth: LayerDepth);
           
        }
    }
}
