/*
 * Implements a horizontal slider that picks an integer between MinNum and MaxNum. OnUpdate maps a
 * mouse press inside an enlarged hit area to CurNum through perNumPixel, the slider travel per
 * step. While no mouse event is active, it puts the slider back on CurNum's step. OnDraw draws the
 * track, the slider and optional min, max and current numbers. perNumPixel is computed only in the
 * MaxNum setter, so MaxNum must be assigned before the first update.
 */
using AdvGame.FScene.Graphics;
using System;
using UnityEngine;
using AdvGame.FScene.Input;

namespace AdvGame.View.Components
{
    /// <summary>
    /// 进度条控件.
    /// </summary>
    public class CScrollBar : ComponentBase
    {
        private FImage m_bottomBG;          //进度条图片
        private FImage m_slider;            //滑块图片
        private int m_minNum = 1;
        private int m_maxNum = 10;
        private bool isUseNumTips = false;
        private Color fontColor = new Color(98.0f / 255.0f, 88.0f / 255.0f, 52.0f / 255.0f);//设置文字的颜色

        public ScrollBarType Type;
        public SliderType SliderMoveType;

        private int curNum = 1;             //进度条当前进度
        private bool sliderAtLeft = true;   //如果进度条只有一个标记，则使用此变量来判断Slider的位置

        private float Slider_ox;             //滑块图片默认偏移位置相对于进度条的位置
        private float Slider_oy;             //滑块图片默认偏移位置相对于进度条的位置

        public bool SliderAtLeft
        {
            get
            {
                return sliderAtLeft;
            }
            set
            {
                sliderAtLeft = value;
            }
        }

        public int CurNum
        {
            get { return curNum; }
            set
            {
                // Values are clamped into MinNum..MaxNum when assigned; changing the bounds later
                // does not re-clamp a stored value.
                curNum = value;
                if (curNum < m_minNum)
                    curNum = m_minNum;
                if (curNum > m_maxNum)
                    curNum = m_maxNum;
            }
        }

        public Color FontColor
        {
            set { fontColor = value; }
            get { return fontColor; }
        }

        public bool IsUseNumTips
        {
            set { isUseNumTips = value; }
            get { return isUseNumTips; }
        }
        
        /// <summary>
        /// 控件的最小值
        /// </summary>
        public int MinNum
        {
            get { return m_minNum; }
            set
            {
                m_minNum = value;
            }
        }

        /// <summary>
        /// 控件的最大值
        /// </summary>
        public int MaxNum
        {
            get { return m_maxNum; }
            set
            {
                m_maxNum = value;
                if (m_maxNum <= 1)
                {
                    // A 200-pixel track and a 20-pixel slider with MaxNum 10 give 180 / 9 = 20
                    // pixels per step. MaxNum of 1 or less gives the whole travel, so the single
                    // mark sits at one end or the other.
                    perNumPixel = (m_bottomBG.Width - m_slider.Width) * 1.0f;
                }
                else
                {
                    perNumPixel = (m_bottomBG.Width - m_slider.Width) * 1.0f / (m_maxNum - 1);
                }
            }
        }

        /// <summary>
        /// 背景进度条的宽度
        /// </summary>
        public int Width
        {
            get
            {
                return m_bottomBG.Width;
            }
        }

        /// <summary>
        /// 滑块图片的高度
        /// </summary>
        public int Height
        {
            get
            {
                return m_slider.Height;
            }
        }

        /// <summary>
        /// 层深度
        /// </summary>
        public int LayerDepth { get; set; }







        readonly private Vector2 nonePress = new Vector2(-1, -1);

        private float movingSliderX;             //滑动鼠标时，移动到哪个位置

        private Vector2 startPress;                //手指第一次按下的点
        private Vector2 sliderPos;
        private float SliderRectLeft;           //滑块滑动范围的左端点
        private float SliderRectRight;          //滑块滑动范围的右端点

        private Rect mInputRect;
        public Rect InputRect
        {
            get { return mInputRect; }
            set { mInputRect = value; }
        }

