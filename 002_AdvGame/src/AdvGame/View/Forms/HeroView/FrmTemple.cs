/*
 * Builds and runs the temple hero shop screen, with seven fixed hero slots in three tiers (one
 * splash gold, two gold, four blue), the fragment total, the trades left today, a refresh
 * countdown and the close, help and refresh buttons. InitFrom creates every component once, and
 * the constructor then subscribes to the temple controller's sync, refresh and trade events.
 * BindData copies the model's TempleHeros into the slots by index, and asks for a sync when that
 * list is null. A successful trade plays a stamp animation toward the last clicked slot and then
 * rebinds. OnUpdate and OnDraw pass frames to the component manager and to each slot's sprite.
 */
using System;
using System.Collections.Generic;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using Adventure.Client.Entity.Template;
using Adventure.Client.Logic.Entity.Template.Fight;
using AdvGame.FScene;
using UnityEngine;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Temples;
using AdvGame.FScene.Content;
using DogSE.Library.Util;
using Adventure.Client.Logic.Controller.Temple;
using Adventure.Client.Utils;
using AdvGame.RichText;

using AdvGame.FScene.Graphics;

namespace AdvGame.View.Forms.HeroView
{
    class FrmTemple : FrmRecordClient
    {
        /// <summary>
        /// Set only through SetLastTradeHero. It is the stamp animation's target, and its traded
        /// mark stays hidden in BindData until IsPlayedStampAnim is true.
        /// </summary>
        private TempleViewHero lastClickHero;
        #region 控件

        /// <summary>
        /// Every child added through AddChild is updated and drawn through this manager. Slot
        /// sprites are not in it and are handled separately in OnUpdate and OnDraw.
        /// </summary>
        private FormComponentManager components = new FormComponentManager();
        private C3Panel2 m_background;  // 背景
        #region 服务器同步信息
        private CAnimation aniLight;   //界面光动画
        private CCenterTextArea labCurrentFragments;// 当前的荣誉值
        private RichTextBlock2 rtfTodayCanExchangeCount;// 今天可以兑换的次数
        private CTextCountdown labRefreshTime;// 离到下次商品刷新的时间
        private CButtonZoom btnRefreshTemple;//商品刷行按钮
        private CButton btnClose;//关闭神殿
        private CButtonZoom btnHelp;//神殿帮助
        #endregion

        #endregion
        /// <summary>
        /// Loaded in InitFrom and used as the image that flies in the stamp animation after a
        /// successful trade.
        /// </summary>
        FImage FImageBought;

        /// <summary>
        /// Also returned from UsingImageRoot as the only image root of this form.
        /// </summary>
        private string baseFolder = FContent.PATH_UI + "神殿/";

        /// <summary>
        /// Slots in creation order: index 0 is splash gold, 1 and 2 are gold, 3 to 6 are blue.
        /// BindData puts heros[i] into items[i], so the server's order decides which tier frame
        /// each hero gets.
        /// </summary>
        List<TempleViewHero> items = new List<TempleViewHero>();

        /// <summary>
        /// When true, the refresh button opens the refresh notice dialog instead of sending the
        /// refresh request directly.
        /// </summary>
        public bool isShowTips = true;

        /// <summary>
        /// InitFrom must run before the subscriptions below, because it creates the slots, buttons
        /// and m_background they use. Y centres the form vertically using the background height.
        /// </summary>
        public FrmTemple(Game game) : base(game)
        {

            InitFrom();

            GameCenter.Controller.Temple.SyncTempleHero += OnSyncTempleHero;
            GameCenter.Controller.Temple.RefreshTempleRet += Temple_RefreshTempleRet;
            GameCenter.Controller.Temple.TradeTempleHeroResul += Temple_TradeTempleHeroResul;
            items.ForEach(o => o.Button.Click += OnViewHeroClick);

            Y = (Game.LOGIC_HEIGHT - m_background.Height) / 2f;
            btnClose.Click += OnBtnCloseClick;


        }

