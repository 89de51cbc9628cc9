/*
 * Implements a basic image button. Each update it hit-tests the mouse against Bounds, offset by
 * the button's position and the parent's, and tracks a pressed flag through the mouse states
 * FInput reports, raising Down and Click. Input is examined only when no object has claimed
 * FInput.handleObject, or when a modal parent holds it; a hit claims it for this button. Drawing
 * picks the pressed, normal or disabled image from the same flag and centres Text using the size
 * cached when Text was set. Click is throttled by Interval and suppressed while Game.IsEnableEvent
 * is false.
 */
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using DogSE.Library.Log;
using System;
using System.Linq;
using UnityEngine;

namespace AdvGame.View.Components
{
    public class CButton : ComponentBase
    {
        #region 构造函数

        /// <summary>
        /// 创建指定属性按钮
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="normal"></param>
        /// <param name="pressed"></param>
        /// <param name="disenable"></param>
        /// <param name="layerDepth"></param>
        public CButton(FrmBase parent, FImage normal, FImage pressed, FImage disenable = null, int layerDepth = 0)
            : base(parent)
        {
            // Both normal and pressed images are required; subclasses without a separate pressed
            // image pass the normal one twice.
            if (normal == null || pressed == null)
                throw new Exception();

            m_normal = normal;
            m_pressed = pressed;
            m_disenable = disenable;
            m_layerDepth = layerDepth;

            FontColor = Color.white;
            // Bounds starts as the full normal image and is relative to the button's own position,
            // so a smaller or offset hit area can be assigned afterwards.
            Bounds = new Rect(0, 0, m_normal.Width, m_normal.Height);
        }

        #endregion

        #region 成员变量

        public const int DEFAULT_ANIMATION_TIMER = 300;

        /// <summary>
        /// 图片层深
        /// </summary>
        readonly int m_layerDepth;

        /// <summary>
        /// 文本数据
        /// </summary>
        string m_text;

        //文本尺寸
        protected Vector2 m_textSize;

        /// <summary>
        /// 鼠标按下
        /// </summary>
        protected bool m_isPressed;

        #endregion

        #region 注册事件
        public event EventHandler Click;
        public event EventHandler Down;

        #endregion

        #region 访问器属性

        public int LayerDepth { get { return m_layerDepth; } }

        public bool IsPressed { get { return m_isPressed; } }

        /// <summary>
        /// 文本
        /// </summary>
        public string Text
        {
            get
            {
                return m_text;
            }
            set
            {
                // Text is measured only when it actually changes, and the result is cached in
                // m_textSize for centring in OnDraw; null or empty text gives a zero size.
                if (m_text != value)
                {
                    m_text = value;
                    if (string.IsNullOrEmpty(m_text))
                    {
                        m_textSize = Vector2.zero;
                    }
                    else
                    {
                        m_textSize = FGraphics.MeasureString(m_text);
                    }
                }
            }
        }

        /// <summary>
        /// 文本颜色
        /// </summary>
        public Color FontColor { get; set; }

        /// <summary>
        /// 区域
        /// </summary>
        public Rect Bounds { get; set; }

        /// <summary>
        /// Clears only the pressed flag, so the normal image is drawn again; FInput.handleObject is
        /// left as it is.
        /// </summary>
        public void LeavePressedState()
        {
            m_isPressed = false;
        }

        public object Tag { get; set; }

        /// <summary>
        /// 按钮的各种图片资源
        /// </summary>
        protected FImage m_normal, m_pressed, m_disenable;

        //每次点击的时间间隔
        public int Interval = 200;

        //最后一次点击时间
        DateTime m_lastClickTime = DateTime.Now;

        #endregion

        #region 控件处理

