/*
 * Represents one mining-agent slot in the workshop: a lock button, select and collect buttons, a
 * cost icon, price, status, level and countdown labels, and three animations, most of them
 * registered with a SubComponentManager that updates and draws them. Show(index) reads the mining
 * map from the controller model and decides a MiningDigAgentStatus for the slot. It then hands
 * that status to SetDigAgentStatus, which switches the visibility of every control to match. All
 * three buttons share one click handler that acts on the current Status: it raises
 * BuyDigAgentEvent for the next locked slot, asks the controller to collect finished work, or
 * opens the agent-choice dialog. Show must run before clicks mean anything, since it sets offset,
 * resId and projectTemplate.
 */
using System;
using System.Linq;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using Adventure.Client.Entity.Mining;
using Adventure.Client.Entity.Template;
using DogSE.Library.Util;
using UnityEngine;

namespace AdvGame.View.Forms.Mining
{
    internal class MiningDigAgentInfo : ComponentBase
    {
        // 挖矿代理状态枚举
        public MiningDigAgentStatus Status { get; private set; }

        protected string BasePath = FContent.PATH_UI + "工坊1280/";

        // 购买事件
        public event EventHandler<BuyDigAgentEventArgs> BuyDigAgentEvent;

        public MiningDigAgentInfo(FrmBase parent) : base(parent)
        {
            // The manager must exist before InitComponent runs, since every AddChild call goes
            // through it.
            this.components = new SubComponentManager(this);
            this.InitComponent();
        }