        /// <summary>
        /// Only Success is handled, and any other result shows nothing. The callback sets
        /// IsPlayedStampAnim before BindData, so the last clicked slot's traded mark becomes
        /// visible only once the stamp has landed.
        /// </summary>
        void Temple_TradeTempleHeroResul(object sender, TradeTempleHeroResulArgs e)
        {
            if (e.Result == TradeTempleHeroResult.Success)
            {
                Game.FrmStampAnim.Play(FImageBought,
                    new UnityEngine.Vector2(m_background.X + 140, m_background.Y + 10),
                    new UnityEngine.Vector2(lastClickHero.X + 45, lastClickHero.Y + 200), 1000, 800,1f,1f,
                    () =>
                    {
                        IsPlayedStampAnim = true;
                        BindData();
                    });
            }
        }

        /// <summary>
        /// A failed refresh shows a floating message built from the result enum's description. On
        /// success with IsSplashGold set, it scans the model's current hero list rather than the
        /// event data, and shows the tip only if some hero's template is SplashGold quality.
        /// </summary>
        void Temple_RefreshTempleRet(object sender, RefreshTempleResultEventArgs e)
        {
            if (e.Result != RefreshTempleResult.Success)
            {
                FrmMessage.Float(UIUtils.GetEnumDescription(e.Result));
            }
            else
            {
                // 是否包含闪金角色
                if (e.IsSplashGold)
                {
                    var heros = GameCenter.Controller.Model.Temple.TempleHeros;
                    bool hasSplashGoldHero = false;
                    foreach (var h in heros)
                    {
                        var hero = Templates.GetHeroTemplate(h.HeroTemplateId);
                        if (hero.QualityType == QualityType.SplashGold)
                        {
                            hasSplashGoldHero = true;
                        }
                    }
                    if (hasSplashGoldHero)
                    {
                        Game.FrmHelpTips.ShowTips(Lang.Trans("神殿.发现闪金角色标题"), Lang.Trans("神殿.发现闪金角色正文"));    
                    }
                }
                
            }
        }

        void OnBtnCloseClick(object sender, EventArgs e)
        {
            Game.FrmMyBase.Show();
        }

        /// <summary>
        /// The countdown is always reset from LeftSecond. Slots are rebound only when the hero
        /// array is non-empty, so an empty sync leaves the previous slot contents on screen.
        /// </summary>
        private void OnSyncTempleHero(object sender, SyncTempleHerosResultArgs e)
        {
            labRefreshTime.SetLessTimeSec(e.LeftSecond);

            if (e.Heros.Length > 0)
            {
                BindData();
            }

        }

        /// <summary>
        /// The sender's Tag is the TempleViewHero assigned in InitFrom. The cast assumes every
        /// subscribed sender is a CButton.
        /// </summary>
        private void OnViewHeroClick(object sender, EventArgs e)
        {
          
            var templeViewHero = (TempleViewHero)(((CButton)sender).Tag);

            Game.FrmTempleHeroView.Show(templeViewHero); 
        }

        public override FrmType Type
        {
            get
            {
                return FrmType.FillScreen;
            }
        }

       public override WimdowsType WimdowsType
        {
            get {
                return WimdowsType.Temple;
            }
        }

