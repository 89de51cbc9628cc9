/*
 * Shows a modal confirm dialog with plain or rich text and up to two buttons. SendData or
 * SendRichData stores the text, the callback and which buttons are active. A flag set by those
 * calls picks which text component OnDraw paints. Each button closes the form and then reports its
 * choice to the stored callback, true for confirm and false for cancel. OnUpdate advances only the
 * two buttons.
 */
using System;
using UnityEngine;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Content;
using AdvGame.View.Components;
using DogSE.Library.Log;
using AdvGame.RichText;

namespace AdvGame.View.Forms
{
    /// <summary>
    /// 弹出提示界面
    /// </summary>
    class FrmPopupPrompt : FrmBase
    {
        FImage m_imgBackground, m_imgTitle;
        CTextArea m_textArea;
        RichTextBlock2 m_textArea2;
        CButtonZoom m_btnSure, m_btnCannecl;

        Action<bool> m_callbacl;
        /// <summary>
        /// True after SendRichData and false after SendData; it keeps whatever the last call set.
        /// </summary>
        bool isRich = false;

        public override FrmType Type
        {
            get
            {
                return FrmType.Top;
            }
        }

        public override string[] UsingImageRoot
        {
            get
            {
                return new string[] { FContent.PATH_UI + "floatmessage" };
            }
        }

        public FrmPopupPrompt(Game game)
            : base(game)
        {
            this.m_textArea = new CTextArea(this, 1);
            this.m_textArea.SetXY(110, 140);
            this.m_textArea.FontColor = new Color(70f/255f, 41f/255f, 0f/255f, 255f/255f);
            this.m_textArea.Width = 450;
            this.m_textArea.LineSpan = 6;
            this.m_textArea.AutoWidth = false;
            this.m_textArea.AllowMultiLine = true;
            this.m_textArea.FontScale = new Vector2(1.15f, 1.15f);

            // The rich block shares the plain area's position, width, line spacing and scale, so
            // either text lands in the same place.
            this.m_textArea2 = new RichTextBlock2(this, null, 300);
            this.m_textArea2.SetXY(110, 140);
            this.m_textArea2.MaxWidth = 450;
            this.m_textArea2.Leading = 6;
            this.m_textArea2.Scale = new Vector2(1.15f, 1.15f);

            this.m_imgBackground = FContent.LoadImage(FContent.PATH_UI + "floatmessage/其他提示_02.png");
            this.m_imgTitle = FContent.LoadImage(FContent.PATH_UI + "floatmessage/提示文字_02.png");
            this.m_btnSure = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "floatmessage/确定.png"), null);
            m_btnSure.X = 410;
            m_btnSure.Y = 350;
            // The form is closed before the callback runs, and with a null callback the click only
            // closes it.
            m_btnSure.Click += (s, e) =>
            {
                Close();
                if (m_callbacl != null)
                {
                    m_callbacl(true);
                }
            };
            this.m_btnCannecl = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "floatmessage/取消.png"), null);
            m_btnCannecl.X = 110;
            m_btnCannecl.Y = 350;
            m_btnCannecl.Click += (s, e) =>
            {
                Close();
                if (m_callbacl != null)
                {
                   m_callbacl(false);
                }
            };
            X = 0;
            // Vertically centred: with a logical height of 1280 and a background 400 high, Y is
            // 440.
            Y = (Game.LOGIC_HEIGHT - m_imgBackground.Height) / 2;
            Width = m_imgBackground.Width;
            Height = m_imgBackground.Height;
        }

        public void SendData(string message, PopupStyle style, Action<bool> callback)
        {
            isRich = false;
            m_callbacl = callback;
            this.m_textArea.Text = message;
            // Cancel is active and visible for Cannecl and OKCannecl, and confirm for OK and
            // OKCannecl; the other button is hidden and disabled.
            this.m_btnCannecl.IsEnable = this.m_btnCannecl.IsVisval = style == PopupStyle.Cannecl || style == PopupStyle.OKCannecl;
            this.m_btnSure.IsEnable = this.m_btnSure.IsVisval = style == PopupStyle.OK || style == PopupStyle.OKCannecl;
            // A lone button moves to X 276. Otherwise the two go back to 410 and 110, undoing any
            // earlier single-button layout.
            if ( style == PopupStyle.OK)
            {
                this.m_btnSure.X = 276;
            }
            else
            {
                m_btnSure.X = 410;
            }
            if ( style == PopupStyle.Cannecl)
            {
                this.m_btnCannecl.X = 276;
            }
            else
            {
                m_btnCannecl.X = 110;
            }
        }

        public void SendRichData(string message, PopupStyle style, Action<bool> callback)
        {
            isRich = true;
            m_textArea2.Text = message;
            m_callbacl = callback;
            // Button positions are not changed here, so they keep whatever X the last SendData
            // call left.
            this.m_btnCannecl.IsEnable = this.m_btnCannecl.IsVisval = style == PopupStyle.Cannecl || style == PopupStyle.OKCannecl;
            this.m_btnSure.IsEnable = this.m_btnSure.IsVisval = style == PopupStyle.OK || style == PopupStyle.OKCannecl;
        }

        protected override void OnUpdate(int milliseconds)
        {
            m_btnCannecl.Update(milliseconds);
            m_btnSure.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            g.Draw(m_imgBackground, X, Y);
            // The title image sits 268 right and 80 down from the form origin.
            g.Draw(m_imgTitle, X + 268, Y + 80);

            // Only one of the two text components is drawn, chosen by the flag the last Send call
            // set.
            if (isRich)
                m_textArea2.Draw(g);
            else
                m_textArea.Draw(g);

            m_btnCannecl.Draw(g);
            m_btnSure.Draw(g);
        }
    }
}