        #region 课象
        /// <summary>初始化显示挖矿代理界面组件</summary>
        private void InitComponent()
        {
            // Kept as locals because later layout lines use the select image's size to centre the
            // collect button and the animations.
            FImage imgSelectQueue = null;
            FImage imgRecieveQueue = null;

            if (this.imgSelectQueueBtn == null)
            {
                imgSelectQueue = FContent.LoadImage(BasePath + @"帽子.png");
                this.imgSelectQueueBtn = new CButtonZoom(this.Parent, imgSelectQueue, FContent.LoadImage(BasePath + @"帽子-未解锁.png"));
                this.imgSelectQueueBtn.IsVisval = false;
                // Hidden until SetDigAgentStatus picks a state; the same holds for every control
                // built here.
                this.imgSelectQueueBtn.SetXY((int)X, (int)Y);
                this.imgSelectQueueBtn.Click += this.OnbtnSelectQueueClick;
                this.AddChild(this.imgSelectQueueBtn);
            }
            this.lockImg = FContent.LoadImage(BasePath + @"锁.png");
            if (this.imgLockBtn == null)
            {
                this.imgLockBtn = new CButtonZoom(this.Parent, lockImg);
                this.imgLockBtn.IsVisval = false;
                // Centres the lock inside a 124 by 123 cell, then moves it 25 down; e.g. a 60 by
                // 60 lock lands at (32, 56) through integer division.
                this.imgLockBtn.SetXY((124 - lockImg.Width) / 2, (123 - lockImg.Height) / 2 + 25);
                // All three buttons route to OnbtnSelectQueueClick, so the current Status, not the
                // button, decides the action.
                this.imgLockBtn.Click += this.OnbtnSelectQueueClick;
                this.AddChild(this.imgLockBtn);
            }

            if (this.imgRecieveQueueBtn == null)
            {
                imgRecieveQueue = FContent.LoadImage(BasePath + @"OreHeap.png");
                this.imgRecieveQueueBtn = new CButtonZoom(this.Parent, imgRecieveQueue);
                this.imgRecieveQueueBtn.IsVisval = false;
                // Centres the collect image vertically against the select image, then shifts it 20
                // down.
                this.imgRecieveQueueBtn.SetXY((int)X, (int)Y + (imgSelectQueue.Height - imgRecieveQueue.Height) / 2 + 20);
                this.imgRecieveQueueBtn.Click += this.OnbtnSelectQueueClick;
                this.AddChild(this.imgRecieveQueueBtn);
            }

            // 消耗品图片
            if (this.imgResourceIcon == null)
            {
                this.imgResourceIcon = new CImage(this.Parent);
            }
            // The icon image and its registration as a child happen only when resource template 2
            // exists; otherwise the icon is never added to the manager.
            var template = Templates.GetResouceTemplate(2);
            if (template != null)
            {
                imgResourceIcon.Image = FContent.LoadImage(BasePath + "血钻.png");
                this.imgResourceIcon.IsVisval = false;
                this.imgResourceIcon.SetXY((int)X, (int)Y + (int)(this.imgLockBtn.Y + lockImg.Height + 4));
                this.AddChild(this.imgResourceIcon);
            }

            // 解锁价格文本
            if (this.labPriceText == null)
            {
                this.labPriceText = new CTextArea(this.Parent, 110);
                this.labPriceText.IsVisval = false;
                this.labPriceText.FontColor = Color.white;
                // Placed 65 right of and 9 below the cost icon, so the icon must be positioned
                // first.
                this.labPriceText.SetXY((int)X + (int)(imgResourceIcon.X + 65), (int)Y + (int)imgResourceIcon.Y + 9);
                this.AddChild(this.labPriceText);
            }

            // 状态文本
            if (this.labStatusText == null)
            {
                // The status label is not added to the manager. OnUpdate re-centres it and OnDraw
                // draws it directly, because its text and width change with each state.
                this.labStatusText = new CTextArea(this.Parent, 110);
                this.labStatusText.IsVisval = false;
                this.labStatusText.FontColor = Color.white;
                this.labStatusText.SetXY((int)(X + (124f - this.labStatusText.Width) / 2f), (int)Y + (int)(this.imgLockBtn.Y + lockImg.Height + 8));
            }

            // 挖掘等级文本
            if (this.labScopeText == null)
            {
                this.labScopeText = new CTextArea(this.Parent, 110);
                this.labScopeText.IsVisval = false;
                this.labScopeText.FontColor = Color.white;
                // Integer division runs first: a 50-high lock gives 50 / 3 * 2 = 32, not 33.
                this.labScopeText.SetXY((int)X + 59, (int)Y + (int)(this.imgLockBtn.Y + lockImg.Height / 3 * 2 ));
                this.AddChild(this.labScopeText);
            }

            // 倒计时文本
            if (this.labLeftTime == null)
            {
                this.labLeftTime = new CTextCountdown(this.Parent);
                this.labLeftTime.IsVisval = false;
                this.labLeftTime.FontColor = Color.white;
                this.labLeftTime.SetXY((int)(X + (118f - this.labLeftTime.Width) / 2f), (int)Y + (int)(this.imgLockBtn.Y + lockImg.Height + 14));
                this.AddChild(this.labLeftTime);
            }

            // 挖矿动画
            m_diggingAni = new CAnimation(Parent, "Pick", 14, 583, BasePath) { LoopDelay = 200 };
            m_diggingAni.IsVisval = false;
            m_diggingAni.SetXY((int) (X + (imgSelectQueue.Width - m_diggingAni.Width)/2), (int) (Y + (imgSelectQueue.Height - m_diggingAni.Height ) / 2) + 15);
            this.AddChild(m_diggingAni);

            // 挖矿动画
            m_diggingStarAni = new CAnimation(Parent, "StarFly", 40, 1666, BasePath);
            m_diggingStarAni.IsVisval = false;
            m_diggingStarAni.SetXY((int)(X + (imgSelectQueue.Width - m_diggingStarAni.Width) / 2), (int)(Y + (imgSelectQueue.Height - m_diggingStarAni.Height) / 2) + 15);
            this.AddChild(m_diggingStarAni);

            // 等待领取特效
            m_waitingStarAni = new CAnimation(Parent, "blink", 23, 980, BasePath );
            m_waitingStarAni.IsVisval = false;
            m_waitingStarAni.SetXY((int)(X + (imgSelectQueue.Width - m_waitingStarAni.Width) / 2), (int)(Y + (imgSelectQueue.Height - m_waitingStarAni.Height) / 2) + 15);
            this.AddChild(m_waitingStarAni);
        }




