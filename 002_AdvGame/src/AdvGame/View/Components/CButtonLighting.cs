/*
 * Draws a button that shows a separate glow image, centred on the button position, only while
 * pressed, and can spin that glow while pressed. The glow is drawn after the base button image by
 * default, or before it when isBackLighting is set, because OnDraw then calls the base drawing
 * last.
 */
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using UnityEngine;

namespace AdvGame.View.Components
{
    /// <summary>
    /// 可选是否旋转的按key
    /// </summary>
    public class CButtonLighting : CButton
    {
        public int Rotation { get; set; }
        int m_layerDepth;
        FImage imgLighting;
        Vector2 origin;
        bool isBackLighting = false;
        

        /// <summary>
        /// The normal image fills both base image slots, so the base shows the same picture pressed
        /// or not, and only the glow marks the press.
        /// </summary>
        public CButtonLighting(FrmBase parent, FImage normal, FImage light, FImage disenable = null,bool isBackLighting = false,int layerDepth=0)
            : base(parent, normal, normal, disenable, layerDepth)
        {
            m_layerDepth = layerDepth;
            imgLighting = light;
            this.isBackLighting=isBackLighting;
            origin = new Vector2(imgLighting.Width / 2, imgLighting.Height / 2);
        }

        /// <summary>
        /// 可设定触发旋转
        /// </summary>
        public bool EnableRotate { get; set; }

        protected override void OnUpdate(int milliseconds)
        {
            base.OnUpdate(milliseconds);
            if (m_isPressed&&EnableRotate)
            {
                // Rotation advances one step per update whatever the elapsed milliseconds, and
                // wraps from 359 back to 0.
                Rotation+=1;
                if (Rotation >= 360)
                {
                    Rotation = 0;
                }
            }
        }

        protected override void OnDraw(FGraphics g)
        {
            if (!isBackLighting)
            {
                base.OnDraw(g);
            }
            if (IsPressed)
            {
                g.Draw(
                    this.imgLighting,
                    Parent.X + X, Parent.Y + Y,
                    origin: origin,
                    rotation: Rotation
                    );
            }
            if (isBackLighting)
            {
                base.OnDraw(g);
            } 
        }
    }
}