        /// <summary>
        /// 渲染处理包括事件
        /// </summary>
        /// <param name="milliseconds"></param>
        protected override void OnUpdate(int milliseconds)
        {
            float x = Parent.X + X;
            float y = Parent.Y + Y;

            // Parent position, button position and Bounds offset add up: parent at (100,50), X =
            // 10 and Bounds.x = 0 give a hit rectangle starting at x = 110.
            Rect bounds = new Rect(x + Bounds.x, y + Bounds.y, Bounds.width, Bounds.height);

            //如果没有对象接受输入，或者是焦点按钮
            if (FInput.handleObject == null || (Parent.Modal && FInput.handleObject == Parent))
            {
                int mouseX = FInput.MouseX;
                int mouseY = FInput.MouseY;
                // Down inside the rectangle starts a press, and Clicked inside completes it only
                // if this button was pressed, so a press that began elsewhere never clicks.
                // Released clears the press, and holding while the pointer leaves the rectangle
                // cancels it.
                if (FInput.MouseType == FMouseType.Down)
                {
                    if (bounds.Contains(new Vector2(mouseX, mouseY)))
                    {
                        FInput.handleObject = this;
                        m_isPressed = true;
                        // Down checks Game.IsEnableEvent here, whereas the FireDown helper raises
                        // it without that check.
                        if (Down != null && Game.IsEnableEvent)
                            Down(this, EventArgs.Empty);
                    }
                }
                else if (FInput.MouseType == FMouseType.Clicked)
                {
                    if (bounds.Contains(new Vector2(mouseX, mouseY)))
                    {
                        if (m_isPressed)
                        {
                            FInput.handleObject = this;
                            FireClick();
                        }
                    }
                }
                else if (FInput.MouseType == FMouseType.Released)
                {
                    m_isPressed = false;
                }
                else if (FInput.MouseType == FMouseType.Pressed)
                {
                    if (!bounds.Contains(new Vector2(mouseX, mouseY)))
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
            float x = Parent.X + X;
            float y = Parent.Y + Y;
            Rect bounds = new Rect(x + Bounds.x, y + Bounds.y, Bounds.width, Bounds.height);
            if (IsEnable)
            {
                g.Draw(m_isPressed ? m_pressed : m_normal, x, y, m_layerDepth);
            }
            else
            {
                // A disabled button with no disabled image looks the same as an enabled one.
                if (m_disenable == null)
                {
                    g.Draw(m_isPressed ? m_pressed : m_normal, x, y, m_layerDepth);
                }
                else
                {
                    g.Draw(m_disenable, x, y, m_layerDepth);
                }
            }

            // Text is centred in the hit rectangle rather than the image. A 100-wide Bounds and
            // 40-wide text start the text 30 pixels in. Text is skipped when empty or when the
            // font colour is fully transparent.
            if (!string.IsNullOrEmpty(Text) && FontColor.a != 0)
            {
                g.Text(Text, bounds.x + (bounds.width - m_textSize.x) / 2, bounds.y + (bounds.height - m_textSize.y) / 2, null, null, 0.0, null, 110, null);
            }
        }

        #endregion

        /// <summary>
        /// 触发点击时间
        /// </summary>
        public virtual void FireClick()
        {
            if (!Game.IsEnableEvent)
                return;

            // Clicks closer together than Interval milliseconds are dropped. Because
            // m_lastClickTime starts at construction, a click within the first Interval
            // milliseconds after creation is dropped too.
            if ((DateTime.Now - m_lastClickTime).TotalMilliseconds < Interval)
            {
                return;
            }
            m_lastClickTime = DateTime.Now;
            if (Click != null)
                Click(this, EventArgs.Empty);
            else
            {
                Logs.Info("button not register Click name:{0}", GuidName);
            }
        }

        /// <summary>
        /// Raises Down regardless of Game.IsEnableEvent and only logs when no handler is attached.
        /// </summary>
        protected void FireDown()
        {
            if (Down != null)
                Down(this, EventArgs.Empty);
            else
            {
                Logs.Info("button not register Down name:{0}", GuidName);
            }
        }

        protected void CopyClick(CButton c)
        {
            // Replaces this button's Click handlers with the other button's current list. Handlers
            // added to c later are not carried over, since a delegate list is an immutable value.
            this.Click = c.Click;
        }

        /// <summary>
        /// Uses the normal image for the pressed state too, so the image no longer changes on
        /// press. A null disenable keeps the previous disabled image. Bounds is reset to the new
        /// image size, discarding any custom hit area.
        /// </summary>
        public void SetImage(FImage normal, FImage disenable = null)
        {
            if(normal == null)
            {
                Debug.LogError("normal == null");
                return;
            }
            this.m_normal = normal;
            this.m_pressed = normal;
            if(disenable != null)
            {
                this.m_disenable = disenable;
            }
            Bounds = new Rect(0, 0, m_normal.Width, m_normal.Height);
        }
    }
}
