/*
 * Implements a button that plays a frame sequence once after a click, then shows the first frame
 * again and accepts input. While the sequence plays, OnUpdate only advances frames and ignores the
 * mouse. When idle, it hit-tests against the first frame's size with the same down, held, released
 * and clicked handling as the other buttons. Click is raised when the animation starts, not when
 * it ends.
 */
using System;
using System.Linq;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using DogSE.Library.Log;
using UnityEngine;

namespace AdvGame.View.Components
{
    sealed class CButtonAnimation : ComponentBase
    {
        #region 注册事件
        public event EventHandler Click;
        #endregion

        #region 成员变量

        private readonly FImage[] m_images;
        private readonly int m_singleTime;
        private readonly int m_layerDepth;

        private int m_timer;
        private int m_currentFrame;

        #endregion

        #region 构造函数

        public CButtonAnimation(FrmBase parent, FImage[] images, int totalTime, int layerDepth = 0)
            : base(parent)
        {
            //参数检测
            if (images == null || images.Length == 0)
            {
                throw new ArgumentNullException("images");
            }

            //初始化
            m_images = images;
            m_layerDepth = layerDepth;
            // Each frame lasts the integer share of totalTime: 300 ms over 4 images gives 75 ms. A
            // totalTime below the image count gives 0, so every update with positive elapsed time
            // advances a frame.
            m_singleTime = totalTime / images.Length;
        }

        #endregion

        #region 属性

        public Rect Bounds { get; protected set; }

        public object Tag { get; set; }

        bool isPlayerAnimation = false;
        public bool IsPlayerAnimation { get { return isPlayerAnimation; } }

        #endregion


        #region CateTouch

        /// <summary>
        /// 鼠标按下
        /// </summary>
        private bool m_isPressed;


        #endregion

        #region 更新函数

        /// <summary>
        /// 渲染处理包括事件
        /// </summary>
        /// <param name="milliseconds"></param>
        protected override void OnUpdate(int milliseconds)
        {
            if (isPlayerAnimation)
            {
                m_timer += milliseconds;
                // At most one frame advances per update, and the timer restarts at zero instead of
                // keeping the overshoot. A long gap between updates therefore slows the animation
                // rather than skipping frames.
                if (m_timer > m_singleTime)
                {
                    m_timer = 0;
                    m_currentFrame++;
                    if (m_currentFrame >= m_images.Length)
                    {
                        // Running past the last frame ends playback and shows frame 0; input
                        // handling resumes on the next update.
                        m_currentFrame = 0;
                        isPlayerAnimation = false;
                    }
                }
            }
            else
            {
                float mainWindowX = Parent.X + X;
                float mainWindowY = Parent.Y + Y;

                // Bounds is refreshed only while idle, so during playback it keeps the last idle
                // position.
                Bounds = new Rect(mainWindowX, mainWindowY, m_images[0].Width, m_images[0].Height);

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
                                FInput.handleObject = this;
                                // 对外触发
                                FireClick();

                                isPlayerAnimation = true;
                                m_isPressed = false;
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
        }

        /// <summary>
        /// 渲染图片根据鼠标移动更新图片
        /// </summary>
        /// <param name="g"></param>
        protected override void OnDraw(FGraphics g)
        {
            float x = Parent.X + X;
            float y = Parent.Y + Y;
            // A disabled button draws nothing at all, unlike CButton, although its input handling
            // still runs.
            if (IsEnable)
            {
                g.Draw(m_images[m_currentFrame], x, y, m_layerDepth);
            }
        }

        #endregion

        private void FireClick()
        {
            if (Click != null)
                Click(this, EventArgs.Empty);
        }
    }
}
