/*
 * Turns mouse or touch state inside a rectangle into Down, Pressed, Click, LongClickOnce and
 * LongClickMuti events. Each update rebuilds Bounds in screen coordinates from the parent's
 * position plus its own. Input is read only when no object has claimed it or the modal parent
 * holds it. Down records the frame count, which later decides between a short click and a long
 * click on release.
 */
using DogSE.Library.Log;
using AdvGame.FScene;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using System;
using UnityEngine;

namespace AdvGame.View.Components
{
    // this hit area not updated by component list.
    class CHitArea : ComponentBase
    {
        private int m_startPressFrameCount;

        private bool m_isPressed = false;

        private int m_layerDepth;
        
        /// <summary>
        /// Measured in frames. The setter turns any value of 5 or less into 5.
        /// </summary>
        private int m_longClickInterval = 10;

        #region property
        public int LongClickInterval
        {
            get
            {
                return this.m_longClickInterval;
            }
            set
            {
                this.m_longClickInterval = (value > 5) ? value : 5;
            }
        }

        public float Width
        {
            get;
            set;
        }

        public float Height
        {
            get;
            set;
        }

        public UnityEngine.Color DrawColor
        {
            get;
            set;
        }

        public UnityEngine.Rect Bounds
        {
            get;
            private set;
        }

        #endregion

        /// <summary>
        /// Defaults to a 200 by 200 area. layerDepth is used only when drawing the fill.
        /// </summary>
        public CHitArea(FrmBase parent, int layerDepth = 201) : base(parent)
        {
            this.Width = 200;
            this.Height = 200;
            this.DrawColor = new UnityEngine.Color(0f, 0f, 0f, 0f);
			m_layerDepth = layerDepth;
        }

        protected override void OnUpdate(int milliseconds)
        {
            this.Bounds = new UnityEngine.Rect(base.Parent.X + X, base.Parent.Y + Y, Width, Height);

            if (FInput.handleObject == null || (this.Parent.Modal && FInput.handleObject == this.Parent))
            {
                int mx = FInput.MouseX;
                int my = FInput.MouseY;

                m_isPressed = false;

                // Pressed fires on every frame the pointer is held inside. Once the hold has
                // lasted LongClickInterval frames since Down, LongClickMuti also fires on every
                // frame.
                if (FInput.MouseType == FMouseType.Pressed)
                {
                    if (this.Bounds.Contains(new UnityEngine.Vector2(mx, my)))
                    {
                        m_isPressed = true;

                        if (Pressed != null)
                        {
                            this.Pressed(this, EventArgs.Empty);
                        }

                        if (Time.frameCount - m_startPressFrameCount >= m_longClickInterval)
                        {
                            if (LongClickMuti != null)
                            {
                                this.LongClickMuti(this, EventArgs.Empty);
                            }
                        }

                        return;
                    }
                }
                else if (FInput.MouseType == FMouseType.Down)
                {
                    if (this.Bounds.Contains(new UnityEngine.Vector2(mx, my)))
                    {
                        m_startPressFrameCount = Time.frameCount;

                        if (Down != null)
                        {
                            this.Down(this, EventArgs.Empty);
                        }
                    }
                }
                else if (FInput.MouseType == FMouseType.Clicked)
                {
                    // Release inside claims the input, so components that check handleObject skip
                    // it, then compares the hold length. With the default interval of 10, Down at
                    // frame 100 followed by release at 106 fires Click, while release at 112 fires
                    // LongClickOnce.
                    if (this.Bounds.Contains(new UnityEngine.Vector2(mx, my)))
                    {
                        FInput.handleObject = this;

                        if ((Time.frameCount - m_startPressFrameCount) < m_longClickInterval)
                        {
                            if (Click != null)
                            {
                                this.Click(this, EventArgs.Empty);
                            }
                        }
                        else
                        {
                            if (LongClickOnce != null)
                            {
                                this.LongClickOnce(this, EventArgs.Empty);
                            }
                        }
                    }
                }

                m_isPressed = false;
            }
        }

        /// <summary>
        /// Bounds come from the last update. The default colour is fully transparent, so nothing is
        /// filled unless DrawColor is given some alpha.
        /// </summary>
        protected override void OnDraw(FGraphics g)
        {
            if (DrawColor.a > 0)
            {
                Primitives2D.FillRectangle(g, Bounds, DrawColor, null, m_layerDepth);
            }
        }

        public event EventHandler Click;

        public event EventHandler Down;

        public event EventHandler Pressed;

        public event EventHandler LongClickOnce;

        public event EventHandler LongClickMuti;

        //Such as item id to draw.
        public object Tag
        {
            get;
            set;
        }

        public void LeavePressedState()
        {
            this.m_isPressed = false;
        }

        /// <summary>
        /// Raises Click directly, without any bounds or input checks. With no handler, it only
        /// logs.
        /// </summary>
        public void FireClick()
        {
            if (Click != null)
            {
                this.Click(this, EventArgs.Empty);
                return;
            }

            Logs.Info("hitArea not register Click");
        }
    }
}
