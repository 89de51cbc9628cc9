/*
 * Draws a rectangular window background at a chosen size, either by scaling one image or by
 * nine-slice layout. In nine-slice layout the four corners keep their size, the four edges stretch
 * along one axis and the center stretches both ways. UpdateLayout computes every piece's offset,
 * scale and source rectangle from Width, Height and the image sizes, and OnDraw only applies them
 * at the parent-relative position. CPanel2 is a separate, vertically scrolling container: it
 * presents its child components as a single data item whose height grows as children are added,
 * and draws them through the list's item drawing.
 */
using AdvGame.FScene.Graphics;
using UnityEngine;

namespace AdvGame.View.Components
{
    //九宫格窗口
    public class CPanel : ComponentBase
    {
        /// <summary>
        /// True when the nine images are used; false selects the single scaled image.
        /// </summary>
        private bool m_isMIDlet = false;

        private FImage m_leftTop;
        private FImage m_top;
        private FImage m_rightTop;
        private FImage m_right;
        private FImage m_rightBottom;
        private FImage m_bottom;
        private FImage m_leftBottom;
        private FImage m_left;
        private FImage m_center;

        private Vector2 m_centerScale;
        private Vector2 m_leftScale;
        private Vector2 m_topScale;
        private Vector2 m_rightScale;
        private Vector2 m_bottomScale;

        private Rect m_centerRect;
        private Rect m_topRect;
        private Rect m_bottomRect;
        private Rect m_leftRect;
        private Rect m_rightRect;

        private float m_topX;
        private float m_bottomX;
        private float m_rightX;
        private float m_leftY;
        private float m_rightY;
        private float m_rightTopX;
        private float m_rightBottomX;
        private float m_bottomY;
        private float m_leftBottomY;
        private float m_rightBottomY;
        private float m_centerX;
        private float m_centerY;

        public float Width { get; set; }
        public float Height { get; set; }


        /// <summary>
        /// A zero or negative size falls back to the image size. Otherwise the image is scaled to
        /// fit, so a 100×50 image at width 300 draws with scale (3, 1).
        /// </summary>
        public CPanel(FrmBase parent, FImage background, float width=0, float height=0): base(parent)
        {
            if (width <= 0)
            {
                width = background.Width;
            }

            if (height <= 0)
            {
                height = background.Height;
            }

            m_isMIDlet = false;
            m_center = background;
            m_centerScale = new Vector2((width / background.Width), (height / background.Height));
        }

        public CPanel(FrmBase parent,
                      FImage leftTop, FImage top, FImage rightTop,
                      FImage left, FImage center, FImage right,
                      FImage leftBottom, FImage bottom, FImage rightBottom,
                      float width=0, float height=0):base(parent)
        {
            // The default size is the top row's total width and the left column's total height.
            if(width <=0)
            {
                width = leftTop.Width + top.Width + rightTop.Width;
            }
            if(height <=0 )
            {
                height = leftTop.Height + left.Height + leftBottom.Height;
            }
            Width = width;
            Height = height;

            m_isMIDlet = true;
            m_leftTop = leftTop;
            m_top = top;
            m_rightTop = rightTop;
            m_right = right;
            m_rightBottom = rightBottom;
            m_bottom = bottom;
            m_leftBottom = leftBottom;
            m_left = left;
            m_center = center;

            // Layout is computed only here, so Width and Height set later do not change the
            // drawing unless UpdateLayout runs again.
            UpdateLayout();
        }

        protected override void OnDraw(FGraphics g)
        {
            Color color =Color.white;

            float x = Parent.X + X;
            float y = Parent.Y + Y;
            if (m_isMIDlet)
            {
                // Corners are drawn unscaled. Edges and the center use the scale and source
                // rectangle computed in UpdateLayout.
                g.Draw(m_leftTop, x, y, color, fixedLocation: true, convertUV: true);
                g.Draw(m_top, x + m_topX, y, color, Vector2.zero, 0, m_topScale, 0, m_topRect, fixedLocation: true, convertUV: true);
                g.Draw(m_rightTop, x + m_rightTopX, y, color, fixedLocation: true, convertUV: true);

                g.Draw(m_left, x, y + m_leftY, color, Vector2.zero, 0, m_leftScale, 0, m_leftRect, fixedLocation: true, convertUV: true);
                g.Draw(m_center, x + m_centerX, y + m_centerY, color, Vector2.zero, 0, m_centerScale, 0, m_centerRect, fixedLocation: true, convertUV: true);
                g.Draw(m_right, x + m_rightX, y + m_rightY, color, Vector2.zero, 0, m_rightScale, 0, m_rightRect, fixedLocation: true, convertUV: true);


                g.Draw(m_leftBottom, x, y + m_leftBottomY, color, fixedLocation: true, convertUV: true);
                g.Draw(m_bottom, x + m_bottomX, y + m_bottomY, color, Vector2.zero, 0, m_bottomScale, 0, m_bottomRect, fixedLocation: true, convertUV: true);
                g.Draw(m_rightBottom, x + m_rightBottomX, y + m_rightBottomY, color, fixedLocation: true, convertUV: true);
            }
            else
            {
                // The single-image form draws the whole image, with no source rectangle, using the
                // constructor's scale.
                g.Draw(m_center, x, y, color, Vector2.zero, 0, m_centerScale, 0, null, fixedLocation: true, convertUV: true);
            }
        }

