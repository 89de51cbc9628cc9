/*
 * Builds and runs the top menu bar: player name, team max HP, money, ingots, VIP level, worker
 * count and the lead hero's walking sprite, plus buttons that open settings, recharge records, the
 * money cheats dialog and the hero list. The constructor loads every image and animation once and
 * wires the click handlers. OnUpdate reads the controller model each frame to decide which
 * animations run or show, and rebuilds the hero sprite when the first hero changes. OnDraw then
 * paints the background, the texts and the widgets at fixed offsets from the form's X and Y.
 */
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View;
using AdvGame.View.Components;
using AdvGame.View.Forms;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Template;
using Adventure.Client.Logic.Controller.Recharge;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AdvGame.View.Forms
{
    /// <summary> 
    /// 顶部菜单 
    /// </summary> 
    public class FrmTopMenu : FrmBase
    {
        
       
        string baseFolder = FScene.Content.FContent.PATH_UI + "顶部和底部/";
        private FImage imgBackground;
        private CButton btnPay;
        private CButtonZoom btnMoreMoney;
        private CButton btnHeroList;
        private CButton btnSettings;
        FSprite sprTop;
        FImage imgPowser;
        FImage imgVip;
        CHitArea hitDiamond;
        CHitArea hitCoin;
        CAnimation aniCoinJump;
        CAnimation aniDiamondJump;
        // 金币滚动 
        CAnimation m_coinAnimation;
        CAnimation aniStopEarnings;
        CAnimation aniHalfEarnings;

        public FrmTopMenu(Game game)
            : base(game)
        {
            {
                // Fifteen-frame coin animation, stopped until OnUpdate finds a running level; it
                // also anchors the coin hit area and both earnings overlays.
                aniCoinJump = new CAnimation(this, 800, 0, new[]{ 
                                              FContent.LoadImage( FContent.PATH_UI+string.Format("顶部和底部/Old_Coin ({0}).png","1")),
                                              FContent.LoadImage( FContent.PATH_UI+string.Format("顶部和底部/Old_Coin ({0}).png","2")),
                                              FContent.LoadImage( FContent.PATH_UI+string.Format("顶部和底部/Old_Coin ({0}).png","3")),
                                              FContent.LoadImage( FContent.PATH_UI+string.Format("顶部和底部/Old_Coin ({0}).png","4")),
                                              FContent.LoadImage( FContent.PATH_UI+string.Format("顶部和底部/Old_Coin ({0}).png","5")),
                                              FContent.LoadImage( FContent.PATH_UI+string.Format("顶部和底部/Old_Coin ({0}).png","6")),
                                              FContent.LoadImage( FContent.PATH_UI+string.Format("顶部和底部/Old_Coin ({0}).png","7")),
                                              FContent.LoadImage( FContent.PATH_UI+string.Format("顶部和底部/Old_Coin ({0}).png","8")),
                                              FContent.LoadImage( FContent.PATH_UI+string.Format("顶部和底部/Old_Coin ({0}).png","9")),
                                              FContent.LoadImage( FContent.PATH_UI+string.Format("顶部和底部/Old_Coin ({0}).png","10")),
                                              FContent.LoadImage( FContent.PATH_UI+string.Format("顶部和底部/Old_Coin ({0}).png","11")),
                                              FContent.LoadImage( FContent.PATH_UI+string.Format("顶部和底部/Old_Coin ({0}).png","12")),
                                              FContent.LoadImage( FContent.PATH_UI+string.Format("顶部和底部/Old_Coin ({0}).png","13")),
                                              FContent.LoadImage( FContent.PATH_UI+string.Format("顶部和底部/Old_Coin ({0}).png","14")),
                                              FContent.LoadImage( FContent.PATH_UI+string.Format("顶部和底部/Old_Coin ({0}).png","15"))
                                              
                                          });
                aniCoinJump.X = 429;
                aniCoinJump.Y = 69;
                aniCoinJump.IsStop = true;
                // The hit area copies the animation's position and size, so it must be created
                // after X and Y are set.
                hitCoin = this.CreateHitArea(aniCoinJump.X, aniCoinJump.Y, aniCoinJump.Width, aniCoinJump.Height);
                hitCoin.GuidName = "金币";
                // Sixteen diamond frames; unlike the coin animation it is never stopped again
                // after construction, because OnUpdate does not touch its IsStop.
                aniDiamondJump = new CAnimation(this, 800, 0, new[]
                                                { 
                                              FContent.LoadImage( FContent.PATH_UI+string.Format("顶部和底部/Diamond{0}.png","0000")),
                                              FContent.LoadImage( FContent.PATH_UI+string.Format("顶部和底部/Diamond{0}.png","0001")),
                                              FContent.LoadImage( FContent.PATH_UI+string.Format("顶部和底部/Diamond{0}.png","0002")),
                                              FContent.LoadImage( FContent.PATH_UI+string.Format("顶部和底部/Diamond{0}.png","0003")),
                                              FContent.LoadImage( FContent.PATH_UI+string.Format("顶部和底部/Diamond{0}.png","0004")),
                                              FContent.LoadImage( FContent.PATH_UI+string.Format("顶部和底部/Diamond{0}.png","0005")),
                                              FContent.LoadImage( FContent.PATH_UI+string.Format("顶部和底部/Diamond{0}.png","0006")),
                                              FContent.LoadImage( FContent.PATH_UI+string.Format("顶部和底部/Diamond{0}.png","0007")),
                                              FContent.LoadImage( FContent.PATH_UI+string.Format("顶部和底部/Diamond{0}.png","0008")),
                                              FContent.LoadImage( FContent.PATH_UI+string.Format("顶部和底部/Diamond{0}.png","0009")),
                                              FContent.LoadImage( FContent.PATH_UI+string.Format("顶部和底部/Diamond{0}.png","0010")),
                                              FContent.LoadImage( FContent.PATH_UI+string.Format("顶部和底部/Diamond{0}.png","0011")),
                                              FContent.LoadImage( FContent.PATH_UI+string.Format("顶部和底部/Diamond{0}.png","0012")),
                                              FContent.LoadImage( FContent.PATH_UI+string.Format("顶部和底部/Diamond{0}.png","0013")),
                                              FContent.LoadImage( FContent.PATH_UI+string.Format("顶部和底部/Diamond{0}.png","0014")),
                                              FContent.LoadImage( FContent.PATH_UI+string.Format("顶部和底部/Diamond{0}.png","0015"))
                                              
                                          });
                aniDiamondJump.X = 425;
                aniDiamondJump.Y = 10;
                aniDiamondJump.IsStop = true;
                hitDiamond = this.CreateHitArea(aniDiamondJump.X, aniDiamondJump.Y, aniDiamondJump.Width, aniDiamondJump.Height);
                hitDiamond.GuidName = "元宝";
                imgBackground = FContent.LoadImage( FContent.PATH_UI + "顶部和底部/冒险-1280_01.png");
                btnSettings = new CButtonZoom(this,
                    FContent.LoadImage( FContent.PATH_UI + "顶部和底部/设置_01.png"));
                btnSettings.X = 17;
                btnSettings.Click += new EventHandler(btnSettings_Click);
                imgVip = FContent.LoadImage(baseFolder + "badge_small.png");
                btnPay = new CButtonZoom(this,
                    FContent.LoadImage(FContent.PATH_UI + "顶部和底部/购买_01.png"));
                btnPay.X = 624;
                btnPay.Y = 9;
                btnPay.Click += new EventHandler(btnPay_Click);
                // Shares the pay button's image and X, one row lower at Y 68.
                btnMoreMoney = new CButtonZoom(this,
                  FContent.LoadImage(FContent.PATH_UI + "顶部和底部/购买_01.png")); btnMoreMoney.SetXY(btnPay.X,68); btnMoreMoney.Click += (s, e) =>
                {

                    this.Game.FrmMoneyCheats.ShowDialog();
                };
                btnHeroList = new CButtonZoom(this,
                    FContent.LoadImage( FContent.PATH_UI + "顶部和底部/成员.png"));
                btnHeroList.GuidName = "英雄列表";
                btnHeroList.X = 297;
                btnHeroList.Click += new EventHandler(OnbtnHeroListClick);
                imgPowser = FContent.LoadImage(FContent.PATH_UI + "顶部和底部/战力.png");

                var aniIndex =1;
                // Loads Coin0001 to Coin0015: aniIndex is captured and incremented on each
                // projection, and PadLeft(4, '0') turns 1 into "0001"; the int array only supplies
                // the count of 15.
                var animalsList = Enumerable.Select(new int[15], X => FContent.LoadImage(FContent.PATH_UI + string.Format("顶部和底部/Coin{0}.png", (aniIndex++).ToString().PadLeft(4, '0')))).ToList();
                // Each AddRange appends the list to itself, so 15 becomes 30 and then 60 frames;
                // OnUpdate's rise and fade math is worked out over Images.Length.
                animalsList.AddRange(animalsList);
                animalsList.AddRange(animalsList);

                m_coinAnimation = new CAnimation(this, 366, animalsList.ToArray(), 120);
                // Range(int, int) excludes its upper bound, so X lands between 500 and 659.
                m_coinAnimation.X = 500 + UnityEngine.Random.Range(0, 160);
                m_coinAnimation.Y = 100;

                // At the last frame the coin moves to a new random X and is hidden and disabled;
                // the callback passed to Game.Invoke returns false until its timer argument
                // exceeds 500, then shows and enables the coin again and returns true.
                m_coinAnimation.OnEndFrame += (s, e) =>
                {
                    m_coinAnimation.X = 500 + UnityEngine.Random.Range(0, 160);
                    m_coinAnimation.IsEnable = false;
                    m_coinAnimation.IsVisval = false;
                   Game.Invoke((timer) =>
                   {
                       if (timer > 500)
                       {
                           m_coinAnimation.IsEnable = true;
                           m_coinAnimation.IsVisval = true;
                           return true;
                       }
                       return false;
                   });
                };
            }
            // The stop-earnings and half-earnings overlays sit 60 units right of the coin
            // animation and start hidden; OnUpdate switches their visibility from the player's
            // ActiveType.
            aniStopEarnings = new CAnimation(this, "stop earnings", 18, 750, baseAniFolder);
            aniStopEarnings.SetXY((int)aniCoinJump.X+60,(int)aniCoinJump.Y);
            aniStopEarnings.IsVisval = false;
            aniStopEarnings.PreDelay = 500;
            aniHalfEarnings = new CAnimation(this, "HalfEarning", 18, 750, baseAniFolder);
            aniHalfEarnings.SetXY((int)aniCoinJump.X + 60, (int)aniCoinJump.Y);
            aniHalfEarnings.IsVisval = false;
            aniHalfEarnings.PreDelay = 500;
        }

        void btnSettings_Click(object sender, EventArgs e)
        {
            this.Game.FrmSettings2.ShowDialog();
        }

        void btnPay_Click(object sender, EventArgs e)
        {
            this.Game.FrmRechargeRecords.Show();
        }

       


        void OnbtnHeroListClick(object sender, EventArgs e)
        {
            if (Game.FrmHeroList.IsVisable)
            {
                Game.FrmAdv.Show();
            }
            else
            {
                Game.FrmHeroList.Show();
            }
        }

        protected override void OnUpdate(int milliseconds)
        {
            // The coin animation stops when there is no player game level, when the level id is
            // negative, or when FrmAdv.State is not 0; this flag also gates the rising coin in
            // OnUpdate and OnDraw.
            aniCoinJump.IsStop= GameCenter.Controller.Model.PlayerGameLevel == null ||
                GameCenter.Controller.Model.PlayerGameLevel.CurrentGameLevelId < 0 ||
                this.Game.FrmAdv.State != 0;
            aniStopEarnings.IsVisval = GameCenter.Controller.Model.Player.ActiveType == ActiveType.NoHP;
            aniHalfEarnings.IsVisval =GameCenter.Controller.Model.Player.ActiveType == ActiveType.Half;

            // The rising coin only advances while the coin animation runs and the player's
            // ActiveType is not NoHP, so it freezes on its current frame otherwise.
            if (!aniCoinJump.IsStop && GameCenter.Controller.Model.Player.ActiveType != ActiveType.NoHP)
            {
                // Y moves from 100 toward 20 across the frames: with 60 images, frame 30 gives 100
                // - 80 * 30 / 60 = 60.
                m_coinAnimation.Y = 100 - 80 * (float)m_coinAnimation.CurrentFrame / m_coinAnimation.Images.Length;
                // The last 36 frames fade out linearly: with 60 images, frame 42 gives (60 - 42) /
                // 36 = 0.5 opacity, and frames up to 24 stay fully opaque.
                m_coinAnimation.Opacity = m_coinAnimation.CurrentFrame > m_coinAnimation.Images.Length - 36 ? ((float)(m_coinAnimation.Images.Length - m_coinAnimation.CurrentFrame) / 36) : 1;
                m_coinAnimation.Update(milliseconds);
            }
            aniDiamondJump.Update(milliseconds);
            aniCoinJump.Update(milliseconds);
            aniStopEarnings.Update(milliseconds);
            aniHalfEarnings.Update(milliseconds);
            btnSettings.Update(milliseconds);
            btnPay.Update(milliseconds);
            btnMoreMoney.Update(milliseconds);

            btnHeroList.Update(milliseconds);

            // The portrait follows the first hero in the list and is skipped when there are no
            // heroes.
            if (GameCenter.Controller.Hero != null && GameCenter.Controller.Hero.Heros.Count > 0)
            {
                // The sprite is rebuilt from the hero template when none exists yet or when
                // Heros[0].IconId no longer equals the current sprite's ID.
                if (sprTop == null || GameCenter.Controller.Hero.Heros[0].IconId != sprTop.ID)
                {
                    var o = Templates.GetHeroTemplate(GameCenter.Controller.Hero.Heros[0].HeroTemplateId);
                    sprTop = FSprite.CreateSpriteByID(o.IconId, this);
                    sprTop.Direction = SpriteDirection.Down;
                    sprTop.IsSplashGold = o.QualityType == Adventure.Client.Entity.Common.QualityType.SplashGold;
                    sprTop.X = 358;
                    sprTop.Y = 98;
                    sprTop.Walk(200);

                }
            }
            if (sprTop != null)
            {
                sprTop.Update(milliseconds);
            }
        }



        protected override void OnDraw(FGraphics g)
        {
            var team = GameCenter.Controller.Model.HeroTeam;
            g.Draw(imgBackground, this.X, this.Y);
            g.Draw(imgPowser, this.X + 56, this.Y + 62);
            //主角名字
            g.Text(GameCenter.Controller.Model.PlayerName, this.X + 114, this.Y + 19, layerDepth: 110);
            // Labels sit at fixed offsets: name and ingots on the upper row (Y + 19), max HP and
            // money on the lower row (Y + 80).
            g.Text(team.MaxHP.ToString(), this.X + 114, this.Y + 80, layerDepth: 110);
            // The money figure is the string returned by GloFunc.Ins.IsCoinOverrun for the bag's
            // Money, not the raw value.
            g.Text(GloFunc.Ins.IsCoinOverrun(GameCenter.Controller.Bag.Resouce.Money).ToString(), this.X + 487, this.Y + 80, layerDepth: 110);
            g.Text(GameCenter.Controller.Bag.Resouce.Ingot.ToString(), this.X + 487, this.Y + 19, layerDepth: 110);

            this.aniDiamondJump.Draw(g);
            this.aniCoinJump.Draw(g);

            this.btnSettings.Draw(g);
            this.btnPay.Draw(g);
            this.btnMoreMoney.Draw(g);
            this.btnHeroList.Draw(g);
            g.Draw(imgVip, this.X + 274, this.Y + 0);
            // The VIP number is centred 30 units right of the badge's left edge, drawn at 0.8
            // scale.
            g.CenterText(GameCenter.Controller.Model.Player.VipLevel.ToString(), this.X + 274+30, this.Y + 24, scale: new Vector2(0.8f,0.8f));

            // Worker capacity adds the VIP template's AddWorker to the team's MaxWorker: MaxWorker
            // 3 and AddWorker 2 with one hero out shows "1/5", centred across the logical screen
            // width.
            int iMaxWorker = (int)team.MaxWorker + GameCenter.Controller.Model.Player.VipLevelTemplate.AddWorker;
            g.HCenterText(team.CurrentOutHeroCount + "/" + iMaxWorker, this.X + Game.LOGIC_WIDTH / 2f,
                this.Y + 5 + 107);
            if (sprTop != null)
            {
                sprTop.Draw(g);
            }
            // The rising coin is drawn under the same IsStop check that gates its update.
            if (!aniCoinJump.IsStop)
            {
                m_coinAnimation.Draw(g);
            }
            aniStopEarnings.Draw(g);
            aniHalfEarnings.Draw(g);
        }
        /// <summary>
        /// Static, so it is set before any instance constructor runs, even though it is declared
        /// after the constructor that passes it to both earnings animations.
        /// </summary>
        private static readonly string baseAniFolder = FContent.PATH_UI + "成员动画/";
        /// <summary>
        /// Covers both folders the constructor loads from, the top and bottom art and the animation
        /// folder.
        /// </summary>
        public override string[] UsingImageRoot
        {
            get
            {
                return new string[] { FContent.PATH_UI + "顶部和底部", FContent.PATH_UI + "成员动画/" };
            }
        }


        public override FrmType Type
        {
            get
            {
                return FrmType.Unknwon;
            }
        }
    }
}
