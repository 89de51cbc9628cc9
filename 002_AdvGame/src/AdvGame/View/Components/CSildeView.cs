/*
 * Lays out a list of components as a paged grid, lets a horizontal drag slide the grid and fade it
 * in, and reports clicks on an item through the Click event. Each update recomputes the grid size,
 * page start and input rectangle, then positions and updates the items in view. It reads the mouse
 * only when no other object has claimed input or when the modal parent holds it. Drawing is
 * clipped to the draw area.
 */
namespace AdvGame.View.Components
{
    using System;
    using System.Collections.Generic;
    using AdvGame.FScene.Graphics;
    using AdvGame.FScene.Input;
    using UnityEngine;

    /// <summary>
    /// Carries the clicked index in Items and the item itself to Click handlers.
    /// </summary>
    public class SildeViewEventArgs : EventArgs
    {
        /// <summary>
        /// 单击项索引.
        /// </summary>
        public int ElementIndex { get; private set; } 

        /// <summary>
        /// 单击项元素.
        /// </summary>
        public ComponentBase Element { get; private set; }

        public SildeViewEventArgs(int index, ComponentBase element)
        {
            ElementIndex = index;
            Element = element;
        }
    }

    public class CSildeView : ComponentBase
    {
        private Rect m_inputRect;
        private int m_depth;
        private int m_maxDepth;
        private int m_itemWidth;
        private int m_itemHeight;
        private int m_drawWidth;
        private int m_drawHeight;
        private int m_inputWidth;
        private int m_inputHeight;

        private int m_currentPageIndex;
        private int m_maxPageIndex;
        private int m_startIndex;
        private int m_showCount;

        private FImage m_imgProgress1;
        private FImage m_imgProgress2;

        public int DrawWidth
        {
            get { return m_drawWidth; }
            set { m_drawWidth = value; }
        }

        public int DrawHeight
        {
            get { return m_drawHeight; }
            set { m_drawHeight = value; }
        }

        public int InputWidth
        {
            get { return m_inputWidth; }
            set { m_inputWidth = value; }
        }

        public int InputHeight
        {
            get { return m_inputHeight; }
            set { m_inputHeight = value; }
        }


        public List<ComponentBase> Items { get; private set; }

        /// <summary>
        /// 处理选中事件.
        /// </summary>
        public event EventHandler<SildeViewEventArgs> Click;

        public CSildeView(FImage progressImage1, FImage progressImage2, FrmBase parent, int itemWidth, int itemHeight, int inputWidth, int inputHeight, int drawWidth, int drawHeight)
            : base(parent)
        {
            m_imgProgress1 = progressImage1;
            m_imgProgress2 = progressImage2;

            m_drawWidth = drawWidth;
            m_drawHeight = drawHeight;

            m_inputWidth = inputWidth;
            m_inputHeight = inputHeight;

            m_itemWidth = itemWidth;
            m_itemHeight = itemHeight;

            Items = new List<ComponentBase>();
        }

        protected override void OnUpdate(int milliseconds)
        {
            // 每行有几个item
            var rows = (int)m_drawWidth / m_itemWidth;

            // 每列有几个item
            var cols = (int)m_drawHeight / m_itemHeight;

            m_inputRect = new Rect(Parent.X + X, Parent.Y + Y, m_inputWidth, m_inputHeight);
            // rows holds how many items fit across and cols how many fit down, so a 300 x 200 area
            // with 100 x 100 items shows 6 per page. An area smaller than one item makes
            // m_showCount 0, and the next division throws.
            m_showCount = rows * cols;
            m_maxPageIndex = Items.Count / m_showCount;
            // In that grid, page 1 starts at index 6.
            m_startIndex = m_currentPageIndex * m_showCount;

            // The slide offset m_depth is kept between 0 and this limit.
            m_maxDepth = 100;

            // 更新item位置
            for (int r = 0; r < cols; r++)
            {
                for (int c = 0; c < rows; c++)
                {
                    // In the 3-across grid on page 1, r 1 and c 2 give 3 + 2 + 6 = 11.
                    int index = rows * r + c + m_startIndex;
                    if (index >= 0 && index < Items.Count)
                    {
                        var item = Items[index];
                        // Opacity follows the slide offset, from 0 at m_depth 0 to 1 at 100, and
                        // items shift left by the same number of pixels. For example, m_depth 50
                        // gives opacity 0.5 and a 50-pixel shift.
                        item.Opacity = (float)m_depth / (float)m_maxDepth;
                        // Item positions use this component's X and Y without the parent offset,
                        // while the input rectangle adds Parent.X and Parent.Y.
                        item.X = X + -m_depth + c * m_itemWidth;
                        item.Y = Y + r * m_itemHeight;
                        item.Update(milliseconds);
                    }
                }
            }

            if (FInput.handleObject == null || (Parent.Modal && FInput.handleObject == Parent))
            {
                var mouseX = FInput.MouseX;
                var mouseY = FInput.MouseY;
                if (m_inputRect.Contains(new Vector2(mouseX, mouseY)))
                {
                    if (FInput.MouseType == FMouseType.Pressed)
                    {
                        FInput.handleObject = this; // 禁止更加底层的触摸事件

                        // 滚动
                        var moveX = FInput.MoveX;
                        // Each pressed frame adds the horizontal mouse movement to the offset,
                        // which is then held within 0..100.
                        m_depth += moveX;
                        if (m_depth >= m_maxDepth)
                        {
                            m_depth = m_maxDepth;
                        }
                        else if (m_depth < 0)
                        {
                            m_depth = 0;
                        }
                    }
                    else if (FInput.MouseType == FMouseType.Clicked)
                    {
                        FInput.handleObject = this; // 禁止更加底层的触摸事件

                        // The hit test uses the grid position shifted by the m_depth offset that
                        // the items are drawn with.
                        float col = (mouseX - m_inputRect.x + m_depth) / m_itemWidth;
                        float row = (mouseY - m_inputRect.y) / m_itemHeight;
                        // With 3-across 100-pixel items, m_depth 0 and a click 150 pixels right
                        // and 120 down on page 0, col 1.5 and row 1.2 truncate to index 1 + 3 = 4.
                        var index = (int)col + (int)row * rows + m_startIndex;
                        // Clicks on empty cells past the end of Items raise no event.
                        if (index >= 0 && index < Items.Count)
                        {
                            if (Click != null)
                            {
                                Click(this, new SildeViewEventArgs(index, Items[index]));
                            }
                        }
                    }
                }
            }

            base.OnUpdate(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            // The clip hides whatever reaches beyond DrawWidth and DrawHeight at the screen
            // position, and EndClip lifts it for later drawing.
            g.Clip((int)(Parent.X + X), (int)(Parent.Y + Y), DrawWidth, DrawHeight);

            for (int i = m_startIndex; i < m_showCount; i++)
            {
                if (i >= 0 && i < Items.Count)
                {
                    Items[i].Draw(g);
                }
            }

            g.EndClip();
        }
    }
}
