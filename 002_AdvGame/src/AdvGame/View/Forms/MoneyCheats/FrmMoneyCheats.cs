/*
 * Shows the gold cheat dialog: up to five deployed heroes, the remaining uses, and what the next
 * use costs and at least yields. Pressing use sends GetGoldByIngot and locks the button for 500
 * ms. The reply arrives through IncreaseGoldCheatsEvent, whose handler stores the reward and then
 * either starts FrmCrit or floats an error message. FrmCrit calls RefreshDisplay when its
 * animation ends. Because the refresh in OnShowed already cleared isJustOpen, that second refresh
 * reports the stored reward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AdvGame.FScene;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Content;
using UnityEngine;
using AdvGame.View.Forms.HeroView.Components;
using AdvGame.View.Components;
using Adventure.Client.Logic.Controller.Login;
using Adventure.Client.Entity.Common;
using Adventure.Client.Logic.Controller.Player;
using Adventure.Client.Entity.Item;
using Adventure.Client.Utils;
using AdvGame.FScene.TweenLite;

namespace AdvGame.View.Forms.MoneyCheats
{
    class FrmMoneyCheats : FrmRecordClient
    {
        public override FrmType Type
        {
            get
            {
                return FrmType.Top;
            }
        }

        public override Adventure.Client.Entity.Common.WimdowsType WimdowsType
        {
            get
            {
                return Adventure.Client.Entity.Common.WimdowsType.FrmMoneyCheats;
            }
        }

        /// <summary>
        /// True until the first RefreshDisplay after each opening; it decides which description
        /// text is shown.
        /// </summary>
        private bool isJustOpen = true;
        /// <summary>
        /// Reward from the latest server reply, shown in the description on later refreshes.
        /// </summary>
        int lastRewardCoin;
        /// <summary>
        /// Set while a use request is inside its 500 ms lock.
        /// </summary>
        bool isLockUse;

        FSprite[] m_sprites;
        FImage m_shadow;

        C3Panel2 m_background;
        CImage imgTitleBG;

        CImage imgHeroBG;
        CTextArea lblDescribe;
        CTextArea lblCost;
        CTextArea lblReward;


        CButtonZoom btnClose;
        CButtonZoom btnUse;

        /// <summary>
        /// Shadow images added by OnShowed, kept so the next OnShowed can remove them. The hero
        /// sprites are removed by type instead.
        /// </summary>
        List<ComponentBase> lstAllComponent = new List<ComponentBase>();
        FormComponentManager components = new FormComponentManager();

        string baseFolder = FScene.Content.FContent.PATH_UI + "加钱秘籍/";

        public FrmMoneyCheats(Game game)
            : base(game)
        {
            InitForm();
            this.btnUse.Click += btnUse_Click;
            // Server replies to use requests arrive through this event.
            GameCenter.Controller.Player.IncreaseGoldCheatsEvent += Player_IncreaseGoldCheatsEvent;
        }

        void Player_IncreaseGoldCheatsEvent(object sender, IncreaseGoldCheatsEventEventArgs e)
        {
            // Stored before the result check, so a failed reply also sets it.
            lastRewardCoin = e.IncreaseGoldNum;
            // Both success results go to FrmCrit, which refreshes this form when it finishes. Any
            // other result is shown as a floating message built from the result's enum
            // description, lasting 2000, and this form is not refreshed.
            if (e.Result == IncreaseGoldCheatsResult.Success
                || e.Result == IncreaseGoldCheatsResult.Success_GoldGrit)
            {
                Game.FrmCrit.ShowWin(e.IncreaseGoldNum, e.CritTimes);
            }
            else
            {
                FrmMessage.Float(UIUtils.GetEnumDescription(e.Result),2000, null,null,null,380,true);
            }
        }
 

        void btnUse_Click(object sender, EventArgs e)
        {
            // A 500 ms timer releases the lock, not the server reply. A second request can
            // therefore be sent after that time even if no answer has come.
            if (isLockUse == false)
            {
                isLockUse = true;
                GameCenter.Controller.Player.GetGoldByIngot();
                TweenLite.To(0, 1, 500, Linear.EaseIn, (float xSpan) =>
                {
                }, () =>
                {
                    isLockUse = false;
                });
            }

        }

        protected override void OnUpdate(int milliseconds)
        {
            components.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
        }


        public void RefreshDisplay()
        {
            // The cost is taken from ignotNeedNumList at the index of uses made so far. The reward
            // grows with the highest GameLevelId reached and with the number of uses made.
            var ingotNum = Adventure.Client.Entity.Template.Global.GlobalTemplate.IncreaseGoldCheats.BaseGold;
            var levelUpgrade = Adventure.Client.Entity.Template.Global.GlobalTemplate.IncreaseGoldCheats.GameLevelUpgrade;
            var usesNumUpgrade = Adventure.Client.Entity.Template.Global.GlobalTemplate.IncreaseGoldCheats.UsesNumUpgrade;
            var count = GameCenter.Controller.Model.Player.VipLevelTemplate.DayofIncreaseGoldCheats;
            var usedCount = GameCenter.Controller.Player.GetIncreaseGoldCheatsNum();
            var gameLevels = GameCenter.Controller.Model.PlayerGameLevel.GameLevels;
            int maxGameLevelID = 0;
            // Highest level id reached; stays 0 when there are no levels.
            foreach (Adventure.Client.Entity.Adventure.GameLevel gl in gameLevels)
                if (gl.GameLevelId > maxGameLevelID)
                    maxGameLevelID = gl.GameLevelId;

            // With no levels, the cost and reward labels keep their previous text.
            if (gameLevels.Count>0)
            {
                this.lblCost.Text = Adventure.Client.Entity.Template.Global.GlobalTemplate.IncreaseGoldCheats.ignotNeedNumList[usedCount].ToString();
                // For example, BaseGold 1000, GameLevelUpgrade 50, highest level id 3,
                // UsesNumUpgrade 1 and 2 uses made gives (1000 + 50 * 2) * (1 + 1 * 2) = 3300.
                this.lblReward.Text = ((ingotNum + levelUpgrade * (maxGameLevelID - 1)) * (1 + usesNumUpgrade * usedCount)).ToString();
            }

            this.lblDescribe.Width = 450;

            // The first refresh after opening shows only the remaining uses, count - usedCount.
            // Later refreshes also show lastRewardCoin.
            if (this.isJustOpen)
            {
                this.isJustOpen = false;
                this.lblDescribe.Text = DogSE.Library.Util.Lang.TransFormat("加钱秘籍.打开界面时{0}", count - usedCount);
            }
            else
                this.lblDescribe.Text = DogSE.Library.Util.Lang.TransFormat("加钱秘籍.使用{0}{1}",lastRewardCoin, count - usedCount);
        }


        protected override void OnShowed()
        {
            // Clears what the previous opening added, every FSprite child and each tracked shadow,
            // so reopening does not stack duplicates.
            components.RemoveByType(typeof(FSprite));
            foreach (var c in lstAllComponent)
                components.Remove(c);
            lstAllComponent.Clear();


            m_sprites = GetTop5Hero();
            m_shadow = FContent.LoadImage(baseFolder + "Shadow.png");
            // Centres a row of sprites spaced 82 apart on imgHeroBG. For 5 sprites the row spans 4
            // * 82 = 328, so the first sprite sits 164 left of centre. The division is integer.
            var dx1 = (int)(imgHeroBG.X + imgHeroBG.Image.Width / 2f - ((m_sprites.Length - 1) * 82) / 2);
            for (int i = 0; i < m_sprites.Length; i++)
            {
                // The shadow x and the sprite x use the same origin.
                var img = ProgressBarExtend.CreateImage(this, m_shadow, i * 82 + dx1 - 53, imgHeroBG.Y + imgHeroBG.Image.Height - 0 - 98);
                this.AddChild(img);
                lstAllComponent.Add(img);

                // Each sprite is placed 30 above the bottom of imgHeroBG, and its shadow image 98
                // above it.
                ProgressBarExtend.SetXY(m_sprites[i], i * 82 + dx1, imgHeroBG.Y + imgHeroBG.Image.Height - 0 - 30);
                this.AddChild(m_sprites[i]);
            }

            // Forces the opening description even if the form was used before.
            isJustOpen = true;
            RefreshDisplay();

            base.OnShowed();
        }


        /// <summary>
        /// Walks HeroTeam.Heros in order and takes only heroes with IsOutFight set, stopping at
        /// five. Gold-quality heroes get the gold splash. The result can have fewer than five
        /// sprites, or none.
        /// </summary>
        private FSprite[] GetTop5Hero()
        {
            var herosLi = new List<FSprite>();

            foreach (var item in GameCenter.Controller.Model.HeroTeam.Heros)
            {
                if (item.IsOutFight)
                {
                    var sp = FSprite.CreateSpriteByID(item.IconId, this);
                    sp.IsSplashGold = item.Quality == Adventure.Client.Entity.Common.QualityType.Gold;

                    herosLi.Add(sp);

                    if (herosLi.Count >= 5)
                        break;
                }
            }
            return herosLi.ToArray();
        }
       


        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        public override string[] UsingImageRoot
        {
            get { return new string[] { this.baseFolder }; }
        }

        private void InitForm()
        {
            // The panel image sets the form's size, and the form is centred on the logical screen.
            var img = FContent.LoadImage(baseFolder + "提示界面底框.png");
            this.Width = img.Width;
            this.Height = img.Height;
            this.X = (Game.LOGIC_WIDTH - Width) / 2f;
            this.Y = (Game.LOGIC_HEIGHT - Height) / 2f;
            m_background = new C3Panel2(this, img, 50, 50, 610);
            this.AddChild(m_background);

            img = FContent.LoadImage(baseFolder + "TitleBar.png");
            imgTitleBG = ProgressBarExtend.CreateImage(this, img, GloFunc.Ins.X(m_background,img) + 5, m_background.Y - img.Height / 2f + 25);
            AddChild(imgTitleBG);

            var txt = new CTextArea(this, 110);
            txt.Text = DogSE.Library.Util.Lang.Trans("加钱秘籍");
            txt.SetXY(GloFunc.Ins.X(imgTitleBG,txt)-5, GloFunc.Ins.Y(imgTitleBG,txt)-5);
            txt.FontColor = GloFunc.Ins.BrownColor;
            AddChild(txt);


            img = FContent.LoadImage(baseFolder + "HeroBG.png");
            imgHeroBG = ProgressBarExtend.CreateImage(this, img, GloFunc.Ins.X(m_background,img), imgTitleBG.Y +imgTitleBG.Image.Height  + 7);
            AddChild(imgHeroBG);


            this.lblDescribe = ProgressBarExtend.CreateTextArea(this, imgHeroBG.X + 50, imgHeroBG.Y + imgHeroBG.Image.Height + 5, 110);
            lblDescribe.FontColor = GloFunc.Ins.BrownColor;
            lblDescribe.Text = "描述";
            lblDescribe.Width = 450;
            lblDescribe.AllowMultiLine = true;
            lblDescribe.AutoWidth = false;
            lblDescribe.LineSpan = 8;
            AddChild(lblDescribe);



            img = FContent.LoadImage(baseFolder + "提示界面木板小.png");
            var imgboardbg = ProgressBarExtend.CreateImage(this, img, GloFunc.Ins.X(m_background,img), imgHeroBG.Y + imgHeroBG.Image.Height + 90);
            AddChild(imgboardbg);

            var lblDescribe2 = ProgressBarExtend.CreateTextArea(this, imgboardbg.X + 30 + 50, imgboardbg.Y + 20, 110);
            lblDescribe2.Text = DogSE.Library.Util.Lang.Trans("需要血钻");
            lblDescribe2.FontColor = GloFunc.Ins.BrownColor;
            AddChild(lblDescribe2);

            var lblDescribe3 = ProgressBarExtend.CreateTextArea(this, imgboardbg.X + 335 + 30, imgboardbg.Y + 20, 110);
            lblDescribe3.Text = DogSE.Library.Util.Lang.Trans("至少获得");
            lblDescribe3.FontColor = GloFunc.Ins.BrownColor;
            AddChild(lblDescribe3);

            img = FContent.LoadImage(baseFolder + "血钻.png");
            var imgXZ = ProgressBarExtend.CreateImage(this, img, imgboardbg.X + 25 + 30, imgboardbg.Y + 60);
            AddChild(imgXZ);

            img = FContent.LoadImage(baseFolder + "金币.png");
            var imgJB = ProgressBarExtend.CreateImage(this, img, imgboardbg.X + 290 + 30, imgXZ.Y);
            AddChild(imgJB);

            img = FContent.LoadImage(baseFolder + "arrow.png");
            var imgArrow = ProgressBarExtend.CreateImage(this, img, imgboardbg.X + 224 + 30, imgXZ.Y + 5);
            AddChild(imgArrow);


            // Cost and reward stay empty until RefreshDisplay fills them.
            this.lblCost = ProgressBarExtend.CreateTextArea(this, imgXZ.X + imgXZ.Image.Width, imgXZ.Y + 2, 110);
            lblCost.FontColor = GloFunc.Ins.WhiteColor;
            lblCost.Text = "";
            AddChild(lblCost);
            this.lblReward = ProgressBarExtend.CreateTextArea(this, imgJB.X + imgJB.Image.Width, lblCost.Y , 110);
            lblReward.FontColor = GloFunc.Ins.WhiteColor;
            lblReward.Text = "";
            AddChild(lblReward);

            imgXZ.Scale = imgJB.Scale = new Vector2(0.75f, 0.75f);

            // The two buttons sit 60 to either side of the panel's horizontal centre.
            var centetX = m_background.X + m_background.Width / 2f;
            var jj = 60;

            img = FContent.LoadImage(baseFolder + "取消.png");
            btnClose = new CButtonZoom(this, img);
            btnClose.SetXY(centetX - jj - img.Width, m_background.Y + m_background.Height - img.Height + 10); //由于背景图问题
            AddChild(btnClose);
            // Cancel only closes the dialog; no request is sent.
            btnClose.Click += (object s, EventArgs e) => { this.Close(); };


            img = FContent.LoadImage(baseFolder + "使用大button.png");
            btnUse = new CButtonZoom(this, img);
            btnUse.SetXY(centetX + jj, btnClose.Y);
            AddChild(btnUse);

        }



    }
}
