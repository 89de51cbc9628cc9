/*
 * Hosts the floating text messages and routes prompt and dialog requests to the other forms.
 * FloatingMessage queues instance messages, and OnUpdate advances them each frame, dropping those
 * whose Update reports completion. OnDraw then draws the rest in queue order. The static Float,
 * Popup and PopupRich helpers reach the game's shared FrmFloatingPrompt and FrmPopupPrompt through
 * Game.INS, loading their data first and then showing them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AdvGame.FScene.Graphics;
using DogSE.Library.Log;
using AdvGame.RichText;
using AdvGame.View.Components;

namespace AdvGame.View.Forms
{
    /// <summary>
    /// 浮动消息对话框
    /// </summary>
    class FrmMessage : FrmBase
    {
        public override string[] UsingImageRoot
        {
            get
            {
                return new string[] { };
            }
        }

        /// <summary>
        /// 静态指针
        /// </summary>
        static FrmMessage INS = null;

        /// <summary>
        /// 消息队列
        /// </summary>
        List<Message> m_messages;

        public override FrmType Type
        {
            get
            {
                return FrmType.Top;
            }
        }

        public FrmMessage(Game game)
            : base(game)
        {
            m_messages = new List<Message>();
            // Each construction overwrites this field, so it refers to the last FrmMessage
            // created.
            INS = this;
            // The form makes itself visible here; OnShowing and OnClosing below both return false.
            IsVisable = true;
        }

        protected override bool OnClosing()
        {
            return false;
        }

        protected override bool OnShowing()
        {
            return false;
        }

        protected override void OnUpdate(int milliseconds)
        {
            for (int i = 0; i < m_messages.Count; i++)
            {
                //该消息是否终止
                if (m_messages[i].Update(milliseconds) == true)
                {
                    m_messages.RemoveAt(i);
                    // Stepping the index back keeps the next message, which has shifted into slot
                    // i, from being skipped. With three messages where the one at index 1
                    // finished, the old third one is checked at index 1 next.
                    --i;
                }
            }
        }

        protected override void OnDraw(FGraphics g)
        {
            for (int i = 0; i < m_messages.Count; i++)
            {
                m_messages[i].Draw(g);
            }
        }

        /// <summary>
        /// 发送一条消息，加入消息系统
        /// </summary>
        /// <param name="text"></param>
        /// <param name="floatTimer"></param>
        /// <param name="color"></param>
        /// <param name="startupX"></param>
        /// <param name="startupY"></param>
        /// <param name="floatValue"></param>
        /// <param name="isUp"></param>
        public void FloatingMessage(string text, int floatTimer = 3000, Color? color = null,
            float? startupX = null, float? startupY = null, float floatValue = 380, bool isUp = true)
        {
            Vector2 size = FGraphics.MeasureString(text);

            // Unset coordinates centre the text using its measured size; with a logical width of
            // 720 and text 200 wide, x is 260.
            float x = startupX != null ? (float)startupX : (Game.LOGIC_WIDTH - size.x) / 2;
            float y = startupY != null ? (float)startupY : (Game.LOGIC_HEIGHT - size.y) / 2;
            // When no colour is passed, the message is drawn in yellow.
            Color c = color != null ? (Color)color : Color.yellow;

            // The defaults make the text rise 380 units while fading out over 3000 ms.
            FloatingMessage fm = new FloatingMessage(this, text, c, x, y, floatValue, floatTimer, isUp);

            m_messages.Add(fm);
        }

        #region 浮动消息

        /// <summary>
        /// 浮动显示消息
        /// </summary>
        /// <param name="text"></param>
        /// <param name="stopTime"></param>
        /// <param name="color"></param>
        /// <param name="startupX"></param>
        /// <param name="startupY"></param>
        /// <param name="width"></param>
        /// <param name="isUp"></param>
        public static void Float(string text, int stopTime = 2000, Color? color = null,
            float? startupX = null, float? startupY = null, float width = 380, bool isUp = true)
        {
            if (!string.IsNullOrEmpty(text))
            {
                Logs.Info(text);
                // The text and duration are set before Show, so the form is already sized for the
                // new message when it appears.
                Game.INS.FrmFloatingPrompt.SetMessage(text, stopTime);
                Game.INS.FrmFloatingPrompt.Show();
            }
        }
        #endregion

        #region 弹出框
        /// <summary>
        /// 弹出一个信息框，获取到信息后调用
        /// </summary>
        /// <param name="text"></param>
        /// <param name="style"></param>
        /// <param name="callback"></param>
        public static void Popup(string text, PopupStyle style, Action<bool> callback = null)
        {
            // Nothing is shown for empty text, or before the game and its popup form exist; in
            // that case the callback is never called.
            if (!string.IsNullOrEmpty(text) && Game.INS != null && Game.INS.FrmPopupPrompt != null)
            {
                Game.INS.FrmPopupPrompt.SendData(text, style, callback);
                Game.INS.FrmPopupPrompt.ShowDialog();
            }
        }

        public static void PopupRich(string text, PopupStyle style, Action<bool> callback = null)
        {
            if (!string.IsNullOrEmpty(text) && Game.INS != null && Game.INS.FrmPopupPrompt != null)
            {
                // Same as Popup, except the text goes to the rich text block instead of the plain
                // text area.
                Game.INS.FrmPopupPrompt.SendRichData(text, style, callback);
                Game.INS.FrmPopupPrompt.ShowDialog();
            }
        }

        #endregion
    }
}
