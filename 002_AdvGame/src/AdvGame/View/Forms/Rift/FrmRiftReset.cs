/*
 * Shows a dialog offering to reset the rift for ingots: ShowWin reads today's reset count, the
 * daily limit and the player's ingots from the game model, fills in the cost, remaining count and
 * refresh countdown, then shows the dialog. The constructor builds every part once through
 * InitForm and adds each to a FormComponentManager, which is all that OnUpdate and OnDraw work
 * through. Confirming sends the cost and the next count to the rift controller if ShowWin found
 * enough ingots, otherwise floats a shortage message; the dialog closes either way and closes
 * itself when the countdown reaches zero.
 */
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Template.Global;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.RichText;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using DogSE.Library.Time;
using DogSE.Library.Util;
using System;
using UnityEngine;

namespace AdvGame.View.Forms.Rift
{
    class FrmRiftReset : FrmRecordClient
    {
        private int todayRefreshCount; //已经刷新次数
        private int maxRefreshCount; //最大刷新次数
        private int costIngot;
        /// <summary>
        /// costIngot, todayRefreshCount and this flag are filled in by ShowWin and read by
        /// btnBuy_Click, so ShowWin must run before the buy button is used.
        /// </summary>
        private bool isIngotEnough = true;

        FormComponentManager components = new FormComponentManager();

        /// <summary>
        /// 元宝不足提示色
        /// </summary>
        Color redColor = new Color(227 / 255f, 108 / 255f, 20 / 255f);

        Color blackColor = new Color(91 / 255f, 81 / 255f, 47 / 255f);

        //底板
        CImage m_background;

        //顶部的金色提示
        CImage imgTopTitle;

        public override FrmType Type
        {
            get { return FrmType.Top; }
        }


        //关闭窗体
        CButtonZoom btnClose;
        //购买按钮
        CButtonZoom btnBuy;
        //花费文字提示
        RichTextBlock2 rtfSpend;
        //剩余重置次数
        CCenterTextArea lblLessResetCount;

        //刷新倒计时
        CTextCountdown labRefreshTime;

        //刷新的后自动刷新文字
        CTextArea lblWillRefresh;


        public override Adventure.Client.Entity.Common.WimdowsType WimdowsType
        {
            get { return WimdowsType.RiftResetNotice; }
        }

        /// <summary>
        /// 底板纹理目录
        /// </summary>
        string baseFolder = FContent.PATH_UI + "冒险合并/";

        public FrmRiftReset(Game game)
            : base(game)
        {
            InitForm();
            // Wired after InitForm because btnBuy is only created there.
            btnBuy.Click += new EventHandler(btnBuy_Click);
        }

        void btnBuy_Click(object sender, EventArgs e)
        {
            if (isIngotEnough)
            {
                // Sends the next count (todayRefreshCount + 1) together with the cost ShowWin read
                // for the current count.
                GameCenter.Controller.GameRift.ResetGameRiftData(costIngot, todayRefreshCount + 1);
                Close();
            }
            else
            {
                FrmMessage.Float(Lang.Trans("资源.元宝不足通用提示"));
            }
            Close();
        }

        public override string[] UsingImageRoot
        {
            get { return new string[] { baseFolder }; }
        }

