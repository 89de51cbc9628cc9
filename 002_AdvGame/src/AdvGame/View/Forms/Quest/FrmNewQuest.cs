/*
 * Shows a one-off notice panel with an icon and translated rich text, placed near the screen
 * centre. Any mouse click closes it. A click inside the panel's bounds first opens the quest form.
 */
using System;

using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using AdvGame.FScene.Content;
using AdvGame.View.Components;

using UnityEngine;
using AdvGame.RichText;
using DogSE.Library.Util;

namespace AdvGame.View.Forms.Quest
{
    /// <summary>
    /// 新手引导消息
    /// </summary>
    class FrmNewQuest : FrmBase
    {
        /// <summary>
        /// Panel and icon both come from baseFolder and are loaded once in the constructor. The
        /// panel's size sets the form's size and the text width.
        /// </summary>
        FImage imgIcon, imgPanel;

        RichTextBlock2 richText;

        string baseFolder = FContent.PATH_UI + "新手引导-1280/";

        public override string[] UsingImageRoot
        {
            get { return new string[] { baseFolder }; }
        }

        public override FrmType Type
        {
            get { return FrmType.Top; }
        }
        public FrmNewQuest(Game game)
            : base(game)
        {
            imgIcon = FContent.LoadImage(baseFolder + "navi_s0003.png");
            imgPanel = FContent.LoadImage(baseFolder + "新手引导底-小_02_02.png");

            this.richText = new RichTextBlock2(this);
            richText.Text = Lang.Trans("<c r=101 g=93 b=57>你有新的成就奖励可以领取</c><n></n><c r=101 g=93 b=57>(点击面板区域直接进入成就界面)</c>");
            // The text block is inset 40 from the left and limited to the panel width minus 80,
            // which leaves an equal 40 margin on the right.
            richText.MaxWidth = imgPanel.Width - 80;
            richText.X = 40;
            richText.Y = 30;
            base.Width = imgPanel.Width;
            base.Height = imgPanel.Height;
            // The panel is centred horizontally and then shifted 60 to the right. For example, a
            // 500-wide panel on a 1280-wide logical screen gives X = 390 + 60 = 450.
            X = (Game.LOGIC_WIDTH - imgPanel.Width) / 2f + 60;
            Y = ((Game.LOGIC_HEIGHT - imgPanel.Height) / 2f);
        }

        protected override void OnUpdate(int milliseconds)
        {
            int mx = FInput.MouseX;
            int my = FInput.MouseY;

            // The form closes on any click, inside or outside. The bounds test only decides
            // whether the quest form opens before the close.
            if (FInput.MouseType == FMouseType.Clicked)
            {
                if (mx >= X && mx <= X + Width && my >= Y && my <= Y + Height)
                {
                    Game.FrmQuest.Show();
                }
                Close();
            }
        }

        protected override void OnDraw(FGraphics g)
        {
            g.Draw(imgPanel, X, Y);

            // The icon's right edge sits 80 right of the panel's left edge, and its bottom lines
            // up with the panel's bottom.
            g.Draw(imgIcon, X - imgIcon.Width +80, Y + imgPanel.Height - imgIcon.Height);

            richText.Draw(g);
        }
    }
}
