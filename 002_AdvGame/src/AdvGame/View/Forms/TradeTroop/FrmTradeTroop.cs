/*
 * Shows a full-screen trade-troop window with three tabs (General, Advanced, Royal), each listing
 * trade items for one troop type. The constructor builds every component through InitForm, then
 * wires button clicks and the controller's trade-troop events. OnShowed asks the controller to
 * Open; the sync event then rebuilds the three item lists from the player model and re-applies the
 * current tab. SetTab swaps curLstSelect, which the list view reads through its callbacks, and
 * toggles the lock overlays, buy buttons and countdown row. OnUpdate watches the countdown and
 * calls Open again once it runs out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Template.Global;
using Adventure.Client.Entity.TradeTroop;
using Adventure.Client.Logic.Controller.TradeTroop;
using Adventure.Client.Utils;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using AdvGame.View.Forms.TradeTroop.Components;
using DogSE.Library.Time;
using DogSE.Library.Util;
using UnityEngine;

namespace AdvGame.View.Forms.TradeTroop
{
    /// <summary>
    /// 贸易队
    /// </summary>
    class FrmTradeTroop : FrmRecordClient
    {
        /// <summary>
        /// Tab button selected last; SyncTroopInfo passes it back to SetTab so a data refresh keeps
        /// the same tab.
        /// </summary>
        private CButtomZoom3 curBtnSelect;
        private C3Panel2 m_background;
        private CButtonZoom btnClose;
        private C3Panel2 pnlContent;
        /// <summary>
        /// Holds no data itself: it pulls row count and rows from curLstSelect through the
        /// callbacks set in InitForm.
        /// </summary>
        private CDataListView m_listView1;
        private CButtomZoom3 btnTab1;
        private CButtomZoom3 btnTab2;
        private CButtomZoom3 btnTab3;
        /// <summary>
        /// The Advanced lock-overlay components are registered in hideAdvanced, so HideOrShowBG
        /// shows or hides them as a group.
        /// </summary>
        private CImage imgAdvancedBG;
        private CImage imgAdvancedNotice;
        private CImageNumberText imgNumAdvanced;
        private CButtomZoom3 btnAdvancedBuy;
        private CTextArea lblAdvancedBuyNum;
        private CButtomZoom3 btnAdvancedBuyLack;
        /// <summary>
        /// The Royal lock overlay sits at the same positions as the Advanced one and is toggled
        /// through hideRoyal.
        /// </summary>
        private CImage imgRoyalBG;
        private CImage imgRoyalNotice;
        private CImageNumberText imgNumRoyal;
        private CButtomZoom3 btnRoyalBuy;
        private CTextArea lblRoyalBuyNum;
        private CButtomZoom3 btnRoyalBuyLack;
        /// <summary>
        /// The countdown row (notice, background, timer, refresh button) is toggled together by
        /// HideOrShowTime.
        /// </summary>
        private CTextArea lblCountDownNotice;
        private CImage imgCountDownBG;
        private CTextCountdown tcdTime;
        private CButtonZoom btnRefresh;

        #region "构造函数"
        /// <summary>
        /// InitForm must run before the Click subscriptions below, because the buttons are null
        /// until InitForm creates them.
        /// </summary>
        public FrmTradeTroop(Game game)
            : base(game)
        {
            this.InitForm();
            btnRefresh.Click += btnRefresh_Click;
            btnRoyalBuy.Click += btnRoyalBuy_Click;
            btnAdvancedBuy.Click += btnAdvancedBuy_Click;

            // Server replies come back through these controller events, not as return values of
            // the requests.
            GameCenter.Controller.TradeTroop.SyncTradeTroopDataEvent += TradeTroop_SyncTradeTroopDataEvent;
            GameCenter.Controller.TradeTroop.RefreshTroopResult += TradeTroop_RefreshTroopResult;
            GameCenter.Controller.TradeTroop.TradeResult += TradeTroop_TradeResult;
            GameCenter.Controller.TradeTroop.UnlockTroopResult += TradeTroop_UnlockTroopResult;

            // These initial values match curTroopType's default of General. No tab visuals are
            // applied here; the first SetTab runs when the first sync arrives.
            curBtnSelect = btnTab1;
            curLstSelect = lstGeneral;
        }

        /// <summary>
        /// Confirms the cost in ingots first and sends UnlockTroop(Royal) only on OK. Its outcome
        /// arrives later through TradeTroop_UnlockTroopResult. SetTabRoyal enables this button only
        /// for a locked, empty troop when the VIP level is high enough.
        /// </summary>
        private void btnRoyalBuy_Click(object sender, EventArgs e)
        {
             FrmMessage.Popup(Lang.TransFormat("贸易队.你需要{0}元宝开启皇家货队吗", GlobalTemplate.TradeTroop.RoyalUnlockIngot), 
                 PopupStyle.OKCannecl, (result) =>
             { if (result)
               { GameCenter.Controller.TradeTroop.UnlockTroop(TroopType.Royal); }});
        }
        /// <summary>
        /// Same flow as the Royal unlock, using the Advanced price and TroopType.Advanced.
        /// </summary>
        private void btnAdvancedBuy_Click(object sender, EventArgs e)
        {
            FrmMessage.Popup(Lang.TransFormat("贸易队.你需要{0}元宝开启高级货队吗", GlobalTemplate.TradeTroop.AdvancedUnlockIngot),
                PopupStyle.OKCannecl, (result) =>
                { if (result)
                    { GameCenter.Controller.TradeTroop.UnlockTroop(TroopType.Advanced); }});
        }
        #endregion
        #region "刷新"
        /// <summary>
        /// Returns RefreshCount of the first troop whose type matches the selected tab, or -1 when
        /// the player has no troop of that type.
        /// </summary>
        public int GetRefreshCount()
        {
            foreach (var t in GameCenter.Controller.Model.Player.TradeTroop.Troops)
                if (t.Type == curTroopType)
                    return  t.RefreshCount;
            return -1;
        }
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            var player = GameCenter.Controller.Model.Player;
            int count = GetRefreshCount();
            if (count < 0)
                return;
            // The cost table is indexed by how many refreshes have already been done.
            var maxindex = GlobalTemplate.TradeTroop.RefreshTradeTroopIngot.Length;
            // Clamps the index into the cost table so counts past its end reuse the last price.
            // For example, with 4 prices and a count of 6 the index is 3. A count of -1 (the
            // current tier has no troop) returns before this point.
            count = count >= maxindex ? maxindex - 1 : count;//如果count超过了最大次数，则使用最大次数的刷新消耗
            // Looks up the price for this refresh from the clamped index.
            int needIngot = GlobalTemplate.TradeTroop.RefreshTradeTroopIngot[count];

            // With enough ingots, the refresh goes through the notice window while isShowTips is
            // set. Otherwise the request is sent directly, passing a fresh, unclamped
            // GetRefreshCount rather than the clamped index.
            if (GameCenter.Controller.Model.Res.Ingot >= needIngot)
            {
                if (isShowTips)
                {   //显示刷新提示框
                    Game.FrmTradeTroopRefreshNotice.ShowWin(curTroopType);
                    return;
                }
                GameCenter.Controller.TradeTroop.RefreshTroop(curTroopType, GetRefreshCount());
                return;
            }
                
            // Too few ingots: shows a floating message with the required amount and sends nothing.
            FrmMessage.Float(Lang.TransFormat("贸易队.刷新数据.元宝不足.元宝{0}", needIngot));
            
        }

        /// <summary>
        /// Each sync from the controller rebuilds the lists and reapplies the current tab.
        /// </summary>
        void TradeTroop_SyncTradeTroopDataEvent(object sender, EventArgs e)
        {
            SyncTroopInfo();
        }
            /// <summary>
            /// 商船刷新结果
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
        void TradeTroop_RefreshTroopResult(object sender, RefreshTroopEventArgs e)
        {
            // Only failures produce a message, using the enum's description text; success does
            // nothing here.
            if (e.Result != RefreshTradeTroopResultTypes.Success)
                FrmMessage.Float(e.Result.GetEnumDescription());
        }

        /// <summary>
        /// Index in the current list of the row whose trade animation was started last; -1 until a
        /// trade succeeds.
        /// </summary>
        public int m_curStampAnimPlayingIndex = -1;
            /// <summary>
            /// 交易结果
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
        // 交易结果处理
        void TradeTroop_TradeResult(object sender, TradeEventArgs e)
        {
            if (e.Result == TradeResultTypes.Success)
            {
                // Looks only in the current tab's list. If the traded item's Id is not there, no
                // animation starts and nothing is shown.
                var t = curLstSelect.FirstOrDefault(o => o.m_item.Id == e.ChangeItemID);
                if (t != null)
                { 
                    int index = curLstSelect.IndexOf(t);
                    // Converts the row index into the row's on-screen location. The end point
                    // passed to ChangeTradeStatu is that location shifted by fixed pixel offsets.
                    Vector2 v = m_listView1.GetDataLocation(index);

                    float endx = v.x + 462f;
                    float endy = v.y + 70;

                    m_curStampAnimPlayingIndex = index;
                    GloFunc.Warning("正在飞行id {0}", m_curStampAnimPlayingIndex);
                    t.ChangeTradeStatu(new Vector2(endx, endy));
                }
                return;
            }
            FrmMessage.Float(e.Result.GetEnumDescription());
        }

            /// <summary>
            /// 解锁商队结果
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
        void TradeTroop_UnlockTroopResult(object sender, UnlockTroopEventArgs e)
        {
            // Success is silent here; failures float the enum's description.
            if (e.Result == UnlockTroopResultTypes.Success)
                return;

            FrmMessage.Float(e.Result.GetEnumDescription());
        }
        #endregion

        /// <summary>
        /// Refers to one of lstGeneral, lstAdvanced or lstRoyal, not a copy. Clearing and refilling
        /// those lists therefore updates what the list view shows.
        /// </summary>
        List<CTradeTroopItem> curLstSelect = new List<CTradeTroopItem>();
        private TroopType curTroopType = TroopType.General;



        /// <summary>
        /// 显示贸易队详细信息
        /// </summary>
        private void SyncTroopInfo()
        {
            // All three lists are emptied and refilled with new item objects on every sync. If the
            // model holds two troops of the same type, their items are appended into one list.
            lstGeneral.Clear(); lstAdvanced.Clear(); lstRoyal.Clear();
            foreach (var troop in GameCenter.Controller.Model.Player.TradeTroop.Troops)
            {
                if (troop.Type == TroopType.General)
                    SetTroop(lstGeneral, troop.Items, TroopType.General);
                else if (troop.Type == TroopType.Advanced)
                    SetTroop(lstAdvanced, troop.Items, TroopType.Advanced);
                else if (troop.Type == TroopType.Royal)
                    SetTroop(lstRoyal, troop.Items, TroopType.Royal);                               
            }

            // Re-runs tab setup so lock overlays, buy buttons and the countdown reflect the data
            // just loaded.
            SetTab(curBtnSelect, curLstSelect);
        }
        /// <summary>
        /// Wraps each TradeItem in a new row object, giving it its position in the array; three
        /// items get 0, 1 and 2.
        /// </summary>
        private void SetTroop(List<CTradeTroopItem> lst, TradeItem[] tradeItem, TroopType type)
        {
            int i = 0;
            foreach (TradeItem t in tradeItem)
            {
                CTradeTroopItem c = new CTradeTroopItem(this);
                c.SetData(t, type, i);
                lst.Add(c);
                i++;
            }
        }

        /// <summary>
        /// Every component added through AddChild is updated and drawn through this manager in
        /// OnUpdate and OnDraw.
        /// </summary>
        private FormComponentManager components = new FormComponentManager();
        string baseFolder = FContent.PATH_UI + "贸易队/";
        List<CTradeTroopItem> lstGeneral = new List<CTradeTroopItem>();
        List<CTradeTroopItem> lstAdvanced = new List<CTradeTroopItem>();
        List<CTradeTroopItem> lstRoyal = new List<CTradeTroopItem>();
        /// <summary>
        /// While true, the refresh button opens the refresh notice window instead of sending the
        /// request directly.
        /// </summary>
        public bool isShowTips = true;
        /// <summary>
        /// Uses Unity's Time.frameCount to act only on every 30th frame once the countdown is
        /// visible and over, so Open is not sent every frame while it stays expired. The reset
        /// always counts to NextRefreshTime (isUnlock true), even on a tab that had been counting
        /// to TroopLeaveTime.
        /// </summary>
        protected override void OnUpdate(int milliseconds)
        {
            if (tcdTime.IsVisval && tcdTime.IsTimeOver() && Time.frameCount % 30 == 0)
            {
                GameCenter.Controller.TradeTroop.Open();
                tcdTime.SetLessTimeSec(CalcLessTimeSec(curTroopType, true));
            }

            components.Update(milliseconds);
        }
        public override FrmType Type
        {
            get { return FrmType.FillScreen; }
        }

        public override WimdowsType WimdowsType
        {
            get { return WimdowsType.FrmTradeTroop; }
        }
        /// <summary>
        /// Components making up each tier's lock overlay, filled in InitForm.
        /// </summary>
        System.Collections.Generic.List<ComponentBase> hideAdvanced = new List<ComponentBase>();
        System.Collections.Generic.List<ComponentBase> hideRoyal = new List<ComponentBase>();
        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
        }

        /// <summary>
        /// Public entry point that maps a troop type to its tab button and list. A type outside the
        /// three cases changes nothing.
        /// </summary>
        public void SetTab(TroopType type)
        {
            switch(type)
            {
                case TroopType.General:
                    {
                        SetTab(btnTab1, lstGeneral);
                        break;
                    }
                case TroopType.Advanced:
                    {
                        SetTab(btnTab2, lstAdvanced);
                        break;
                    }
                case TroopType.Royal:
                    {
                        SetTab(btnTab3, lstRoyal);
                        break;
                    }
            }
        }
        /// <summary>
        /// 按钮切换
        /// </summary>
        private void SetTab(CButtomZoom3 btn, List<CTradeTroopItem> lst)
        {
            btnTab1.IsEnable = true;
            btnTab2.IsEnable = true;
            btnTab3.IsEnable = true;
            btn.IsEnable = false;
            curBtnSelect= btn;
            curLstSelect = lst;
            HideOrShowBG(hideAdvanced, false);
            HideOrShowBG(hideRoyal, false);
            HideOrShowTime(false);
            btnAdvancedBuy.IsEnable = false; btnRoyalBuy.IsEnable = false;
            if (btn == btnTab1)
            { curTroopType = TroopType.General; SetTabGeneral(curTroopType); }
            else if (btn == btnTab2)
            { curTroopType = TroopType.Advanced;SetTabAdvanced(curTroopType); }
            else if (btn == btnTab3)
            { curTroopType = TroopType.Royal; SetTabRoyal(curTroopType); }
        }

        /// <summary>
        /// The General tab has no lock. It always shows the countdown to the next refresh.
        /// </summary>
        private void SetTabGeneral(TroopType type)
        {
            HideOrShowTime(true);
            this.tcdTime.IsVisval = true;
            tcdTime.SetLessTimeSec(CalcLessTimeSec(type, true));
        }
        /// <summary>
        /// A troop counts as open when it is unlocked or still has items. A locked troop that still
        /// has items shows the "leaving soon" notice and counts down to TroopLeaveTime instead of
        /// NextRefreshTime.
        /// </summary>
        private void SetTabAdvanced(TroopType type)
        {
            foreach (var troop in GameCenter.Controller.Model.Player.TradeTroop.Troops)
            {
                if (troop.Type == type)
                {
                    if ((troop.IsUnlock == true) || troop.Items.Length != 0)
                    {
                        HideOrShowTime(true);
                        // This has to follow HideOrShowTime(true), which always hides the notice.
                        lblCountDownNotice.IsVisval = !troop.IsUnlock;
                        tcdTime.SetLessTimeSec(CalcLessTimeSec(type, troop.IsUnlock));
                        btnAdvancedBuy.IsEnable = false;
                    }
                    else
                    {
                        // A locked, empty troop shows the overlay with an empty list behind it.
                        lstAdvanced.Clear();
                        HideOrShowTime(false);
                        HideOrShowBG(hideAdvanced, true);

                        int playerVipLevel = GameCenter.Controller.Model.Player.VipLevel;
                        int unlockVipLevel = GlobalTemplate.TradeTroop.AdvancedUnlockVipLevel;

                        imgNumAdvanced.Text = "" + unlockVipLevel;
                        // Example: with an unlock VIP level of 5, a player at VIP 4 sees the
                        // disabled gray button, while a player at VIP 5 sees the buy button with
                        // the ingot price.
                        if (playerVipLevel >= unlockVipLevel)
                        {
                            btnAdvancedBuyLack.IsVisval = false;
                            btnAdvancedBuy.IsEnable = true;
                            lblAdvancedBuyNum.Text = "" + GlobalTemplate.TradeTroop.AdvancedUnlockIngot;
                        }
                        else
                        {//vip等级不足
                            btnAdvancedBuyLack.IsVisval = true;
                            // The chained assignment both disables and hides the buy button,
                            // leaving only the gray one visible.
                            btnAdvancedBuy.IsEnable = btnAdvancedBuy.IsVisval = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Mirrors SetTabAdvanced, using the Royal list, overlay, VIP level and price.
        /// </summary>
        private void SetTabRoyal(TroopType type)
        {
            foreach (var troop in GameCenter.Controller.Model.Player.TradeTroop.Troops)
            {
                if (troop.Type == type)
                {
                    if ((troop.IsUnlock == true) || troop.Items.Length != 0)
                    {
                        HideOrShowTime(true);
                        lblCountDownNotice.IsVisval = !troop.IsUnlock;
                        tcdTime.SetLessTimeSec(CalcLessTimeSec(type, troop.IsUnlock));
                        btnRoyalBuy.IsEnable = false;
                    }
                    else //未解锁
                    {
                        lstRoyal.Clear();
                        HideOrShowTime(false);
                        HideOrShowBG(hideRoyal, true);

                        int playerVipLevel = GameCenter.Controller.Model.Player.VipLevel;
                        int unlockVipLevel = GlobalTemplate.TradeTroop.RoyalUnlockVipLevel;

                        imgNumRoyal.Text = "" + unlockVipLevel;
                        if (playerVipLevel >= unlockVipLevel)
                        {
                            btnRoyalBuyLack.IsVisval = false;
                            btnRoyalBuy.IsEnable = true;
                            lblRoyalBuyNum.Text = "" + GlobalTemplate.TradeTroop.RoyalUnlockIngot;
                        }
                        else
                        {//vip等级不足
                            btnRoyalBuyLack.IsVisval = true;
                            btnRoyalBuy.IsEnable = btnRoyalBuy.IsVisval = false;
                        }
                    }
                }
            }
        }

        private void HideOrShowBG(List<ComponentBase> lst, bool isShow)
        {
            foreach (var t in lst)
                t.IsVisval = isShow;
        }
        /// <summary>
        /// Always hides the "leaving soon" notice, whatever isShow is; callers that need it set it
        /// visible afterwards.
        /// </summary>
        private void HideOrShowTime(bool isShow)
        {
            lblCountDownNotice.IsVisval = false;
            imgCountDownBG.IsVisval = isShow;
            tcdTime.IsVisval = isShow;
            btnRefresh.IsVisval = isShow;
        }

        /// <summary>
        /// 计算离下次刷新还剩多少时间
        /// </summary>
        /// <returns></returns>
        private int CalcLessTimeSec(TroopType type, bool isUnlock = true)
        {
            foreach (var troop in GameCenter.Controller.Model.Player.TradeTroop.Troops)
                if (troop.Type == type)
                {
                    if (isUnlock)
                        return (int) (troop.NextRefreshTime - OneServer.NowTime).TotalSeconds;
                    return (int) (troop.TroopLeaveTime - OneServer.NowTime).TotalSeconds;
                }
            return 0;
        }
        /// <summary>
        /// Exposes the countdown's remaining time for other code.
        /// </summary>
        public int GetLessTime()
        {
            return tcdTime.GetLeftTime();
        }
        #region "componentmanager"
        /// <summary>
        /// Requests data each time the window is shown; the lists fill when the sync event fires.
        /// </summary>
        protected override void OnShowed()
        {
            GameCenter.Controller.TradeTroop.Open();
            base.OnShowed();
        }
        
        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        /// <summary>
        /// Declares the folder from which this form's images are loaded.
        /// </summary>
        public override string[] UsingImageRoot
        {
            get
            {
                return new string[]{baseFolder};
            }
        }
        #endregion
        /// <summary>
        /// Components are built in order because later ones are positioned from earlier ones' X, Y
        /// and sizes. The window takes its width from the background image, uses a fixed height of
        /// 1000, and is centred on the logical screen.
        /// </summary>
        private void InitForm()
        {
            FImage backImg = FContent.LoadImage(baseFolder + "窗体背景2.png");
            this.Width = backImg.Width; this.Height = 1000;
            base.X = (Game.LOGIC_WIDTH - Width) / 2.0f;
            base.Y = (Game.LOGIC_HEIGHT - Height) / 2.0f;
            this.m_background = new C3Panel2(this, backImg, 50, 50, Height);
            AddChild(m_background);

            backImg = FContent.LoadImage(baseFolder + "icon.png");
            CImage img = ProgressBarExtend.CreateImage(this, backImg,
     m_background.X + 50f,
     m_background.Y - 40);
            img.Scale = new Vector2(0.9f, 0.9f);
            AddChild(img);

            backImg = FContent.LoadImage(baseFolder + "brown_bg.png");
            pnlContent = new C3Panel2(this, backImg, 50, 50, 750);
            ProgressBarExtend.SetXY(pnlContent, GloFunc.Ins.X(m_background, pnlContent),
                m_background.Y + 150f);
            AddChild(pnlContent);

            m_listView1 = new CDataListView(this);
            ProgressBarExtend.SetXY(m_listView1, pnlContent.X + 20, pnlContent.Y + 25f);
            // Each row occupies 570x185; the view's visible and touch area is the content panel
            // minus a 20-pixel margin on each side.
            m_listView1.DataSize = new Vector2(570, 185); m_listView1.InputSize = m_listView1.DrawSize = 
                new Vector2(pnlContent.Width - 40, pnlContent.Height - 50);
            m_listView1.EnableMoveFixedY = true;
            m_listView1.MAX_OVER_Y = 220;
            m_listView1.EnableAnimation = true;
            m_listView1.EnableYScroll = true;
            m_listView1.EnableXScroll = false;
            // One column with vertical scrolling only.
            m_listView1.ColumnShowCount = 1;
            m_listView1.ScrollTriggerDistance = 5f;
            m_listView1.SpeedTimes = -10;
            m_listView1.ScrollSpeed = 2.5f;
            m_listView1.ScrollSpeedx2 = 6f;
            // The count is read from curLstSelect on every call, so switching tabs changes the
            // list without rebinding.
            m_listView1.GetDataLength += () => curLstSelect.Count;
            // px and py are screen positions; subtracting the form's X and Y makes them relative
            // to the form. Indexes outside the current list are ignored.
            m_listView1.UpdataData += (i, timer, px, py) =>
            {
                if (i < 0 || i >= curLstSelect.Count)
                    return;
                CTradeTroopItem c = curLstSelect[i];
                c.X = px - X; c.Y = py - Y; 
                c.Update(timer);
            };
            // Drawing repeats the same bounds check and reposition, so a row is correctly placed
            // even when it is drawn without an update.
            m_listView1.DrawData += (g, px, py, i) =>
            {
                if (i < 0 || i >= curLstSelect.Count)
                    return;
                CTradeTroopItem c = curLstSelect[i];
                c.X = px - X;c.Y = py - Y;
                c.Draw(g);
            };
            AddChild(m_listView1);

            backImg = FContent.LoadImage(baseFolder + "pic1.png");
            imgAdvancedBG = ProgressBarExtend.CreateImage(this, backImg,
                                                      pnlContent.X + 15, pnlContent.Y + 15);
            AddChild(imgAdvancedBG);
            // Registering here lets HideOrShowBG toggle the whole Advanced overlay in one call.
            hideAdvanced.Add(imgAdvancedBG);
            backImg = FContent.LoadImage(baseFolder + "text.png");
            imgAdvancedNotice = new CImage(this);
            imgAdvancedNotice.Image = backImg;
            ProgressBarExtend.SetXY(imgAdvancedNotice, GloFunc.Ins.X(imgAdvancedBG, backImg), 
                GloFunc.Ins.Y(imgAdvancedBG, backImg));
            AddChild(imgAdvancedNotice);
            hideAdvanced.Add(imgAdvancedNotice);

            imgNumAdvanced = new CImageNumberText(this, baseFolder, "");
            ProgressBarExtend.SetXY(imgNumAdvanced, imgAdvancedNotice.X + 380,
                imgAdvancedNotice.Y + 5);
            AddChild(imgNumAdvanced);
            hideAdvanced.Add(imgNumAdvanced);

            backImg = FContent.LoadImage(baseFolder + "button.png");
            btnAdvancedBuy = new CButtomZoom3(this, backImg, null);
            ProgressBarExtend.SetXY(btnAdvancedBuy, GloFunc.Ins.X(imgAdvancedBG, backImg), 
                imgAdvancedNotice.Y + imgAdvancedNotice.Image.Height + 20);
            backImg = FContent.LoadImage(baseFolder + "1001.png");
            CImage icon = ProgressBarExtend.CreateImage(this, backImg, -20, -25);
            btnAdvancedBuy.AddChild(icon);
            lblAdvancedBuyNum = ProgressBarExtend.CreateTextArea(this, 80f, 14f);
            // This text is replaced with the unlock price in SetTabAdvanced before the button can
            // be enabled.
            lblAdvancedBuyNum.Text = "222";
            lblAdvancedBuyNum.FontScale = new Vector2(1.25f, 1.25f);
            btnAdvancedBuy.AddChild(lblAdvancedBuyNum);
            AddChild(btnAdvancedBuy);
            hideAdvanced.Add(btnAdvancedBuy);

            // The gray "条件不足" button is never clickable; it takes the buy button's place when the
            // VIP level is too low.
            backImg = FContent.LoadImage(baseFolder + "GrayButton.png");
            btnAdvancedBuyLack = new CButtomZoom3(this, backImg, null);
            ProgressBarExtend.SetXY(btnAdvancedBuyLack, btnAdvancedBuy.X, btnAdvancedBuy.Y);
            CTextArea text = ProgressBarExtend.CreateTextArea(this, 40f, 17f);
            text.Text = Lang.Trans("条件不足");
            btnAdvancedBuyLack.AddChild(text);
            btnAdvancedBuyLack.IsEnable = false;
            AddChild(btnAdvancedBuyLack);
            hideAdvanced.Add(btnAdvancedBuyLack);

            // Royal overlay parts reuse the Advanced positions. Both overlays never show at once,
            // because SetTab hides both before setting up a tab.
            backImg = FContent.LoadImage(baseFolder + "pic2.png");
            imgRoyalBG = ProgressBarExtend.CreateImage(this, backImg,
                                                      imgAdvancedBG.X, imgAdvancedBG.Y);
            AddChild(imgRoyalBG);
            hideRoyal.Add(imgRoyalBG);
            backImg = FContent.LoadImage(baseFolder + "text.png");
            imgRoyalNotice = new CImage(this);
            imgRoyalNotice.Image = backImg;
            ProgressBarExtend.SetXY(imgRoyalNotice, imgAdvancedNotice.X, 
                imgAdvancedNotice.Y);
            AddChild(imgRoyalNotice);
            hideRoyal.Add(imgRoyalNotice);
            imgNumRoyal = new CImageNumberText(this, baseFolder, "");
            ProgressBarExtend.SetXY(imgNumRoyal, imgNumAdvanced.X,
                imgNumAdvanced.Y);
            AddChild(imgNumRoyal);
            hideRoyal.Add(imgNumRoyal);

            // Applies the same digit spacing of -30 to both VIP-level number images.
            imgNumAdvanced.Space = imgNumRoyal.Space = -30;

            backImg = FContent.LoadImage(baseFolder + "button.png");
            btnRoyalBuy = new CButtomZoom3(this, backImg, null);
            ProgressBarExtend.SetXY(btnRoyalBuy, GloFunc.Ins.X(imgRoyalBG, backImg),
                btnAdvancedBuy.Y);
            backImg = FContent.LoadImage(baseFolder + "1001.png");
            icon = ProgressBarExtend.CreateImage(this, backImg, -20, -25);
            btnRoyalBuy.AddChild(icon);
            lblRoyalBuyNum = ProgressBarExtend.CreateTextArea(this, 80f, 14f);
            lblRoyalBuyNum.Text = "222";
            lblRoyalBuyNum.FontScale = lblAdvancedBuyNum.FontScale;
            btnRoyalBuy.AddChild(lblRoyalBuyNum);
            AddChild(btnRoyalBuy);
            hideRoyal.Add(btnRoyalBuy);

            backImg = FContent.LoadImage(baseFolder + "GrayButton.png");
            btnRoyalBuyLack = new CButtomZoom3(this, backImg, null);
            ProgressBarExtend.SetXY(btnRoyalBuyLack, btnRoyalBuy.X, btnRoyalBuy.Y);
            text = ProgressBarExtend.CreateTextArea(this, 40f, 17f);
            text.Text = Lang.Trans("条件不足");
            btnRoyalBuyLack.AddChild(text);
            btnRoyalBuyLack.IsEnable = false;
            AddChild(btnRoyalBuyLack);
            hideRoyal.Add(btnRoyalBuyLack);


            FImage tabImg = FContent.LoadImage(baseFolder + "TitleBarGrey.png");
            FImage backImg2 = FContent.LoadImage(baseFolder + "TitleBarNormal.png");
            // Right-aligns the three tabs on the content panel. For example, a panel at X 100 with
            // width 600 gives startx = 100 + 600 - 435 - 20 = 245, so the tabs sit at 245, 390 and
            // 535.
            int tabWidth = 145; float startx = pnlContent.X + pnlContent.Width - tabWidth * 3 - 20;
            btnTab1 = new CButtomZoom3(this, tabImg, backImg2);
            ProgressBarExtend.SetXY(btnTab1, startx + 0, pnlContent.Y - 38);
            backImg = FContent.LoadImage(baseFolder + "普通货队.png");
            btnTab1.AddChild(ProgressBarExtend.CreateImage(this, backImg,
                                                           GloFunc.Ins.X(btnTab1, backImg) - btnTab1.X,
                                                           6));
            // Each tab click runs the private SetTab with that tab's button and list.
            btnTab1.Click += (s, e) => 
            {
                SetTab(btnTab1, lstGeneral);
            };
            AddChild(btnTab1);

            btnTab2 = new CButtomZoom3(this, tabImg, backImg2);
            ProgressBarExtend.SetXY(btnTab2, startx + tabWidth, pnlContent.Y - 38);
            backImg = FContent.LoadImage(baseFolder + "高级货队.png");
            btnTab2.AddChild(ProgressBarExtend.CreateImage(this, backImg,
                                                           25, 6));
            btnTab2.Click += (s, e) => 
            {
                SetTab(btnTab2, lstAdvanced); };
            AddChild(btnTab2);

            btnTab3 = new CButtomZoom3(this, tabImg, backImg2);
            ProgressBarExtend.SetXY(btnTab3, startx + tabWidth * 2, pnlContent.Y - 38);
            backImg = FContent.LoadImage(baseFolder + "皇家货队.png");
            btnTab3.AddChild(ProgressBarExtend.CreateImage(this, backImg,
                                                           25, 6));
            btnTab3.Click += (s, e) => 
            {
                SetTab(btnTab3, lstRoyal); };
            AddChild(btnTab3);

            // The countdown row sits 15 pixels below the content panel.
            lblCountDownNotice = ProgressBarExtend.CreateTextArea(this, m_background.X + 220,
                                                               pnlContent.Y + pnlContent.Height + 15, 110);
            lblCountDownNotice.FontColor = Color.red;
            lblCountDownNotice.Text = DogSE.Library.Util.Lang.Trans("货队即将离开");
            AddChild(lblCountDownNotice);

            backImg = FContent.LoadImage(baseFolder + "倒计时底_03.png");
            // Placed just after the notice's measured text width, so the notice text must be set
            // before this measurement.
            imgCountDownBG = ProgressBarExtend.CreateImage(this, backImg,
                                                           lblCountDownNotice.X + lblCountDownNotice.GetTextSize().x + 5f,
                                                           lblCountDownNotice.Y - 5);
            AddChild(imgCountDownBG);
            tcdTime = new CTextCountdown(this);
            ProgressBarExtend.SetXY(tcdTime, imgCountDownBG.X + 50, imgCountDownBG.Y + 6);
            // The timer uses the hours display format.
            tcdTime.TimeType = TimeType.useHours;
            AddChild(tcdTime);
            backImg = FContent.LoadImage(baseFolder + "刷新.png");
            btnRefresh = new CButtonZoom(this, backImg);
            ProgressBarExtend.SetXY(btnRefresh, imgCountDownBG.X + imgCountDownBG.Image.Width + 5, imgCountDownBG.Y - 7); 
            AddChild(btnRefresh);

            backImg = FContent.LoadImage(baseFolder + "返回.png");
            btnClose = new CButtonZoom(this, backImg);
            ProgressBarExtend.SetXY(btnClose, m_background.X + 60, m_background.Y + m_background.Height - backImg.Height / 2 - 30);
            AddChild(btnClose);
            // Back shows the base form.
            btnClose.Click += (e, s) => { Game.FrmMyBase.Show(); };
        }
    }
}
