/*
 * A virtual scrolling grid that owns no items: callers supply the item count, a per-cell update
 * callback and a per-cell draw callback. Each OnUpdate recomputes the grid geometry from DataSize,
 * DrawSize and ColumnShowCount. It then turns a horizontal drag into the offset m_depthX, adds
 * fling inertia, pulls back overshoot, snaps to cell edges, hit-tests taps to raise Click, and
 * calls UpdataData only for visible cells. OnDraw clips to DrawSize and calls DrawData for the
 * same visible range. The fields m_startIndex, m_maxColumn, m_rowCount and m_columnCount are
 * shared between these methods, so OnDraw, tap hit-testing and GetDataLocation depend on values
 * left by the last update. Input only moves the X offset; the Y offset changes only through
 * OffsetY or SetIndexDock.
 */
using System;
using System.Linq;
using UnityEngine;
using AdvGame.View.Components;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;

namespace AdvGame.View.Forms.HeroView.Components
{
    class CHeroScroll : ComponentBase
    {
        public int PassX { get; set; }
        public int PassY { get; set; }
        public bool IsScrolling { get; private set; }
        public bool EnableAnimation { get; set; }
        public const int OVER_X = 60;
        public const int OVER_Y = 60;
        /// <summary>
        /// This is how far m_depthX may go past either end while dragging (see the clamp in
        /// OnUpdate). In the released state, the overshoot is pulled back toward the valid range.
        /// </summary>
        public int MAX_OVER_X { get; set; }
        public int MAX_OVER_Y { get; set; }
        public bool EnableMoveFixedX { get; set; }
        public bool EnableMoveFixedY { get; set; }
        public int MoveFixedTriggerX { get; set; }
        public int MoveFixedTriggerY { get; set; }
        public bool CanneclInputWhenMoving { get; set; }

        public event EventHandler<AdvGame.View.Components.DataListViewEventArgs> Down;
        public event EventHandler<EventArgs> Moved;
        public event EventHandler<AdvGame.View.Components.DataListViewEventArgs> Click;
        /// <summary>
        /// The item count is polled every frame and in SetIndexDock. A null delegate counts as zero
        /// items, which turns off both the update and draw passes.
        /// </summary>
        public Func<int> GetDataLength { get; set; }
        /// <summary>
        /// The arguments are the item index, the elapsed milliseconds, and the cell's absolute
        /// screen x and y.
        /// </summary>
        public Action<int, int, float, float> UpdataData { get; set; }
        public Action<FGraphics, float, float, int> DrawData { get; set; }

        #region 属性
        public virtual Vector2 DataSize { get; set; }
        public Vector2 DrawSize { get; set; }
        public Vector2 InputSize { get; set; }

        private int m_dataLength;
        private int m_depthX;
        private int m_maxDepthX;
        private int m_depthY;
        private int m_maxDepthY;
        private int m_showCount;
        int m_downX, m_downY;
        int m_downX2, m_downY2;
        private int m_columnCount;
        private int m_rowCount;
        private bool m_enableXScroll = false;
        private bool m_enableYScroll = true;
        private int m_maxColumn;
        private int m_startIndex;
        /// <summary>
        /// The value -1 means no override, so ColumnShowCount is derived from the view width
        /// instead.
        /// </summary>
        private int m_customColumnCount = -1;
        private bool m_speedX2;
        private System.DateTime m_downTime;
        public int SpeedTimes = 1;
        public float ScrollSpeed = 3.75f;
        public float ScrollSpeedx2 = 2.2f;
        /// <summary>
        /// This is the accumulated horizontal drag, in pixels, that must be exceeded before the
        /// content starts to move. Small jitter during a press therefore does not scroll, and taps
        /// stay taps.
        /// </summary>
        public float ScrollTriggerDistance = 90;
        public int OffsetX
        {
            get { return m_depthX; }
            set
            {
                m_depthX = value;
            }
        }
        public int OffsetY
        {
            get { return m_depthY; }
            set { m_depthY = value; }
        }
        public int MaxOffsetX { get; private set; }
        public int MaxOffsetY { get; private set; }

