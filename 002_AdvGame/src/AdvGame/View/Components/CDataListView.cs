/*
 * Scrollable grid view that holds no data itself: the GetDataLength, UpdataData and DrawData
 * callbacks supply the count, per-cell updates and per-cell drawing. Each OnUpdate recomputes
 * visible rows, columns and maximum offsets, and updates visible cells. It then eases the pending
 * scroll into the offsets with an optional elastic overshoot, and handles press, drag, release and
 * tap, raising Down, Moved and Click. OnDraw clips to DrawSize and draws the same window, relying
 * on counts left by the latest update.
 */
using System;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using AdvGame.View.Forms;
using Adventure.Client.Entity.Template;
using UnityEngine;

namespace AdvGame.View.Components
{
    /// <summary>
    /// 数据列表事件参数
    /// </summary>
    public class DataListViewEventArgs : EventArgs
    {
        /// <summary>
        /// 数据下标
        /// </summary>
        public int ElementIndex
        {
            get;
            private set;
        }

        /// <summary>
        /// The index refers to the data counted by GetDataLength, not to a visible slot.
        /// </summary>
        public DataListViewEventArgs(int index)
        {
            this.ElementIndex = index;
        }
    }
    /// <summary>
    /// 数据列表组件
    /// </summary>
    public class CDataListView : ComponentBase
    {
        #region 类成员
        /// <summary>
        /// 实际触发越界值
        /// </summary>
        public const int OVER_X = 60;
        /// <summary>
        /// 实际触发越界值
        /// </summary>
        public const int OVER_Y = 60;

        /// <summary>
        /// 数据总长度
        /// </summary>
        int m_dataLength;

        /// <summary>
        /// X轴偏移量
        /// </summary>
        int m_depthX;
        /// <summary>
        /// X轴偏移最大值
        /// </summary>
        int m_maxDepthX;

        /// <summary>
        /// Y轴偏移量
        /// </summary>
        int m_depthY;
        /// <summary>
        /// Y轴偏移最大值
        /// </summary>
        int m_maxDepthY;

        /// <summary>
        /// * 显示的数据总数
        /// </summary>
        int m_showCount;

        /// <summary>
        /// Pointer position at the latest Down anywhere, even outside the list; drag thresholds and
        /// the fixed-step direction are measured from it.
        /// </summary>
        int m_downX;
        int m_downY;
        /// <summary>
        /// 实际按下X轴坐标
        /// </summary>
        int m_downX2;
        /// <summary>
        /// 实际按下Y轴标
        /// </summary>
        int m_downY2;
        /// <summary>
        /// 显示列数
        /// </summary>
        int m_columnCount;
        /// <summary>
        /// 显示行数
        /// </summary>
        int m_rowCount;
        /// <summary>
        /// 是否允许X轴拖动
        /// </summary>
        bool m_enableXScroll;

        /// <summary>
        /// Columns per data row, taken from ColumnShowCount; an index maps to row index /
        /// m_maxColumn and column index % m_maxColumn.
        /// </summary>
        int m_maxColumn;
        /// <summary>
        /// Index of the top-left visible cell. It is rewritten by the visible-cell loops and by
        /// SetIndexDock, and it is read by hit tests and GetDataLocation.
        /// </summary>
        int m_startIndex;
        /// <summary>
        /// When set, easing divides the pending scroll on both axes by ScrollSpeedx2 instead of
        /// ScrollSpeed; a fling sets it and the next press inside clears it.
        /// </summary>
        bool m_speedX2;
        /// <summary>
        /// 按下的时间
        /// </summary>
        DateTime m_downTime;
        /// <summary>
        /// 将要滚动的X平移量
        /// </summary>
        int m_willScrollX;
        /// <summary>
        /// 将要滚动的Y平移量
        /// </summary>
        int m_willScrollY;

        /// <summary>
        /// X轴最小滑动单位，小于该单位不滑动
        /// </summary>
        public int PassX { get; set; }

        /// <summary>
        /// Y轴最小滑动单位，小于该单位不滑动
        /// </summary>
        public int PassY { get; set; }

        /// <summary>
        /// 是否正在滚动
        /// </summary>
        public bool IsScrolling { get; private set; }
        #endregion
        #region 外部设置参数