        /// <summary>点击实现按钮触发的函数</summary>
        /// <param name="sender">引发事件的对像</param>
        /// <param name="e">包含事件数据的对象</param>
        private void OnbtnSelectQueueClick(object sender, EventArgs e)
        {
            // Locked: only the slot right after the unlocked queues may be bought. With 2 queue
            // ids, slot 3 raises BuyDigAgentEvent while slot 4 shows the open-in-order message.
            if (this.Status == MiningDigAgentStatus.Lock)
            {
                if (this.offset>0)
                {
                    if (offset == ((MiningMapBase) GameCenter.Controller.Model.MiningMap).DigQueueIds.ToList().Count + 1)
                    {
                        if (this.BuyDigAgentEvent != null)
                        {
                            this.BuyDigAgentEvent(this, new BuyDigAgentEventArgs { ResId = this.resId });
                        }
                    }
                    else
                    {
                        FrmMessage.Float(Lang.Trans("请依次开启挖矿队列！"), 2000, null, null, null, 380f, true);
                    }
                }
            }
            else if (this.Status == MiningDigAgentStatus.WaitRecieving)
            {
                // Reached only after Show has stored a non-null projectTemplate, since
                // WaitRecieving is chosen only on that branch.
                GameCenter.Controller.MiningMap.GetDiggingProxy((int)this.projectTemplate.ProjectId);
            }
            else if (this.Status == MiningDigAgentStatus.Unlock)
            {
				// An idle slot opens the shared agent-choice dialog; clicks in Digging or
				// WaitDigging fall through with no action.
				Parent.Game.FrmMiningChooseDigAgent.ShowDialog();
            }
        }

        // 显示挖矿代理
        public void Show(int index)
        {
            // Proxies are indexed by slot position, so the entry at index belongs to this slot.
            DiggingProxy[] proxys = ((MiningMapBase) GameCenter.Controller.Model.MiningMap).DiggingProxys;
            this.offset = index;

			// Slots 1 to 4 map to shop templates 1001 to 1004. Slot 0 keeps its previous resId,
			// but it can never be locked, because 0 is never greater than a count.
			if (this.offset == 1)
			{
				this.resId = 1001;
			}
			else if (offset == 2)
			{
				resId = 1002;
			}
			else if (offset == 3)
			{
				resId = 1003;
			}
			else if (offset == 4)
			{
				resId = 1004;
			}

			// 锁住的
			if (index > ((MiningMapBase)GameCenter.Controller.Model.MiningMap).DigQueueIds.ToList().Count)
			{
				this.Status = MiningDigAgentStatus.Lock;

				ShopTemplate shopTemplate = Templates.GetShopTemplate(this.resId);
				if (shopTemplate != null)
				{
					this.labPriceText.Text = shopTemplate.ShopPrice.ToString();
				}
			}
				// 空闲状态
			else if (proxys == null)
			{
				this.Status = MiningDigAgentStatus.Unlock;
			}
			else if (proxys.Length <= index)
			{
				this.Status = MiningDigAgentStatus.Unlock;
			}
			else
			{
				DiggingProxy miningProxyRecord = proxys[index];
				if (miningProxyRecord == null)
				{
					this.Status = MiningDigAgentStatus.Unlock;
				}
				else
				{
					this.projectTemplate = Templates.GetProjectTypeTemplate(miningProxyRecord.ProjectId);
					if (this.projectTemplate == null)
					{
						this.Status = MiningDigAgentStatus.Unlock;
					}
					else
					{
						// Elapsed time is the tick difference divided by Templates.TenMillion,
						// then compared with CostTime. E.g. 90 elapsed against CostTime 300 starts
						// a 210 countdown, while 300 or more means ready to collect. A StartTime
						// in the future gives a negative value, which falls to the waiting branch.
						var subTime = (int) ((DogSE.Library.Time.OneServer.NowTime.Ticks - miningProxyRecord.StartTime)/Templates.TenMillion);
						if (subTime >= this.projectTemplate.CostTime)
						{
							// 挖矿等待领取状态
							this.Status = MiningDigAgentStatus.WaitRecieving;
						}
						else
						{
							this.labScopeText.Text = "Lv" + this.projectTemplate.Level;

							if(miningProxyRecord.StartTime > DogSE.Library.Time.OneServer.NowTime.Ticks)
							{
								this.Status = MiningDigAgentStatus.WaitDigging;
							}
							else
							{
								this.Status = MiningDigAgentStatus.Digging;

								// 挖矿中
								this.labLeftTime.SetLessTimeSec(this.projectTemplate.CostTime - subTime);
							}
						}
					}
				}
			}
			// Visibility is reapplied on every call, even when the status has not changed.
			this.SetDigAgentStatus(this.Status);
        }

