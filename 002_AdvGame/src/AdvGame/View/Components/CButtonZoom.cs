/*
 * Implements an image button that shrinks while pressed and springs past its normal size before
 * settling, raising Click when the spring finishes. OnUpdate replaces CButton's input handling
 * with its own, then runs a timed state machine over m_mode and m_timeLeft that sets
 * m_currentScale. OnDraw draws the chosen image scaled by that value around its centre. Press
 * shrinks from 1 to MinScaleRate, Up grows to MaxScaleRate, and Recovery returns to 1 and fires
 * Click. Recovery2 returns to 1 without a click after the pointer leaves mid-press.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DogSE.Library.Log;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using UnityEngine;

namespace AdvGame.View.Components
{
    public class CButtonZoom : CButton
    {
        #region 变量名
        ButtomMode m_mode = ButtomMode.None;
        int m_timeLeft = 0;
        int m_layerDepth = 0;

        protected float m_currentScale = 1f;

        Vector2 m_origin;

        bool _isPressScale = true;
        public bool IsPressScale
        {
            get { return _isPressScale; }
            set
            {
                _isPressScale = value;
            }
        }

        public float MinScaleRate { get; set; }
        public float MaxScaleRate { get; set; }
        public int AnimationTime { get; set; }
        public Color DrawColor { get; set; }
        public float CurrentScale { get { return m_currentScale; }}
        #endregion

        public bool IsDrawBG = true;
        /// <summary>
        /// 创建一个放大按钮
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="normal"></param>
        /// <param name="disenable"></param>
        /// <param name="layerDepth"></param>
        public CButtonZoom(FrmBase parent, FImage normal, FImage disenable = null, int layerDepth = 0, int x = 0, int y = 0)
            : base(parent, normal, normal, disenable, layerDepth)
        {
            MinScaleRate = 0.9f;
            MaxScaleRate = 1.1f;
            m_layerDepth = layerDepth;
            m_currentScale = 1f;
            m_mode = ButtomMode.None;
            m_origin = new Vector2(normal.Width * 0.5f, normal.Height * 0.5f);
            Bounds = new Rect(0, 0, m_normal.Width, m_normal.Height);
            AnimationTime = 73;
            X = x;
            Y = y;
            DrawColor = Color.white;
        }

        /// <summary>
        /// Starts the Press phase with a full AnimationTime, plays the click sound and raises Down.
        /// Because OnUpdate replaces the base handling, this is the only input path that raises
        /// Down, and it does not check Game.IsEnableEvent.
        /// </summary>
        public void PlayDown()
        {
            m_timeLeft = AnimationTime;
            m_mode = ButtomMode.Press;
            if (m_mode == ButtomMode.Press)
            {
				AudioManager.PlayEffect ("resources/audios/Click");
            }
            FireDown();
        }

        private Dictionary<int, CButtonZoom> copyItems = new Dictionary<int, CButtonZoom>();
        /// <summary>
        /// 根据参入的参数得到其他按钮
        /// 克隆一个按钮可以公用事件
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public virtual CButtonZoom GetCopyButton(int index)
        {
            // Copies are cached per index, so repeated calls return the same button. A copy takes
            // this button's position and Click handlers when it is first created. It gets the
            // default scale settings and the index as its Tag.
            if (!copyItems.ContainsKey(index))
            {
                CButtonZoom c = new CButtonZoom(Parent, m_normal, m_disenable, LayerDepth);
                c.X = X;
                c.Y = Y;
                c.Tag = index;
                c.CopyClick(this);
                copyItems[index] = c;
            }
            return copyItems[index];
        }

        #region ComponentBase 代码
        protected override void OnUpdate(int milliseconds)
        {
            float x = Parent.X + X;
            float y = Parent.Y + Y;
            Rect bounds = new Rect(x + Bounds.x, y + Bounds.y, Bounds.width, Bounds.height);
            if (FInput.handleObject == null || (Parent.Modal && FInput.handleObject == Parent))
            {
                int mouseX = FInput.MouseX;
                int mouseY = FInput.MouseY;
                Vector2 vec = new Vector2(mouseX, mouseY);
                if (FInput.MouseType == FMouseType.Down)
                {
                    if (bounds.Contains(vec))
                    {
                        FInput.handleObject = this;
                        m_isPressed = true;
                        // With IsPressScale off, or an animation still running, no Press phase
                        // starts and the click below fires at once instead of after the animation.
                        if (IsPressScale && m_mode == ButtomMode.None)
                        {
                            PlayDown();
                        }
                    }
                }
                else if (FInput.MouseType == FMouseType.Clicked)
                {
                    if (bounds.Contains(vec))
                    {
                        FInput.handleObject = this;
                        if (m_isPressed)
                        {
                            m_isPressed = false;
                            // While an animation is running, the click is deferred. Clearing
                            // m_isPressed lets the Press phase move on through Up and Recovery,
                            // and the end of Recovery calls FireClick.
                            if (m_mode == ButtomMode.None)
                            {
                                Logs.Info("On buttomzoom3 fireclick");
                                FireClick();
                            }
                        }
                    }
                }
                else if (FInput.MouseType == FMouseType.Released)
                {
                    m_isPressed = false;
                }
                else if (FInput.MouseType == FMouseType.Pressed)
                {
                    if (!bounds.Contains(vec))
                    {
                        if (m_isPressed)
                        {
                            m_isPressed = false;
                            // Dragging out mid-press cancels the click: Recovery2 eases back to 1
                            // over half of AnimationTime and ends without FireClick.
                            m_mode = ButtomMode.Recovery2;
                            m_timeLeft = AnimationTime / 2;
                        }
                    }
                    else
                    {
                        // Keeps claiming input while the held pointer stays inside, so other
                        // controls do not react to this press.
                        if (m_isPressed)
                            FInput.handleObject = this;
                    }
                }
            }

            if (m_timeLeft > 0)
            {
                m_timeLeft -= milliseconds;
                if (m_timeLeft > 0)
                {
                    if (m_mode == ButtomMode.Press)
                    {
                        // With the defaults (73 ms, 0.9) the scale is 0.9 + t × 0.1 / 73, falling
                        // from 1 at the start to 0.9 as t reaches 0.
                        m_currentScale = MinScaleRate + (m_timeLeft * (1f - MinScaleRate)) / AnimationTime;
                    }
                    if (m_mode == ButtomMode.Up)
                    {
                        // Up moves from MinScaleRate at its start to MaxScaleRate at zero; with
                        // 0.9 and 1.1 the scale travels 0.2 over upAnimationTime.
                        m_currentScale = MaxScaleRate - (MaxScaleRate - MinScaleRate) * m_timeLeft / upAnimationTime;
                    }
                    if (m_mode == ButtomMode.Recovery || m_mode == ButtomMode.Recovery2)
                    {
                        if (MaxScaleRate > 1f)
                        {
                            m_currentScale = 1f + (MaxScaleRate - 1f) * m_timeLeft / (upAnimationTime - AnimationTime / 2f);
                        }
                        else
                        {
                            m_currentScale = 1f - m_timeLeft * (1f - MinScaleRate) / AnimationTime / 2;
                        }
                    }
                }
            }

            if (m_timeLeft <= 0 && m_mode != ButtomMode.None)
            {
                if (m_mode == ButtomMode.Recovery)
                {
                    m_mode = ButtomMode.None;
                    m_currentScale = 1f;
                    FireClick();
                }
                else if (m_mode == ButtomMode.Recovery2)
                {
                    m_mode = ButtomMode.None;
                    m_currentScale = 1f;
                }
                else if (m_mode == ButtomMode.Press)
                {
                    // If the button is still held when the shrink finishes, the mode stays Press
                    // with m_timeLeft at or below zero. This branch then runs every update and
                    // holds the scale at MinScaleRate until release.
                    if (!m_isPressed)
                    {
                        if (MaxScaleRate > 1f)
                        {
                            m_mode = ButtomMode.Up;
                            // Up lasts half of AnimationTime plus the time the Press slope would
                            // need to cover MaxScaleRate − 1. With 73 ms, 0.9 and 1.1 that is
                            // about (73 + 73) / 2 = 73 ms. The value is saved in upAnimationTime
                            // for the Up and Recovery formulas.
                            m_timeLeft = (int)((AnimationTime + (AnimationTime * (MaxScaleRate - 1)) / (1 - MinScaleRate)) / 2);
                            upAnimationTime = m_timeLeft;
                        }
                        else
                        {
                            m_mode = ButtomMode.Recovery;
                            m_timeLeft = AnimationTime / 2;
                        }
                    }
                    m_currentScale = MinScaleRate;
                }
                else if (m_mode == ButtomMode.Up)
                {
                    m_mode = ButtomMode.Recovery;
                    // Recovery lasts half the Press slope's time for MaxScaleRate − 1, truncated.
                    // With the defaults that is about 73 / 2 = 36 ms, over which the scale goes
                    // from MaxScaleRate back to 1.
                    m_timeLeft = (int)((AnimationTime * (MaxScaleRate - 1)) / (1 - MinScaleRate)) / 2;
                    m_currentScale = MaxScaleRate;
                }
            }
        }
        protected override void OnDraw(FGraphics g)
        {
            float x = Parent.X + X;
            float y = Parent.Y + Y;
            FImage image = null;
            if (IsEnable)
            {
                image = m_isPressed ? m_pressed : m_normal;
            }
            else
            {
                if (m_disenable == null)
                {
                    image = m_isPressed ? m_pressed : m_normal;
                }
                else
                {
                    image = m_disenable;
                }
            }

            // Shifts the top-left corner by half the size change so the image scales about its
            // centre. A 100-wide image at scale 1.1 starts 5 pixels to the left.
            float drawX = x - (image.Width * (m_currentScale - 1)) / 2;
            float drawY = y - (image.Height * (m_currentScale - 1)) / 2;

            if (IsDrawBG)
            {
                g.Draw(image, drawX, drawY, DrawColor, m_origin, 0, new Vector2(1, 1) * m_currentScale, m_layerDepth);
            }

            if (!string.IsNullOrEmpty(Text) && (int)FontColor.a != 0)
            {
                g.Text(Text, drawX + (image.Width - m_textSize.x) / 2, drawY + (image.Height - m_textSize.y) / 2, null, null, 0.0, null, 110, null);
            }
        }
        #endregion

        public int Height
        {
            get { return m_normal.Height; }
        }

        public int Width
        {
            get { return m_normal.Width; }
        }

        /// <summary>
        /// Duration of the current Up phase, kept after Up ends because the Recovery formula
        /// divides by it.
        /// </summary>
        private float upAnimationTime;

    }
}
