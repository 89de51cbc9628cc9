/*
 * A scrollable grid scene built from a two-dimensional FOgeCell array indexed [column, row]. The
 * constructor derives the content size from the grid and adds TOP_HEIGHT to the height. Update
 * moves the view offset m_startX/m_startY by the input movement while the mouse is pressed,
 * clamping the offset to the content. Draw walks the grid and then defers to the base scene.
 */
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using AdvGame.View;

namespace AdvGame.FScene
{
    /// <summary>
    /// 迷宫
    /// </summary>
    public class FOgeScene : FScene
    {
        #region 常量

        public const int CELL_WIDTH = 32;
        public const int CELL_HEIGHT = 32;

        public const int TOP_HEIGHT = 100;

        #endregion

        #region 变量

        private FOgeCell[,] m_cells = null;     // 迷宫数据

        private int m_startX = 0;
        private int m_startY = 0;

        private int m_maxWidth = 0;
        private int m_maxHeight = 0;

        #endregion

        #region 构造

        public FOgeScene(ComponentBase parent, FOgeCell[,] cells, float width, float height)
            :base(parent, width, height)
        {
            m_cells = cells;

            // With 20 columns the content is 640 pixels wide; with 15 rows it is 100 + 480 = 580
            // pixels tall. A null array throws here.
            m_maxWidth = m_cells.GetLength(0) * CELL_WIDTH;
            m_maxHeight = TOP_HEIGHT + m_cells.GetLength(1) * CELL_HEIGHT;
        }

        #endregion

        #region 操作

        public override void Update(int frame)
        {
            int dx = FInput.MoveX;
            int dy = FInput.MoveY;
            // The view moves only in the Pressed state, so a click does not scroll it.
            if(FInput.MouseType != FMouseType.Clicked)
            {
                if(FInput.MouseType == FMouseType.Pressed)
                {
                    m_startX += dx;
                    if (m_startX > m_maxWidth - Width)
                    {
                        m_startX = (int)(m_maxWidth - Width);
                    }
                    // This check runs after the upper clamp, so content narrower than the view,
                    // where m_maxWidth - Width is negative, still pins the offset at 0. For
                    // example, content 640 wide in a 480-wide view keeps m_startX between 0 and
                    // 160.
                    if (m_startX < 0)
                    {
                        m_startX = 0;
                    }

                    m_startY += dy;
                    if (m_startY > m_maxHeight - Height)
                    {
                        m_startY = (int)(m_maxHeight - Height);
                    }
                    if (m_startY < 0)
                    {
                        m_startY = 0;
                    }
                }

                
            }
            

            base.Update(frame);
        }

        #endregion

        public override void Draw(FGraphics g)
        {
            int width = m_cells.GetLength(0);
            int height = m_cells.GetLength(1);

            for (int i = 0; i < width; ++i)
            {
                for(int j = 0; j < height; ++j)
                {
                }
            }

            for (int i = 0; i < width; ++i)
            {
                for (int j = 0; j < height; ++j)
                {
                    FOgeCell cell = m_cells[i, j];
                    if (null != cell.OgeTexture)
                    {
                    }
                }
            }
            base.Draw(g);
        }
    }
}