        // 设定挖矿代理状态
        private void SetDigAgentStatus(MiningDigAgentStatus status)
        {
            // Every case sets IsVisval on all eleven controls, so no earlier state shows through.
            switch (status)
            {
                // 锁定
                case MiningDigAgentStatus.Lock:
                    this.imgLockBtn.IsVisval = true;
                    this.imgLockBtn.IsEnable = true;

                    // Locked: the select button stays visible but disabled while the lock button
                    // takes clicks, and the cost icon and price are shown.
                    this.imgSelectQueueBtn.IsVisval = true;
                    this.imgSelectQueueBtn.IsEnable = false;

                    this.imgRecieveQueueBtn.IsVisval = false;
                    this.imgRecieveQueueBtn.IsEnable = false;

                    this.imgResourceIcon.IsVisval = true;
                    this.labPriceText.IsVisval = true;

                    this.labStatusText.IsVisval = false;
                    this.labScopeText.IsVisval = false;

                    this.labLeftTime.IsVisval = false;
                    this.m_diggingAni.IsVisval = false;
                    this.m_diggingStarAni.IsVisval = false;
                    this.m_waitingStarAni.IsVisval = false;
                    break;
                // 空闲
                case MiningDigAgentStatus.Unlock:
                    this.imgLockBtn.IsVisval = false;
                    this.imgLockBtn.IsEnable = false;

                    this.imgSelectQueueBtn.IsVisval = true;
                    this.imgSelectQueueBtn.IsEnable = true;

                    this.imgRecieveQueueBtn.IsVisval = false;
                    this.imgRecieveQueueBtn.IsEnable = false;

                    this.imgResourceIcon.IsVisval = false;
                    this.labPriceText.IsVisval = false;

                    this.labStatusText.IsVisval = true;
                    // Idle shows a green status text and hides the level label.
                    this.labStatusText.Text = Lang.Trans("空闲");
                    this.labStatusText.FontColor = Color.green;
                    this.labScopeText.IsVisval = false;

                    this.labLeftTime.IsVisval = false;
                    this.m_diggingAni.IsVisval = false;
                    this.m_diggingStarAni.IsVisval = false;
                    this.m_waitingStarAni.IsVisval = false;
                    break;
                // 挖矿路线已经选择
                case MiningDigAgentStatus.WaitDigging:
                    this.imgLockBtn.IsVisval = false;
                    this.imgLockBtn.IsEnable = false;

                    this.imgSelectQueueBtn.IsVisval = true;
                    this.imgSelectQueueBtn.IsEnable = true;

                    this.imgRecieveQueueBtn.IsVisval = false;
                    this.imgRecieveQueueBtn.IsEnable = false;

                    this.imgResourceIcon.IsVisval = false;
                    this.labPriceText.IsVisval = false;

                    this.labStatusText.IsVisval = true;
                    this.labStatusText.Text = Lang.Trans("等待中");
                    this.labStatusText.FontColor = Color.white;
                    // Waiting shows the level label that Show set.
                    this.labScopeText.IsVisval = true;

                    this.labLeftTime.IsVisval = false;
                    m_diggingAni.IsVisval = false;
                    m_diggingStarAni.IsVisval = false;
                    m_waitingStarAni.IsVisval = false;
                    break;
                // 挖矿中
                case MiningDigAgentStatus.Digging:
                    this.imgLockBtn.IsVisval = false;
                    this.imgLockBtn.IsEnable = false;

                    this.imgSelectQueueBtn.IsVisval = false;
                    this.imgSelectQueueBtn.IsEnable = true;

                    this.imgRecieveQueueBtn.IsVisval = false;
                    this.imgRecieveQueueBtn.IsEnable = false;

                    this.imgResourceIcon.IsVisval = false;
                    this.labPriceText.IsVisval = false;

                    this.labStatusText.IsVisval = false;
                    this.labScopeText.IsVisval = true;

                    this.labLeftTime.IsVisval = true;
                    // Digging hides the status label and shows the countdown, the level and both
                    // digging animations.
                    this.m_diggingAni.IsVisval = true;
                    this.m_diggingStarAni.IsVisval = true;
                    this.m_waitingStarAni.IsVisval = false;
                    break;
                // 等待领取
                case MiningDigAgentStatus.WaitRecieving:
                    this.imgLockBtn.IsVisval = false;
                    this.imgLockBtn.IsEnable = false;

                    this.imgSelectQueueBtn.IsVisval = false;
                    this.imgSelectQueueBtn.IsEnable = false;

                    this.imgRecieveQueueBtn.IsVisval = true;
                    this.imgRecieveQueueBtn.IsEnable = true;

                    this.imgResourceIcon.IsVisval = false;
                    this.labPriceText.IsVisval = false;

                    this.labStatusText.IsVisval = true;
                    this.labStatusText.Text = Lang.Trans("可领取");
                    // Ready-to-collect swaps in the collect button and the waiting animation.
                    labStatusText.FontColor = Color.magenta;
                    this.labScopeText.IsVisval = true;

                    this.labLeftTime.IsVisval = false;
                    this.m_diggingAni.IsVisval = false;
                    this.m_diggingStarAni.IsVisval = false;
                    this.m_waitingStarAni.IsVisval = true;
                    break;
            }
        }
        #endregion
        #region 字段
        private readonly SubComponentManager components;
        /// <summary>
        /// Slot index from the last Show call; compared with the queue count so that only the next
        /// slot can be bought.
        /// </summary>
        private int offset;

