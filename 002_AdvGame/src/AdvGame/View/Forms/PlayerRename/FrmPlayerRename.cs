/*
 * Shows a centred rename dialog whose confirm button sends the trimmed input text to the player
 * controller. It closes only when the controller raises its rename event with a success result;
 * any other result keeps it open and floats the result's enum description. The constructor loads
 * the background, sizes and centres the form from it, places the buttons and input box, and
 * subscribes to that event. The parts are not held in a component manager, so OnUpdate and OnDraw
 * drive the input and both buttons by hand.
 */
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Template.Global;
using Adventure.Client.Logic.Controller.Player;
using Adventure.Client.Utils;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using DogSE.Library.Util;
using System;
using UnityEngine;

namespace AdvGame.View.Forms.PlayerRename
{
    class FrmPlayerRename : FrmRecordClient
    {
        CButtonZoom btnClose;
        CButtonZoom btnConfirmToRename;

        FImage imgBackground;

        /// <summary>
        /// Text colour for the title and cost lines drawn in OnDraw, given as 0–255 channel values
        /// divided by 255.
        /// </summary>
        Color texColor = new Color(80 / 255f, 64 / 255f, 34 / 255f, 1);

        readonly string baseFolder = FContent.PATH_UI + "系统设置2/";

        CInputBox input;


        public override FrmType Type
        {
            get { return FrmType.Top; }
        }

        public override WimdowsType WimdowsType
        {
            get { return WimdowsType.PlayerRename; }
        }

        public override string[] UsingImageRoot
        {
            get { return new string[] { baseFolder }; }
        }

        public FrmPlayerRename(Game game)
            : base(game)
        {
            imgBackground = FContent.LoadImage(baseFolder + "panel.png");
            // The form takes the background image's size, then X and Y centre it on the logical
            // screen; e.g. a 700 px wide panel on a 1280 px logical width gets X = 290.
            Width = imgBackground.Width;
            Height = imgBackground.Height;
            X = (Game.LOGIC_WIDTH - this.Width) / 2;
            Y = (Game.LOGIC_HEIGHT - this.Height) / 2;

            btnClose = new CButtonZoom(this, FContent.LoadImage(baseFolder + "关闭.png"));
            // Centres the close button in the left half of the form; the confirm button adds Width
            // / 2 to the same offset so it sits in the right half, and it uses the close button's
            // width for that offset too.
            btnClose.SetXY((Width / 2 - btnClose.Bounds.width) / 2, 285);
            btnClose.Click += new EventHandler(btnClose_Click);

            btnConfirmToRename = new CButtonZoom(this, FContent.LoadImage(baseFolder + "确定.png"));
            btnConfirmToRename.SetXY((Width / 2 - btnClose.Bounds.width) / 2 + Width / 2, 285);
            btnConfirmToRename.Click += new EventHandler(btnConfirmToRename_Click);


            input = new CInputBox(this, 641, 135, 0);
            input.InCenter = true;
            input.X = 56;
            input.Y = 86;

            input.Tips = Lang.Trans("系统设置.主角改名.默认内容");
            input.TipsFontColor = Color.white;

            // The rename result comes back through this controller event and not from the
            // PlayerRename call, so closing on success is handled in Player_PlayerRenameEvent.
            GameCenter.Controller.Player.PlayerRenameEvent += new EventHandler<PlayerRenameEventEventArgs>(Player_PlayerRenameEvent);

        }

        void Player_PlayerRenameEvent(object sender, PlayerRenameEventEventArgs e)
        {


            Debug.LogWarning("改名结果  " + e.Result + "  新名字 " + e.NewName);
            // Only a Success result closes the dialog; any other result keeps it open and floats
            // the text taken from the enum value's description.
            if (e.Result == RenameResultType.Success)
            {
                Close();
            }
            else
            {
                FrmMessage.Float(UIUtils.GetEnumDescription(e.Result));
            }

        }

        void btnConfirmToRename_Click(object sender, EventArgs e)
        {
            // Only null or empty text is rejected here; the text is trimmed only when it is sent.
            if (string.IsNullOrEmpty(input.Text))
            {
                FrmMessage.Float(Lang.Trans("不能输入空的名字"));
                return;
            }
            GameCenter.Controller.Player.PlayerRename(input.Text.Trim());
            // The box is cleared right after sending, before the result event arrives, so a failed
            // rename leaves it empty for a new attempt.
            input.Text = string.Empty;

        }

        void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void OnUpdate(int milliseconds)
        {
            // These parts are not in a component manager, so each one must be updated here and
            // drawn in OnDraw, or it stops responding.
            input.Update(milliseconds);
            btnConfirmToRename.Update(milliseconds);
            btnClose.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {

            g.Draw(imgBackground, X, Y);
            // Both lines are centred on OffsetX plus half the logical screen width, not on the
            // form's own X; the cost line shows GlobalTemplate.Game.ReNameNeedIngot at Y + 240.
            g.HCenterText(Lang.Trans("主角改名"), OffsetX + Game.LOGIC_WIDTH / 2, Y + 12, texColor);
            g.HCenterText(Lang.TransFormat("系统设置.主角改名.花费{0}", GlobalTemplate.Game.ReNameNeedIngot), OffsetX + Game.LOGIC_WIDTH / 2, Y + 240, texColor);

            // Drawn after the background and text, so the input box and buttons appear on top.
            input.Draw(g);
            btnConfirmToRename.Draw(g);
            btnClose.Draw(g);
        }



    }
}