        private int m_willScrollX;
        public int WillMoveX
        {
            get { return m_willScrollX; }
            set
            {
                m_willScrollX = value;
            }
        }
        private int m_willScrollY;
        public int WillMoveY
        {
            get { return m_willScrollY; }
            set
            {
                m_willScrollY = value;
            }
        }
        private bool m_firstAddValue = true;
        public int ScrollAddValueX { get; set; }
        public int ScrollAddValueY { get; set; }

        /// <summary>
        /// A custom count wins. Otherwise this is the number of columns that fit the visible width,
        /// rounded up; for example, 1280 / 300 gives ceil(4.27) = 5. It is zero with no data. This
        /// value becomes the row width of the data layout, so setting it above the visible column
        /// count is what gives the grid room to scroll horizontally.
        /// </summary>
        public int ColumnShowCount
        {
            get
            {
                if (m_customColumnCount != -1) return m_customColumnCount;
                if (m_dataLength != 0)
                {
                    return (int)Math.Ceiling(DrawSize.x / DataSize.x);
                }
                return 0;
            }
            set
            {
                m_customColumnCount = value;
            }
        }

        public bool EnableXScroll
        {
            get { return m_enableXScroll; }
            set { m_enableXScroll = value; }
        }
        public bool EnableYScroll
        {
            get { return m_enableYScroll; }
            set { m_enableYScroll = value; }
        }
        #endregion
        public CHeroScroll(FrmBase parent)
            : base(parent)
        {
            PassX = 0;
            PassY = 0;
        }
        /// <summary>
        /// _sumdetx accumulates the drag since the press started. _lastmovespeed holds the last
        /// per-frame drag delta in offset units and acts as the fling velocity after release.
        /// </summary>
        int _sumdetx;
        float _lastmovespeed;
        protected override void OnUpdate(int milliseconds)
        {
            // The absolute screen origin is needed because FInput reports mouse positions in
            // screen coordinates.
            float pX = Parent.X + this.X;
            float pY = Parent.Y + this.Y;
            IsScrolling = false;
            m_dataLength = GetDataLength == null ? 0 : GetDataLength();
            var itemSize = DataSize;
            // These are the visible cell counts, rounded up so that a partly visible cell counts.
            // Both are zero when there is no data.
            m_columnCount = (m_dataLength == 0) ? 0 : (int)Math.Ceiling(DrawSize.x / itemSize.x);
            m_rowCount = (m_dataLength == 0) ? 0 : (int)Math.Ceiling(DrawSize.y / itemSize.y);
            m_showCount = m_columnCount * m_rowCount;
            m_maxColumn = ColumnShowCount;
            // This is the number of data rows for the current row width; for example, 7 items with
            // 3 columns give 3 rows. The max offset is the content size minus the view size,
            // floored at 0; for example, 5 columns of width 1280 in a 1280 view give 5120.
            int rows = (int)Math.Ceiling((float)m_dataLength / m_maxColumn);
            m_maxDepthX = Math.Max(0, (int)((itemSize.x * m_maxColumn) - (DrawSize.x)));
            m_maxDepthY = Math.Max(0, (int)((itemSize.y * rows) - (DrawSize.y)));
            this.MaxOffsetX = this.m_maxDepthX;
            this.MaxOffsetY = this.m_maxDepthY;
            int mX = FInput.MouseX;
            int mY = FInput.MouseY;
            // Recording the press point on Down makes the first Pressed frame measure its delta
            // from where the finger landed.
            if (FInput.MouseType == FMouseType.Down)
            {
                m_downX = mX;
                m_downY = mY;
            }
            if (mX >= pX && mX <= pX + this.InputSize.x
                && mY >= pY && mY <= pY + this.InputSize.y)
            {
                // While pressed inside the input area, the per-frame delta is summed. Once the sum
                // passes the threshold, the content moves opposite to the finger (dragging left
                // increases the offset), and the delta is kept as the fling speed. Resetting
                // m_downX every frame keeps each delta per-frame.
                if (FInput.MouseType == FMouseType.Pressed)
                {
                    _sumdetx += mX - m_downX;
                    if (Math.Abs(_sumdetx) > ScrollTriggerDistance)
                    {
                        m_depthX += (-(mX - m_downX));
                        _lastmovespeed = -(mX - m_downX);
                    }
                    m_downX = mX;
                }
                else
                {
                    // Any state other than Pressed resets the accumulated drag, so every new press
                    // must cross the threshold again.
                    _sumdetx = 0;
                }
                // After release, a fling faster than 20 loses 5 per frame while being applied: 40
                // adds 35, then 30, and so on. If the offset inside the current cell comes near
                // either cell edge, within the larger of the speed and an eighth of a cell, the
                // speed drops to 20. The snap step below then settles on that cell.
                if (FInput.MouseType == FMouseType.Normal)
                {
                    if (Math.Abs(_lastmovespeed) > 20)
                    {
                        _lastmovespeed -= Math.Sign(_lastmovespeed) * 5;
                        m_depthX += (int)_lastmovespeed;
                        var leftX = (m_depthX % itemSize.x);
                        if (leftX < Math.Max(Math.Abs(_lastmovespeed), itemSize.x / 8f)
                            || leftX > Math.Max(itemSize.x / 8f * 7, itemSize.x - Math.Abs(_lastmovespeed)))
                        {
                            _lastmovespeed = 20;
                        }
                    }
                }
                // The clamp allows an overshoot of MAX_OVER_X at both ends. With MAX_OVER_X = 320,
                // the range is [-320, MaxOffsetX + 320].
                m_depthX = Math.Min(m_depthX, MaxOffsetX + MAX_OVER_X);
                m_depthX = Math.Max(-MAX_OVER_X, m_depthX);
                // A release counts as a tap only if it is within 5 px of the press point on both
                // axes. The tapped cell is the pointer's position in the view plus the offset
                // inside the cell, divided by the item size, and then shifted by the previous
                // frame's m_startIndex. For example, with width 1280, m_depthX 2560 and a tap at x
                // = 100, the column is 0, m_startIndex is 2, and the index is 2.
                if (FInput.MouseType == FMouseType.Clicked)
                {
                    if (Math.Abs(FInput.OldState.MouseState.DownX - mX) < 5)
                    {
                        if (Math.Abs(FInput.OldState.MouseState.DownY - mY) < 5)
                        {
                            FInput.handleObject = this;
                            int x = (int)((mX - pX + (m_depthX % itemSize.x)) / itemSize.x);
                            int y = (int)((mY - pY + (m_depthY % itemSize.y)) / itemSize.y);
                            int index = x + y * m_maxColumn + m_startIndex;
                            if (index >= 0 && index < m_dataLength)
                            {
                                if (Click != null)
                                {
                                    Click(this, new AdvGame.View.Components.DataListViewEventArgs(index));
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // When the pointer is outside the area, any faster fling is capped at ±20, so it
                // finishes through the snap step instead of sliding on.
                if (Math.Abs(_lastmovespeed) > 20)
                {
                    _lastmovespeed = (20 * Math.Sign(_lastmovespeed));
                }
            }

            // This block runs only in the released state. An overshoot below 0 returns 20 per
            // frame; within 20 it is divided by 1.5 and truncated, for example -15, -10, -6, -4,
            // -2, -1, 0. An overshoot past MaxOffsetX returns 20 per frame, then loses two-thirds
            // of the remaining excess (truncated).
            if (FInput.MouseType == FMouseType.Normal)
            {
                if (m_depthX < 0)
                {
                    _lastmovespeed = 0;
                    if (m_depthX < -20)
                    {
                        m_depthX += 20;
                    }
                    else
                    {
                        m_depthX = (int)((float)m_depthX / 1.5f);
                    }
                }
                else if (m_depthX > MaxOffsetX)
                {
                    _lastmovespeed = 0;
                    if (m_depthX > MaxOffsetX + 20)
                    {
                        m_depthX -= 20;
                    }
                    else
                    {
                        m_depthX -= (int)((m_depthX - MaxOffsetX) / 1.5f);
                    }
                }

                else if (Math.Abs(_lastmovespeed) <= 20)
                {
                    _lastmovespeed = 0;
                    var leftX = (m_depthX % itemSize.x);
                    if (leftX < itemSize.x / 2f)
                    {
                        if (leftX > 20)
                        {
                            m_depthX -= 20;
                        }
                        else
                        {
                            m_depthX -= (int)leftX;
                        }
                    }
                    else
                    {
                        if ((int)(itemSize.x - leftX) > 20)
                        {
                            m_depthX += 20;
                        }
                        else
                        {
                            m_depthX += (int)(itemSize.x - leftX);
                        }
                    }
                }
            }

            if ((UpdataData != null && m_dataLength > 0))
            {
                // The rectangle is 1 px larger than InputSize. While the mouse is not in the
                // Normal state and lies outside it, FInput.handleObject is set to this scroller
                // for the item updates. Afterwards, the saved value is restored only if
                // handleObject still points here.
                Rect r = new Rect(Parent.X + this.X - 1, Parent.Y + this.Y - 1, (int)InputSize.x + 1, (int)InputSize.y + 1);
                object o = FInput.handleObject;
                if (FInput.MouseType != FMouseType.Normal && !r.Contains(new Vector2(mX, mY)))
                {
                    FInput.handleObject = this;
                }
                var itemW = itemSize.x;
                var itemH = itemSize.y;
                // The visible range starts at the cell under the offset and adds one extra row or
                // column when a cell is cut off. For example, with m_depthX 1920, width 1280 and
                // one visible column, c0 = 1 and c1 = 3, so cells 1 and 2 are visited.
                int r1 = (int)(m_depthY / itemH) + m_rowCount + (m_depthY % itemH == 0 ? 0 : 1);
                int c1 = (int)(m_depthX / itemW) + m_columnCount + (m_depthX % itemW == 0 ? 0 : 1);
                int r0 = (int)(m_depthY / itemH);
                int c0 = (int)(m_depthX / itemW);
                // m_startIndex is the first visible index. Tap hit-testing and GetDataLocation
                // read this stored value.
                m_startIndex = r0 * m_maxColumn + c0;
                for (int rr = r0; rr < r1; rr++)
                {
                    for (int cc = c0; cc < c1; cc++)
                    {
                        int index = rr * m_maxColumn + cc;
                        if (index < m_dataLength)
                        {
                            // The cell's x is the origin, minus the offset inside the cell, plus
                            // its column distance from the first visible cell. For example,
                            // m_depthX 1920 gives -640, so index 2 with a start of 1 lands at pX +
                            // 640.
                            float x = pX + (-m_depthX % itemW) + ((index - m_startIndex) % m_maxColumn) * itemW;
                            float y = pY + (-m_depthY % itemH) + ((index - m_startIndex) / m_maxColumn) * itemH;
                            UpdataData(index, milliseconds, x, y);
                        }
                    }
                }
                if (FInput.handleObject == this)
                {
                    FInput.handleObject = o;
                }
            }
        }
        /// <summary>
        /// This jumps the offsets so that the given item sits at the top-left. For example, index 3
        /// with 5 columns is at column 3, row 0, so OffsetX becomes 3 × DataSize.x. It does nothing
        /// when there are no columns (no data and no custom count).
        /// </summary>
        public void SetIndexDock(int index)
        {
            m_dataLength = GetDataLength == null ? 0 : GetDataLength();
            m_maxColumn = ColumnShowCount;
            if (m_maxColumn == 0) return;
            m_startIndex = index;
            int x = index % m_maxColumn;
            int y = index / m_maxColumn;
            OffsetX = (int)(x * DataSize.x);
            OffsetY = (int)(y * DataSize.y);
        }
        /// <summary>
        /// OnDraw reuses the counts from the last OnUpdate. It returns early on a zero item size or
        /// zero columns, so the divisions below never divide by zero.
        /// </summary>
        protected override void OnDraw(FGraphics g)
        {
            if ((DrawData != null && m_dataLength > 0))
            {
                if (DataSize.x == 0 || DataSize.y == 0 || m_maxColumn == 0) return;
                int pX = (int)(Parent.X + this.X);
                int pY = (int)(Parent.Y + this.Y);
                g.Clip(pX, pY, (int)DrawSize.x, (int)DrawSize.y);
                var itemSize = DataSize;
                var itemW = itemSize.x;
                var itemH = itemSize.y;
                int r1 = (int)(m_depthY / itemH) + m_rowCount + (m_depthY % itemH == 0 ? 0 : 1);
                int c1 = (int)(m_depthX / itemW) + m_columnCount + (m_depthX % itemW == 0 ? 0 : 1);
                int r0 = (int)(m_depthY / itemH);
                int c0 = (int)(m_depthX / itemW);
                m_startIndex = r0 * m_maxColumn + c0;
                for (int rr = r0; rr < r1; rr++)
                {
                    for (int cc = c0; cc < c1; cc++)
                    {
                        int index = rr * m_maxColumn + cc;
                        float x = pX + (-m_depthX % itemW) + ((index - m_startIndex) % m_maxColumn) * itemW;
                        float y = pY + (-m_depthY % itemH) + ((index - m_startIndex) / m_maxColumn) * itemH;
                        if (index < m_dataLength)
                        {
                            DrawData(g, x, y, index);
                            // When both flags hold, GuidName plus the index is written in red over
                            // each drawn item.
                            if (Adventure.Client.Entity.Template.Templates.IsDataLoaded && Game.EnableGuidSwitchTrigger)
                            {
                                g.Text(this.GuidName + index.ToString(), x, y, Color.red);
                            }
                        }
                    }
                }
                g.EndClip();
            }
        }
        /// <summary>
        /// This raises Click for an index directly, without any hit-testing or bounds check.
        /// </summary>
        public void FireClick(int index)
        {
            if (Click != null)
            {
                Click(this, new AdvGame.View.Components.DataListViewEventArgs(index));
            }
        }
        /// <summary>
        /// 获取指定条目的位置
        /// </summary>
        public Vector2 GetDataLocation(int index)
        {
            // The item size here is multiplied by Scale, unlike in OnUpdate and OnDraw, while
            // m_startIndex still comes from the last frame. The result is the cell's screen
            // position, or zero when there are no columns.
            m_maxColumn = ColumnShowCount;
            if (m_maxColumn == 0) return Vector2.zero;
            int pX = (int)(Parent.X + this.X);
            int pY = (int)(Parent.Y + this.Y);
            var itemSize = new Vector2(DataSize.x * Scale.x, DataSize.y * Scale.y);
            var itemW = itemSize.x;
            var itemH = itemSize.y;
            int x = (int)(pX + (-m_depthX % itemW) + ((index - m_startIndex) % m_maxColumn) * itemW);
            int y = (int)(pY + (-m_depthY % itemH) + ((index - m_startIndex) / m_maxColumn) * itemH);
            return new Vector2(x, y);
        }
        /// <summary>
        /// This recomputes m_startIndex from the current offsets first, so the location is correct
        /// even when no frame has run since the offset changed. It reuses m_maxColumn from the last
        /// computation. It also overwrites m_rowCount and m_columnCount, which OnDraw reads until
        /// the next OnUpdate recomputes them.
        /// </summary>
        public Vector2 GetDataLocationForMining(int index)
        {
            var itemSize = new Vector2(DataSize.x * Scale.x, DataSize.y * Scale.y);
            m_rowCount = (int)Math.Ceiling(DrawSize.y / itemSize.y);
            m_columnCount = (int)Math.Ceiling(DrawSize.x / itemSize.x);
            int r0 = (int)(m_depthY / itemSize.y);
            int c0 = (int)(m_depthX / itemSize.x);
            m_startIndex = r0 * m_maxColumn + c0;
            return GetDataLocation(index);
        }
    }
}