       /// <summary>
       /// Fragments are shown first, even when there is no hero list yet.
       /// </summary>
       private void BindData()
       {

           #region 绑定玩家现有数据
           labCurrentFragments.Text = GameCenter.Controller.Model.Res.Fragments.ToString();
           #endregion

           #region 绑定角色信息
           // With no list, a sync is requested and binding stops here. The slots are filled later
           // through OnSyncTempleHero if the answer holds heroes.
           if (GameCenter.Controller.Model.Temple.TempleHeros == null)
           {// 服务器是null 发送请求~
               GameCenter.Controller.Temple.SyncTempleHeros(); 
               return;
           }
           var heros = GameCenter.Controller.Model.Temple.TempleHeros;

           var toDayTradetemple = GameCenter.Controller.Model.Temple.ToDayTradeCount;
           var canTraded = GameCenter.Controller.Model.Player.VipLevelTemplate.DayofTradeTempleHero;

           // Remaining count is the VIP daily allowance minus today's trades; for example 5 - 2
           // shows 3. The difference is shown as is, without clamping.
           rtfTodayCanExchangeCount.Text = Lang.TransFormat("神殿.今天剩余兑换次数{0}", canTraded - toDayTradetemple);
           

           // Only the shorter of the two lengths is bound; for example 5 heroes and 7 slots fill
           // indexes 0 to 4, and slots 5 and 6 keep whatever they showed before.
           var max = Math.Min(heros.Length, items.Count);
           for (int i = 0; i < max; i++)
           {
               var item = items[i];
               var hero = heros[i];
               // Hero is assigned before the null check, so a null entry clears the slot's hero
               // but leaves its old sprite, price and traded mark.
               item.Hero = hero;
               if (hero == null) continue;
               Hero tmpHero = Templates.GetHeroTemplate(item.Hero.HeroTemplateId);
               if (tmpHero != null)
               {
                   // A new sprite is created on every bind and placed at the slot's X + 50 and Y +
                   // 82 (18 + 32, 18 + 64).
                   item.Sprite = FSprite.CreateSpriteByID(tmpHero.IconId, this);
                   item.Sprite.X = item.X + 18 + 32;
                   item.Sprite.Y = item.Y + 18 + 64;
                   item.Sprite.IsSplashGold = tmpHero.QualityType == QualityType.SplashGold; // 闪金效果
               }
               if (item.Price != null)
               {
                   item.Price.Text = item.Hero.Cost.ToString();
               }
               // The traded mark follows IsTrade, except on the last clicked slot, where it stays
               // hidden until the stamp animation has finished.
               item.IsTraded.IsVisval = heros[i].IsTrade;
               if (item == lastClickHero && !IsPlayedStampAnim)
               {
                   item.IsTraded.IsVisval = false;
               }
           }
           #endregion
       }

        #region 界面行为

        /// <summary>
        /// Cached data is bound first so the screen is filled at once. A sync is requested when the
        /// countdown has reached zero or below, so an expired shop is replaced.
        /// </summary>
        protected override bool OnShowing()
        {
            BindData();

            if (labRefreshTime.GetLeftTime() <= 0)
            {
                GameCenter.Controller.Temple.SyncTempleHeros();
            }

            return base.OnShowing();
        }
        #region 强制继承属性

        /// <summary>
        /// Slot sprites are not in the component manager, so they are advanced here beside it.
        /// </summary>
        protected override void OnUpdate(int milliseconds)
        {
            foreach (var item in items)
            {
                if(item.Sprite!=null)
                item.Sprite.Update(milliseconds);
            }
            components.Update(milliseconds);
        }
        #endregion
        #endregion
        



        /// <summary>
        /// Components are drawn first and sprites after, so hero icons appear on top of the slot
        /// frames.
        /// </summary>
        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);

