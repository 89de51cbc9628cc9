/*
 * Shows a first-recharge reward panel, centred on the logical screen, whose layout is built once
 * in the constructor and whose reward content is filled in on the first complete show. The
 * constructor wires the button clicks and subscribes to the recharge controller's first-recharge
 * result. The claim button only sends the request: a successful result closes the form, and a
 * failed one floats the result's description for 2000 ms. OnShowed re-checks the claim button on
 * every show. It then reads the reward list, puts the leading hero reward in the portrait frame
 * and lays the remaining rewards out in a grid.
 */
namespace AdvGame.View.Forms.Recharges
{
    using AdvGame.View.Components;
    using AdvGame.View.Forms.HeroView.Components;

    using Adventure.Client.Entity.Common;
    using Adventure.Client.Logic.Entity.Template.Fight;
    using Adventure.Client.Utils;

    using System;
    using UnityEngine;
    using Adventure.Client.Logic.Controller.Recharge;

    internal class FrmFirstRecharge : FrmRecordClient
    {
        /// <summary>
        /// Holds every child added through AddChild, and OnUpdate and OnDraw forward to it, so the
        /// order of AddChild calls is the order children are handed to the manager.
        /// </summary>
        private readonly FormComponentManager components = new FormComponentManager();
        private readonly string baseFolder = AdvGame.FScene.Content.FContent.PATH_UI + "首充奖励/";

        private CButtonZoom btnBack;
        private CButtonZoom btnGet;
        private CButtonZoom btnRecharge;
        private CImage imgColor;
        private CHitArea hitHero;
        /// <summary>
        /// Set only after the hero and the reward grid are built, so later shows skip the build and
        /// do not add duplicate children.
        /// </summary>
        private bool isInitDateFirst;
        public FrmFirstRecharge(Game game)
            : base(game)
        {
            InitForm();
            this.btnBack.Click += this.btnBack_Click;
            this.btnGet.Click += this.btnGet_Click;
            this.btnRecharge.Click += this.btnRecharge_Click;
            this.hitHero.Click += hitHero_Click;

            GameCenter.Controller.Recharge.ReceiveFirstRechargeResult
           += OnReceiveFirstRechargeResult;
        }

        private void OnReceiveFirstRechargeResult(object sender, ReceiveFirstRechargeResultEventArgs e)
        {
            if(e.Result != Adventure.Client.Entity.Recharge.ReceiveFirstRechargeResult.Success)
            {
                FrmMessage.Float(UIUtils.GetEnumDescription(e.Result), 2000);
                return;
            }
            // The form closes only on success, so after a failure the player can try the claim
            // again.
            this.Close();
        }
        private void btnRecharge_Click(object sender, System.EventArgs e)
        {
            // This form is closed before the recharge records form is shown.
            this.Close();
            Game.FrmRechargeRecords.Show();
        }
        private void btnGet_Click(object sender, System.EventArgs e)
        {
            GameCenter.Controller.Recharge.ReceiveFirstRecharge();
        }

        private void btnBack_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        public override WimdowsType WimdowsType
        {
            get
            {
                return WimdowsType.FirstRecharge;
            }
        }

        public override FrmType Type
        {
            get
            {
                return FrmType.Top;
            }
        }

        protected override void OnUpdate(int milliseconds)
        {
            this.components.Update(milliseconds);
        }

        protected override void OnDraw(AdvGame.FScene.Graphics.FGraphics g)
        {
            this.components.Draw(g);
        }

        public override string[] UsingImageRoot
        {
            get
            {
                return new[] { this.baseFolder };
            }
        }

        private void AddChild(ComponentBase c)
        {
            this.components.Add(c);
        }