        /// <summary>
        /// 允许动画
        /// </summary>
        public bool EnableAnimation { get; set; }

        /// <summary>
        /// 默认 ：CDataListView.OVER_X
        /// 可滚动最大值，即X轴可以移动上去的最大值
        /// </summary>
        public int MAX_OVER_X { get; set; }

        /// <summary>
        /// 默认 ：CDataListView.OVER_Y
        /// 可滚动最大值，即Y轴可以移动上去的最大值
        /// </summary>
        public int MAX_OVER_Y { get; set; }

        /// <summary>
        /// X固定滚动
        /// </summary>
        public bool EnableMoveFixedX { get; set; }

        /// <summary>
        /// Y固定滚动
        /// </summary>
        public bool EnableMoveFixedY { get; set; }

        /// <summary>
        /// 小于此值固定滚动无效
        /// </summary>
        public int MoveFixedTriggerX { get; set; }

        /// <summary>
        /// 小于此值固定滚动无效
        /// </summary>
        public int MoveFixedTriggerY { get; set; }

        /// <summary>
        /// 滚动时是否忽略输入
        /// </summary>
        public bool CanneclInputWhenMoving { get; set; }

        /// <summary>
        /// 数据长度回调
        /// this.ElementList.GetDataLength = new Func<int>(delegate()
        /// {
        ///     return m_rankRecords.Count;
        /// });
        /// </summary>
        public Func<int> GetDataLength { get; set; }

        /// <summary>
        /// 更新数据回调，含有时间和显示位置
        /// this.ElementList.UpdataData = new Action<int, int, float, float>(delegate(int index, int milliseconds, float x, float y)
        ///{
        ///    m_rankRecords[index].Update(milliseconds);
        ///});
        /// </summary>
        public Action<int, int, float, float> UpdataData { get; set; }

        /// <summary>
        /// 数据绘图回调，含有坐标
        /// this.ElementList.DrawData = this.DrawRankRecord;
        /// </summary>
        public Action<FGraphics, float, float, int> DrawData { get; set; }

        /// <summary>
        /// 要显示的单个数据的尺寸大小x宽，y高
        /// 用于绘图和计算其最大偏移量
        /// </summary>
        public virtual Vector2 DataSize { get; set; }

        /// <summary>
        /// 绘图区域尺寸
        /// </summary>
        public Vector2 DrawSize { get; set; }

        /// <summary>
        /// 可鼠标滚动的区域
        /// </summary>
        public Vector2 InputSize { get; set; }


        /// <summary>
        /// X轴偏移
        /// 一般用于会到0位置
        /// </summary>             
        public int OffsetX
        {
            get { return this.m_depthX; }
            set { this.m_depthX = value; }
        }

        /// <summary>
        /// Y轴偏移
        /// 一般用于会到0位置
        /// </summary>                 
        public int OffsetY
        {
            get { return this.m_depthY; }
            set { this.m_depthY = value; }
        }
        /// <summary>
        /// 获取X的最大偏移
        /// </summary>
        public int MaxOffsetX { get; private set; }

        /// <summary>
        /// 获取Y的最大偏移
        /// </summary>
        public int MaxOffsetY { get; private set; }

        /// <summary>
        /// 将要滚动的X
        /// </summary>
        public int WillMoveX
        {
            get { return m_willScrollX; }
            set { m_willScrollX = value; }
        }

        /// <summary>
        /// 将要滚动的Y
        /// </summary>
        public int WillMoveY
        {
            get { return m_willScrollY; }
            set { m_willScrollY = value; }
        }

        /// <summary>
        /// 拖动X时的增加值，正数增加，负数减少
        /// </summary>
        public int ScrollAddValueX { get; set; }

        public int ScrollAddValueY { get; set; }

        /// <summary>
        /// 一行要显示的个数
        /// </summary>
        public int ColumnShowCount
        {
            get {
                if (m_customColumnCount != -1)
                {
                    return m_customColumnCount;
                }
                // Unless a custom count is set, this is the number of cells that fit across
                // DrawSize, rounded up: DrawSize.x 500 and DataSize.x 120 give ceil(4.17) = 5. It
                // is 0 with no data, and setting -1 returns to the automatic count.
                return m_dataLength == 0 ? 0 : (int)Math.Ceiling(DrawSize.x / DataSize.x);
                 }
            set { m_customColumnCount = value; }
        }

