/*
 * Draws a color swatch button with a frame image behind the normal CButton image. It then overlays
 * a selection marker when IsSelected is set and a lock icon when IsLocked is set. The base button
 * gets the same image for all three of its states, so these flags supply the only visual change.
 */
using UnityEngine;
using AdvGame.View.Components;
using AdvGame.FScene.Graphics;


namespace AdvGame.View.Forms.Acfun
{
    public class CAcfuncColorButton : CButton
    {
        /// <summary>
        /// 存在的图片资源
        /// </summary>
        private FImage m_imgSelect;
        private FImage m_imgLock;
        private FImage m_imgBackground;
        public bool IsSelected { get; set; }
        public bool IsLocked { get; set; }
        public CAcfuncColorButton(FrmBase parent, FImage normal, FImage imgSelect, FImage imgLock, FImage imgBackground)
            :base(parent, normal, normal, normal, 0)
        {
            m_imgSelect = imgSelect;
            m_imgLock = imgLock;
            m_imgBackground = imgBackground;
        }
        protected override void OnDraw(FGraphics g)
        {
            float absX = (Parent.X + X);
            float absY = (Parent.Y + Y);
            // The frame starts 10 units up and left of the button, so it surrounds the swatch.
            g.Draw(m_imgBackground, absX - 10, absY - 10);
            base.OnDraw(g);
            if (this.IsSelected)
                g.Draw(m_imgSelect, absX - 5, absY - 5);
            if (IsLocked)
                g.Draw(m_imgLock, absX + 8, absY + 10);
        }
    }
}