        public void InitForm()
        {
            // The background image sets the form size, and the form is centred on it: for example,
            // a 600-wide panel on a 720-wide logical screen gets X = (720 - 600) / 2 = 60.
            var img = AdvGame.FScene.Content.FContent.LoadImage(this.baseFolder + "bg_panel.png");
            this.Width = img.Width;
            this.Height = img.Height;
            this.X = (AdvGame.Game.LOGIC_WIDTH - this.Width) / 2;
            this.Y = (AdvGame.Game.LOGIC_HEIGHT - this.Height) / 2;

            this.AddChild(ProgressBarExtend.CreateImage(this, img, 0, 0));

            this.AddChild(ProgressBarExtend.CreateImage2(this, this.baseFolder + "text.png", 400, 0));
            this.AddChild(ProgressBarExtend.CreateImage2(this, this.baseFolder + "image.png", 30, 90 ));
            this.AddChild(ProgressBarExtend.CreateImage2(this, this.baseFolder + "avatar bar.png", 88, 340));
            this.AddChild(ProgressBarExtend.CreateImage2(this, this.baseFolder + "pink shadow.png",218, 350 ));
            this.AddChild(ProgressBarExtend.CreateImage2(this, this.baseFolder + "text2.png", 288, 370));

            // Created without an image; OnShowed assigns the quality frame that matches the hero
            // reward.
            this.imgColor = new CImage(this);
            this.imgColor.SetXY(107, 352);
            this.AddChild(this.imgColor);

            img = AdvGame.FScene.Content.FContent.LoadImage(this.baseFolder + "BackButton.png");
            this.btnBack = new CButtonZoom(this, img);
            this.btnBack.SetXY(72, 922);
            this.AddChild(this.btnBack);

            {
                img = AdvGame.FScene.Content.FContent.LoadImage(this.baseFolder + "get button.png");
                var img2 = AdvGame.FScene.Content.FContent.LoadImage(this.baseFolder + "领取灰色.png");
                // Unlike the other buttons, this one gets two images; OnShowed switches its
                // IsEnable each time the form is shown.
                this.btnGet = new CButtonZoom(this, img, img2);
            }
            this.btnGet.SetXY(281, 944);
            this.AddChild(this.btnGet);

            img = AdvGame.FScene.Content.FContent.LoadImage(this.baseFolder + "buy button.png");
            this.btnRecharge = new CButtonZoom(this, img);
            this.btnRecharge.SetXY(461, 944);
            this.AddChild(this.btnRecharge);

            // The hit area shares imgColor's top-left corner. Its size and the hero it opens are
            // set in OnShowed, once the frame image is known.
            this.hitHero = new CHitArea(this, 201);
            this.hitHero.X = this.imgColor.X;
            this.hitHero.Y = this.imgColor.Y;
            this.AddChild(this.hitHero);
        }
        private void hitHero_Click(object sender, System.EventArgs e)
        {
            // Tag is set to the hero template in OnShowed; until then, or if OnShowed stopped
            // early, the cast gives null.
            Game.FrmRechargeHeroView.Show(this.hitHero.Tag as Hero);
        }

        protected override void OnShowed()
        {
            // This runs before the one-time guard, so the claim button follows the latest
            // first-recharge status on every show.
            this.btnGet.IsEnable = GameCenter.Controller.Model.Player.RechargeRecords.FirstRechargeStatus == Adventure.Client.Entity.Recharge.FirstRechargeStatus.NoReceiveReward;
            if (isInitDateFirst) return;
            var heroReward = new System.Collections.Generic.List<Adventure.Client.Entity.Adventure.ViewReward>();
            heroReward.AddRange(GameCenter.Controller.Recharge.GetFirstRechargeReward());
            // The layout expects exactly 13 entries: one hero plus 12 items. Any other count logs
            // an error and returns with isInitDateFirst still false, so the next show tries again.
            if(heroReward.Count != 13)
            {
                DogSE.Library.Log.Logs.Error("首充奖励的数据长度不是13个 count={0}", heroReward.Count);
                return;
            }
            var firstRward = heroReward[0];
            // The first reward must be a hero, and its Param1 is used as the hero template id.
            if (firstRward.Type != Adventure.Client.Entity.Template.RewardEventType.Hero)
            {
                DogSE.Library.Log.Logs.Error("首充奖励第一个奖励必须是英雄");
                return;
            }

            var hero = Adventure.Client.Entity.Template.Templates.GetHeroTemplate(firstRward.Param1);
            var icon = AdvGame.FScene.FSprite.CreateSpriteByID(hero.IconId, this);
            // The hero icon sits at offset (52, 86) inside the quality frame.
            icon.SetXY(this.imgColor.X + 52, this.imgColor.Y + 86);
            icon.IsSplashGold = hero.QualityType == Adventure.Client.Entity.Common.QualityType.SplashGold;
            this.AddChild(icon);

            imgColor.Image = AdvGame.FScene.Content.FContent.LoadImage(this.baseFolder + hero.QualityType.GetQualityTypePng());

            // The hit area takes the frame image's size, so a tap anywhere on the frame opens the
            // hero view.
            hitHero.Width = imgColor.Image.Width;
            hitHero.Height = imgColor.Image.Height;
            hitHero.Tag = hero;

            // Removing the hero leaves the 12 item rewards, indexed from 0 for the grid.
            heroReward.RemoveAt(0);
            int lineStartx = 102, stary = 565;
            for (int i = 0; i < heroReward.Count; i++)
            {
                // The grid has four columns 134 apart and rows 126 apart. For example, i = 5 is
                // column 1, row 1, so x = 102 + 134 - 10 = 226 and y = 565 + 126 - 65 = 626.
                // Twelve items fill three rows.
                int x = lineStartx + (i % 4) * (134) - 10;
                int y = stary + (i / 4) * (126)-65;

                var ctl = new CRewardItem(this);
                ctl.SetXY(x, y);
                ctl.SetDate(heroReward[i]);
                this.AddChild(ctl);
            }
            // Reached only when every check passed and all children were added.
            isInitDateFirst = true;
            base.OnShowed();
        }
    }
}
