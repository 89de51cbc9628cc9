/*
 * Shows a single timed prompt strip across the screen. SetMessage puts the text in a wrapped text
 * area and sizes a translucent black band to fit it. OnShowing resets the countdown,
 * InternalLoaded starts it, and OnUpdate closes the form once the elapsed time exceeds the
 * requested duration. OnDraw paints the band, then a tip image, then the text, so the text lies on
 * top.
 */
using System;
using UnityEngine;
using AdvGame.FScene.Graphics;
using DogSE.Library.Log;
using AdvGame.RichText;
using AdvGame.View.Components;
using AdvGame.FScene.Content;

namespace AdvGame.View.Forms
{
    /// <summary>
    /// 浮动提示界面
    /// </summary>
    class FrmFloatingPrompt : FrmBase
    {
        /// <summary>
        /// Default display time in milliseconds, used by the one-argument SetMessage.
        /// </summary>
        const int STOP_TIMER = 2000;
        int m_timer;
        int m_bgHeight;
        Color m_bgColor;
        bool m_beginTimer;
        CTextArea m_textArea;
        FImage m_tipImage;
        /// <summary>
        /// 播放时间
        /// </summary>
        int m_totalTimer;

        public override string[] UsingImageRoot
        {
            get
            {
                return new string[] { FContent.PATH_UI + "floatmessage" };
            }
        }

        public override FrmType Type
        {
            get
            {
                return FrmType.Top;
            }
        }

        public FrmFloatingPrompt(Game game)
            : base(game)
        {
            this.m_textArea = new CTextArea(this, 1);
            this.m_textArea.SetXY(160, 60);
            this.m_textArea.FontColor = new Color(255f/255f, 252F/255f, 196f/255f, 255f/255f);
            this.m_textArea.Width = 425;
            this.m_textArea.LineSpan = 6;
            this.m_textArea.AutoWidth = false;
            this.m_textArea.AllowMultiLine = true;
            this.m_textArea.FontScale = new Vector2(1.15f, 1.15f);
            this.m_tipImage = FContent.LoadImage(FContent.PATH_UI + "floatmessage/提示_02.png");

            this.m_bgColor = new Color(0, 0, 0, 0.6f);
            X = 0;
            // The vertical position is scaled from 552 on a 1280 logical height, so with a height
            // of 1280 the strip starts at Y 552.
            Y = 552*Game.LOGIC_HEIGHT/1280;
        }

        public void SetMessage(string message)
        {
            this.SetMessage(message, STOP_TIMER);
        }

        public void SetMessage(string message, int stopTime)
        {
            m_totalTimer = stopTime;
            this.m_textArea.Text = message;
            // The band height is the wrapped text height plus the text area's Y offset plus 26 of
            // padding; for text 80 high that is 80 + 60 + 26 = 166.
            m_bgHeight = (int)(m_textArea.GetTextHeight() + m_textArea.Y + 26);
            Width = (int)Game.LOGIC_WIDTH;
            Height = m_bgHeight;
        }

        protected override void OnUpdate(int milliseconds)
        {
            if (m_beginTimer)
            {
                m_timer += milliseconds;
                // The test is strictly greater, so with the 2000 default the form closes on the
                // first update after more than 2000 ms have accumulated.
                if (m_timer > m_totalTimer)
                {
                    m_beginTimer = false;
                    this.Close();
                }
            }
        }

        protected override bool OnShowing()
        {
            if (IsVisable == true)
            {
                IsVisable = false;
            }
            // Resetting here lets a new message restart the full duration even if the form was
            // already counting.
            m_timer = 0;
            m_beginTimer = false;

            return true;
        }

        protected override void OnDraw(FGraphics g)
        {
            Primitives2D.FillRectangle(g, X, Y, Game.LOGIC_WIDTH, m_bgHeight, m_bgColor);
            g.Draw(m_tipImage, X, Y);
            m_textArea.Draw(g);
        }

        protected override void OnClosed()
        {
            m_beginTimer = false;
        }

        protected override void InternalLoaded()
        {
            m_beginTimer = true;
        }
    }
}