        private void InitForm()
        {

            FImage img = FContent.LoadImage(baseFolder + "其他提示_02.png");
            Width = img.Width;
            Height = img.Height;
            X = (Game.LOGIC_WIDTH - this.Width) / 2;
            Y = (Game.LOGIC_HEIGHT - this.Height) / 2;
            m_background = this.CreateImage(img, 0, 0);
            AddChild(m_background);

            img = FContent.LoadImage(baseFolder + "提示文字.png");
            imgTopTitle = this.CreateImage(img, GloFunc.Ins.X(m_background, img), m_background.Y + 60 + 20); AddChild(imgTopTitle);

            btnClose = new CButtonZoom(this, FContent.LoadImage(baseFolder + "取消.png"));
            btnClose.SetXY(105, 360);
            AddChild(btnClose);
            btnClose.Click += new EventHandler((s, e) =>
            {
                Close();
            });

            btnBuy = new CButtonZoom(this, FContent.LoadImage(baseFolder + "确定.png"));
            btnBuy.SetXY(400, 360);
            AddChild(btnBuy);

            rtfSpend = new RichTextBlock2(this, null, 300);
            // The spend text sits 20 px under the title image, and the remaining-count label is 50
            // px under the spend text, so moving the title moves both.
            rtfSpend.SetXY(220, imgTopTitle.Y + imgTopTitle.Image.Height + 20);

            rtfSpend.MaxWidth = 390;
            rtfSpend.Leading = 10;


            AddChild(rtfSpend);

            lblLessResetCount = new CCenterTextArea(this, 110);

            // The remaining-count label is placed at the background's horizontal midpoint.
            lblLessResetCount.SetXY(m_background.X + m_background.Width / 2, rtfSpend.Y + 50);

            lblLessResetCount.FontColor = GloFunc.Ins.BrownColor;

            AddChild(lblLessResetCount);

            labRefreshTime = new CTextCountdown(this);
            labRefreshTime.SetXY(230, 270);
            labRefreshTime.FontColor = blackColor;
            AddChild(labRefreshTime);

            // Placed 105 px right of the countdown on the same row, so the two read as one line.
            lblWillRefresh = this.CreateTextArea(labRefreshTime.X + 105, labRefreshTime.Y, 110);

            lblWillRefresh.FontColor = GloFunc.Ins.BrownColor;
            lblWillRefresh.Text = Lang.Trans("后自动刷新");
            AddChild(lblWillRefresh);
        }

        public void ShowWin()
        {
            todayRefreshCount = GameCenter.Controller.Model.PlayerGameRift.AlreadyResetRiftNum;
            // The daily limit is the global base plus the VIP level's extra; e.g. a base of 2, a
            // VIP extra of 1 and 1 reset already used shows 3 - 1 = 2 remaining.
            maxRefreshCount = GlobalTemplate.Rift.CanResetTimeEveryDay + GameCenter.Controller.Model.Player.VipLevelTemplate.ExtraResetRiftNum;
            // The cost is taken from the per-reset table at the index of resets already used, so
            // the table must have an entry for that count; with 1 reset used, the second entry is
            // charged.
            costIngot = GlobalTemplate.Rift.ResetRiftCostIngot[todayRefreshCount];
            // Only the text key differs between the two branches; both format the same cost.
            if (GameCenter.Controller.Model.Res.Ingot >= costIngot)
            {
                isIngotEnough = true;
                rtfSpend.Text = Lang.TransFormat("秘境.重置.血钻充足{0}", costIngot);
            }
            else
            {
                isIngotEnough = false;
                rtfSpend.Text = Lang.TransFormat("秘境.重置.血钻不足{0}", costIngot);

            }
            lblLessResetCount.Text = Lang.TransFormat("秘境.重置.剩余次数{0}", (maxRefreshCount - todayRefreshCount));
            // Seconds until the next refresh are truncated to an int for the countdown; e.g. 90.7
            // s becomes 90.
            var lessTime = GameCenter.Controller.Model.PlayerGameRift.NextRefreshTime - OneServer.NowTime;
            double secs = lessTime.TotalSeconds;
            labRefreshTime.SetLessTimeSec((int)secs);


            ShowDialog();
        }


        protected override void OnShowed()
        {
            base.OnShowed();
        }


        protected override void OnUpdate(int milliseconds)
        {
            components.Update(milliseconds);


            // Closes the dialog once the countdown has run out.
            if (labRefreshTime.GetLeftTime() <= 0)
            {
                Close();
            }

        }

        protected override void OnDraw(AdvGame.FScene.Graphics.FGraphics g)
        {
            components.Draw(g);
        }

        private void AddChild(ComponentBase c)
        {
            // Everything added here is updated and drawn by OnUpdate and OnDraw; a part that is
            // not added is never shown.
            components.Add(c);
        }

    }
}
