/*
 * Shows a centred dialog where the player types a redemption code and sends it to the game-active
 * controller. The panel image sets the dialog's size and centres it on the logical screen, and the
 * input box and two buttons are placed at fixed offsets inside it. Sending an empty code only
 * shows a floating message. Otherwise the code is sent and the box is cleared. The controller's
 * reply event closes the dialog on success, or floats a description of the result for any other
 * outcome. Each frame, OnUpdate and OnDraw pass the tick and the graphics on to the input box and
 * both buttons.
 */
using Adventure.Client.Entity.GameActive;
using Adventure.Client.Logic.Controller.GameActive;
using Adventure.Client.Utils;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using DogSE.Library.Util;
using System;
using UnityEngine;

namespace AdvGame.View.Forms.GameActive
{
    internal class FrmActiveCode : FrmBase
    {
        private CButtonZoom btnClose;
        private CButtonZoom btnReveice;
        private FImage imgBackground;
        private CInputBox input;

        /// <summary>
        /// Folder for this dialog's images. UsingImageRoot reports it as the dialog's only image
        /// root.
        /// </summary>
        private readonly string baseFolder = FContent.PATH_UI + "签到/";
        private Color texColor = new Color(0.3137255f, 0.2509804f, 0.1333333f, 1f);

        public override FrmType Type
        {
            get { return FrmType.Top; }
        }

        public override string[] UsingImageRoot
        {
            get { return new[] { this.baseFolder }; }
        }

        public FrmActiveCode(Game game)
            : base(game)
        {
            this.imgBackground = FContent.LoadImage(this.baseFolder + "panel.png");
            this.Width = this.imgBackground.Width;
            this.Height = this.imgBackground.Height;
            this.X = (Game.LOGIC_WIDTH - this.Width) / 2f;
            this.Y = (Game.LOGIC_HEIGHT - this.Height) / 2f;
            this.btnClose = new CButtonZoom(this, FContent.LoadImage(this.baseFolder + "关闭.png"), null, 0, 0, 0);
            // Centres the close button in the left half of the panel: with Width 800 and a
            // 200-wide button, x = (400 - 200) / 2 = 100.
            ProgressBarExtend.SetXY(this.btnClose, ((this.Width / 2) - this.btnClose.Bounds.width) / 2f, 285f);
            this.btnClose.Click += btnClose_Click;
            this.btnReveice = new CButtonZoom(this, FContent.LoadImage(this.baseFolder + "兑换.png"), null, 0, 0, 0);
            // Uses the same offset as the close button, shifted by half the panel width, so the
            // redeem button sits in the right half. Its position comes from the close button's
            // width, not its own.
            ProgressBarExtend.SetXY(this.btnReveice, (((this.Width / 2) - this.btnClose.Bounds.width) / 2f) + (this.Width / 2), 285f);
            this.btnReveice.Click += btnReveice_Click;

            this.input = new CInputBox(this, 641, 135, 0f);
            this.input.InCenter = true;
            this.input.X = 56f;
            this.input.Y = 86f;
            this.input.Tips = Lang.Trans("请输入CdKey兑换码");
            this.input.TipsFontColor = Color.white;


            // Subscribed once here in the constructor, so every reply the controller raises after
            // this point reaches this handler.
            GameCenter.Controller.GameActive.GetActiveCodeRewardReturn += GameActive_GetActiveCodeRewardReturn;
        }

        private void GameActive_GetActiveCodeRewardReturn(object sender, GetActiveCodeRewardResultEventArgs e)
        {
            // Success closes the dialog and shows nothing. Any other result value is turned into
            // text through its enum description.
            if (e.Result == GetActiveCodeRewardResults.Success)
            {
                Close();
                return;
            }

            FrmMessage.Float(UIUtils.GetEnumDescription(e.Result), 2000, null, null, null, 380f, true);
        }

        private void btnReveice_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(input.Text))
            {
                FrmMessage.Float(Lang.Trans("不能输入空的激活码"), 2000, null, null, null, 380f, true);
                return;
            }

            GameCenter.Controller.GameActive.GetActiveCodeReward(input.Text);
            // The box is cleared as soon as the request is sent, before any reply arrives.
            input.Text = string.Empty;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        protected override void OnUpdate(int milliseconds)
        {
            input.Update(milliseconds);
            this.btnReveice.Update(milliseconds);
            this.btnClose.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            // The title is centred on half the logical width plus OffsetX, 12 units below the
            // dialog's top edge.
            g.HCenterText(Lang.Trans("CDKEY兑换"), this.OffsetX + (Game.LOGIC_WIDTH / 2f), this.Y + 12f, this.texColor, null, 0.0, null, 110);
            g.Draw(this.imgBackground, this.X, this.Y, 0);
            this.input.Draw(g);
            this.btnReveice.Draw(g);
            this.btnClose.Draw(g);
        }
    }
}
