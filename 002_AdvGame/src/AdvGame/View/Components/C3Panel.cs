/*
 * Draws panels that stretch vertically. C3Panel keeps its top and bottom images at their natural
 * size and scales a clipped band of the center image to fill the gap between them. Setting Height
 * recomputes that scale and clip, and OnDraw then uses them. C3Panel2 instead passes one image,
 * its start and end spans and a target height to the graphics' ScaleYDraw, and SetImage replaces
 * all of these together.
 */
using AdvGame.FScene.Graphics;
using UnityEngine;

namespace AdvGame.View.Components
{
    /// <summary>
    /// 用三张图组成的面板，在高度自适应
    /// </summary>
    public class C3Panel : ComponentBase
    {
        private float m_height;
        private FImage imgTop;

        public FImage Top {
            get { return imgTop; }
        }

        private FImage imgCenter;

        public FImage Center {
            get { return imgCenter; }
        }

        private FImage imgBottom;

        public FImage Bottom {
            get { return imgBottom; }
        }

        public float Height
        {
            get
            {
                return m_height;
            }
            set
            {
                // Every assignment, including the constructor's, recomputes the center stretch,
                // and no other path refreshes it.
                m_height = value;
                UpdateLayout();
            }
        }
        private Vector2 m_centerScale;
        private Rect m_centerClip;
        private float m_centerHeight;

        public C3Panel(FrmBase parent, FImage top, FImage center, FImage bottom)
            :base(parent)
        {
            imgTop = top;
            imgCenter = center;
            imgBottom = bottom;
            // Starts with an empty center gap, so the panel is exactly top plus bottom tall; the
            // images must be assigned first because the setter reads them.
            Height = imgTop.Height + imgBottom.Height;
        }

        private void UpdateLayout()
        {
            m_centerHeight = Height - imgTop.Height - imgBottom.Height;
            // The center image loses its outer 1-pixel rows and the remaining band is stretched to
            // the gap plus 2 pixels; e.g. top 20, bottom 20, Height 100 and a 12-pixel center give
            // a 60 gap and a scale of 62/10 = 6.2, which needs a center image taller than 2
            // pixels.
            m_centerScale = new Vector2(1, (m_centerHeight + 2f) / (imgCenter.Height - 2));
            m_centerClip = new Rect(0, 1, imgCenter.Width, imgCenter.Height - 2);
        }

        protected override void OnUpdate(int milliseconds)
        {
        }

        protected override void OnDraw(FScene.Graphics.FGraphics g)
        {
            float posX = Parent.X + X;
            float posY = Parent.Y + Y;
            Color color = new Color(1.0f, 1.0f, 1.0f, Opacity);
            g.Draw(imgTop, posX, posY, color, 0);
            g.Draw(imgBottom, posX, posY + Height - imgBottom.Height - 2f, color, 0);
            g.Draw(imgCenter, posX, posY+imgTop.Height-1, color,
                Vector2.zero, 0, m_centerScale, 0, m_centerClip, null, true, true);
        }
    }

    class C3Panel2 : ComponentBase
    {
        private FImage m_image;
        private int m_startspace;
        private int m_endspace;
        private int m_heigth;
        private int m_layerDepth;

        public C3Panel2(FrmBase parent, FImage image, int startspace, int endspace, int heigth, int layerDepth = 0)                  
            : base(parent)
        {
            m_image = image;
            m_startspace = startspace;
            m_endspace = endspace;
            m_heigth = heigth;
            m_layerDepth = layerDepth;
        }

        protected override void OnDraw(FScene.Graphics.FGraphics g)
        {
            if (m_image != null)
            {
                g.ScaleYDraw(m_image, Parent.X + X, Parent.Y + Y, m_startspace, m_endspace, m_heigth, m_layerDepth);
            }
        }

        public void SetImage( FImage image,int startspace,int endspace, int heigth, int layerDepth = 0)
        {
            m_image = image;
            m_startspace = startspace;
            m_endspace = endspace;
            m_heigth = heigth;
            m_layerDepth = layerDepth;
        }

        public void SetHeight(int height)
        {
            // Height changes are ignored until an image with positive start and end spans is set;
            // SetImage always overwrites the height.
            if (m_image != null && m_startspace > 0 && m_endspace > 0)
            {
                m_heigth = height;
            }
        }

        public int Height
        {
            get { return m_heigth; }
        }

        public int Width
        {
            get { return m_image.Width; }
        }


    }
}
