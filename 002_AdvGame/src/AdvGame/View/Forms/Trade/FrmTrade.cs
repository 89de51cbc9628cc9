/*
 * Full-screen trade form that shows one TradeRecord for each of the player's trade orders, one
 * more record for the bonus reward, and a countdown to the next batch of orders. The constructor
 * builds the fixed layout and subscribes to the controller's hand-over and re-create results.
 * RefreshTrade rebuilds the records from the TradeTasks model, and Switch shows either the record
 * list or the countdown panel, depending on IsRecieveOtherReward. OnUpdate ticks the components,
 * repeats RefreshTrade roughly every second while no stamp animation plays, and keeps the
 * countdown in step with the server. A successful hand-over plays a stamp animation aimed at the
 * matching record.
 */
using Adventure.Client.Entity.Common;
using Adventure.Client.Utils;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using DogSE.Library.Time;
using DogSE.Library.Util;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AdvGame.View.Forms.Trade
{
    /// <summary>
    /// 商会
    /// </summary>
    public class FrmTrade : FrmRecordClient
    {
        #region Field
        /// <summary>
        /// Every child added through AddChild lands here, and OnUpdate and OnDraw drive them all
        /// through this manager.
        /// </summary>
        AdvGame.View.Forms.HeroView.Components.FormComponentManager components = new AdvGame.View.Forms.HeroView.Components.FormComponentManager();

        /// <summary>
        /// The countdown's Text is not only a label: DrawLeftTime draws it with digit images, and
        /// its expiry triggers both the automatic re-create request and the resync in OnUpdate.
        /// </summary>
        Components.CTextCountdown m_leftRefreshTradeTimeText;
        Components.CButtonZoom m_refreshTradeBtn;
        Components.CButtonZoom m_backBtn;
        /// <summary>
        /// RefreshTrade fills this with the order records in order index, then appends
        /// m_otherRecord. A 1-based TaskIndex from a hand-over result therefore maps to entry
        /// TaskIndex - 1.
        /// </summary>
        List<TradeRecord> m_records;
        /// <summary>
        /// Record for the bonus reward. Its order object, m_otherOrder, is built on the client
        /// rather than taken from Orders, and RefreshTrade derives its Status.
        /// </summary>
        TradeRecord m_otherRecord = null;
        Adventure.Client.Entity.TradeTasks.TradeOrder m_otherOrder = null;
        Components.CButtonZoom m_helpBtn;
        Components.CImage m_backImg;
        Components.CImage m_leftTimeBackImg;
        Components.CTextArea m_leftTimeText = null;
        FImage m_background;

        string baseFolder = FContent.PATH_UI + "商会/";

        FImage m_timerbg;
        Components.CImage imgNextTime;

        /// <summary>
        /// The stamp image that FrmStampAnim flies onto a record after a successful hand-over.
        /// </summary>
        FImage FImageBought = null;

        string msg20 = "距离下一批订单还有";
        /// <summary>
        /// While true, the refresh button opens a confirmation prompt instead of requesting new
        /// orders directly.
        /// </summary>
        public bool isShowTips = true;

        /// <summary>
        /// Pixels by which adjacent digit images overlap. It is subtracted from each digit width in
        /// CalculateLeftTimePosition and passed as negative spacing in DrawLeftTime.
        /// </summary>
        int leftTimeDelta = 20;
        /// <summary>
        /// Holds the glyphs for '0' to '9' plus 'a', which is the glyph drawn for ':' in the
        /// countdown.
        /// </summary>
        Dictionary<char, FImage> m_numberImages;
        int leftTimeX;
        int leftTimeY;

        /// <summary>
        /// lostTime collects elapsed milliseconds, and RefreshTrade runs once it exceeds checkTime.
        /// </summary>
        int checkTime = 1000;
        int lostTime = 0;
        /// <summary>
        /// This starts true, so no automatic re-create request is made until a successful
        /// ReCreateOrders result clears it.
        /// </summary>
        bool hasRequestReset = true;

        /// <summary>
        /// Set to the form height in InitForm and used as the vertical stretch height of the
        /// background in OnDraw.
        /// </summary>
        int m_backgroundHeight = 0;
        #endregion

        #region Overrides of FrmBase
        public override FrmType Type
        {
            get { return FrmType.FillScreen; }
        }

        public override string[] UsingImageRoot
        {
            get
            {
                return new string[] { baseFolder };
            }
        }

        public override WimdowsType WimdowsType
        {
            get { return WimdowsType.Trade; }
        }
        #endregion

        #region Ctor
        /// <summary>
        /// InitForm must run before the subscriptions, because both handlers touch components and
        /// images that it creates.
        /// </summary>
        public FrmTrade(Game game)
            : base(game)
        {
            InitForm();
            GameCenter.Controller.TradeTask.HandOverTradeTaskEvent += new EventHandler<Adventure.Client.Logic.Controller.TradeTask.HandOverTradeTaskEventArgs>(TradeTask_HandOverTradeTaskEvent);

            GameCenter.Controller.TradeTask.ReCreateOrdersEvent += new EventHandler<Adventure.Client.Logic.Controller.TradeTask.ReCreateOrdersEventArgs>(TradeTask_ReCreateOrdersEvent);
        }

        /// <summary>
        /// On success this rebuilds the records, switches panels and arms UpdateLeftResetTradeTime
        /// to request again when the next countdown ends. On failure it floats the result's
        /// description.
        /// </summary>
        private void TradeTask_ReCreateOrdersEvent(object sender, Adventure.Client.Logic.Controller.TradeTask.ReCreateOrdersEventArgs e)
        {
            if (e.Result == Adventure.Client.Entity.TradeTasks.ReCreateOrdersResult.Success)
            {
                RefreshTrade();
                Switch();
                hasRequestReset = false;
            }
            else
            {
                FrmMessage.Float(UIUtils.GetEnumDescription(e.Result));
            }
        }

        private void TradeTask_HandOverTradeTaskEvent(object sender, Adventure.Client.Logic.Controller.TradeTask.HandOverTradeTaskEventArgs e)
        {
            if (e.Result == Adventure.Client.Entity.TradeTasks.HandOverTradeTaskResult.Success)
            {
                // TaskIndex is 1-based, so record 1 is m_records[0].
                TradeRecord tr = m_records[e.TaskIndex - 1];
                tr.IsStampAnimPlaying = true;
                // Setting the form-level flag pauses the periodic RefreshTrade in OnUpdate and
                // hides the countdown digits in OnDraw until the animation finishes.
                IsStampAnimPlaying = true;
                Adventure.Client.Entity.TradeTasks.TradeOrder to = null;
                // Only indexes 1 to 3 map to entries of Orders. Index 4 is the bonus record, so
                // `to` stays null for it.
                if (e.TaskIndex <= 3)
                {
                    to = GameCenter.Controller.Model.Player.TradeTasks.Orders[e.TaskIndex - 1];
                }
                
                Adventure.Client.Entity.TradeTasks.HandOverTradeTaskTypes tt = (Adventure.Client.Entity.TradeTasks.HandOverTradeTaskTypes)e.TaskIndex;
                #region 改盖章坐标跟随Record
                // The target follows the first record. For TaskIndex 3, stampY is record0.Y + 115
                // + 2 * (Height + 45), and it is then scaled by LOGIC_HEIGHT / 1280. stampX is
                // left unscaled.
                float stampX = X + m_records[0].X + 495f;
                float h = (float)AdvGame.Game.LOGIC_HEIGHT/1280f;
                float stampY = m_records[0].Y + 115f + (e.TaskIndex - 1) * (m_records[0].Height + 45f);
                stampY *= h;
                #endregion
                // The stamp starts centred on the logical screen, offset by the image size. The
                // action runs when it lands.
                this.Game.FrmStampAnim.Play(FImageBought
                    , new Vector2((float)AdvGame.Game.LOGIC_WIDTH / 2 - FImageBought.Width, (float)AdvGame.Game.LOGIC_HEIGHT / 2-FImageBought.Height)
                    , new Vector2(stampX, stampY)
                    , 1000, 800, 1f, 1f, new Action(() =>
                    {
                        //图片落地后的回馈
                        if (e.TaskIndex == 4)//完成第四个订单后消失
                        {
                            tr.IsStampAnimPlaying = false;
                            // The tween's per-step callback does nothing, so it only acts as a
                            // one-second delay before the bonus is marked received.
                            AdvGame.FScene.TweenLite.TweenLite.To(0, 1, 1000, AdvGame.FScene.TweenLite.Linear.EaseIn,
                                (float xSpan) =>
                                {
                                    return;
                                }, () =>
                                {
                                    // Setting the flag locally makes Switch show the countdown
                                    // panel and lets OnUpdate and OnDraw lay out and draw the
                                    // digits.
                                    GameCenter.Controller.Model.Player.TradeTasks.IsRecieveOtherReward = true;
                                    IsStampAnimPlaying = false;
                                    Switch();
                                });
                        }
                        else
                        {
                            tr.IsStampAnimPlaying = false;
                            IsStampAnimPlaying = false;
                            // Refreshes the record with the order captured before the animation
                            // started.
                            tr.SetData(to, tt);

                            //完成了前3个订单后就显示完美报酬
                            bool p = true;
                            for (int i = 0; i < GameCenter.Controller.Model.Player.TradeTasks.Orders.Length; i++)
                            {
                                if (GameCenter.Controller.Model.Player.TradeTasks.Orders[i].Status != Adventure.Client.Entity.TradeTasks.OrderStatus.Recieve)
                                {
                                    p = false;
                                    break;
                                }
                            }
                            if (p)
                            {
                                // Marks the bonus Finish, the same status RefreshTrade derives
                                // when all orders are received.
                                m_otherOrder.Status = Adventure.Client.Entity.TradeTasks.OrderStatus.Finish;
                            }
                        }
                    }));
            }
            else
            {
                FrmMessage.Float(UIUtils.GetEnumDescription(e.Result));
            }
        }

        #endregion

        #region InitForm
        /// <summary>
        /// Loads the images and places the fixed components. The records themselves are created
        /// later by RefreshTrade.
        /// </summary>
        void InitForm()
        {
            FImageBought = FContent.LoadImage(baseFolder + "领取成功_02.png");
            m_numberImages = new Dictionary<char, FImage>();
            // Adds '0' to '9', and on the last pass also adds 'a', for 11 glyphs. Dictionary.Add
            // throws on a duplicate key, so this must run only once per instance.
            for (int i = 0; i < 10; i++)
            {
                string k = i.ToString();
                m_numberImages.Add(k[0], FContent.LoadImage(baseFolder + k + ".png"));
                if (i == 9)
                {
                    k = "a";
                    m_numberImages.Add(k[0], FContent.LoadImage(baseFolder + k + ".png"));
                }
                
            }
            m_background = FContent.LoadImage(baseFolder + "di_01.png");
            m_timerbg = FContent.LoadImage(baseFolder + "倒计时底_03.png");
            // The width comes from the background image, and the height is fixed. Both are then
            // centred in the logical screen.
            Width = m_background.Width;


            Height = 1030;
            m_backgroundHeight = Height;
            X = (AdvGame.Game.LOGIC_WIDTH - Width) / 2f;
            Y = (AdvGame.Game.LOGIC_HEIGHT - Height) / 2f;

            m_leftRefreshTradeTimeText = new Components.CTextCountdown(this);
            m_leftRefreshTradeTimeText.FontColor = Color.white;
            m_leftRefreshTradeTimeText.SetXY(450, 940);
            AddChild(m_leftRefreshTradeTimeText);


            m_refreshTradeBtn = new Components.CButtonZoom(this, FContent.LoadImage(baseFolder + "刷新按钮-1280.png"))
            {
                GuidName = "刷新商会"
            };
            m_refreshTradeBtn.IsEnable = true;
            // When tips are off, the button passes true to ReCreateOrders, while the automatic
            // request in UpdateLeftResetTradeTime passes false.
            m_refreshTradeBtn.Click += (s, e) =>
                {
                    if (isShowTips)
                    {
                        this.Game.FrmPromptTradeRefresh.ShowDialog();
                    }
                    else
                    {
                        GameCenter.Controller.TradeTask.ReCreateOrders(true);
                    }
                };


            m_refreshTradeBtn.SetXY(570, 930);
            AddChild(m_refreshTradeBtn);

            m_backBtn = new Components.CButtonZoom(this, FContent.LoadImage(baseFolder + "BackButton.png"))
            {
                GuidName = "返回"
            };
            m_backBtn.IsEnable = true;
            m_backBtn.Click += (s, e) =>
                {
                    this.Close();
                };
            m_backBtn.SetXY(76, 929);
            AddChild(m_backBtn);

            m_backImg = new Components.CImage(this);
            m_backImg.Image = FContent.LoadImage(baseFolder + "pic.png");
            // Centred on the logical screen width, not on the form width.
            m_backImg.SetXY((AdvGame.Game.LOGIC_WIDTH - m_backImg.Image.Width) / 2f, 171);
            AddChild(m_backImg);

            m_leftTimeBackImg = new Components.CImage(this);
            m_leftTimeBackImg.Image = FContent.LoadImage(baseFolder + "时间底_02.png");
            m_leftTimeBackImg.SetXY((AdvGame.Game.LOGIC_WIDTH - m_leftTimeBackImg.Image.Width) / 2f, 623);
            AddChild(m_leftTimeBackImg);
            var t5 = FContent.LoadImage(baseFolder + "text.png");
            imgNextTime = new Components.CImage(this);
            imgNextTime.Image = t5;
            // Placed just above the countdown backing, its own height plus 5 px higher.
            imgNextTime.SetXY(GloFunc.Ins.X(m_backImg,t5)+5, m_leftTimeBackImg.Y - t5.Height - 5);
            AddChild(imgNextTime);
            imgNextTime.IsVisval = true;

            m_leftTimeText = new Components.CTextArea(this, 110);
            m_leftTimeText.Text = Lang.Trans("订单完成倒计时");
            m_leftTimeText.FontColor = GloFunc.Ins.BrownColor;
            
            // Right-aligned so the label ends 5 px left of X + 396, where OnDraw draws the timer
            // backing.
            m_leftTimeText.SetXY(this.X + 396 - m_leftTimeText.GetTextSize().x-5, m_backBtn.Y + 12);
            AddChild(m_leftTimeText);


            m_helpBtn = new Components.CButtonZoom(this, FContent.LoadImage(baseFolder + "规则说明_01.png"))
            {
                GuidName = "帮助"
            };
            m_helpBtn.Click += (s, e) =>
                {
                    this.Game.FrmHelpTips.ShowTips(Lang.Trans("商会.刷新帮助标题"), Lang.Trans("商会.刷新帮助正文"));
                };
            m_helpBtn.SetXY(610, 27);
            AddChild(m_helpBtn);
            

            // Starts empty, and RefreshTrade creates the records on its first run.
            m_records = new List<TradeRecord>();
        }
        #endregion

        #region OnUpdate
        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }
        protected override void OnUpdate(int milliseconds)
        {
            components.Update(milliseconds);


            UpdateLeftResetTradeTime();
            // lostTime is reset only when a refresh runs. During a stamp animation it keeps
            // growing, so a refresh fires on the first frame after the animation ends.
            lostTime += milliseconds;
            if (lostTime > checkTime&&!IsStampAnimPlaying)
            {
                lostTime = 0;
                RefreshTrade();
            }

            // With the countdown panel showing, the digit layout is recomputed every frame,
            // because the text length can change.
            if (GameCenter.Controller.Model.Player.TradeTasks.IsRecieveOtherReward)
            {
                UpdateLeftResetTradeTime();
                CalculateLeftTimePosition();
            }
            // Once the countdown has expired, every tenth frame resyncs the orders and restarts
            // the countdown from NextRefreshTime minus server time, truncated to whole seconds.
            // For example, 90.7 s becomes 90.
            if (m_leftRefreshTradeTimeText.IsTimeOverEx())
            {
                if (UnityEngine.Time.frameCount % 10 == 0)
                {
                    GameCenter.Controller.TradeTask.SyncOrders();
                    TimeSpan span = GameCenter.Controller.Model.Player.TradeTasks.NextRefreshTime - OneServer.NowTime;
                    int add = (int)span.TotalSeconds;
                    m_leftRefreshTradeTimeText.SetLessTimeSec(add);
                }
            }
        }
        #endregion

        #region OnDraw
        protected override void OnDraw(FGraphics g)
        {
            // Stretches the background vertically to m_backgroundHeight.
            g.ScaleYDraw(m_background, X + 28, Y, 230, 200, m_backgroundHeight);

            g.Draw(m_timerbg, X + 396, Y + 935);
            components.Draw(g);
            // The digits are drawn only on the countdown panel, and not while a stamp is
            // animating.
            if (GameCenter.Controller.Model.Player.TradeTasks.IsRecieveOtherReward
    && !IsStampAnimPlaying
            )
            {
                DrawLeftTime(g);
            }
        }
        #endregion

        #region OnShowed
        protected override void OnShowed()
        {
            // The countdown is set from the model values already present, rounded up by one
            // second. For example, 59.4 s gives 59 + 1 = 60.
            GameCenter.Controller.TradeTask.SyncOrders();//发送同步时间请求
            TimeSpan span = GameCenter.Controller.Model.Player.TradeTasks.NextRefreshTime - OneServer.NowTime;
            int add = (int)span.TotalSeconds + 1;
            m_leftRefreshTradeTimeText.SetLessTimeSec(add);
            base.OnShowed();
        }
        #endregion
        
        #region Private Method
        /// <summary>
        /// 检测交易接单倒计时是否结束 
        /// </summary>
        void UpdateLeftResetTradeTime()
        {
            // OnUpdate can call this twice in one frame. Setting the flag before the request makes
            // the second call skip.
            if (!hasRequestReset && m_leftRefreshTradeTimeText.IsTimeOver())
            {
                hasRequestReset = true;
                GameCenter.Controller.TradeTask.ReCreateOrders(false);
            }

        }

        /// <summary>
        /// 刷新订单记录内容并调整摆放位置 
        /// </summary>
        public void RefreshTrade()
        {
            // Does nothing while TradeTasks is null.
            if (GameCenter.Controller.Model.Player.TradeTasks != null)
            {
                Adventure.Client.Entity.TradeTasks.TradeOrder order = null;
                TradeRecord tradeRecord = null;
                int completeCount = 0;
                int maxCount = 4;

                int startY = 192;

                for (int i = 0; i < GameCenter.Controller.Model.Player.TradeTasks.Orders.Length; i++)
                {
                    order = GameCenter.Controller.Model.Player.TradeTasks.Orders[i];

                    // Once the list holds all four records, they are reused by index. Before that,
                    // a new record is created and added on each pass.
                    if (m_records.Count == maxCount)
                    {
                        tradeRecord = m_records[i];
                    }
                    else
                    {
                        tradeRecord = new TradeRecord(this);
                    }

                    // Centred within the background, with rows spaced Height + 16 apart from y =
                    // 192. Row 2, for example, sits at 192 + 2 * (Height + 16).
                    tradeRecord.SetXY((m_background.Width - tradeRecord.Width) / 2f, startY + i * (tradeRecord.Height + 16f));

                    tradeRecord.SetData(order, (Adventure.Client.Entity.TradeTasks.HandOverTradeTaskTypes)(i + 1));
                    if (m_records.Count < maxCount)
                    {
                        m_records.Add(tradeRecord);
                        AddChild(tradeRecord);
                    }
                    if (order.Status == Adventure.Client.Entity.TradeTasks.OrderStatus.Recieve)
                    {
                        completeCount++;
                    }
                }

                // Created once and then updated in place, so m_otherRecord keeps pointing at the
                // same order.
                if (m_otherOrder == null)
                {
                    m_otherOrder = new Adventure.Client.Entity.TradeTasks.TradeOrder();
                }
                m_otherOrder.RewardResId = GameCenter.Controller.Model.Player.TradeTasks.OtherRewardResId;
                m_otherOrder.RewardResCount = GameCenter.Controller.Model.Player.TradeTasks.OtherRewardResCount;
                // Status priority: reward already received gives Recieve, every order received
                // gives Finish, and anything else gives None.
                if (GameCenter.Controller.Model.Player.TradeTasks.IsRecieveOtherReward) //领取过奖励
                {
                    m_otherOrder.Status = Adventure.Client.Entity.TradeTasks.OrderStatus.Recieve;
                }
                else if (completeCount == GameCenter.Controller.Model.Player.TradeTasks.Orders.Length) //前三个交易任务全部完成
                {
                    m_otherOrder.Status = Adventure.Client.Entity.TradeTasks.OrderStatus.Finish;
                }
                else
                {
                    m_otherOrder.Status = Adventure.Client.Entity.TradeTasks.OrderStatus.None;
                }
                
                if (m_otherRecord == null)
                {
                    m_otherRecord = new TradeRecord(this);
                }

                // Uses tradeRecord from the loop for its size, so Orders must not be empty. It
                // sits at 192 + 3 * (Height + 25) - 15, below the order rows.
                m_otherRecord.SetXY((m_background.Width - tradeRecord.Width) / 2f, startY  + 3 * (tradeRecord.Height + 25f) - 15);
                m_otherRecord.SetData(m_otherOrder, (Adventure.Client.Entity.TradeTasks.HandOverTradeTaskTypes)4);
                if (m_records.Count < maxCount)
                {
                    m_records.Add(m_otherRecord);
                    AddChild(m_otherRecord);
                }

                // Switch reapplies panel visibility, because newly added records would otherwise
                // show regardless of the panel state.
                Switch();
            }
        }


        /// <summary>
        /// The text width is the character count times the '0' glyph width minus the overlap. For
        /// example, "00:59" with 40 px glyphs is 5 * 20 = 100 px, centred within the backing image.
        /// </summary>
        void CalculateLeftTimePosition()
        {
            string charStr = "0";
            int length = m_leftRefreshTradeTimeText.Text.Length * (m_numberImages[charStr[0]].Width - leftTimeDelta);
            leftTimeX = (int)(m_leftTimeBackImg.X + (m_leftTimeBackImg.Image.Width - length) / 2);
            leftTimeY = (int)(m_leftTimeBackImg.Y + 25);
        }


        /// <summary>
        /// Colons are replaced with 'a' so that every character has a glyph in m_numberImages. The
        /// negative spacing makes the glyphs overlap by leftTimeDelta.
        /// </summary>
        void DrawLeftTime(FGraphics g)
        {
            if (m_leftRefreshTradeTimeText == null || m_leftRefreshTradeTimeText.Text == null)
            {
                return;
            }
            g.ImageText(
                m_leftRefreshTradeTimeText.Text.Replace(":", "a")
                , leftTimeX
                , Y + 635f
                , m_numberImages, 0, null, null, -leftTimeDelta);
        }

        /// <summary>
        /// Before the bonus is received, the records are shown and the countdown backing is hidden.
        /// Afterwards the reverse applies.
        /// </summary>
        public void Switch()
        {
            if (!GameCenter.Controller.Model.Player.TradeTasks.IsRecieveOtherReward)
            {
                m_leftTimeBackImg.IsVisval = m_backImg.IsVisval = false;
                for (int i = 0; i < m_records.Count; i++)
                {
                    m_records[i].IsVisval = true;
                }
            }
            else
            {
                m_leftTimeBackImg.IsVisval = m_backImg.IsVisval = true;
                for (int i = 0; i < m_records.Count; i++)
                {
                    m_records[i].IsVisval = false;
                }
            }
        }

        #endregion

        /// <summary>
        /// True for the whole stamp animation. It gates the periodic RefreshTrade and the drawing
        /// of the countdown digits.
        /// </summary>
        bool IsStampAnimPlaying { get; set; }
    }
}
