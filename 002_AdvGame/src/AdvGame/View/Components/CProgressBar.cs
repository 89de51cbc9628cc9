/*
 * Draws a horizontal bar from a head cap, a center strip stretched to show Value and an end cap,
 * optionally over a three-part background. The constructor measures the background once. OnUpdate
 * turns Value into a pixel length and a center scale, and OnDraw then uses them, so a new Value
 * appears only after an update.
 */
namespace AdvGame.View.Components
{
    using AdvGame.FScene.Graphics;
    using System;
    using UnityEngine;
    using AdvGame.FScene.Content;

    /// <summary>
    /// 透明度不变，缩放比例不变.
    /// </summary>
    public class CProgressBar : ComponentBase
    {
        private FImage m_head;
        private FImage m_center;
        private FImage m_end;
        private FImage m_backgroundHead;
        private FImage m_backgroundCenter;
        private FImage m_backgroundEnd;

        private Vector2 m_centerScale;
        private Vector2 m_backgroundCenterScale;
        private Rect m_centerClip;
        private Rect m_backgroundCenterClip;

        private float m_valueLength = 0;
        private float m_backgroundLength = 0;

        /// <summary>
        /// 进度条宽度.
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// 进度条高度.
        /// </summary>
        public int Height
        {
            get
            {
                return m_head != null ? m_head.Height : 0;
            }
        }

        /// <summary>
        /// 进度条当前进度.
        /// </summary>
        public float Value { get; set; }

        /// <summary>
        /// 进度显示方式.
        /// </summary>
        public CProgressBarType Type { get; set; }

        /// <summary>
        /// 进度条构造方法，中间有高度为1个像素的列.
        /// </summary>
        public CProgressBar(FrmBase parent, FImage head, FImage center, FImage end, FImage backgroundHead = null, FImage backgroundCenter = null, FImage backgroundEnd = null)
            : base(parent)
        {
            m_head = head;
            m_center = center;
            m_end = end;
            m_centerClip = new Rect(1, 0, m_center.Width - 2, m_center.Height);

            m_backgroundHead = backgroundHead;
            m_backgroundCenter = backgroundCenter;
            m_backgroundEnd = backgroundEnd;
            if (m_backgroundHead != null && m_backgroundCenter != null && m_backgroundEnd != null)
            {
                // With a background, Width is the sum of its three parts, so m_backgroundLength
                // equals the background center's own width; for example 20 + 8 + 20 gives Width 48
                // and length 8. Without one, Width is 260.
                Width = m_backgroundHead.Width + m_backgroundCenter.Width + m_backgroundEnd.Width;
                m_backgroundLength = Width - m_backgroundHead.Width - m_backgroundEnd.Width;
                m_backgroundCenterScale = new Vector2((m_backgroundLength + 2.0f) / (m_backgroundCenter.Width - 2), 1.0f);
                m_backgroundCenterClip = new Rect(1, 0, m_backgroundCenter.Width - 2, m_backgroundCenter.Height);
            }
            else
            {
                Width = 260;
            }
        }

        protected override void OnUpdate(int milliseconds)
        {
            // Value is used as a fraction of the space between the caps and is not clamped. For
            // example, Width 260 with 10-pixel caps leaves 240, so Value 0.5 gives 120.
            m_valueLength = Value * (Width - m_head.Width - m_end.Width);
            // The center's clipped inner columns are stretched over the length plus 2 pixels. With
            // a 6-pixel center the clip is 4 wide, so 120 gives a scale of 122 / 4 = 30.5.
            m_centerScale = new Vector2((m_valueLength + 2.0f) / (m_center.Width - 2), 1.0f); // center有2个像素的透明区域
        }

        protected override void OnDraw(FGraphics g)
        {
            var x = Parent.X + X;
            var y = Parent.Y + Y;

            var color = UnityEngine.Color.white;
            if (m_backgroundHead != null && m_backgroundCenter != null && m_backgroundEnd != null)
            {
                g.Draw(m_backgroundHead, x, y, color, null, 0, null);
                g.Draw(m_backgroundEnd, x + m_backgroundHead.Width + m_backgroundLength, y, color, null, 0, null);
                g.Draw(m_backgroundCenter, x + m_backgroundHead.Width - 2, y, color, Vector2.zero, 0, m_backgroundCenterScale, 0, m_backgroundCenterClip);
            }

            // The center starts one pixel inside the head and is drawn before the caps, which
            // cover its extra columns. The end cap is placed after the value length, so it moves
            // as Value changes.
            g.Draw(m_center, x + m_head.Width - 1, y, color, Vector2.zero, 0, m_centerScale, 0, m_centerClip);
            g.Draw(m_head, x, y, color, null, 0, null);
            g.Draw(m_end, x + m_head.Width + m_valueLength, y, color, null, 0, null);
        }
    }

    /// <summary>
    /// 进度条类型.
    /// </summary>
    public enum CProgressBarType
    {
        /// <summary>
        /// 进度条从左到右.
        /// </summary>
        LeftToRight,
        /// <summary>
        /// 进度条从右到左.
        /// </summary>
        RightToLeft
    }
}
