/*
 * Shows a full-screen VIP panel: the player's current VIP level above a scrolling list with one
 * row per VIP level template. InitForm builds the static parts once, in an order where each piece
 * is placed from the size of the one before. RefreshVipData rebuilds the list rows and scrolls to
 * the player's level, and runs before each showing and after every successful recharge. Static
 * parts live in a private FormComponentManager, while the list view and back button are updated
 * and drawn on their own.
 */
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View;
using AdvGame.View.Components;
using AdvGame.View.Forms;
using AdvGame.View.Forms.HeroView.Components;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Recharge;
using Adventure.Client.Entity.Template;
using Adventure.Client.Logic.Controller.Recharge;
using Adventure.Client.Logic.Entity.Template.Fight;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using UnityEngine;
using ComponentBase = AdvGame.View.ComponentBase;

namespace AdvGame.View.Forms.Vips
{
    class FrmVip : FrmRecordClient
    {
       
        private string baseFolder = FContent.PATH_UI + "Vips/";

        public FrmVip(Game game)
            : base(game)
        {
            InitForm();
        }

        protected override void OnUpdate(int milliseconds)
        {
            m_backBtn.Update(milliseconds);
            components.Update(milliseconds);
            m_listView.Update(milliseconds);

        }

        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
            m_backBtn.Draw(g);
            m_listView.Draw(g);
        }

        /// <summary>
        /// Rows and the VIP info are refreshed before base.OnShowing runs, so the form opens on
        /// current data.
        /// </summary>
        protected override bool OnShowing()
        {
            RefreshVipData();
            m_vipInfo.SetData(GameCenter.Controller.Model.Player.VipLevel);
            return base.OnShowing();
        }

        private void InitForm()
        {
            m_vipItems = new List<VipRecord>();

              m_panel = new C3Panel(this, FContent.LoadImage(baseFolder + "PanelBackground_top.png"), FContent.LoadImage(baseFolder + "PanelBackground_middle.png"), FContent.LoadImage(baseFolder + "PanelBackground_bottom.png"));

              // Panel height is the sum of its three slice heights, and the panel is centred on
              // the logical screen from that height.
              m_panel.Height = m_panel.Top.Height + m_panel.Center.Height + m_panel.Bottom.Height;
            m_panel.SetXY((Game.LOGIC_WIDTH-m_panel.Center.Width)/2f,(Game.LOGIC_HEIGHT-m_panel.Height)/2f);

            AddChild(m_panel);

            m_backImg = new CImage(this);
            m_backImg.Image = FContent.LoadImage(baseFolder + "green panel.png");



            m_vipInfo = new VipInfoForVips(this);
            m_vipInfo.SetData(GameCenter.Controller.Model.Player.VipLevel);
            // The VIP info must be created before the green backing image is placed, since the
            // image sits 12 units under the info's bottom edge.
            m_vipInfo.SetXY(m_panel.X + (Game.LOGIC_WIDTH - m_backImg.Image.Width) / 2f, m_panel.Y+94);
            AddChild(m_vipInfo);

            m_backImg.SetXY(m_vipInfo.X, m_vipInfo.Y + m_vipInfo.Height + 12);

              AddChild(m_backImg);

              m_vipImg = new CImage(this);
              m_vipImg.Image = FContent.LoadImage(baseFolder + "VIP.png");
              m_vipImg.SetXY(m_panel.X+443,m_panel.Y+5);
              AddChild(m_vipImg);


              m_listView = new CPanel2(this);
              m_listView.SetXY(m_vipInfo.X + 10, m_vipInfo.Y + m_vipInfo.Height+26);
              // The list takes the backing image's width and its height minus 25; it is not added
              // to components, so OnUpdate and OnDraw handle it directly.
              m_listView.SetWH(m_backImg.Image.Width, m_backImg.Image.Height-25);
              
              m_listView.ScrollTriggerDistance = 10;
              m_listView.SpeedTimes = 6;

              m_listView.ScrollSpeed = 2;
              m_listView.ScrollSpeedx2 = 3.2f;


              m_backBtn = new CButtonZoom(this, FContent.LoadImage(baseFolder + "BackButton.png"));
            m_backBtn.IsEnable = true;
            m_backBtn.GuidName = "返回";
            m_backBtn.Click += (s, e) => { Close(); };
            m_backBtn.SetXY(m_panel.X+76, m_panel.Y+m_panel.Height-105);

            // Only Success results refresh the rows and the VIP info; any other recharge result
            // leaves the form unchanged.
            GameCenter.Controller.Recharge.RechargeResultEvent += (s, e) =>
            {
                if (e.Result == RechargeResultTypes.Success)
                {
                    RefreshVipData();
                    m_vipInfo.SetData(GameCenter.Controller.Model.Player.VipLevel);
                }
            };
        }


        /// <summary>
        /// Rows are stacked by cumulative height: SetData returns each row's height, which sets the
        /// next row's Y and is passed to the list along with the row.
        /// </summary>
        private void RefreshVipData()
        {
            int count = 0;
            // Both lists are cleared first, so repeated refreshes do not add duplicate rows.
            m_vipItems.Clear();
            m_listView.ClearComponents();
            // Only templates with VipLevel 0 or higher become rows, in template order.
            var vipLevels = Templates.VipLevelTemplate.Where(o => o.VipLevel >= 0);
            int total = 0;
            int offsetY = 0;
            foreach (var level in vipLevels)
            {
                var vipItem = new VipRecord(this) { Width = m_backImg.Image.Width };
                count = vipItem.SetData(level.VipLevel);
                vipItem.SetXY(0, total);

                m_vipItems.Add(vipItem);
                m_listView.AddChild(vipItem, count);
                if (level.VipLevel == GameCenter.Controller.Model.Player.VipLevel)
                {
                    offsetY = total;
                }
                total += count;
            }
            // Scrolls so the player's row sits 30 units below the top: rows of heights 100 and 120
            // with the player on the second give 100 - 30 = 70; if no row matches, offsetY stays 0
            // and the result is -30.
            m_listView.OffsetY = offsetY - 30;
        }

        public override FrmType Type
        {
            get { return FrmType.FillScreen; }
        }

        public override Adventure.Client.Entity.Common.WimdowsType WimdowsType
        {
            get
            {
                return WimdowsType.Vips;
            }
        }

        public override string[] UsingImageRoot
        {
            get { return new[] { baseFolder }; }
        }


        /// <summary>
        /// Adds to this form's own component manager, which OnUpdate and OnDraw walk before the
        /// button and list.
        /// </summary>
        void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        private FormComponentManager components = new FormComponentManager();

        int refreshcout = 0;
       
        private List<VipRecord> m_vipItems;
        private CPanel2 m_listView;
        private C3Panel m_panel;
        private CButtonZoom m_backBtn;
        private VipInfoForVips m_vipInfo;
        private CImage m_backImg;
        private CImage m_vipImg;
    }
}