        private void UpdateLayout()
        {
            // h and w are the gaps between opposite edges and size the center. w1, w2, h1 and h2
            // are the gaps between corners and size each edge.
            float h = Height - m_top.Height - m_bottom.Height;
            float w = Width - m_left.Width - m_right.Width;

            float w1 = Width - m_leftTop.Width - m_rightTop.Width;
            float w2 = Width - m_leftBottom.Width - m_rightBottom.Width;

            float h1 = Height - m_leftTop.Height - m_leftBottom.Height;
            float h2 = Height - m_rightTop.Height - m_rightBottom.Height;

            // Each stretched piece drops its outer 1-pixel border from the source and is stretched
            // to cover its gap plus 2 pixels, overlapping its neighbours by one pixel on each
            // side. For example, Width 200 with 20-wide top corners and a 30-wide top edge gives
            // w1 = 160, a 28-wide source and scale 162/28, so the edge is drawn 162 wide from x =
            // 19 to x = 181.
            m_centerScale = new Vector2((w + 2) / (m_center.Width - 2), (h + 2) / (m_center.Height - 2));
            m_leftScale = new Vector2(1, (h1 + 2) / (m_left.Height - 2));
            m_rightScale = new Vector2(1, (h2 + 2) / (m_right.Height - 2));
            m_topScale = new Vector2((w1 + 2) / (m_top.Width - 2), 1);
            m_bottomScale = new Vector2((w2 + 2) / (m_bottom.Width - 2), 1);

            // Source rectangles skip one pixel at each end of the stretched axis only; the other
            // axis is kept whole.
            m_leftRect = new Rect(0, 1, m_left.Width, m_left.Height - 2);
            m_rightRect = new Rect(0, 1, m_right.Width, m_right.Height - 2);
            m_topRect = new Rect(1, 0, m_top.Width - 2, m_top.Height);
            m_bottomRect = new Rect(1, 0, m_bottom.Width - 2, m_bottom.Height);
            m_centerRect = new Rect(1, 1, m_center.Width - 2, m_center.Height - 2);

            // Each stretched piece starts one pixel inside the corner it follows, which matches
            // the 2 extra pixels of length above.
            m_topX = m_leftTop.Width - 1;
            m_rightTopX = Width - m_rightTop.Width;
    
            m_leftY = m_leftTop.Height - 1;
            m_centerX = m_leftTop.Width - 1;
            m_centerY = m_leftTop.Height - 1;
            m_rightX = Width - m_right.Width;
            m_rightY = m_rightTop.Height - 1;

            // All three bottom-row pieces use the left-bottom corner's height for their y.
            m_leftBottomY = m_bottomY = m_rightBottomY = Height - m_leftBottom.Height;
            m_bottomX = m_leftBottom.Width - 1;
            m_rightBottomX = Width - m_rightBottom.Width;
        }
    }



    /// <summary>
    /// Scrolling list whose single data item draws all child components. SetWH sets the view and
    /// data sizes and the one-item count.
    /// </summary>
    class CPanel2 : CDataListView
    {
        private float m_width;
        float dataHeight = 0;
        public bool isAlwaysMove = true;

        public CPanel2(FrmBase parent): base(parent)
        {
            Components = new AdvGame.View.Forms.HeroView.Components.SubComponentManager(this);
            DrawData = DrawComponents;
        }

        public void SetWH(int width, int height)
        {
            m_width = width;
            dataHeight = height;
            DataSize = new Vector2(m_width, dataHeight);

            ColumnShowCount = 1;
            Vector2 size = new Vector2(width, height);
            DrawSize = size;
            InputSize = size;
            // The whole content is one data item of size DataSize.
            GetDataLength += () => 1;
            MAX_OVER_Y = 50;

            ScrollSpeed = 1.2f;
            SpeedTimes = 3;
            ScrollSpeedx2 = 3.2f;
            ScrollTriggerDistance = 30;
            EnableAnimation = true;
            EnableXScroll = false;
            EnableYScroll = true;
        }

        protected AdvGame.View.Forms.HeroView.Components.SubComponentManager Components;

        public void AddChild(ComponentBase c, int height=32)
        {
            Components.Add(c);
            // Content height grows to the lowest child's Y + height and is never reduced here.
            if(c.Y + height > dataHeight)
            {
                dataHeight = c.Y + height;
                DataSize = new Vector2(m_width, dataHeight);
            }

            // Scrolling is turned off only when the content fits and isAlwaysMove is false. With
            // isAlwaysMove true, short content can still be dragged.
            if (dataHeight <= DrawSize.y && !isAlwaysMove)
            {
                EnableYScroll = false;
            }
            else if (dataHeight > DrawSize.y)
            {
                EnableYScroll = true;
            }
        }

        public void ClearComponents()
        {
            // Resets the tracked height, so later AddChild calls measure from zero.
            Components.Clear();
            dataHeight = 0;
        }

        protected override void OnUpdate(int milliseconds)
        {
            base.OnUpdate(milliseconds);
            Components.Update(milliseconds);
        }


        void DrawComponents(FGraphics g, float x, float y, int index)
        {
            // Components.Draw receives the item's offset from the panel's absolute position rather
            // than the absolute position itself.
            Components.Draw(g, x - (X + Parent.X), y - (Y + Parent.Y));
        }
    }
}
