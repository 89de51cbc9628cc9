/*
 * Builds a button from two CAnimation objects: the normal one loops while idle, and a click
 * switches to the click animation. Click is raised only when the click animation reports Done. The
 * m_holdThis flag links the two phases. OnUpdate sets it on a completed click and then claims
 * FInput.handleObject every update until the Done handler clears it. The hit area comes from the
 * constructor, relative to the parent, and does not follow the animations' X, Y or Scale.
 */
using System;
using System.Linq;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using DogSE.Library.Log;
using UnityEngine;

namespace AdvGame.View.Components
{
    public class CButtonAnimationWJ : ComponentBase
    {
        #region 注册事件
        public event EventHandler Click;
        #endregion

        #region 成员变量
        // 自身是否持有动画控制权，如果为是将不再接受更新
        bool m_holdThis;

        /// <summary>
        /// 鼠标按下
        /// </summary>
        private bool m_isPressed;

        /// <summary>
        /// 保持点击动画在动画播放完毕后
        /// </summary>
        public bool KeepClickAnimation { get; set; }

        /// <summary>
        /// 输入区域信息
        /// </summary>
        private int m_inputX, m_inputY, m_inputWidth, m_intputHeight;
        #endregion

        #region 构造函数
        public CButtonAnimationWJ(FrmBase parent, CAnimation normalAnimation, CAnimation clickAnimation, int inputX, int inputY, int inputWidth, int inputHeight)
            : base(parent)
        {
            this.m_inputX = inputX;
            this.m_inputY = inputY;
            this.m_inputWidth = inputWidth;
            this.m_intputHeight = inputHeight;

            NormalAnimation = normalAnimation;
            NormalAnimation.IsStop = true;
            NormalAnimation.IsLoop = true;

            ClickAnimation = clickAnimation;
            // Ends the hold, stops the click animation and only then raises Click, so listeners
            // see the click after the animation has finished.
            ClickAnimation.Done += (s, e) =>
            {
                m_holdThis = false;
                ClickAnimation.IsStop = true;
                FireClick();
            };

            ClickAnimation.IsStop = true;
            ClickAnimation.IsLoop = false;
        }
        #endregion

        public CAnimation NormalAnimation { get; private set; }
        public CAnimation ClickAnimation { get; private set; }

        #region 重写访问器属性

        public override float X
        {
            get { return NormalAnimation.X; }
            // Position setters write both animations so the click animation appears where the
            // normal one is; the getter reads only the normal animation.
            set { ClickAnimation.X = NormalAnimation.X = value; }
        }

        public override float Y
        {
            get { return NormalAnimation.Y; }
            set { ClickAnimation.Y = NormalAnimation.Y = value; }
        }

        /// <summary>
        /// 缩放读出两个动画的缩放值
        /// </summary>
        public float Scale
        {
            get
            {
                // Reads only the normal animation's horizontal scale.
                return NormalAnimation.Scale.x;
            }
            set
            {
                NormalAnimation.Scale = new Vector2(value, value);
                ClickAnimation.Scale = new Vector2(value, value);
            }
        }

        /// <summary>
        /// 获得当前控件范围
        /// </summary>
        public Rect Bounds { get; private set; }

        #endregion

        #region 控件处理

        /// <summary>
        /// 渲染处理包括事件
        /// </summary>
        /// <param name="milliseconds"></param>
        protected override void OnUpdate(int milliseconds)
        {
            // Only the animation for the current phase advances, so the normal animation is paused
            // while the click animation plays.
            var animation = m_holdThis == true ? ClickAnimation : NormalAnimation;

            animation.Update(milliseconds);

            if (m_holdThis)
            {
                // While held, input stays claimed and the hit-testing below is skipped, so
                // repeated taps cannot restart the click animation.
                FInput.handleObject = this;
                return;
            }

            float mainWindowX = Parent.X + m_inputX;
            float mainWindowY = Parent.Y + m_inputY;

            Bounds = new Rect(mainWindowX, mainWindowY, m_inputWidth, m_intputHeight);

            //如果没有对象接受输入，或者是焦点按钮
            if (FInput.handleObject == null || (Parent.Modal && FInput.handleObject == Parent))
            {
                int mouseX = FInput.MouseX;
                int mouseY = FInput.MouseY;
                if (FInput.MouseType == FMouseType.Down)
                {
                    if (Bounds.Contains(new Vector2(mouseX, mouseY)))
                    {
                        FInput.handleObject = this;
                        m_isPressed = true;
                    }
                }
                else if (FInput.MouseType == FMouseType.Clicked)
                {
                    if (Bounds.Contains(new Vector2(mouseX, mouseY)))
                    {
                        if (m_isPressed)
                        {
                            // Unlike the other buttons, a completed click does not raise Click
                            // here. It starts the click animation, and the Done handler raises
                            // Click later.
                            m_holdThis = true;
                            FInput.handleObject = this;
                            ClickAnimation.Play();
                        }
                    }
                }
                else if (FInput.MouseType == FMouseType.Released)
                {
                    m_isPressed = false;
                }
                else if (FInput.MouseType == FMouseType.Pressed)
                {
                    if (!Bounds.Contains(new Vector2(mouseX, mouseY)))
                    {
                        m_isPressed = false;
                    }
                }
            }
        }

        /// <summary>
        /// 渲染图片根据鼠标移动更新图片
        /// </summary>
        /// <param name="g"></param>
        protected override void OnDraw(FGraphics g)
        {
            // With KeepClickAnimation set, the click animation is drawn even after the hold ends.
            // When both animations are drawn, the normal one is drawn after it.
            if (m_holdThis || KeepClickAnimation)
                ClickAnimation.Draw(g);

            if (NormalAnimation.IsVisval && m_holdThis == false)
                NormalAnimation.Draw(g);
        }

        #endregion

        /// <summary>
        /// Raises Click directly, without the click animation; it is public, so callers can trigger
        /// it without input.
        /// </summary>
        public void FireClick()
        {
            if (Click != null)
                Click(this, EventArgs.Empty);
        }
    }
}
