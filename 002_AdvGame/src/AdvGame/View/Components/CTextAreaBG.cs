/*
 * Draws an optional background image at an offset from the control's position, then draws the text
 * on top of it. With no image set, it draws like a plain text area.
 */
using AdvGame.FScene.Graphics;
using UnityEngine;

namespace AdvGame.View.Components
{
    internal class CTextAreaBG : CTextArea
    {
        private FImage background;
        
        private int bgX;
        
        private int bgY;

        public CTextAreaBG(FrmBase frm, int layerDepth = 110) : base(frm, layerDepth)
        {
        }

        public void SetBackgound(FImage image, int x = 0, int y = 0)
        {
            background = image;
            bgX = x;
            bgY = y;
        }
        
        protected override void OnDraw(FGraphics g)
        {
            if (background != null)
            {
                g.Draw(background, Parent.X + X + bgX, Parent.Y + Y + bgY);
            }
            
            base.OnDraw(g);
        }
    }
}
