/*
 * Draws a row of MaxValue icons, showing CurrentValue of them with the "use" image and the rest
 * with the "not use" image. Both images are loaded from the UI content path in the constructor,
 * and drawing is placed relative to the parent's position.
 */
namespace AdvGame.View.Components
{
    using AdvGame.FScene.Graphics;
    using AdvGame.FScene.Content;
    using UnityEngine;

    /// <summary>
    /// 五角星进度条.
    /// </summary>
    public class CStartProgressBar : ComponentBase
    {
        private int m_imgWidth;
        private readonly FImage m_imgUse;
        private readonly FImage m_imgNoUse;
        private CProgressBarType m_type = CProgressBarType.RightToLeft; //默认是左右的显示的

        /// <summary>
        /// 启动五角星进度.
        /// </summary>
        public CStartProgressBar(FrmBase parent, string useImgUri, string notUseImgUri, int span = 20, int imgWidthFix = 0)
            : base(parent)
        {
            m_imgUse = FContent.LoadImage(FContent.PATH_UI + useImgUri);
            m_imgNoUse = FContent.LoadImage(FContent.PATH_UI + notUseImgUri);
            // The step per icon is this width plus StartSpan; for example, a 30-pixel image with
            // span 20 puts icons at 0, 50 and 100.
            m_imgWidth = m_imgUse.Width + imgWidthFix;
            StartSpan = span;
        }

        /// <summary>
        /// 最大值.
        /// </summary>
        public int MaxValue { get; set; }

        /// <summary>
        /// 当前值.
        /// </summary>
        public int CurrentValue { get; set; }

        protected override void OnDraw(FGraphics g)
        {
            var x = Parent.X + X;
            var y = Parent.Y + Y;

            //每次循环画一个图片
            for(int i = 0; i < MaxValue; i++)
            {
                float showX = x + (i * m_imgWidth);
                showX += StartSpan * i;                         //x方向上的顶点坐标加
                // With MaxValue 5 and CurrentValue 2, LeftToRight shows indices 3 and 4 as used,
                // and RightToLeft, the default, shows 0 and 1. Values are not clamped, so a
                // CurrentValue above MaxValue marks every icon as used.
                if (Type == CProgressBarType.LeftToRight)
                {
                    //可用的在右边，不可用的在左边
                    g.Draw(i < MaxValue - CurrentValue ? m_imgNoUse : m_imgUse, showX, y);
                }
                else if (Type == CProgressBarType.RightToLeft)
                {
                    //可用的在左边，不可用的在有边
                    g.Draw(i < CurrentValue ? m_imgUse : m_imgNoUse, showX, y);
                }
            }
        }

        /// <summary>
        /// 进度表示显示形式
        /// </summary>
        public CProgressBarType Type
        {
            get
            {
                return m_type;
            }
            set
            {
                m_type = value;
            }
        }

        /// <summary>
        /// 进度之间的间隔.
        /// </summary>
        public int StartSpan { get; set; }

        /// <summary>
        /// 五角星的宽度.
        /// </summary>
        public int ImgWidth
        {
            get
            {
                // This is the raw image width, without the imgWidthFix that is added for spacing.
                return m_imgUse.Width;
            }
        }
    }
}
