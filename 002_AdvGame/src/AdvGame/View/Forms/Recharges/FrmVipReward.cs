/*
 * Presents the player's unclaimed VIP level rewards as full-width pages in a list view that
 * scrolls sideways, with arrow buttons that move one page at a time. Each show calls BindData,
 * which brings m_rewardCtrls in line with the player's VipLevelRewards: unclaimed levels gain a
 * VipReward control and claimed ones lose theirs. The list view holds no controls itself; it asks
 * for the page count and calls back for each index, and the form moves the matching control into
 * place to update or draw it. A successful claim result from the recharge controller removes that
 * level's page. A null or empty reward list shows the adventure form.
 */
namespace AdvGame.View.Forms.Recharges
{
    using AdvGame.View.Components;

    using AdvGame.View.Forms.Recharges.Component;
    using System.Collections.Generic;

    using Adventure.Client.Utils;


    using AdvGame.View.Forms.HeroView.Components;
    using Adventure.Client.Entity.Common;
    using System;
    using Adventure.Client.Entity.Template;

    using DogSE.Library.Log;
    using UnityEngine;

    using Adventure.Client.Entity.Recharge;
    using Adventure.Client.Entity.Adventure;
    using Adventure.Client.Logic.Controller.Recharge;
    /// <summary>
    /// VIP 奖励
    /// </summary>
    internal class FrmVipReward : FrmRecordClient
    {
        private FormComponentManager components = new FormComponentManager();
        private string baseFolder = AdvGame.FScene.Content.FContent.PATH_UI + "首充奖励/";
        private CButtonZoom m_leftBtn;
        private CButtonZoom m_rightBtn;
        private CDataListView m_gridView;

        /// <summary>
        /// The page source for the list view, kept in the order of VipLevelRewards at bind time,
        /// with one VipReward per unclaimed level, found by Level.
        /// </summary>
        private List<ComponentBase> m_rewardCtrls = new List<ComponentBase>();
        private void AddChild(ComponentBase c)
        {
            this.components.Add(c);
        }

        public override string[] UsingImageRoot
        {
            get
            {
                return new[] {
                    this.baseFolder,
                    AdvGame.FScene.Content.FContent.PATH_UI + "充值",
                };
            }
        }