            foreach (var item in items)
            {
                if(item.Sprite!=null)
                item.Sprite.Draw(g);
            }
        }
        public void SetLastTradeHero(TempleViewHero hero)
        {
            lastClickHero = hero;
        }

        /// <summary>
        /// Set to true only in the trade animation callback. Nothing in this class sets it back to
        /// false.
        /// </summary>
        public bool IsPlayedStampAnim { get; set; }


        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        public override string[] UsingImageRoot
        {
            get
            {
                return new[] { baseFolder };
            }
        }
        /// <summary>
        /// Builds all child components in a fixed order and fills items. Slot positions are
        /// absolute layout values that BindData later uses to place the sprites.
        /// </summary>
        private void InitFrom()
        {
            FImageBought = FContent.LoadImage(baseFolder + "已雇.png");
            var temp = FContent.LoadImage(FContent.PATH_UI + "共用面板/BG PANEL.png");
            m_background = new C3Panel2(this, temp, 100, 110, 980)
                {
                    X = 20,
                };

            AddChild(m_background);


            temp = FContent.LoadImage(baseFolder + "BROWN PANEL.png");
            // Centred across a 720-wide area: X = (720 - image width) / 2.
            AddChild(new C3Panel2(this, temp, 70, 80, 800) { Y = 100, X = (720 - temp.Width) / 2 });

            AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + "神殿icon.png", 100, -80));
            AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + "荣誉碎片底.png", 504, 46));
            AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + "荣誉碎片_big.png", 40 + 493, 64));

            labCurrentFragments = ProgressBarExtend.CreateCenterTextArea(this, 30 + 526, 136, 110);
            AddChild(labCurrentFragments);
            rtfTodayCanExchangeCount = new RichTextBlock2(this, null, 300);
            ProgressBarExtend.SetXY(rtfTodayCanExchangeCount, labCurrentFragments.X - 160, labCurrentFragments.Y + 20);
            AddChild(rtfTodayCanExchangeCount);

            #region 界面商品菜单列表的定义

            var xStart = 80;
            // Top Y of the three tier rows. Each row panel is framed by four corner pieces, which
            // are the same image rotated 0, 90, 180 and 270 degrees.
            var yList = new int[] { 220, 436, 650 };
            temp = FContent.LoadImage(baseFolder + "panel.png");


            #region 8
            AddChild(ProgressBarExtend.CreateImage(this, temp, xStart, yList[0]));
            var picTemp = FContent.LoadImage(baseFolder + "gold.png");
            AddChild(ProgressBarExtend.CreateImage(this, picTemp, xStart - 6, yList[0] - 6));
            // Corners sit 6 pixels outside the panel on the left and right, 6 above the top and 4
            // below the bottom edge.
            AddChild(ProgressBarExtend.CreateRotationImage(this, picTemp, xStart + temp.Width + 6, yList[0] - 6, 90));
            AddChild(ProgressBarExtend.CreateRotationImage(this, picTemp, xStart + temp.Width + 6, yList[0] + temp.Height + 4, 180));
            AddChild(ProgressBarExtend.CreateRotationImage(this, picTemp, xStart - 6, yList[0] + temp.Height + 4, 270));

            AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + "panel.png", xStart, yList[1]));
            picTemp = FContent.LoadImage(baseFolder + "silver.png");
            AddChild(ProgressBarExtend.CreateImage(this, picTemp, xStart - 6, yList[1] - 6));
            AddChild(ProgressBarExtend.CreateRotationImage(this, picTemp, xStart + temp.Width + 6, yList[1] - 6, 90));
            AddChild(ProgressBarExtend.CreateRotationImage(this, picTemp, xStart + temp.Width + 6, yList[1] + temp.Height + 4, 180));
            AddChild(ProgressBarExtend.CreateRotationImage(this, picTemp, xStart - 6, yList[1] + temp.Height + 4, 270));

            AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + "panel.png", xStart, yList[2]));
            picTemp = FContent.LoadImage(baseFolder + "cuprum.png");
            AddChild(ProgressBarExtend.CreateImage(this, picTemp, xStart - 6, yList[2] - 6));
            AddChild(ProgressBarExtend.CreateRotationImage(this, picTemp, xStart + temp.Width + 6, yList[2] - 6, 90));
            AddChild(ProgressBarExtend.CreateRotationImage(this, picTemp, xStart + temp.Width + 6, yList[2] + temp.Height + 4, 180));
            AddChild(ProgressBarExtend.CreateRotationImage(this, picTemp, xStart - 6, yList[2] + temp.Height + 4, 270));
            #endregion

            #region Button
            temp = FContent.LoadImage(baseFolder + "BackButton.png");
            btnClose = new CButtonZoom(this, temp);
            ProgressBarExtend.SetXY(btnClose, 74, 910);
            AddChild(btnClose);
            #region 添加help
            btnHelp = new CButtonZoom(this, FContent.LoadImage(baseFolder + "规则说明_01.png"));
            // Y works out to m_background.Y - 10 (85 - 110 + 15).
            ProgressBarExtend.SetXY(btnHelp, m_background.X + 600f, m_background.Y + 85 - 110 + 15);
            btnHelp.Click += (s, e) => Game.FrmHelpTips.ShowTips(Lang.Trans("神殿.刷新帮助标题"), Lang.Trans("神殿.刷新帮助正文"));

            AddChild(btnHelp);
            #endregion
            #region 添加
            AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + "信息条.png", 390, 914));
            var clock = ProgressBarExtend.CreateImage2(this, baseFolder + "clock.png", 400, 919);
            AddChild(clock);
            labRefreshTime = new CTextCountdown(this);
            ProgressBarExtend.SetXY(labRefreshTime, 440, 920);
            AddChild(labRefreshTime);
            btnRefreshTemple = new CButtonZoom(this, FContent.LoadImage(baseFolder + "刷新按钮.png"));
            // Placed relative to the clock icon: X is clock.X + 165 and Y is clock.Y - 14.
            ProgressBarExtend.SetXY(btnRefreshTemple, clock.X + 50 + 115, clock.Y - 10 - 4);
            AddChild(btnRefreshTemple);
            // With tips off, the refresh request is sent with the model's current RefreshCount.
            btnRefreshTemple.Click += (s, e) =>
                {
                    if (isShowTips)
                    {
                    Game.FrmTempleRefreshNotice.ShowDialog();
                }

                    else GameCenter.Controller.Temple.RefreshTemple(GameCenter.Controller.Model.Temple.RefreshCount);
                };

            #endregion

            #endregion

            #region 商品列表信息展示
            temp = FContent.LoadImage(baseFolder + "人物物品底框-1280.png");
            var itemYOffSize = 20; //使坐标居中修改此值
            #region 8
            // Centres the single top slot in a 560-wide span: xStart + (560 - frame width) / 2 +
            // 4.
            var t1Lx = xStart + (560 - temp.Width) / 2 + 4;
            var taPosition = new[,] { { t1Lx, yList[0] + itemYOffSize } };

            // Second row X values are 80 + 39 + 140 - 20 = 239 and 80 + 39 + 285 - 20 = 384. Third
            // row X values are 110, 247, 384 and 520. Every Y is the row top + 20.
            var tbPosition = new[,] { { xStart + 39 + 140 - 20, yList[1] + itemYOffSize }, { xStart + 39 + 285 - 20, yList[1] + itemYOffSize } };
            var tcPosition = new[,] { { xStart + 30, yList[2] + itemYOffSize }, { xStart + 167, yList[2] + itemYOffSize }, { xStart + 304, yList[2] + itemYOffSize }, { xStart + 440, yList[2] + itemYOffSize }, };

            var offsetX = 4;
            var offsetY = 5;
            #region 第一行

            for (int i = 0; i < 1; i++)
            {
                TempleViewHero item = new TempleViewHero()
                    {
                        QualityType = QualityType.SplashGold,
                        X = taPosition[i, 0],
                        Y = taPosition[i, 1],
                    };

                var picBg = new CButtomZoom2(this, temp, null, 0);
                // The button sits offsetX and offsetY up and left of the slot origin, with one
                // extra pixel left on this row only.
                ProgressBarExtend.SetXY(picBg, item.X - offsetX - 1, item.Y - offsetY);
                item.Button = picBg;
                // The Tag links the button back to its slot, which OnViewHeroClick reads.
                item.Button.Tag = item;
                //构造物品框
                AddChild(item.Button);

                // Traded mark sits at the button's X + 50 and Y + 50, starts hidden and uses layer
                // depth 121. BindData toggles it.
                item.IsTraded = ProgressBarExtend.CreateImage(this, FContent.LoadImage(baseFolder + "已雇.png"), 0, 0);
                ProgressBarExtend.SetXY(item.IsTraded, item.Button.X + 50, item.Button.Y + 50);
                item.IsTraded.IsVisval = false;
                item.IsTraded.LayerDepth = 121;
                AddChild(item.IsTraded);
                // The order of Add calls defines slot indexes for BindData.
                items.Add(item);

                // The quality frame is added as a child of the button, and is skipped when
                // GetQualityTypePng gives null.
                var picName = item.QualityType.GetQualityTypePng();
                if (picName != null)
                {
                    var imgUri = baseFolder + picName;
                    picBg.AddChild(ProgressBarExtend.CreateImage2(this,
                        imgUri, offsetX - 1, offsetY - 2));
                }

                //构造物品DIWEN
                AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + "pricepanel.png", item.X - 16, item.Y + 108));
                AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + "荣誉碎片_01.png", item.X - 16 + 10, item.Y + 108 - 10));
                // Relative to the slot, the price panel sits at X - 16 and Y + 108, the fragment
                // icon at X - 6 and Y + 98, and the price text at X + 34 and Y + 112.
                item.Price = ProgressBarExtend.CreateTextArea(this, item.X - 16 + 50, item.Y + 108 + 4, 110);
                AddChild(item.Price);


            }
            #endregion
            #region 第二行
            for (int i = 0; i < 2; i++)
            {
                TempleViewHero item = new TempleViewHero()
                    {
                        QualityType = QualityType.Gold,
                        X = tbPosition[i, 0],
                        Y = tbPosition[i, 1],

                    };
                var picBg = new CButtomZoom2(this, temp, null, 0);
                ProgressBarExtend.SetXY(picBg, item.X - offsetX, item.Y - offsetY);
                item.Button = picBg;
                item.Button.Tag = item;
                //构造物品框
                AddChild(item.Button);

                item.IsTraded = ProgressBarExtend.CreateImage(this, FContent.LoadImage(baseFolder + "已雇.png"), 0, 0);
                ProgressBarExtend.SetXY(item.IsTraded, item.Button.X + 50, item.Button.Y + 50);
                item.IsTraded.IsVisval = false;
                item.IsTraded.LayerDepth = 121;

                AddChild(item.IsTraded);


                items.Add(item);

                var picName = item.QualityType.GetQualityTypePng();
                if (picName != null)
                {
                    var imgUri = baseFolder + picName;
                    picBg.AddChild(ProgressBarExtend.CreateImage2(this, imgUri, offsetX - 1, offsetY - 2));
                }

                //构造物品DIWEN
                AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + "pricepanel.png", item.X - 16, item.Y + 108));
                AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + "荣誉碎片_01.png", item.X - 16 + 10, item.Y + 108 - 10));
                item.Price = ProgressBarExtend.CreateTextArea(this, item.X - 16 + 50, item.Y + 108 + 4, 110);

                AddChild(item.Price);
            }
            #endregion
            #region 第三行
            // Same construction as the other rows, but the quality frame uses offsetX - 2 instead
            // of offsetX - 1.
            for (int i = 0; i < 4; i++)
            {
                TempleViewHero item = new TempleViewHero()
                {
                    QualityType = QualityType.Blue,
                    X = tcPosition[i, 0],
                    Y = tcPosition[i, 1],

                };
                var picBg = new CButtomZoom2(this, temp, null, 0);
                ProgressBarExtend.SetXY(picBg, item.X - offsetX, item.Y - offsetY);
                item.Button = picBg;
                item.Button.Tag = item;
                //构造物品框
                AddChild(item.Button);

                item.IsTraded = ProgressBarExtend.CreateImage(this, FContent.LoadImage(baseFolder + "已雇.png"), 0, 0);
                ProgressBarExtend.SetXY(item.IsTraded, item.Button.X + 50, item.Button.Y + 50);
                item.IsTraded.IsVisval = false;
                item.IsTraded.LayerDepth = 121;

                AddChild(item.IsTraded);

                items.Add(item);
                var picName = item.QualityType.GetQualityTypePng();
                if (picName != null)
                {
                    var imgUri = baseFolder + picName;
                    picBg.AddChild(ProgressBarExtend.CreateImage2(this,
                                                                  imgUri, offsetX - 2, offsetY - 2));
                }

                //构造物品DIWEN
                AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + "pricepanel.png", item.X - 16, item.Y + 108));
                AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + "荣誉碎片_01.png", item.X - 16 + 10, item.Y + 108 - 10));
                item.Price = ProgressBarExtend.CreateTextArea(this, item.X - 16 + 50, item.Y + 108 + 4, 110);
                AddChild(item.Price);
            }
            #endregion
            #endregion
            #endregion
            #endregion
            #region 功能
            //--------------------------------- 特效部分
            aniLight = new CAnimation(this, "lighting_2", 40, 1666, baseFolder, 120, 4);
            // The looping light animation is placed at -96, -258 and scaled three times in both
            // axes.
            ProgressBarExtend.SetXY(aniLight, -96, -258);
            aniLight.Scale = new Vector2(3, 3);
            aniLight.IsLoop = true;
            AddChild(aniLight);
            #endregion
        }
    }
}
