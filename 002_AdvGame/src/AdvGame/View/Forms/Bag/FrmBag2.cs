/*
 * Shows the player's bag as a full-screen window with four tabs: all items, consumables, fragments
 * and debris. Each bag entry becomes a CBagItem wrapper that goes into lstAll and, by its
 * template's ItemType2, into at most one category list; the list view draws whichever list SetTab
 * last chose, through the callbacks set up in InitForm. Bag controller events keep these lists in
 * step with the model, and each change recomputes the coin and exp that using all debris would
 * give. The constructor runs InitForm before SetTab and the event hookups, because both use the
 * buttons and labels InitForm creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Item;
using Adventure.Client.Entity.Template;
using Adventure.Client.Logic;
using Adventure.Client.Logic.Controller.Bag;
using Adventure.Client.Logic.Controller.Hero;
using Adventure.Client.Logic.Controller.Player;
using Adventure.Client.Utils;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.Bag.Components;
using AdvGame.View.Forms.Common;
using AdvGame.View.Forms.HeroView.Components;
using UnityEngine;

namespace AdvGame.View.Forms.Bag
{
    internal class FrmBag2 : FrmRecordClient
    {
        private CButtomZoom3 curBtnSelect;//当前选中的页签按钮
        private int rewardTotalCoin;//总共将获得的钱
        private int rewardTotalExp;//总共将获得的exp
        private C3Panel2 m_background;
        private CButtonZoom btnClose;

        private C3Panel2 pnlContent;
        private CDataListView m_listView1;
        private CButtomZoom3 btnTab1;
        private CButtomZoom3 btnTab2;
        private CButtomZoom3 btnTab3;
        private CButtomZoom3 btnTab4;
        private CTextArea lblLetter;
        private CImage imgCoin;
        private CImage imgExp;
        private CTextArea lblCoin;
        private CTextArea lblExp;
        private CButtonZoom btnOneKeyUse;

        public override FrmType Type
        {
            get
            {
                return FrmType.FillScreen;
            }
        }
        public override WimdowsType WimdowsType
        {
            get
            {
                return WimdowsType.FrmBag2;
            }
        }

        /// <summary>
        /// The list the list view currently reads. It refers to one of the four lists below, so
        /// refilling that list in place changes what is shown without rebinding.
        /// </summary>
        List<CBagItem> curLstSelect = new List<CBagItem>();
        FormComponentManager components = new FormComponentManager();
        /// <summary>
        /// Also returned by UsingImageRoot, so every image this form loads comes from this folder.
        /// </summary>
        string baseFolder = FContent.PATH_UI + "背包2/";
        private Color fontColor = new Color(98 / 255f, 88 / 255f, 52 / 255f);
        public FrmBag2(Game game)
            : base(game)
        {
            InitForm();

            // lstAll is still empty at this point; OnShowed fills it and then applies the tab
            // again.
            SetTab(btnTab1, lstAll);
            btnOneKeyUse.Click += btnOneKeyUse_Click;
            GameCenter.Controller.Bag.UseItemReturn += OnUseItemReturn;
            GameCenter.Controller.Player.HeroLevelUpEvnet += OnHeroLevelUpEvnet;
            GameCenter.Controller.Bag.ItemChange += Bag_ItemChange;
            GameCenter.Controller.Hero.HeroAddHp += Hero_HeroAddHp;
        }

        /// <summary>
        /// Plays the HP-gain animation only for gains caused by an item, using the icon of
        /// LastUseItem, which FrmBag2BatchUse sets just before it sends the use request. It returns
        /// quietly if no item was recorded or its icon fails to load.
        /// </summary>
        private void Hero_HeroAddHp(object sender, HeroAddHpEventArgs e)
        {
            if (e.Type != AddHpType.Item)
            {
                return;
            }

            if (LastUseItem == null)
            {
                return;
            }
            FImage addHPItemIcon = FContent.LoadIcon(LastUseItem.Template.IconId);
            if (addHPItemIcon == null)
            {
                return;
            }
            // The callback returns false, without playing, while the loading or reward-description
            // window is visible, and returns true once it has started the animation.
            Game.Invoke(o =>
            {
                if (Game.FrmLoading.IsVisable || Game.FrmPromptRewardDesciption.IsVisable)
                {
                    return false;
                }
                Game.FrmFullScreenAni.PlayHPUpdate(this, e.AddHP, e.Hero.IconId,addHPItemIcon);
                return true;
            }, null);
        }

        /// <summary>
        /// The category lists share the same CBagItem objects as lstAll. An item whose ItemType2 is
        /// none of the three categories appears only here.
        /// </summary>
        List<CBagItem> lstAll = new List<CBagItem>();//所有的
        List<CBagItem> lstConsumption = new List<CBagItem>();//消耗品
        List<CBagItem> lstFragment = new List<CBagItem>();//碎片
        List<CBagItem> lstDebris = new List<CBagItem>();//杂物

        /// <summary>
        /// Debris-summary widgets and the one-key button, shown or hidden together by
        /// HideOrShowOneKey.
        /// </summary>
        List<ComponentBase> lstHide = new List<ComponentBase>();

        /// <summary>
        /// First rebuilds every list from the model; Add appends new wrappers; Remove drops
        /// wrappers by item Id; Update refreshes counts. Any other type changes no list and only
        /// recomputes the totals.
        /// </summary>
        private void Bag_ItemChange(object sender, ItemChangeEvnetArgs e)
        {
            if (e.Type == SyncType.First)//全部更新
            {
                SyncBagsInfo();
            }
            else if (e.Type == SyncType.Add)//添加
            {
                foreach (var item in e.Items)
                {
                    CBagItem bagItem = new CBagItem(this);
                    bagItem.SetData(item);
                    switch (item.Template.ItemType2)
                    {
                        case ItemType2.Consumption:
                            lstConsumption.Add(bagItem);
                            break;
                        case ItemType2.Fragment:
                            lstFragment.Add(bagItem);
                            break;
                        case ItemType2.Debris:
                            lstDebris.Add(bagItem);
                            break;
                        default:
                            break;
                    }
                    lstAll.Add(bagItem);
                }
            }
            else if (e.Type == SyncType.Remove)//移除
            {
                foreach (var item in e.Items)
                {
                    // Only the first wrapper with a matching Id is removed from each list. The
                    // same lookup and removal repeats for all four lists, because an item sits in
                    // lstAll and possibly in one category list.
                    CBagItem findStart = lstAll.FirstOrDefault(o => { return o.m_item.Id == item.Id; });
                    if (findStart != null)
                    {
                        lstAll.Remove(findStart);
                    }
                    findStart = lstConsumption.FirstOrDefault(o => { return o.m_item.Id == item.Id; });
                    if (findStart != null)
                    {
                        lstConsumption.Remove(findStart);
                    }
                    findStart = lstFragment.FirstOrDefault(o => { return o.m_item.Id == item.Id; });
                    if (findStart != null)
                    {
                        lstFragment.Remove(findStart);
                    }
                    findStart = lstDebris.FirstOrDefault(o => { return o.m_item.Id == item.Id; });
                    if (findStart != null)
                    {
                        lstDebris.Remove(findStart);
                    }
                }
            }
            else if (e.Type == SyncType.Update)//更新
            {
                foreach (var item in e.Items)
                {
                    // Searching lstAll is enough here: the wrapper found is the same object held
                    // by its category list, so SetNewNum updates both views.
                    CBagItem findStart = lstAll.FirstOrDefault(o => { return o.m_item.Id == item.Id; });
                    if (findStart != null)
                    {
                        findStart.SetNewNum();
                    }
                }
            }

            // Totals are recomputed from the model's items, not from these lists, whichever tab is
            // showing.
            CalcCoinAndExp();
        }
        private void btnOneKeyUse_Click(object sender, EventArgs e)
        {
            // Nothing is updated here; the bag and totals change when the controller raises
            // ItemChange and the other events.
            GameCenter.Controller.Bag.UseAllDebris();
        }

        /// <summary>
        /// Runs only while the bag is visible and HP actually rose. The sound and animation wait
        /// until the open windows have closed.
        /// </summary>
        private void OnHeroLevelUpEvnet(object sender, HeroLevelUpEventArgs e)
        {
            if (IsVisable && e.AddHP > 0)
            {
                int addhp = e.AddHP;
                Game.WaitWindowsClose(new Action(() =>
                {
                    AudioManager.Play("resources/audios/LevelUp", Vector3.zero, false, 1, null);
                    Game.FrmFullScreenAni.PlayHPUpdate(this, addhp, UpdateHPType.LevelUp, e.Hero.IconId);
                }));
            }
        }

        /// <summary>
        /// Only failures give feedback: the result's enum description is shown as a floating
        /// message.
        /// </summary>
        private void OnUseItemReturn(object sender, UseItemEventArgs e)
        {
            if (e.Result != UseItemResult.Success)
            {
                FrmMessage.Float(UIUtils.GetEnumDescription(e.Result));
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
        /// <summary>
        /// Rebuilds every list from the model each time the window opens, then reapplies the last
        /// tab so the list view points at the new contents. A full bag offers its unlock screen.
        /// </summary>
        protected override void OnShowed()
        {
            SyncBagsInfo();
            // SyncBagsInfo refilled the same list objects, so the saved tab and list are still
            // valid; SetTab also scrolls the list back to the top.
            SetTab(curBtnSelect, curLstSelect);
            base.OnShowed();
            if (GameCenter.Controller.Model.Bag.IsFull)
                Game.FrmBagLevelUp.Show();
        }

        protected override void OnClosed()
        {
            // Leaving the bag clears the model's new-item flag.
            GameCenter.Controller.Model.Bag.HasNewItem = false;
            base.OnClosed();
        }

        /// <summary>
        /// Set by FrmBag2BatchUse when it sends a use request, and read by Hero_HeroAddHp to find
        /// the icon.
        /// </summary>
        internal GameItem LastUseItem { get; set; }//上一个使用的道具
        /// <summary>
        /// Enables all four tabs, then disables the chosen one, records it as the current tab and
        /// list and scrolls to the top. The debris summary and one-key button show only on the All
        /// and Debris tabs, and the totals are refreshed only there.
        /// </summary>
        void SetTab(CButtomZoom3 btn, List<CBagItem> lst)
        {
            btnTab1.IsEnable = true;
            btnTab2.IsEnable = true;
            btnTab3.IsEnable = true;
            btnTab4.IsEnable = true;
            btn.IsEnable = false;
            curBtnSelect = btn;
            curLstSelect = lst;
            m_listView1.OffsetY = 0;

            //计算金钱和经验的显示
            if (btn == btnTab4 || btn == btnTab1)
            {
                CalcCoinAndExp();
                HideOrShowOneKey(true);
            }
            else
            {
                HideOrShowOneKey(false);
            }
        }
        /// <summary>
        /// Sums Param1 times Num as coin and Param2 times Num as exp over every debris stack in the
        /// model. For example, stacks with Param1 10 and Num 3 and with Param1 5 and Num 4 give 30
        /// + 20 = 50 coin.
        /// </summary>
        void CalcCoinAndExp()
        {
            rewardTotalCoin = 0;
            rewardTotalExp = 0;
            foreach (var item in GameCenter.Controller.Model.Bag.Items)
            {
                if (item.Template.ItemType2 == ItemType2.Debris)
                {
                    rewardTotalCoin += item.Template.Param1 * item.Num;
                    rewardTotalExp += item.Template.Param2 * item.Num;
                }
            }
            lblCoin.Text = rewardTotalCoin + "";
            lblExp.Text = rewardTotalExp + "";
        }
        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        public override string[] UsingImageRoot
        {
            get { return new string[] { baseFolder }; }
        }

        /// <summary>
        /// Clears and refills the four lists in place, so curLstSelect keeps pointing at a live
        /// list. Each call creates fresh CBagItem wrappers for every model item, sorted the same
        /// way as the Add branch of Bag_ItemChange.
        /// </summary>
        void SyncBagsInfo()
        {
            lstAll.Clear();
            lstConsumption.Clear();
            lstFragment.Clear();
            lstDebris.Clear();
            foreach (var item in GameCenter.Controller.Model.Bag.Items)
            {
                CBagItem bagItem = new CBagItem(this);
                bagItem.SetData(item);
                switch (item.Template.ItemType2)
                {
                    case ItemType2.Consumption:
                        lstConsumption.Add(bagItem);
                        break;
                    case ItemType2.Fragment:
                        lstFragment.Add(bagItem);
                        break;
                    case ItemType2.Debris:
                        lstDebris.Add(bagItem);
                        break;
                    default:
                        break;
                }
                lstAll.Add(bagItem);
            }
            Debug.LogWarning(string.Format("所有 {0},消耗品 {1},碎片 {2},杂物 {3}",lstAll.Count,lstConsumption.Count,lstFragment.Count,lstDebris.Count));
        }

        /// <summary>
        /// btnOneKeyUse is also in lstHide, so it is hidden as well as disabled when b is false.
        /// </summary>
        void HideOrShowOneKey(bool b)
        {
            foreach (var item in lstHide)
            {
                item.IsVisval = b;
            }
            btnOneKeyUse.IsEnable = b;
        }
        /// <summary>
        /// Builds every child component in drawing order. The width comes from the background
        /// image, the height is fixed at 1000, and the form is centred in the logical screen.
        /// </summary>
        void InitForm()
        {
            FImage img = FContent.LoadImage(baseFolder + "窗体背景2.png");
            Width = img.Width;
            Height = 1000;
            X = (Game.LOGIC_WIDTH - Width) / 2f;
            Y = (Game.LOGIC_HEIGHT - Height) / 2f;

            m_background = new C3Panel2(this, img, 50, 50, Height);
            AddChild(m_background);
            img = FContent.LoadImage(baseFolder + "背包.png");
            CImage back = ProgressBarExtend.CreateImage(this, img, m_background.X + 50, m_background.Y - img.Height / 2f + 30);
            AddChild(back);

            img = FContent.LoadImage(baseFolder + "brown_bg.png");
            pnlContent = new C3Panel2(this, img, 50, 50, 750);
            pnlContent.SetXY(GloFunc.Ins.X(m_background, pnlContent), m_background.Y + 150);
            AddChild(pnlContent);

            m_listView1 = new CDataListView(this);
            m_listView1.SetXY(pnlContent.X + 20, pnlContent.Y + 25);
            m_listView1.DataSize = new UnityEngine.Vector2(570,215);
            // The draw and input area is the content panel inset by 20 on each side horizontally
            // and by 25 at top and bottom, matching the offset set two lines above.
            m_listView1.DrawSize = m_listView1.InputSize = new UnityEngine.Vector2(pnlContent.Width - 40, pnlContent.Height - 50);
            m_listView1.EnableMoveFixedY = true;
            m_listView1.MAX_OVER_Y = 220;
            m_listView1.EnableAnimation = true;
            m_listView1.EnableYScroll = true;
            m_listView1.EnableXScroll = false;
            m_listView1.ColumnShowCount = 1;
            m_listView1.ScrollTriggerDistance = 5;
            m_listView1.SpeedTimes = -10;
            m_listView1.ScrollSpeed = 2.5f;
            m_listView1.ScrollSpeedx2 = 6f;

            // These callbacks read curLstSelect each time they run, so switching tabs changes the
            // data without touching the list view.
            m_listView1.GetDataLength = new Func<int>(() =>
            {
                return curLstSelect.Count;
            });
            // Indices outside the current list are ignored, since the list can shrink or change
            // between layout and callback. px and py are screen positions, so the form's X and Y
            // are subtracted before the item is placed.
            m_listView1.UpdataData = new Action<int, int, float, float>((i, timer, px, py) =>
            {
                if (i < 0 || i >= curLstSelect.Count)
                {
                    return;
                }
                CBagItem item = curLstSelect[i];
                item.X = px - X;
                item.Y = py - Y;
                item.Update(timer);
            });
            m_listView1.DrawData = new Action<FGraphics, float, float, int>((g, px, py, i) =>
            {
                if (i < 0 || i >= curLstSelect.Count)
                {
                    return;
                }
                CBagItem item = curLstSelect[i];
                item.X = px - X;
                item.Y = py - Y;
                item.Draw(g);

            });
            AddChild(m_listView1);

            FImage btnright = FContent.LoadImage(baseFolder + "TitleBarGrey.png");
            FImage btnleft = FContent.LoadImage(baseFolder + "TitleBarNormal.png");
            // Tabs are spaced 145 apart, so their left edges sit at btnX, btnX+145, btnX+290 and
            // btnX+435.
            int division = 145;
            float btnY = pnlContent.Y -38;
            float btnX = pnlContent.X + 20;
            btnTab1 = new CButtomZoom3(this, btnright, btnleft);
            btnTab1.SetXY(btnX + 0, btnY);
            img = FContent.LoadImage(baseFolder + "所有.png");
            btnTab1.AddChild(ProgressBarExtend.CreateImage(this, img, 50, 6.5f));
            btnTab1.Click += (s, e) =>
            {
                SetTab(btnTab1, lstAll);
            };
            AddChild(btnTab1);

            btnTab2 = new CButtomZoom3(this, btnright, btnleft);
            btnTab2.SetXY(btnX + division, btnY);
            img = FContent.LoadImage(baseFolder + "消耗品.png");
            btnTab2.AddChild(ProgressBarExtend.CreateImage(this, img, 38, 6.5f));
            btnTab2.Click += (s, e) =>
            {
                SetTab(btnTab2, lstConsumption);
            };
            AddChild(btnTab2);

            btnTab3 = new CButtomZoom3(this, btnright,btnleft);
            btnTab3.SetXY(btnX + division * 2, btnY);
            img = FContent.LoadImage(baseFolder + "碎片.png");
            btnTab3.AddChild(ProgressBarExtend.CreateImage(this, img, 50,5.5f));
            btnTab3.Click += (s, e) =>
            {
                SetTab(btnTab3, lstFragment);
            };
            AddChild(btnTab3);

            btnTab4 = new CButtomZoom3(this, btnright, btnleft);
            btnTab4.SetXY(btnX + division * 3, btnY);
            img = FContent.LoadImage(baseFolder + "杂物.png");
            btnTab4.AddChild(ProgressBarExtend.CreateImage(this, img, 50, 6.5f));

            btnTab4.Click += (s, e) =>
            {
                SetTab(btnTab4, lstDebris);
            };

            AddChild(btnTab4);


            // The debris summary sits just below the content panel. Each of its widgets goes into
            // lstHide so the tab rules can hide it.
            lblLetter = ProgressBarExtend.CreateTextArea(this, m_background.X + 195, pnlContent.Y + pnlContent.Height, 110);
            lblLetter.Text = DogSE.Library.Util.Lang.Trans("使用全部杂物总计获得");
            lblLetter.FontColor = new Color(141 / 255f, 59 / 255f, 1 / 255f);
            AddChild(lblLetter);
            lstHide.Add(lblLetter);

            FImage coin = FContent.LoadImage(baseFolder + "1002.png");
            imgCoin = ProgressBarExtend.CreateImage(this, coin, lblLetter.X + 50, lblLetter.Y + lblLetter.GetTextHeight());
            imgCoin.Scale = new Vector2(0.4f,0.4f);
            AddChild(imgCoin);
            lstHide.Add(imgCoin);

            FImage exp = FContent.LoadImage(baseFolder + "exp.png");
            imgExp = ProgressBarExtend.CreateImage(this, exp, lblLetter.X + 135, lblLetter.Y + lblLetter.GetTextHeight()+13);
            AddChild(imgExp);
            lstHide.Add(imgExp);


            lblCoin = ProgressBarExtend.CreateTextArea(this, imgCoin.X + 35, imgCoin.Y + 5, 110);
            lblCoin.FontColor = fontColor;
            AddChild(lblCoin);
            lstHide.Add(lblCoin);

            lblExp = ProgressBarExtend.CreateTextArea(this, imgExp.X + imgExp.Image.Width + 5, lblCoin.Y, 110);
            lblExp.FontColor = fontColor;
            AddChild(lblExp);
            lstHide.Add(lblExp);
            
            
            FImage imgOneKey = FContent.LoadImage(baseFolder + "一键使用.png");
            btnOneKeyUse = new CButtonZoom(this, imgOneKey);
            // The one-key button is placed 50 to the right of the end of the label's text, on the
            // same row.
            btnOneKeyUse.SetXY(lblLetter.X + lblLetter.GetTextSize().x + 50, lblLetter.Y);
            AddChild(btnOneKeyUse);
            lstHide.Add(btnOneKeyUse);


            FImage btnback = FContent.LoadImage(baseFolder + "返回.png");
            btnClose = new CButtonZoom(this, btnback);
            btnClose.SetXY(m_background.X + 60, m_background.Y + m_background.Height - btnback.Height/2 - 30);
            AddChild(btnClose);
            // Closing shows the adventure form instead of calling Close on this one.
            btnClose.Click += (s, e) =>
            {
                Game.FrmAdv.Show();
            };
        }
    }
}