        /// <summary>
        /// 核心英雄信息
        /// </summary>
        public CHeroInfoFull HeroInfo { get; private set; }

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
                return WimdowsType.VipReward;
            }
        }

        public FrmVipReward(Game game)
            : base(game)
        {
            this.InitForm();
            // Centres a height of 1090 vertically on the logical screen, overriding any Y set
            // during InitForm.
            this.Y = (AdvGame.Game.LOGIC_HEIGHT - 1090) / 2;
            GameCenter.Controller.Recharge.GetVipLevelRewardReturn += Recharge_GetVipLevelRewardReturn;
        }

        private void Recharge_GetVipLevelRewardReturn(object sender, GetVipLevelRewardResultEventArgs e)
        {
            if(e.Result != GetVipLevelRewardResult.Success)
            {
                FrmMessage.Float(UIUtils.GetEnumDescription(e.Result), 2000);
                return;
            }
            // Removing the claimed level's page lowers the count that GetDataLength reports the
            // next time it is called.
            var vipCtrl = this.FindVipRewardCtrlByLevel(e.VipLevel);
            if (vipCtrl != null)
            {
                m_rewardCtrls.Remove(vipCtrl);
            }

            // This checks only whether the list is null or empty, not whether every entry in it
            // has been claimed.
            if (GameCenter.Controller.Model.Player.RechargeRecords.VipLevelRewards == null
                || GameCenter.Controller.Model.Player.RechargeRecords.VipLevelRewards.Count < 1)
            {
                this.Game.FrmAdv.Show();
            }
        }

        private void InitForm()
        {
            m_gridView = new CDataListView(this);
            // Each page is one logical screen wide, so page n starts at OffsetX = n × width; the
            // arrow handlers and GetCurrentIndex depend on this.
            m_gridView.DataSize = new Vector2(AdvGame.Game.LOGIC_WIDTH, AdvGame.Game.LOGIC_HEIGHT + 200);
            m_gridView.DrawSize = m_gridView.DataSize;
            m_gridView.InputSize = m_gridView.DataSize;

            m_gridView.UpdataData = this.OnHeroListViewItemUpdate;
            m_gridView.DrawData = this.OnHeroListViewItemDraw;
            // Each time the view asks for its length, this also sets ColumnShowCount to the page
            // count.
            m_gridView.GetDataLength = () =>
            {
                m_gridView.ColumnShowCount = this.m_rewardCtrls.Count;
                return this.m_rewardCtrls.Count;
            };

            // Scrolling is horizontal only, matching the one-row paging.
            m_gridView.EnableYScroll = false;
            m_gridView.EnableXScroll = true;
            m_gridView.MAX_OVER_X = (int)AdvGame.Game.LOGIC_WIDTH / 3;
            m_gridView.EnableMoveFixedX = true;
            m_gridView.EnableAnimation = true;
            m_gridView.MoveFixedTriggerX = 60;

            m_gridView.ScrollTriggerDistance = 11f;
            m_gridView.SpeedTimes = -3;
            m_gridView.ScrollSpeed = 3f;
            m_gridView.ScrollSpeedx2 = 7f;
            this.AddChild(m_gridView);


            var img = AdvGame.FScene.Content.FContent.LoadImage(this.baseFolder + "arrow_left.png");
            m_leftBtn = new CButtonZoom(this, img, null, 0);
            m_leftBtn.Click += (s, e) =>
              {
                  // On page 0 nothing happens; on page 2 the offset becomes one page width, which
                  // shows page 1.
                  int index = this.GetCurrentIndex();
                  if (index > 0)
                  {
                      m_gridView.OffsetX = (index - 1) * (int)m_gridView.DataSize.x;
                  }
              };
            m_leftBtn.SetXY(5, (AdvGame.Game.LOGIC_HEIGHT - img.Height) / 2);
            // Both arrows start hidden, and OnUpdate decides their visibility from the current
            // page.
            m_leftBtn.IsVisval = false;
            this.AddChild(m_leftBtn);


            img = AdvGame.FScene.Content.FContent.LoadImage(this.baseFolder + "arrow_right.png");
            m_rightBtn = new CButtonZoom(this, img, null, 0);
            m_rightBtn.Click += (s, e) =>
            {
                int index = this.GetCurrentIndex();
                // Stops at the last page: with 3 pages, index 2 leaves the offset unchanged.
                if (index< this.m_rewardCtrls.Count - 1)
                {
                    m_gridView.OffsetX = (index + 1) * (int)m_gridView.DataSize.x;
                }
            };
            m_rightBtn.SetXY(AdvGame.Game.LOGIC_WIDTH - img.Width - 5, (AdvGame.Game.LOGIC_HEIGHT - img.Height) / 2);
            m_rightBtn.IsVisval = false;
            this.AddChild(m_rightBtn);
        }

        private int GetCurrentIndex()
        {
            // Rounds the offset to the nearest page: an offset of 1.6 page widths gives index 2,
            // and 1.4 gives index 1.
            return (int)Math.Round(m_gridView.OffsetX / m_gridView.DataSize.x);
        }

        private void OnHeroListViewItemUpdate(int index, int timer, float x, float y)
        {
            // Indices outside 0 to Count-1 return without doing anything.
            if (index >= m_rewardCtrls.Count || index <= -1) return;

            var ctrl = m_rewardCtrls[index];
            // The control's position is saved and restored around Update, so its stored
            // coordinates are unchanged after the callback.
            var saveX = ctrl.X;
            var saveY = ctrl.Y;

            ctrl.X = x - ctrl.X - ctrl.Parent.X;
            ctrl.Y = y - ctrl.Y - ctrl.Parent.Y;

            ctrl.Update(timer);

            ctrl.X = saveX;
            ctrl.Y = saveY;

        }

        private void OnHeroListViewItemDraw(AdvGame.FScene.Graphics.FGraphics g, float x, float y, int index)
        {
            if (index >= m_rewardCtrls.Count || index <= -1) return;
            var ctrl = m_rewardCtrls[index];
            var saveX = ctrl.X;
            var saveY = ctrl.Y;
            // Turns the view's draw position into form-relative coordinates by subtracting the
            // form position, then restores the saved position after drawing.
            ctrl.X = x - this.X;
            ctrl.Y = y - this.Y;
            ctrl.Draw(g);
            ctrl.X = saveX;
            ctrl.Y = saveY;

        }

        protected override void OnUpdate(int milliseconds)
        {
            // Recomputed every frame from the rounded offset: the left arrow shows past page 0,
            // and the right arrow shows while a later page exists.
            int index = GetCurrentIndex();
            m_leftBtn.IsVisval = index > 0;
            m_leftBtn.IsEnable = index > 0;
            m_rightBtn.IsVisval = index + 1 < m_rewardCtrls.Count;
            m_rightBtn.IsVisval = index + 1 < m_rewardCtrls.Count;

            this.components.Update(milliseconds);
        }

        protected override void OnDraw(AdvGame.FScene.Graphics.FGraphics g)
        {
            this.components.Draw(g);
        }

        protected override void OnShowed()
        {
            // Runs on every show, so pages for rewards claimed since the last show are dropped and
            // newly unclaimed levels appear.
            BindData();
            base.OnShowed();
        }

        private void BindData()
        {
            if (GameCenter.Controller.Model.Player.RechargeRecords.VipLevelRewards != null)
            {
                foreach (var info in GameCenter.Controller.Model.Player.RechargeRecords.VipLevelRewards)
                {
                    var vipCtrl = this.FindVipRewardCtrlByLevel(info.Level);
                    if (vipCtrl == null)// 控件未添加
                    {
                        // Only unclaimed levels get a control, so a level that is already claimed
                        // at bind time never gets a page.
                        if (!info.IsGet)// 没有领取
                        {
                            vipCtrl = new VipReward(this);
                            vipCtrl.InitData(info);
                            m_rewardCtrls.Add(vipCtrl);
                        }
                    }
                    else  // 已经存在
                    {
                        // An existing page whose level is now marked claimed is removed.
                        if (info.IsGet)
                        {
                            m_rewardCtrls.Remove(vipCtrl);
                        }
                    }
                }
            }
            // The same null-or-empty check as in the claim result handler; when it matches, the
            // adventure form is shown.
            if (GameCenter.Controller.Model.Player.RechargeRecords.VipLevelRewards == null
                || GameCenter.Controller.Model.Player.RechargeRecords.VipLevelRewards.Count < 1)
            {
                this.Game.FrmAdv.Show();
            }
        }
        /// <summary>
        /// Linear search that returns the first VipReward with this level, or null if there is
        /// none.
        /// </summary>
        private VipReward FindVipRewardCtrlByLevel(int level)
        {
            foreach (var c in m_rewardCtrls)
            {
                var ctrl = c as VipReward;
                if (ctrl != null && ctrl.Level == level)
                {
                    return ctrl;
                }
            }
            return null;
        }

    }
}