        /// <summary>
        /// 设置是否允许X轴拖动
        /// </summary>
        public bool EnableXScroll
        {
            get { return m_enableXScroll; }
            set { m_enableXScroll = value; }
        }

        /// <summary>
        /// 设置是否允许Y轴拖动
        /// </summary>
        public bool EnableYScroll
        {
            get { return m_enableYScroll; }
            set { m_enableYScroll = value; }
        }

        #endregion
        #region 更加细致的设置
        bool m_enableYScroll = true;
        int m_customColumnCount = -1;
        /// <summary>
        /// m_firstAddValue is false from a press inside the list until the release after it has
        /// been handled, so the release logic runs once per press. While it is true, the list also
        /// takes input when another object holds FInput.handleObject.
        /// </summary>
        bool m_firstAddValue = true;
        /// <summary>
        /// 将要滑动的速度倍数
        /// </summary>
        public int SpeedTimes = 1;
        /// <summary>
        /// 滑动速度系数,数字越大滑动越慢
        /// </summary>
        public float ScrollSpeed = 3.75f;
        /// <summary>
        /// 快速滑动时的速度系数,数字越大滑动越慢
        /// </summary>
        public float ScrollSpeedx2 = 2.2f;
        /// <summary>
        /// 滑动距离阈值，超过此值时快速滑动
        /// </summary>
        public float ScrollTriggerDistance = 90.0f;
        #endregion
        #region 构造函数
        public CDataListView(FrmBase parent)
            : base(parent)
        {
            // With zero thresholds, any pointer movement during a drag scrolls.
            PassX = 0;//最小滑动单位
            PassY = 0;
        }
        #endregion

