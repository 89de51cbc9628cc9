/*
 * Draws a string centred on the component's absolute position, which is the parent position plus
 * its own. An optional background image is drawn first, at an offset from that point.
 */
using AdvGame.FScene.Graphics;
using AdvGame.View.Forms;
using UnityEngine;

namespace AdvGame.View.Components
{
	class CCenterTextArea : ComponentBase
    {
        string m_text = string.Empty;

        /// <summary>
        /// The layer depth, 110 by default, is passed only to the background draw; the text starts
        /// white at unit scale.
        /// </summary>
        public CCenterTextArea(FrmBase parent, int layerDepth = 110)
            : base(parent)
        {
            this.LayerDepth = layerDepth;
            FontColor = Color.white;
            FontScale = Vector2.one;
        }

        FImage background;
        int bgX, bgY;


        public string Text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public Color FontColor { get; set; }

        public int LayerDepth { set; get; }

        protected override void OnDraw(FGraphics g)
        {
            float x = Parent.X + X;
            float y = Parent.Y + Y;
            // No background is drawn until SetBackgound supplies one; bgX and bgY offset it from
            // the same point the text is centred on.
            if (background != null) { 
                g.Draw(background, x + bgX, y + bgY, LayerDepth);
            }
            g.CenterText(m_text, x, y,FontColor,scale:FontScale);
        }

        /// <summary>
        /// 设置字的背景图
        /// </summary>
        /// <param name="image"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void SetBackgound(FImage image,int x=0,int y=0)
        {
            background = image;
            bgX = x;
            bgY = y;
        }

        /// <summary>
        /// 字体大小
        /// </summary>
        public Vector2 FontScale
        {
            get;
            set;
        }

    }
}