        // 解锁挖矿队列所用的商店模板编号
        private int resId;
        /// <summary>
        /// Project of the proxy in this slot; its ProjectId is sent when collecting.
        /// </summary>
        private ProjectTypeTemplate projectTemplate;

        #region 控件
        private CButtonZoom imgSelectQueueBtn;    // 选择按钮
        private CButtonZoom imgRecieveQueueBtn;   // 领取按钮
        private CButtonZoom imgLockBtn;      // 锁定按钮
        private CImage imgResourceIcon;      // 消耗物品的图片
        private CTextArea labPriceText;      // 对象的文本显示
        private CTextArea labStatusText;     // 当前队列的状态文本
        private CTextArea labScopeText;      // 开采范围文本
        private CTextCountdown labLeftTime;  // 开采耗时倒计时文本

        private FImage lockImg;

        #region 动画
        // 挖矿动画
        private CAnimation m_diggingAni;
        // 挖矿Star动画
        private CAnimation m_diggingStarAni;
        // 等待特效动画
        private CAnimation m_waitingStarAni;
        #endregion

        #endregion

        #endregion

        #region 组装子项目
        /// <summary>
        /// Registers a child with the manager so that OnUpdate and OnDraw handle it.
        /// </summary>
        private void AddChild(ComponentBase c)
        {
            this.components.Add(c);
        }
        #endregion

        protected override void OnUpdate(int milliseconds)
        {
            components.Update(milliseconds);
            // Re-centres the status label within the 124-wide cell each frame, 13 below the lock,
            // since its width changes with the text that SetDigAgentStatus sets.
            this.labStatusText.SetXY((int)(X + (124f - this.labStatusText.Width) / 2f), (int)Y + (int)(this.imgLockBtn.Y + lockImg.Height + 13));
            base.OnUpdate(milliseconds);
        }

        protected override void OnDraw(AdvGame.FScene.Graphics.FGraphics g)
        {
            components.Draw(g);
            // Drawn separately because the status label is not a managed child.
            this.labStatusText.Draw(g);
            base.OnDraw(g);
        }
    }
}