        protected override void OnUpdate(int milliseconds)
        {
            float x = Parent.X + X;
            float y = Parent.Y + Y;

            IsScrolling = false;

            // A missing count callback counts as empty data.
            m_dataLength = GetDataLength == null ? 0 : GetDataLength();


            Vector2 DataSize1 = this.DataSize;
            this.m_columnCount = m_dataLength == 0 ? 0 : (int)Math.Ceiling(this.DrawSize.x / DataSize1.x);
            this.m_rowCount = m_dataLength == 0 ? 0 : (int)Math.Ceiling(this.DrawSize.y / DataSize1.y);
            // DrawSize (500, 300) with DataSize (120, 100) gives 5 visible columns and 3 rows,
            // counting partly visible cells.
            this.m_showCount = this.m_columnCount * this.m_rowCount;

            this.m_maxColumn = this.ColumnShowCount;
            // Total data rows: 23 items in 5 columns need 5 rows.
            int tmpRow = (int)Math.Ceiling((float)m_dataLength / (float)m_maxColumn);

            this.m_maxDepthX = Math.Max(0, (int)(DataSize1.x * m_maxColumn - DrawSize.x));
            // The scroll range is content size minus view size, never below 0: 5 rows of 100 in a
            // view 300 high allow 200 of vertical offset.
            this.m_maxDepthY = Math.Max(0, (int)(DataSize1.y * tmpRow - DrawSize.y));

            // MaxOffsetX and MaxOffsetY expose this range to callers.
            this.MaxOffsetX = this.m_maxDepthX;
            this.MaxOffsetY = this.m_maxDepthY;

            int mouseX = FInput.MouseX;
            int mouseY = FInput.MouseY;

            if (FInput.MouseType == FMouseType.Down)
            {
                // Recorded on every Down, before the input-area test further on.
                m_downX = mouseX;
                m_downY = mouseY;
            }

            if (UpdataData != null)
            {
                if (m_dataLength > 0)
                {
                    if (this.UpdataData != null)
                    {
                        // Input area, extended by one pixel to the left and top.
                        Rect tmpRect = new Rect(this.Parent.X + X - 1, this.Parent.Y + Y - 1, (int)this.InputSize.x + 1, (int)this.InputSize.y + 1);

                        object tmpHandleObject = AdvGame.FScene.Input.FInput.handleObject;
                        // While the callbacks run, handleObject is set to this list if the pointer
                        // is active outside that area. Afterwards the previous holder is put back,
                        // unless a callback replaced the list as holder.
                        if (FInput.MouseType != FMouseType.None && !tmpRect.Contains(new Vector2(mouseX, mouseY)))
                        {
                            AdvGame.FScene.Input.FInput.handleObject = this;
                        }

                        int startRow = (int)(this.m_depthY / DataSize1.y);
                        // startRow truncates the offset, and an offset that is not on a cell
                        // boundary shows one extra partial row: depthY 150 with cell height 100
                        // gives rows 1 to 4 in a 3-row view.
                        int endRow = startRow + this.m_rowCount + (this.m_depthY % DataSize1.y == 0 ? 0 : 1);

                        int startCol = (int)(this.m_depthX / DataSize1.x);
                        int endCol = startCol + this.m_columnCount + (this.m_depthX % DataSize1.x == 0 ? 0 : 1);

                        // With 5 columns, row 1 and column 0 give a first visible index of 5.
                        this.m_startIndex = startRow * m_maxColumn + startCol;
                        for (int i = startRow; i < endRow; i++)
                        {
                            for (int j = startCol; j < endCol; j++)
                            {
                                int k = i * m_maxColumn + j;
                                if (k < m_dataLength && k > -1)
                                {
                                    // The negated remainder shifts the first visible cell up or
                                    // left by its hidden part, so depthY 150 puts row 1 at y - 50.
                                    // Positions count from m_startIndex, so columns are relative
                                    // to startCol.
                                    float destX = x + (-m_depthX % DataSize1.x + (k - m_startIndex) % m_maxColumn * DataSize1.x);
                                    float destY = y + (-m_depthY % DataSize1.y + (k - m_startIndex) / m_maxColumn * DataSize1.y);
                                    UpdataData(k, milliseconds, destX, destY);
                                }
                            }
                        }

                        if (AdvGame.FScene.Input.FInput.handleObject == this)
                        {
                            AdvGame.FScene.Input.FInput.handleObject = tmpHandleObject;
                        }
                    }
                }
            }

            float tmpScrollSpeedX;
            int offY;
            int offX;

            tmpScrollSpeedX = m_speedX2 ? ScrollSpeedx2 : this.ScrollSpeed;
            int tmpLastDepthY = m_depthY;
            // Each frame applies pending divided by the divisor, truncated, and removes that much
            // from the pending amount. Pending 120 with divisor 3.75 moves 32, then 23 of the
            // remaining 88, and so on until a step truncates to 0 and the rest is dropped. The
            // offset moves opposite to the sign of the pending amount.
            offY = (int)(m_willScrollY / tmpScrollSpeedX);
            if (offY == 0)
            {
                m_willScrollY = 0;
            }
            else
            {
                m_willScrollY -= offY;
            }

            m_depthY -= offY;

            // Past the end with EnableAnimation, half the overshoot is pulled back each frame (40,
            // 20, 10), never more than MAX_OVER_Y beyond the end; without EnableAnimation the
            // offset is clamped at once.
            if (m_depthY >= this.m_maxDepthY)
            {
                if (EnableAnimation)
                {
                    m_depthY += -(m_depthY - m_maxDepthY) / 2;
                    if (m_depthY > m_maxDepthY + this.MAX_OVER_Y)
                    {
                        m_depthY = m_maxDepthY + this.MAX_OVER_Y;
                    }

                    if (m_depthY < m_maxDepthY)
                    {
                        m_depthY = m_maxDepthY;
                    }
                }
                else
                {
                    m_depthY = m_maxDepthY;
                }
            }
            // Before the start the same rule applies mirrored: -40 becomes -20, limited to
            // -MAX_OVER_Y.
            if (m_depthY < 0)
            {
                if (EnableAnimation)
                {
                    m_depthY += -m_depthY / 2;
                    if (m_depthY < -this.MAX_OVER_Y)
                    {
                        m_depthY = -this.MAX_OVER_Y;
                    }

                    if (m_depthY > 0)
                    {
                        m_depthY = 0;
                    }
                }
                else
                {
                    m_depthY = 0;
                }
            }

            // IsScrolling marks any offset change this frame on either axis, and Moved is raised
            // at most once per frame.
            if (tmpLastDepthY != m_depthY)
            {
                IsScrolling = true;
            }

            int tmpLastDepthX = m_depthX;
            offX = (int)(m_willScrollX / tmpScrollSpeedX);
            if (offX == 0)
            {
                m_willScrollX = 0;
            }
            else
            {
                m_willScrollX -= offX;
            }
            m_depthX -= offX;
            if (m_depthX > m_maxDepthX)
            {
                if (EnableAnimation)
                {
                    m_depthX += -(m_depthX - m_maxDepthX) / 2;
                    if (m_depthX > m_maxDepthX + this.MAX_OVER_X)
                    {
                        m_depthX = m_maxDepthX + this.MAX_OVER_X;
                    }

                    if (m_depthX < m_maxDepthX)
                    {
                        m_depthX = m_maxDepthX;
                    }
                }
                else
                {
                    m_depthX = m_maxDepthX;
                }
            }

            if (m_depthX < 0)
            {
                if (EnableAnimation)
                {
                    m_depthX += -m_depthX / 2;
                    if (m_depthX < -this.MAX_OVER_X)
                    {
                        m_depthX = -this.MAX_OVER_X;
                    }

                    if (m_depthX > 0)
                    {
                        m_depthX = 0;
                    }
                }
                else
                {
                    m_depthX = 0;
                }
            }

            if (tmpLastDepthX != m_depthX)
            {
                IsScrolling = true;
            }

            if (IsScrolling && this.Moved != null)
            {
                this.Moved(this, EventArgs.Empty);
            }

            // Input is handled when no object holds it, this list holds it, the modal parent holds
            // it, or no press of this list is waiting for its release.
            if (m_firstAddValue || FInput.handleObject == null || FInput.handleObject == this || (Parent.Modal && FInput.handleObject == Parent))
            {
                // With CanneclInputWhenMoving set, all press, drag and tap handling waits until
                // the offsets stop changing.
                if (CanneclInputWhenMoving && IsScrolling)
                {
                    return;
                }
                // Release handling runs on the first frame without pointer input after a press
                // inside the list.
                if (FInput.MouseType == FMouseType.None && !m_firstAddValue)
                {
                    if (this.EnableXScroll)
                    {
                        // Returning here leaves m_firstAddValue false and skips the Y axis and all
                        // input handling below, so the release is tried again on a later frame.
                        if (m_depthX > m_maxDepthX + MAX_OVER_X || m_depthX < 0)
                        {
                            return;
                        }
                        // A fling is a pending scroll larger than ScrollTriggerDistance, 90 by
                        // default: easing switches to the faster divisor and the pending amount is
                        // multiplied by SpeedTimes.
                        bool tmpIsDoubleScroll = Math.Abs(m_willScrollX) > this.ScrollTriggerDistance;
                        if (tmpIsDoubleScroll)
                        {
                            m_speedX2 = true;
                            m_willScrollX *= this.SpeedTimes;
                        }

                        //固定滑动
                        if (EnableMoveFixedX && (m_downX == m_downX2))
                        {
                            // Fixed-step snapping runs only when the press started on a cell, that
                            // is when m_downX equals m_downX2. The column at the target offset,
                            // and the position inside it, pick the column to settle on. Only the
                            // sign of tmpDeltaX matters, and a negative SpeedTimes, or in a fling
                            // a negative ScrollSpeedx2, flips it.
                            int deltaX = mouseX - m_downX;
                            if (deltaX != 0)
                            {
                                float tmpDeltaX = deltaX * SpeedTimes * (tmpIsDoubleScroll && ScrollTriggerDistance != 0 ? ScrollSpeedx2 : 1);
                                int nowX = m_depthX + m_willScrollX;
                                int startIndex = (int)(nowX / DataSize1.x);
                                double move = nowX % DataSize1.x;
                                // With cell width 120 and MoveFixedTriggerX 30, target 290 lies 50
                                // into column 2, inside the 30 to 90 band: a negative delta keeps
                                // column 2, and a positive one takes column 3, capped at the last
                                // column. Target 250 lies 10 in, outside the band: a negative
                                // delta takes column 3, and a positive one column 2.
                                if ((move >= MoveFixedTriggerX && move <= DataSize1.x - MoveFixedTriggerX))
                                {
                                    if (tmpDeltaX < 0)
                                    {
                                        startIndex = Math.Max(0, startIndex);
                                    }
                                    else if (tmpDeltaX > 0)
                                    {
                                        startIndex = Math.Max(0, Math.Min(m_maxColumn - 1, startIndex + 1));
                                    }
                                }
                                else
                                {
                                    if (tmpDeltaX < 0)
                                    {
                                        startIndex = Math.Max(0, startIndex + 1);
                                    }
                                    else if (tmpDeltaX > 0)
                                    {
                                        startIndex = Math.Max(0, Math.Min(m_maxColumn - 1, startIndex));
                                    }
                                }

                                // The pending scroll is replaced by the distance from the current
                                // offset to the chosen column's offset, with the same sign flips
                                // as above.
                                m_willScrollX = (int)(startIndex * DataSize1.x - m_depthX)
                                   * (SpeedTimes >= 0 ? 1 : -1)
                                   * (tmpIsDoubleScroll && ScrollTriggerDistance != 0 ? (ScrollSpeedx2 >= 0 ? 1 : -1) : 1);

                            }
                        }

                    }

                    // Unlike X, the whole Y block, including the fling check, needs the press to
                    // have started on a cell.
                    if (this.EnableYScroll && (m_downY == m_downY2))
                    {
                        if (m_depthY > m_maxDepthY + MAX_OVER_Y || m_depthY < 0)
                        {
                            return;
                        }

                        bool tmpIsDoubleScroll = Math.Abs(m_willScrollY) > this.ScrollTriggerDistance;
                        if (tmpIsDoubleScroll)
                        {
                            m_speedX2 = true;
                            m_willScrollY *= this.SpeedTimes;
                        }

                        //固定滑动
                        if (EnableMoveFixedY)
                        {
                            int deltaY = mouseY - m_downY;
                            if (deltaY != 0)
                            {
                                float tmpDeltaY = deltaY * SpeedTimes * (tmpIsDoubleScroll && ScrollTriggerDistance != 0 ? ScrollSpeedx2 : 1);
                                int nowY = m_depthY + m_willScrollY;
                                int startIndex = (int)(nowY / DataSize1.y);
                                double move = nowY % DataSize1.y;
                                // Row snapping follows the column rules above, capped at the last
                                // data row.
                                if ((move >= MoveFixedTriggerY && move <= DataSize1.y - MoveFixedTriggerY))
                                {
                                    if (tmpDeltaY < 0)
                                    {
                                        startIndex = Math.Max(0, startIndex);
                                    }
                                    else if (tmpDeltaY > 0)
                                    {
                                        startIndex = Math.Max(0, Math.Min(tmpRow - 1, startIndex + 1));
                                    }
                                }
                                else
                                {
                                    if (tmpDeltaY < 0)
                                    {
                                        startIndex = Math.Max(0, startIndex + 1);
                                    }
                                    else if (tmpDeltaY > 0)
                                    {
                                        startIndex = Math.Max(0, Math.Min(tmpRow - 1, startIndex));
                                    }
                                }

                                m_willScrollY = (int)(startIndex * DataSize1.y - m_depthY)
                                    * (SpeedTimes >= 0 ? 1 : -1)
                                    * (tmpIsDoubleScroll && ScrollTriggerDistance != 0 ? (ScrollSpeedx2 >= 0 ? 1 : -1) : 1);

                            }
                        }
                    }

                    // Marks this press's release as handled.
                    m_firstAddValue = true;
                }

                // Edges are inclusive; everything below uses the InputSize rectangle at the
                // component's absolute position.
                if (mouseX >= x && mouseX <= x + InputSize.x && mouseY >= y && mouseY <= y + InputSize.y)
                {
                    if (FInput.MouseType == FMouseType.Down)
                    {
                        m_downTime = DateTime.Now;
                        m_firstAddValue = false;
                        m_speedX2 = false;
                        // A new press stops the current easing on an axis, except under fixed-step
                        // scrolling, so a snap already in progress finishes.
                        if (!EnableMoveFixedX)
                        {
                            m_willScrollX = 0;
                        }
                        if (!EnableMoveFixedY)
                        {
                            m_willScrollY = 0;
                        }

                        // The list claims input on any press inside its area, even when the
                        // pointer is not over a cell.
                        AdvGame.FScene.Input.FInput.handleObject = this;

                        // The hit test adds the hidden part of the first cell before dividing.
                        // With depthY 150, cell height 100 and the pointer 30 below the top, (30 +
                        // 50) / 100 = 0 gives the first visible row, and a pointer 60 below gives
                        // the second.
                        int inputX = (int)((mouseX - x + m_depthX % DataSize1.x) / DataSize1.x);
                        int inputY = (int)((mouseY - y + m_depthY % DataSize1.y) / DataSize1.y);
                        int dataIndex = inputX + inputY * m_maxColumn + m_startIndex;

                        if (dataIndex >= 0 && dataIndex < m_dataLength)
                        {
                            // These record only presses that land on a real cell, which enables
                            // fixed-step snapping on release.
                            m_downX2 = mouseX;
                            m_downY2 = mouseY;
                            if (this.Down != null)
                            {
                                this.Down(this, new DataListViewEventArgs(dataIndex));
                            }
                        }
                    }
                    else if (FInput.MouseType == FMouseType.Pressed)
                    {
                        AdvGame.FScene.Input.FInput.handleObject = this;
                        // Dragging adds the frame's pointer movement to the pending scroll once
                        // the pointer is more than PassX or PassY from where it was pressed;
                        // easing then applies it.
                        if (EnableXScroll && Math.Abs(mouseX - m_downX) > PassX)
                        {
                            m_willScrollX += FInput.MoveX;
                        }

                        if (EnableYScroll && Math.Abs(mouseY - m_downY) > PassY)
                        {
                            m_willScrollY += FInput.MoveY;
                        }
                    }
                    else if (FInput.MouseType == FMouseType.Clicked)
                    {
                        // A release counts as a tap only within 4 pixels, on each axis, of where
                        // the press was recorded.
                        if (Math.Abs(FInput.OldState.MouseState.DownX - mouseX) < 5
                            && Math.Abs(FInput.OldState.MouseState.DownY - mouseY) < 5)
                        {
                            AdvGame.FScene.Input.FInput.handleObject = this;

                            int inputX = (int)((mouseX - x + m_depthX % DataSize1.x) / DataSize1.x);
                            int inputY = (int)((mouseY - y + m_depthY % DataSize1.y) / DataSize1.y);
                            int dataIndex = inputX + inputY * m_maxColumn + m_startIndex;

                            if (dataIndex >= 0 && dataIndex < m_dataLength)
                            {
                                if (this.Click != null)
                                {
                                    this.Click(this, new DataListViewEventArgs(dataIndex));
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 背景颜色
        /// </summary>                               
        public Color? BGColor { get; set; }

        protected override void OnDraw(FGraphics g)
        {
            if (DrawData != null)
            {
                // Nothing is drawn without data, or with a zero cell size or column count, which
                // keeps the divisions below off zero.
                if (m_dataLength <= 0)
                {
                    return;
                }
                if (DataSize.x == 0 || DataSize.y == 0 || m_maxColumn == 0)
                {
                    return;
                }
                int x = (int)(this.Parent.X + this.X);
                int y = (int)(this.Parent.Y + this.Y);

                // Cells partly scrolled out are cut at the DrawSize edges; the early returns all
                // come before Clip, so none of them leaves the clip open.
                g.Clip(x, y, (int)DrawSize.x, (int)DrawSize.y);

                Vector2 DataSize1 = this.DataSize;

                int startRow = (int)(this.m_depthY / DataSize1.y);
                int endRow = startRow + this.m_rowCount + (this.m_depthY % DataSize1.y == 0 ? 0 : 1);

                int startCol = (int)(this.m_depthX / DataSize1.x);
                int endCol = startCol + this.m_columnCount + (this.m_depthX % DataSize1.x == 0 ? 0 : 1);

                // OnDraw also rewrites m_startIndex, and the hit tests in the next OnUpdate read
                // it.
                this.m_startIndex = startRow * m_maxColumn + startCol;
                for (int i = startRow; i < endRow; i++)
                {
                    for (int j = startCol; j < endCol; j++)
                    {
                        int k = i * m_maxColumn + j;
                        float destX = x + (-m_depthX % DataSize1.x + (k - m_startIndex) % m_maxColumn * DataSize1.x);
                        float destY = y + (-m_depthY % DataSize1.y + (k - m_startIndex) / m_maxColumn * DataSize1.y);

                        if (k < m_dataLength && k > -1)
                        {
                            DrawData(g, destX, destY, k);
                            // When templates are loaded and Game.EnableGuidSwitchTrigger is on,
                            // GuidName followed by the index is written in red over each cell.
                            if (Templates.IsDataLoaded && Game.EnableGuidSwitchTrigger)
                            {
                                g.Text(GuidName+k, destX, destY,new Color?(Color.red));
                            }
                        }

                    }
                }

                g.EndClip();
            }
        }


        /// <summary>
        /// 手动触发单击事件
        /// </summary>
        /// <param name="index"></param>    
        public void FireClick(int index)
        {
            // Raises Click with the given index as it is, without checking it against the data
            // count.
            if (this.Click != null)
            {
                this.Click(this, new DataListViewEventArgs(index));
            }
        }


        /// <summary>
        /// 停靠位置
        /// </summary>
        /// <param name="index"></param>
        public void SetIndexDock(int index)
        {
            // Scrolls so the given cell becomes the top-left one: index 7 in 5 columns gives
            // column 2, row 1, and offsets of 2 and 1 cell sizes. The offsets are not clamped
            // here, so the next OnUpdate pulls them back within range, and the pending scroll is
            // left as it is.
            m_maxColumn = ColumnShowCount;
            if (m_maxColumn == 0)
            {
                return;
            }
            m_startIndex = index;
            int tmpIndexX = index % m_maxColumn;
            int tmpIndexY = index / m_maxColumn;
            this.OffsetX = (int)(tmpIndexX * DataSize.x);
            this.OffsetY = (int)(tmpIndexY * DataSize.y);
        }

        public Vector2 GetDataLocation(int index)
        {
            // Positions are counted from m_startIndex, as in OnDraw; Vector2.zero comes back when
            // there are no columns.
            m_maxColumn = ColumnShowCount;
            if (m_maxColumn == 0)
            {
                return Vector2.zero;
            }
            int x = (int)(Parent.X + X);
            int y = (int)(Parent.Y + Y);

            // The cell size is multiplied by this component's Scale here, while OnUpdate and
            // OnDraw use the unscaled DataSize.
            Vector2 DataSize1 = new Vector2(this.DataSize.x * Scale.x, this.DataSize.y * Scale.y);

            int locationX = (int)(x + (-m_depthX % DataSize1.x + (index - m_startIndex) % m_maxColumn * DataSize1.x));
            int locationY = (int)(y + (-m_depthY % DataSize1.y + (index - m_startIndex) / m_maxColumn * DataSize1.y));

            return new Vector2(locationX, locationY);

        }

        /// <summary>
        /// 专门给挖矿那边坐标偏移做处理
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public Vector2 GetDataLocationForMining(int index)
        {
            // Recomputes visible rows, columns and m_startIndex from the current offsets with the
            // scaled cell size before delegating. These shared fields stay changed until the next
            // OnUpdate or OnDraw rewrites them, and m_maxColumn comes from the last update.
            Vector2 DataSize1 = new Vector2(this.DataSize.x * Scale.x, this.DataSize.y * Scale.y);

            this.m_rowCount = (int)Math.Ceiling(this.DrawSize.y / DataSize1.y);
            this.m_columnCount = (int)Math.Ceiling(this.DrawSize.x / DataSize1.x);

            int startRow = (int)(this.m_depthY / DataSize1.y);

            int startCol = (int)(this.m_depthX / DataSize1.x);

            this.m_startIndex = startRow * m_maxColumn + startCol;

            return this.GetDataLocation(index);
        }
        #region 事件
        /// <summary>
        /// Down时的附件信息
        /// </summary>
        public event EventHandler<DataListViewEventArgs> Down;

        /// <summary>
        /// 滚动事件
        /// </summary>
        public event EventHandler<EventArgs> Moved;

        /// <summary>
        /// 单击事件
        /// </summary>
        public event EventHandler<DataListViewEventArgs> Click;

        #endregion
    }
}
