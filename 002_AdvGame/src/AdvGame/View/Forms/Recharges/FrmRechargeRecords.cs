/*
 * Builds a full-screen recharge form with a horizontal strip of activity banners, the player's VIP
 * panel and a vertical list of purchasable recharge offers, and hands purchases to the platform
 * SDK. The constructor lays out the widgets in InitForm and subscribes to controller events. Those
 * handlers rebuild the banner images and the offer list whenever activity or recharge records
 * sync. Each purchase result either swaps an offer for the next template in its chain or removes
 * it; some removals are queued and applied at the start of OnUpdate. A recharge-parameter reply
 * starts the SDK Pay call, and PaySuccess covers channels that report back with a balance instead
 * of finishing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.GameActive;
using Adventure.Client.Entity.Recharge;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.GameActive;
using Adventure.Client.Logic.Controller.Recharge;
using Adventure.Client.Utils;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.TweenLite;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using Assets.Script.LoginProxy;
using DogSE.Library.Log;
using DogSE.Library.Util;
using UnityEngine;

namespace AdvGame.View.Forms.Recharges
{
    /// <summary>
    /// Most list widgets draw through the shared component manager. The back and arrow buttons and
    /// the status stamp are driven by hand, so their update and draw calls live in OnUpdate, OnDraw
    /// and DrawGameActive.
    /// </summary>
    internal class FrmRechargeRecords : FrmRecordClient
    {
        /// <summary>
        /// Read by LoginProxy_PaySuccess. The id is read when the player confirms the popup, not
        /// when the payment callback arrives.
        /// </summary>
        public int rechargeTemplateId; //方法和充值记录接口关系
        /// <summary>
        /// Copied into a local by LoginProxy_PaySuccess before its delayed popup. It is then
        /// compared with the channel balance and passed to LoginProxy.Recharge.
        /// </summary>
        public float rechargeTemplatePrice; //方法和充值记录接口关系     
        /// <summary>
        /// Overwritten with each cell index DrawGameActive is called for, so it holds the last cell
        /// drawn. The arrow click handlers check it as the current page.
        /// </summary>
        private int currentIndex;
        /// <summary>
        /// Set to the number of all the player's activity records, not only those shown in
        /// recharge; it is the horizontal list's data length.
        /// </summary>
        private int actionCount;
        /// <summary>
        /// Reset and incremented only in the records-sync handler. Later removals shrink
        /// m_rechargeItems but leave this unchanged, so the draw and update callbacks check the
        /// index against the list itself.
        /// </summary>
        private int rechargeCount;
        private readonly FormComponentManager components = new FormComponentManager();
        private Action m_backFun;

        private string baseFolder = FContent.PATH_UI + "充值/";
        private C3Panel m_panel;
        private CButtonZoom m_backBtn;
        private CImage m_rechargeImg;
        private CImage imgShadow;
        private CButtonZoom m_leftBtn;
        private CButtonZoom m_rightBtn;
        private CImage m_activeStatusImg;
        private CImage m_rechargeBackImg;
        /// <summary>
        /// Keyed by display position among records whose template is shown in recharge, not by
        /// position in ActiveRecords.
        /// </summary>
        private Dictionary<int, CImage> m_activeImgs;
        private CDataListView m_listViewForActive;
        private CDataListView m_listView;
        private List<Recharge> m_rechargeItems;
        /// <summary>
        /// Offers waiting to be removed from m_rechargeItems; OnUpdate drains this list.
        /// </summary>
        private List<Recharge> m_waitRemoveRechargeItems;
        private VipInfoForRecharge m_vipInfo;

        public override FrmType Type
        {
            get { return FrmType.FillScreen; }
        }

        public override WimdowsType WimdowsType
        {
            get { return WimdowsType.Recharge; }
        }

        public override string[] UsingImageRoot
        {
            get { return new[] {baseFolder, FContent.PATH_UI + "商店/"}; }
        }

        /// <summary>
        /// 充值 - 包含充值记录的处理
        /// </summary>
        /// <param name="game"></param>
        public FrmRechargeRecords(Game game) : base(game)
        {
            m_activeImgs = new Dictionary<int, CImage>();
            m_rechargeItems = new List<Recharge>();
            m_waitRemoveRechargeItems = new List<Recharge>();
            // InitForm must run before the PaySuccess subscription and uses the three collections
            // created just above.
            InitForm();
            //Sdk充值界面数据驱动
            Game.LoginProxy.PaySuccess += LoginProxy_PaySuccess;
        }
        #region  充值渠道特殊情况 不会停止充值而回调.

        /// <summary>
        /// An OrderId of "0" is treated as a failed payment. For the two special channels, the
        /// balance is checked and the player chooses between retrying the normal order flow or
        /// paying through LoginProxy.Recharge.
        /// </summary>
        private void LoginProxy_PaySuccess(object sender, PaySuccessEventArgs e)
        {
            if (e.OrderId == "0")
            {
                FrmMessage.Popup(Lang.Trans("充值失败"), PopupStyle.OK);
                return;
            }

            //以下小核苷 联通快付  特殊显示需求
            if (Game.LoginProxy.PlatformType == PlatformTypes.Xiaohegan ||
                Game.LoginProxy.PlatformType == PlatformTypes.LianTongPay)
            {
                // Balance is queried once, before the delay, and shown in whichever popup follows.
                var less = Game.LoginProxy.QueryBalance();
                //特殊情况下 回掉走两次 
                var price = rechargeTemplatePrice;
                // The tween does nothing per frame; only its completion callback is used, so the
                // popup appears after the 200 duration ends.
                TweenLite.To(0, 1, 200, Linear.EaseIn, xSpan => { }, () =>
                {
                    // Example: balance 30 and price 6 take this branch and offer to re-request
                    // order parameters; a balance of 3 takes the else branch.
                    if (less >= price)
                    {
                        FrmMessage.Popup(Lang.TransFormat("充值.渠道特殊情况.余额充足{0}", less), PopupStyle.OKCannecl,
                            result =>
                            {
                                if (result)
                                {
                                    Debug.LogWarning("回调.余额充足.原充值方式");
                                    // Starts the normal order flow again; its reply arrives in
                                    // Recharge_GetRechargeParamResult, which calls Pay.
                                    GameCenter.Controller.Recharge.GetRechargeParam(rechargeTemplateId,
                                        rechargeTemplatePrice, Game.ChannelId);
                                }
                            });
                    }
                    else
                    {
                        FrmMessage.Popup(Lang.TransFormat("充值.渠道特殊情况.余额不足{0}", less), PopupStyle.OKCannecl,
                            result =>
                            {
                                if (result)
                                {
                                    Debug.LogWarning("回调.余额不足.TX充值方式");
                                    // Another do-nothing tween, here of 500, delays the channel
                                    // recharge call until it completes.
                                    TweenLite.To(0, 1, 500.0f, Linear.EaseIn, xSpan => { },
                                        () => { Game.LoginProxy.Recharge(price); });
                                }
                            });
                    }
                });
            }
        }

        #endregion

        private void InitForm()
        {
            m_panel = new C3Panel(this, FContent.LoadImage(baseFolder + "PanelBackground_top.png"),
                FContent.LoadImage(baseFolder + "PanelBackground_middle.png"),
                FContent.LoadImage(baseFolder + "PanelBackground_bottom.png"));
            // The panel height is the sum of its three slices, so the centring on the next line
            // uses the full stacked height.
            m_panel.Height = m_panel.Top.Height + m_panel.Center.Height + m_panel.Bottom.Height;
            m_panel.SetXY((Game.LOGIC_WIDTH - m_panel.Center.Width)/2f, (Game.LOGIC_HEIGHT - m_panel.Height)/2f);
            AddChild(m_panel);

            //退出按钮
            m_backBtn = new CButtonZoom(this, FContent.LoadImage(baseFolder + "BackButton.png")) {GuidName = "返回"};
            m_backBtn.IsEnable = true;
            // A callback passed to Show(Action) runs once and is cleared, so a later click without
            // a new callback falls back to showing FrmAdv.
            m_backBtn.Click += delegate
            {
                if (m_backFun != null)
                {
                    m_backFun();
                    m_backFun = null;
                }
                else
                {
                    Game.FrmAdv.Show();
                }
            };
            // Not passed to AddChild; OnUpdate and OnDraw handle this button directly, and OnDraw
            // draws it after all components.
            m_backBtn.SetXY(m_panel.X + 76, m_panel.Y + m_panel.Height - 105);

            //充值标题
            m_rechargeImg = new CImage(this);
            m_rechargeImg.Image = FContent.LoadImage(baseFolder + "recharge.png");
            m_rechargeImg.SetXY(m_panel.X + 443, m_panel.Y + 5);
            AddChild(m_rechargeImg);

            //加载活动背景
            m_rechargeBackImg = new CImage(this);
            m_rechargeBackImg.Image = FContent.LoadImage(baseFolder + "panel03.png");
            m_rechargeBackImg.SetXY((Game.LOGIC_WIDTH - m_rechargeBackImg.Image.Width)/2f, m_panel.Y + 510);
            AddChild(m_rechargeBackImg);

            //活动水平列表
            m_listViewForActive = new CDataListView(this);
            m_listViewForActive.EnableYScroll = false;
            m_listViewForActive.EnableXScroll = true;
            // One cell is exactly one visible page, 617 by 245. Each arrow click and each
            // auto-scroll in the activity-sync handler moves by a multiple of 617.
            m_listViewForActive.DrawSize = m_listViewForActive.InputSize = m_listViewForActive.DataSize = new Vector2(617, 245);
            m_listViewForActive.X = (Game.LOGIC_WIDTH - m_listViewForActive.DataSize.x)/2;
            m_listViewForActive.EnableMoveFixedX = true;
            m_listViewForActive.MAX_OVER_X = 100;
            m_listViewForActive.Y = m_panel.Y + 96;
            m_listViewForActive.DrawData = DrawGameActive;
            // Counts all activity records, while m_activeImgs holds only the shown ones. Indices
            // with no image draw only the arrows.
            m_listViewForActive.GetDataLength = () => actionCount;
            m_listViewForActive.ScrollTriggerDistance = 5f;
            m_listViewForActive.SpeedTimes = -10;
            m_listViewForActive.ScrollSpeed = 2.5f;
            m_listViewForActive.ScrollSpeedx2 = 6f;
            AddChild(m_listViewForActive);

            //玩家vip信息
            m_vipInfo = new VipInfoForRecharge(this);
            m_vipInfo.SetXY(m_listViewForActive.X, m_listViewForActive.Y + m_listViewForActive.DataSize.y);
            AddChild(m_vipInfo);

            //左右箭头
            var image = FContent.LoadImage(baseFolder + "arrow_left.png");
            m_leftBtn = new CButtonZoom(this, image);
            // Scrolls back one page of 617 unless the last drawn cell index is 0.
            m_leftBtn.Click += delegate
            {
                if (currentIndex > 0)
                {
                    m_listViewForActive.OffsetX -= (int) m_listViewForActive.DataSize.x;
                }
            };
            m_leftBtn.SetXY(
                m_listViewForActive.X + 5,
                m_listViewForActive.Y + (m_listViewForActive.DataSize.y - image.Height)/2);
            // Arrows are never added to the component manager. They are drawn only from
            // DrawGameActive and updated in OnUpdate.
            m_leftBtn.IsVisval = false;

            image = FContent.LoadImage(baseFolder + "arrow_right.png");
            m_rightBtn = new CButtonZoom(this, image);
            m_rightBtn.Click += delegate
            {
                // The bound uses the total activity record count, the same value as actionCount.
                if (currentIndex < GameCenter.Controller.Model.Player.ActiveRecords.Count - 1)
                {
                    m_listViewForActive.OffsetX += (int) m_listViewForActive.DataSize.x;
                }
            };
            m_rightBtn.SetXY(
                m_listViewForActive.X + m_listViewForActive.DataSize.x - image.Width - 5,
                m_listViewForActive.Y + (m_listViewForActive.DataSize.y - image.Height)/2);
            m_rightBtn.IsVisval = false;

            //已领取活动状态
            m_activeStatusImg = new CImage(this);
            m_activeStatusImg.Image = FContent.LoadImage(baseFolder + "get.png");
            // Fixed at the bottom-right corner of the activity list's draw area, independent of
            // the cell position DrawGameActive receives.
            m_activeStatusImg.SetXY(
                m_listViewForActive.X + m_listViewForActive.DrawSize.x - m_activeStatusImg.Image.Width,
                m_listViewForActive.Y + m_listViewForActive.DrawSize.y - m_activeStatusImg.Image.Height);

            //充值列表
            m_listView = new CDataListView(this);
            m_listView.DrawSize = m_listView.InputSize = new Vector2(568, 328);
            m_listView.ColumnShowCount = 1;
            m_listView.GetDataLength = () => rechargeCount;
            m_listView.DrawData = DrawRecharges;
            m_listView.UpdataData = UpdateRecharges;
            m_listView.EnableMoveFixedY = true;
            // One column of 140-high rows in a 328-high window shows about two and a third offers
            // at a time.
            m_listView.DataSize = new Vector2(m_listView.DrawSize.x, 140);
            m_listView.X = m_panel.X + 70;
            m_listView.Y = m_panel.Y + 535;
            m_listView.ScrollTriggerDistance = 5f;
            m_listView.SpeedTimes = -10;
            m_listView.ScrollSpeed = 2.5f;
            m_listView.ScrollSpeedx2 = 6f;
            AddChild(m_listView);

            //底部阴影
            image = FContent.LoadImage(baseFolder + "shadow.png");
            imgShadow = new CImage(this);
            imgShadow.Image = image;
            // Works out to 283 below the recharge list's top (420 - 45 - 12 - 80).
            imgShadow.SetXY(72, m_listView.Y + 420f - 45f - 12f - 80f);
            imgShadow.LayerDepth = 0x78;
            AddChild(imgShadow);

            #region 活动列表

            //活动列表数据返回事件
            GameCenter.Controller.GameActive.SyncActiveResult += (s, e) =>
            {
                if (GameCenter.Controller.Model.Player.ActiveRecords != null)
                {
                    // Cleared first because Dictionary.Add throws on a key that is already
                    // present, and the sync can fire more than once.
                    m_activeImgs.Clear();
                    var count = 0;
                    var firstShowIndex = -1;
                    var acceptShowIndex = -1;
                    actionCount = GameCenter.Controller.Model.Player.ActiveRecords.Count;
                    foreach (var activeRecord in GameCenter.Controller.Model.Player.ActiveRecords)
                    {
                        var currentActiveTemplate = Templates.GetActiveTemplate(activeRecord.TemplateId);
                        if (currentActiveTemplate != null && currentActiveTemplate.IsShowInRecharge)
                        {
                            // Positions are counted only among shown records, so they match the
                            // m_activeImgs keys and DrawGameActive's index.
                            if (activeRecord.Status == ActiveStatus.None && firstShowIndex == -1)
                                firstShowIndex = count;
                            if (activeRecord.Status == ActiveStatus.Finish && acceptShowIndex == -1)
                                acceptShowIndex = count;
                            //注意这里有判断条件不会全部实例化
                            var cImage = new CImage(this);
                            cImage.Image = FContent.LoadImage(baseFolder + currentActiveTemplate.ActiveImageId + ".png");
                            m_activeImgs.Add(count, cImage);
                            count++;
                        }
                    }

                    //判断显示优先级，先可显示第一个的。其十可显示接受的。这里没有领取的判断
                    if (firstShowIndex != -1)
                    {
                        m_listViewForActive.OffsetX = (int) (firstShowIndex*m_listViewForActive.DataSize.x);
                    }
                    else if (acceptShowIndex != -1)
                    {
                        m_listViewForActive.OffsetX = (int) (acceptShowIndex*m_listViewForActive.DataSize.x);
                    }
                }
            };

            //活动列表领取充值的处理 
            GameCenter.Controller.Recharge.SyncRechargeRecordsEvent += (s, e) =>
            {
                if (Templates.RechargeTemplate != null)
                {
                    m_rechargeItems.Clear();
                    rechargeCount = 0;
                    // Builds one offer per chain head. A template pointed to by another's
                    // NextRechargeId is skipped here and only reached through the limit check
                    // below.
                    foreach (var itemTemplate in Templates.RechargeTemplate)
                    {
                        //检测中间充值ID
                        var rechargeTemplate =
                            Templates.RechargeTemplate.FirstOrDefault(o => o.NextRechargeId == itemTemplate.Id);
                        if (rechargeTemplate != null) continue;

                        rechargeTemplate = itemTemplate;
                        //检测限购次数 当次数达到限购次数时进行下一个充值的显示
                        if (rechargeTemplate.LimitBuyTimes > 0 &&
                            GameCenter.Controller.Model.Player.RechargeRecords.RechargeList.Count2(o =>
                                o.RechargeTemplateId == rechargeTemplate.Id) >= rechargeTemplate.LimitBuyTimes)
                        {
                            if (rechargeTemplate.NextRechargeId > 0)
                            {
                                rechargeTemplate = Templates.GetRechargeTemplate(rechargeTemplate.NextRechargeId);
                                if (rechargeTemplate == null)
                                    continue;
                            }
                            else
                            {
                                continue;
                            }
                        }

                        //检测当前充值是否需要活动过期之前多少显示 当活动剩余天数小于设定的显示剩余天数时不显示
                        if (rechargeTemplate.MinLeftDayTimesForBuy > 0 && rechargeTemplate.ActiveTemplateId > 0 &&
                            GameCenter.Controller.Model.Player.ActiveRecords != null)
                        {
                            var activeTemplate = Templates.GetActiveTemplate(rechargeTemplate.ActiveTemplateId);
                            if (activeTemplate != null)
                            {
                                var checkActiveRecord =
                                    GameCenter.Controller.Model.Player.ActiveRecords.FirstOrDefault(
                                        o => o.TemplateId == rechargeTemplate.ActiveTemplateId && o.HasTrigged);
                                if (checkActiveRecord != null)
                                {
                                    // Example: MaxJoinTimes 7 with HasJoinTimes 2 leaves 5; with
                                    // MinLeftDayTimesForBuy 3 the offer is hidden until 3 or fewer
                                    // remain.
                                    if ((activeTemplate.MaxJoinTimes - checkActiveRecord.HasJoinTimes >
                                         rechargeTemplate.MinLeftDayTimesForBuy &&
                                         rechargeTemplate.MinLeftDayTimesForBuy > 0))
                                    {
                                        continue;
                                    }
                                }
                            }
                        }

                        // Deduplicates by template id, so two chain heads resolving to the same
                        // template produce one entry.
                        if (m_rechargeItems.FirstOrDefault(o => o.GetRechargeTemplate().Id == rechargeTemplate.Id) ==
                            null)
                        {
                            var recharge = new Recharge(this);
                            recharge.InitData(rechargeTemplate);
                            m_rechargeItems.Add(recharge);
                            rechargeCount++;
                        }
                    }
                }
            };
            #endregion

            //充值返回
            GameCenter.Controller.Recharge.RechargeResultEvent += (s, e) =>
            {
                // Only an offer currently in the list is touched; a result for any other template
                // is ignored.
                var recharge = m_rechargeItems.FirstOrDefault(o => o.GetRechargeTemplate().Id == e.RechargeTemplateId);
                if (recharge != null)
                {
                    //当奖励次数变为0时
                    var currentRechargeCount =
                        GameCenter.Controller.Model.Player.RechargeRecords.RechargeList.Count2(
                            o => o.RechargeTemplateId == e.RechargeTemplateId);
                    var rechargeTemplate = recharge.GetRechargeTemplate();
                    // LimitBuyTimes of 0 means unlimited, so such offers never reach the swap or
                    // removal below.
                    if (currentRechargeCount >= rechargeTemplate.LimitBuyTimes && rechargeTemplate.LimitBuyTimes > 0)
                    {
                        //还有下一个充值ID则取下一个ID
                        rechargeTemplate = recharge.GetRechargeTemplate();
                        if (rechargeTemplate.NextRechargeId > 0)
                        {
                            rechargeTemplate = Templates.GetRechargeTemplate(rechargeTemplate.NextRechargeId);
                            if (rechargeTemplate != null)
                            {
                                // The same Recharge component is reused for the next chain
                                // template and the handler returns, skipping the activity check
                                // below.
                                recharge.InitData(rechargeTemplate);
                                return;
                            }
                        }
                        // The removal is queued; OnUpdate applies it at the start of the next
                        // update, before the buttons and components update.
                        m_waitRemoveRechargeItems.Add(recharge);
                    }

                    //客户端每天活动次数为零 则序列只显示 每日限购的及不限购的
                    if (rechargeTemplate.MinLeftDayTimesForBuy > 0 && rechargeTemplate.ActiveTemplateId > 0)
                    {
                        var activeTemplate = Templates.GetActiveTemplate(rechargeTemplate.ActiveTemplateId);
                        if (activeTemplate != null)
                        {
                            // Unlike the sync handler, this check uses the activity's MaxJoinTimes
                            // alone, without the player's join count, and removes the offer at
                            // once.
                            if (activeTemplate.MaxJoinTimes > rechargeTemplate.MinLeftDayTimesForBuy)
                            {
                                m_rechargeItems.Remove(recharge);
                            }
                        }
                    }
                }
            };

            //获取充值订单回调 sdk 充值驱动
            GameCenter.Controller.Recharge.GetRechargeParamResult += Recharge_GetRechargeParamResult;
        }

        /// <summary>
        /// An empty or null ErrorMsg means the order parameters arrived. The SDK is paid with the
        /// template price cast to int, so a fractional price such as 6.5 is passed as 6. Any error
        /// text is floated to the player.
        /// </summary>
        private void Recharge_GetRechargeParamResult(object sender, GetRechargeParamResultEventARgs e)
        {
            if (string.IsNullOrEmpty(e.ErrorMsg))
            {
                Logs.Info("OnGetRechargeParamResult {0} {1}", e.Template.Id, e.ParamInfo);
                Game.LoginProxy.Pay(e.ParamInfo, e.Template, (int) e.Template.Price);
            }
            else
            {
                FrmMessage.Float(e.ErrorMsg);
            }
        }

        /// <summary>
        /// Registers a widget with the form's component manager, which updates and draws it in
        /// OnUpdate and OnDraw.
        /// </summary>
        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        protected override void OnUpdate(int milliseconds)
        {
            // Applies removals queued by the recharge-result handler before anything updates this
            // frame.
            if (m_waitRemoveRechargeItems.Count > 0)
            {
                foreach (var recharge in m_waitRemoveRechargeItems)
                    m_rechargeItems.Remove(recharge);
                m_waitRemoveRechargeItems.Clear();
            }
            m_leftBtn.Update(milliseconds);
            m_rightBtn.Update(milliseconds);
            m_backBtn.Update(milliseconds);
            components.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
            m_backBtn.Draw(g);
        }

        /// <summary>
        /// Called once per visible activity cell, and each call stores its index in currentIndex.
        /// The arrows are drawn from here, so they appear only while the list has cells to draw.
        /// </summary>
        private void DrawGameActive(FGraphics g, float x, float y, int index)
        {
            CImage image = null;
            currentIndex = index;
            if (currentIndex > 1)
                m_leftBtn.Draw(g);
            if (currentIndex < GameCenter.Controller.Model.Player.ActiveRecords.Count - 1 && currentIndex >= 0)
                m_rightBtn.Draw(g);
            if (m_activeImgs.TryGetValue(index, out image))
            {
                image.SetXY(x, y);
                image.Draw(g);
                // The status lookup uses the display position among the records shown in recharge.
                var shownRecords = GameCenter.Controller.Model.Player.ActiveRecords.Where(o =>
                {
                    var shownTemplate = Templates.GetActiveTemplate(o.TemplateId);
                    return shownTemplate != null && shownTemplate.IsShowInRecharge;
                }).ToList();
                if (index < shownRecords.Count)
                {
                    var activeRecord = shownRecords[index];
                    if (activeRecord != null)
                    {
                        // Only a HasGot record shows the status stamp; other statuses hide it.
                        if (activeRecord.Status == ActiveStatus.HasGot)
                        {
                            m_activeStatusImg.IsVisval = true;
                            m_activeStatusImg.Draw(g);
                        }
                        else
                        {
                            m_activeStatusImg.IsVisval = false;
                        }
                    }
                }
            }
        }

        protected override void OnShowed()
        {
            // Refreshes the VIP panel with the current level each time the form is shown.
            m_vipInfo.SetData(GameCenter.Controller.Model.Player.VipLevel, -1);
            base.OnShowed();
        }

        /// <summary>
        /// Stores a one-shot callback for the back button before showing the form; plain Show()
        /// keeps any earlier stored callback.
        /// </summary>
        public void Show(Action backFun)
        {
            m_backFun = backFun;
            Show();
        }

        private void DrawRecharges(FGraphics g, float x, float y, int index)
        {
            if (index > -1 && index < m_rechargeItems.Count)
            {
                var recharge = m_rechargeItems[index];
                if (recharge != null)
                {
                    // Each offer is drawn at its cell position converted to form-relative
                    // coordinates. Its own X and Y are restored afterwards, so drawing leaves them
                    // unchanged.
                    var cacheX = recharge.X;
                    var cacheY = recharge.Y;
                    recharge.X = x - X;
                    recharge.Y = y - Y;
                    recharge.Draw(g);
                    recharge.X = cacheX;
                    recharge.Y = cacheY;
                }
            }
        }

        private void UpdateRecharges(int index, int timer, float x, float y)
        {
            if (index < m_rechargeItems.Count && index > -1)
            {
                var recharge = m_rechargeItems[index];
                var cacheX = recharge.X;
                var cacheY = recharge.Y;
                // For input and animation, the offer is placed at the cell position minus its own
                // current position and its parent's position, then restored after Update.
                recharge.X = x - recharge.X - recharge.Parent.X;
                recharge.Y = y - recharge.Y - recharge.Parent.Y;
                recharge.Update(timer);
                recharge.X = cacheX;
                recharge.Y = cacheY;
            }
        }
    }
}