        public CScrollBar(FrmBase parent, FImage bottomBG, FImage slider)
            : base(parent)
        {
            if (bottomBG == null || slider == null)
            {
                throw new Exception();
            }
            m_bottomBG = bottomBG;
            m_slider = slider;
            if (bottomBG.Height < slider.Height)
            {
                // Slider_oy centers the slider vertically on the track and is negative when the
                // slider is taller; for example, a 30-pixel slider on a 10-pixel track gives -10.
                Slider_oy = -1 * (int)((slider.Height - bottomBG.Height) / 2f);
            }
            else
            {
                Slider_oy = (int)((bottomBG.Height - slider.Height) / 2f);
            }
            // The slider range extends 3 pixels past each end of the travel.
            SliderRectLeft = -3;
            SliderRectRight = m_bottomBG.Width - m_slider.Width + 3;
        }

        protected override void OnUpdate(int milliseconds)
        {
            var x = Parent.X + X;
            var y = Parent.Y + Y;

            var mouseX = FInput.MouseX;
            var mouseY = FInput.MouseY;
            if (FInput.MouseType != FMouseType.None)
            {
                if (FInput.MouseType == FMouseType.Down)
                {
                    startPress = new Vector2(mouseX, mouseY);
                }
                // The hit area is rebuilt each update from the screen position. It is 20 pixels
                // wider on each side and reaches 30 pixels above and below the track.
                InputRect = new Rect(x - 20, y - 30, m_bottomBG.Width + 40, 60 + m_bottomBG.Height);
                if (InputRect.Contains(new Vector2(mouseX, mouseY)))
                {
                    switch (SliderMoveType)
                    {
                        case SliderType.Press:
                            // 拖动进度
                            movingSliderX = mouseX - x;
                            movingSliderX = movingSliderX < SliderRectLeft ? SliderRectLeft : movingSliderX;
                            movingSliderX = movingSliderX > SliderRectRight ? SliderRectRight : movingSliderX;

                            // While pressed, the slider follows the clamped mouse offset exactly,
                            // and CurNum is derived from it with the first step counted as 1. With
                            // 20 pixels per step, an offset of 95 gives (int)(4.75 + 1) = 5, and
                            // -3 gives 0, which the setter raises to MinNum.
                            CurNum = (int)((movingSliderX / perNumPixel) + 1);
                            break;
                        case SliderType.Drag:
                            break;
                    }
                }
            }

            if (FInput.MouseType == FMouseType.None)
            {
                // With no mouse event the slider snaps to CurNum's step; for example, step 5 at 20
                // pixels lands at 80. With a single mark and SliderAtLeft false, it is placed one
                // full travel to the right, at the far end.
                if (!sliderAtLeft && m_maxNum == 1)
                {
                    movingSliderX = perNumPixel * CurNum;
                }
                else
                {
                    movingSliderX = perNumPixel * (CurNum - 1);
                }
            }
        }
        private float perNumPixel;
        protected override void OnDraw(FGraphics g)
        {
            var x = Parent.X + X;
            var y = Parent.Y + Y;

            // Nothing of this control is drawn while it is hidden, but base drawing still runs
            // afterwards.
            if (IsVisval && m_bottomBG != null && m_slider != null)
            {
                g.Draw(m_bottomBG, x, y, LayerDepth);
                g.Draw(m_slider, x + movingSliderX + Slider_ox, y + Slider_oy, LayerDepth);//控制滑块的位置
                if (isUseNumTips)
                {
                    g.Text(m_minNum.ToString(), x - 20, y - 5, fontColor);//最小值
                    g.Text(m_maxNum.ToString(), x + m_bottomBG.Width + 15, y - 5, fontColor);//最大值            
                    var startX = x + movingSliderX + m_slider.Width / 2.0f;
                    var length = CurNum.ToString().Length;
                    // The current number starts at the slider's center, minus half of 12 pixels
                    // per digit, so two digits move it 12 pixels left. When that center is below
                    // 2, it moves by 5 instead.
                    startX -= startX < 2 ? 5.0f : length * 12 / 2.0f;

                    var startY = y + m_slider.Height - 15;
                    g.Text(CurNum.ToString(), startX, startY, fontColor);//滑块中部的文字
                }
            }

            base.OnDraw(g);
        }
    }

    public enum ScrollBarType
    {
        Progress,       //单进度条
        ChangeValue     //滑动更改进度条数值
    }

    public enum SliderType
    {
        /// <summary>
        /// 按压
        /// </summary>
        Press,
        /// <summary>
        /// 拖动
        /// </summary>
        Drag
    }
}
