/*
 * Builds the page for one VIP level's reward. It has a background panel, a back button, a
 * horizontally paged strip of recharge activity images, a VipInfoForRecharge progress block, a
 * reward grid and the get and recharge buttons. The constructor creates every child through
 * InitForm and then wires the two buttons. InitData(template) must be called afterwards: it sets
 * Level, fills the activity strip from the player's active records and adds either a hero-led
 * layout or a plain reward grid. Each frame, OnUpdate enables the get button only while the
 * player's VIP level is at least Level. Update and drawing are then passed to the child manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using AdvGame.FScene;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using AdvGame.FScene.Content;
using AdvGame.View.Components;
using UnityEngine;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.GameActive;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.GameActive;
using Adventure.Client.Logic.Entity.Template.Fight;
using Adventure.Client.Entity.Common;
using Adventure.Client.Logic.Controller;
using DogSE.Library.Util;
using AdvGame.View.Forms.HeroView.Components;
using DogSE.Library.Log;
using Adventure.Client.Entity.Recharge;
using Adventure.Client.Logic.Controller.Recharge;

namespace AdvGame.View.Forms.Recharges.Component
{
    class VipReward : ComponentBase
    {
        /// <summary>
        /// Everything passed to AddChild is updated and drawn through this manager. The arrow
        /// buttons and the status image are never added. They are drawn by hand from DrawGameActive
        /// instead.
        /// </summary>
        private readonly SubComponentManager components;

        /// <summary>
        /// Holds the index from the latest DrawGameActive call. The arrow click handlers read it to
        /// decide whether a page step is allowed.
        /// </summary>
        private int currentIndex;
        /// <summary>
        /// Returned to the list view as its item count. InitActiveImage sets it to the full number
        /// of player records, counted before the IsShowInRecharge filter.
        /// </summary>
        private int actionCount;
        private int rechargeCount;
      
        private CButtonZoom btnGet;//领取按钮
        private CButtonZoom btnRecharge;//充值按钮
        private CImage imgColor;

        private readonly string baseFolder = FContent.PATH_UI + "首充奖励/";
        /// <summary>
        /// Keyed by display position among shown records only. The two maps are filled together in
        /// InitActiveImage, so they always hold the same keys.
        /// </summary>
        Dictionary<int, CImage> m_activeImgs = new Dictionary<int, CImage>();
        Dictionary<int, ActiveRecord> m_activeRecords = new Dictionary<int, ActiveRecord>();

        /// <summary>
        /// 背景框
        /// </summary>
        C3Panel m_panel;
        /// <summary>
        /// 返回按钮
        /// </summary>
        CButtonZoom m_backBtn;
        /// <summary>
        /// 充值标题图片
        /// </summary>
        CImage m_rechargeImg;
        /// <summary>
        /// 左移动按钮
        /// </summary>
        CButtonZoom m_leftBtn;
        /// <summary>
        /// 右移动按钮
        /// </summary>
        CButtonZoom m_rightBtn;
        /// <summary>
        /// 当前活动状态
        /// </summary>
        CImage m_activeStatusImg;
        /// <summary>
        ///充值可以获得奖励的背景版
        /// </summary>
        CImage m_rechargeBackImg;
        /// <summary>
        /// 用于装载充值活动奖励的ListView
        /// </summary>
        CDataListView m_listViewForActive;

        /// <summary>
        /// Vip信息
        /// </summary>
        VipInfoForRecharge m_vipInfo;

        /// <summary>
        /// 英雄点击区域
        /// </summary>
        private CHitArea hitHero;



        private void AddChild(ComponentBase c)
        {
            this.components.Add(c);
        }

        /// <summary>
        /// components must exist before InitForm, because InitForm calls AddChild. The click
        /// handlers are attached afterwards, because the buttons are created inside InitForm.
        /// </summary>
        public VipReward(FrmBase parent)
            : base(parent)
        {
            components = new SubComponentManager(this);
            this.InitForm();

            btnGet.Click += new EventHandler(btnGet_Click);
            btnRecharge.Click += new EventHandler(btnRecharge_Click);

        }

        void btnRecharge_Click(object sender,EventArgs e)
        {
            Parent.Game.FrmRechargeRecords.Show();
        }

        /// <summary>
        /// Most positions are worked out from m_panel's X and Y or from the logical screen width.
        /// btnGet and btnRecharge are the exceptions: they use fixed coordinates.
        /// </summary>
        private void InitForm()
        {
            //background
            m_panel = new C3Panel(Parent, FContent.LoadImage(baseFolder + "PanelBackground_top.png")
                , FContent.LoadImage(baseFolder + "PanelBackground_middle.png")
                , FContent.LoadImage(baseFolder + "PanelBackground_bottom.png"));
            // The panel's height is the sum of its three slices plus an extra 76.
            m_panel.Height = m_panel.Top.Height + m_panel.Center.Height + m_panel.Bottom.Height + 76;
            AddChild(m_panel);
            //back button
            m_backBtn = new CButtonZoom(Parent, FContent.LoadImage(baseFolder + "BackButton.png"), null, 0, 0, 0);
            m_backBtn.GuidName = "返回";
            m_backBtn.IsEnable = true;
            m_backBtn.Click += (s, e) => { Parent.Game.FrmAdv.Show(); };
            // The back button sits 76 in from the panel's left and 105 above its bottom edge.
            m_backBtn.SetXY(m_panel.X + 76,
               m_panel.Y + m_panel.Height - 105);
            AddChild(m_backBtn);
            //Recharge image
            m_rechargeImg = new CImage(Parent);
            m_rechargeImg.Image = FContent.LoadImage(baseFolder + "recharge.png");
            m_rechargeImg.SetXY(m_panel.X + 443, m_panel.Y + 5);
            AddChild(m_rechargeImg);

            m_rechargeBackImg = new CImage(Parent);
            m_rechargeBackImg.Image = FContent.LoadImage(baseFolder + "panel03.png");
            m_rechargeBackImg.SetXY((Game.LOGIC_WIDTH - m_rechargeBackImg.Image.Width) / 2f,
                m_panel.Y + 510);
            AddChild(m_rechargeBackImg);

            //充值活动的ListView
            m_listViewForActive = new CDataListView(Parent);
            m_listViewForActive.EnableYScroll = false;
            m_listViewForActive.EnableXScroll = true;
            // Drawing, input and data size are all 617 by 245, so one item fills one page of the
            // strip. Only horizontal scrolling is enabled.
            m_listViewForActive.DrawSize = m_listViewForActive.InputSize = m_listViewForActive.DataSize = new Vector2(617, 245);
            m_listViewForActive.X = (Game.LOGIC_WIDTH - m_listViewForActive.DataSize.x) / 2;
            m_listViewForActive.EnableMoveFixedX = true;
            m_listViewForActive.MAX_OVER_X = 100;
            m_listViewForActive.Y = m_panel.Y + 96;
            m_listViewForActive.DrawData = DrawGameActive;
            // The count is read through a delegate, so the list follows whatever InitActiveImage
            // last stored in actionCount.
            m_listViewForActive.GetDataLength = () =>
            {
                return actionCount;
            };
            m_listViewForActive.ScrollTriggerDistance = 5;
            m_listViewForActive.SpeedTimes = -10;
            m_listViewForActive.ScrollSpeed = 2.5f;
            m_listViewForActive.ScrollSpeedx2 = 6;
            AddChild(m_listViewForActive);

            m_vipInfo = new VipInfoForRecharge(Parent);
            m_vipInfo.SetXY(m_listViewForActive.X, m_listViewForActive.Y + m_listViewForActive.DataSize.y);
            AddChild(m_vipInfo);

            FImage image = FContent.LoadImage(baseFolder + "arrow_left.png");
            m_leftBtn = new CButtonZoom(Parent, image, null, 0, 0, 0);
            // Each left-arrow click moves back by exactly one page width (617), but only while
            // currentIndex is above 0.
            m_leftBtn.Click += (s, e) => {
                if (currentIndex > 0)
                {
                    m_listViewForActive.OffsetX -= (int)m_listViewForActive.DataSize.x;
                }
            };
            m_leftBtn.SetXY(m_listViewForActive.X + 5
                , m_listViewForActive.Y + (m_listViewForActive.DataSize.y - image.Height) / 2);
            // Both arrows are marked not visible and are kept out of the component manager.
            // DrawGameActive decides when each one is drawn.
            m_leftBtn.IsVisval = false;

            image = FContent.LoadImage(baseFolder + "arrow_right.png");
            m_rightBtn = new CButtonZoom(Parent, image, null, 0, 0, 0);
            m_rightBtn.Click += (s, e) =>
            {
                // The right arrow's limit uses the player's full ActiveRecords count, not the
                // number of images in m_activeImgs.
                if (currentIndex < GameCenter.Controller.Model.Player.ActiveRecords.Count - 1)
                {
                    m_listViewForActive.OffsetX += (int)m_listViewForActive.DataSize.x;
                }
            };
            m_rightBtn.SetXY(m_listViewForActive.X + m_listViewForActive.DataSize.x - image.Width - 5
                , m_listViewForActive.Y + (m_listViewForActive.DataSize.y - image.Height) / 2);
            m_rightBtn.IsVisval = false;

            m_activeStatusImg = new CImage(Parent);
            m_activeStatusImg.Image = FContent.LoadImage(baseFolder + "get.png");
            // The status image is pinned to the bottom-right corner of the list's drawing area,
            // whichever item is on screen.
            m_activeStatusImg.SetXY(m_listViewForActive.X + m_listViewForActive.DrawSize.x - m_activeStatusImg.Image.Width
                , m_listViewForActive.Y + m_listViewForActive.DrawSize.y - m_activeStatusImg.Image.Height);

            image = FContent.LoadImage(baseFolder + "get button.png");
            // Only btnGet gets a second image. OnUpdate switches btnGet's IsEnable every frame.
            FImage image1 = FContent.LoadImage(baseFolder + "领取灰色.png");
            btnGet = new CButtonZoom(Parent, image, image1, 0, 0, 0);
            // These two buttons use absolute coordinates (296 and 476, so 180 apart at the same
            // height), not offsets from the panel.
            btnGet.SetXY(304-8, 1014);
            AddChild(btnGet);
           
            image = FContent.LoadImage(baseFolder + "buy button.png");
            btnRecharge = new CButtonZoom(Parent, image, null, 0, 0, 0);
            btnRecharge.SetXY(484-8, 1014);
            AddChild(btnRecharge);
        }

        /// <summary>
        /// The list view calls this for each index it draws. x is used as given, while y has
        /// Parent.Y taken off before it is passed to SetXY.
        /// </summary>
        private void DrawGameActive(FGraphics g, float x, float y, int index)
        {
            float y1 = y - this.Parent.Y;
            CImage img = null;
            // When more than one item is drawn in a frame, the last index drawn wins. That value
            // then drives the arrows and the click checks.
            currentIndex = index;
            // The left arrow is drawn only from index 2 upwards.
            if (currentIndex > 1)
            {
                m_leftBtn.Draw(g);
            }
            if (currentIndex < GameCenter.Controller.Model.Player.ActiveRecords.Count - 1 && currentIndex >= 0)
            {
                m_rightBtn.Draw(g);
            }
            // Indexes that have no stored image draw nothing but the arrows. This happens when
            // actionCount counts records that the filter left out.
            if (m_activeImgs.TryGetValue(index, out img))
            {
                img.SetXY(x, y1);
                img.Draw(g);
                ActiveRecord activeRecord;
                if (m_activeRecords.TryGetValue(index, out activeRecord))
                {
                    if (activeRecord != null)
                    {
                        // The status image is drawn only over an item whose record is HasGot.
                        // Otherwise it is flagged not visible.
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

        protected override void OnUpdate(int milliseconds)
        {
            // This is re-checked every frame, so the button follows level changes. For example,
            // with Level 3 and VipLevel 2 it stays disabled.
            btnGet.IsEnable = GameCenter.Controller.Model.Player.VipLevel >= Level;
            this.components.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            this.components.Draw(g);
        }

        /// <summary>
        /// Sends the claim request for Level. No local state changes here.
        /// </summary>
        void btnGet_Click(object sender, EventArgs e)
        {

            GameCenter.Controller.Recharge.GetVipLevelReward(Level);
        }


        /// <summary>
        /// vip等级
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// Level must be set first, because the progress block is told to measure the player's
        /// current level against it. Rewards must hold at least one entry, since index 0 is read
        /// directly.
        /// </summary>
        public void InitData(VipLevelReward template)
        {
            Level = template.Level;
            m_vipInfo.SetData(GameCenter.Controller.Model.Player.VipLevel, Level);
            InitActiveImage();

            // The first reward's type picks the layout: hero-led or a plain grid.
            if (template.Rewards[0].Type == Adventure.Client.Entity.Template.RewardEventType.Hero)
            {
                this.InitRewardByHero(template);
            }
            else
            {
                this.InitReward(template);
            }
        }

        /// <summary>
        /// 初始化首冲vip包含英雄奖励时的界面
        /// </summary>
        /// <param name="template"></param>
        void InitRewardByHero(VipLevelReward template)
        {
            // The rewards are copied into a new list so that the RemoveAt below does not change
            // template.Rewards.
            List<ViewReward> viewReward = new List<ViewReward>();
            viewReward.AddRange(template.Rewards);
            ViewReward hero = viewReward[0];
            //第一个奖励目前总是英雄ID
            if (hero.Type != Adventure.Client.Entity.Template.RewardEventType.Hero)
            {
                //首冲奖励为包含英雄时，首冲将得到的第一个奖励一定要是英雄
                Logs.Error("首充奖励第一个奖励必须是英雄");
                // If the first reward is not a hero, the method returns after logging, and no
                // reward children are added.
                return;
            }
            // Every element of the hero layout is placed relative to this vertical anchor.
            int statingY = 550;

            AddChild(ProgressBarExtend.CreateImage2(Parent, baseFolder + "avatar bar.png", 98, statingY));

            var data = ProgressBarExtend.CreateImage2(Parent, baseFolder + "pink shadow.png", 228, statingY + 10);
            this.AddChild(data);
            //英雄展示图片，找不到时输出警告
            FImage heroImg = FContent.TryLoadImage(baseFolder + template.ImageUrl + ".png");
            if (heroImg != null)
            {
                CImage showImage = ProgressBarExtend.CreateImage(Parent, heroImg, 0, 0);
                // This centres the hero image on a 243-wide slot that starts 70 right of the
                // shadow. For example, a 343-wide image lands at data.X + 20.
                showImage.SetXY(data.X + 70 - (showImage.Width - 243) / 2, data.Y + 20);
                AddChild(showImage);
            }
            else
            {
                // If the hero image is missing, only a warning is logged and the rest of the hero
                // layout is still built.
                GloFunc.Warning("template.ImageUrl [{0}]   {1}", template.ImageUrl, template.Rewards[0].ToString());
            }
            //品质图标
            this.imgColor = new CImage(this.Parent);
            this.imgColor.SetXY(117, statingY + 12);
            AddChild(imgColor);

            // The hero template is looked up by Param1 of the first reward. Gold quality turns on
            // IsSplashGold for the icon sprite.
            Hero heroTemplate = Templates.GetHeroTemplate(hero.Param1);
            FSprite spriteLeft = FSprite.CreateSpriteByID(heroTemplate.IconId, this.Parent);
            spriteLeft.SetXY(imgColor.X + 52, imgColor.Y + 86);
            spriteLeft.IsSplashGold = heroTemplate.QualityType == QualityType.Gold;
            AddChild(spriteLeft);
            // The quality frame's image is loaded only here. The hit area below copies its width
            // and height, so it must come after this line.
            this.imgColor.Image = FContent.LoadImage(baseFolder + heroTemplate.QualityType.GetQualityTypePng());

            //该子节点不显示，只免用于响应英雄点击区域
            this.hitHero = new CHitArea(this.Parent);
            this.hitHero.X = imgColor.X;
            this.hitHero.Y = imgColor.Y;
            this.hitHero.Width = imgColor.Image.Width;
            this.hitHero.Height = imgColor.Image.Height;
            this.hitHero.Tag = heroTemplate;
            this.AddChild(this.hitHero);

            this.hitHero.Click += new EventHandler(hitHero_Click);



            // The hero is removed, so the grid below lays out only the remaining rewards, starting
            // 155 below the anchor.
            viewReward.RemoveAt(0);
            int firstX = 102;
            int firstY = statingY + 155;
            for (int i = 0; i < viewReward.Count; i++)
            {

                // The grid has 4 columns 134 apart and rows 132 apart. For example, i = 5 gives
                // column 1 and row 1, so x = 236 and y = firstY + 132.
                int x1 = firstX + ((i % 4) * 134);
                int y1 = firstY + ((i / 4) * 132);
                CRewardItem rewardItem = new CRewardItem(this.Parent);
                rewardItem.SetXY(x1, y1);
                rewardItem.SetDate(viewReward[i]);
                AddChild(rewardItem);

            }
        }

        void hitHero_Click(object sender, EventArgs e)
        {
            this.Parent.Game.FrmRechargeHeroView.Show(this.hitHero.Tag as Hero);
        }

        /// <summary>
        /// 初始化模板奖励
        /// </summary>
        void InitReward(VipLevelReward template)
        {
             // This uses the same 4-column grid as the hero layout, starting at y 565 because
             // there is no hero block.
             List<ViewReward> viewReward = new List<ViewReward>();
            viewReward.AddRange(template.Rewards);
            int firstX = 102;
            int firstY = 565;
            for (int i = 0; i < viewReward.Count; i++)
            {

                int x1 = firstX + ((i % 4) * 134);
                int y1 = firstY + ((i / 4) * 132);
                CRewardItem rewardItem = new CRewardItem(this.Parent);
                rewardItem.SetXY(x1, y1);
                rewardItem.SetDate(viewReward[i]);
                AddChild(rewardItem);

            }
        }



        /// <summary>
        /// 初始化活动图片的集合
        /// </summary>
        void InitActiveImage()
        {
            //加载活动图片
            if (GameCenter.Controller.Model.Player.ActiveRecords != null)
            {
                // The maps are cleared only when ActiveRecords is non-null. If it is null, the
                // earlier images, records and actionCount are kept.
                m_activeImgs.Clear();
                m_activeRecords.Clear();
                int index = 0;
                // doIndex is the first shown record whose status is None, and readyIndex is the
                // first that is Finish. Both are display positions, and -1 means none was found.
                int doIndex = -1;
                int readyIndex = -1;
                actionCount=GameCenter.Controller.Model.Player.ActiveRecords.Count;
                foreach (var record in GameCenter.Controller.Model.Player.ActiveRecords)
                {
                    var template = Templates.GetActiveTemplate(record.TemplateId);
                    // Records with no template, or not marked for recharge display, are skipped
                    // without moving index forward.
                    if (template != null && template.IsShowInRecharge)
                    {
                        if (record.Status == ActiveStatus.None && doIndex == -1)
                        {
                            doIndex = index;
                        }
                        if (record.Status == ActiveStatus.Finish && readyIndex == -1)
                        {
                            readyIndex = index;
                        }
                        CImage img = new CImage(Parent);
                        img.Image = FContent.LoadImage(baseFolder + template.ActiveImageId + ".png");
                        m_activeImgs.Add(index, img);
                        m_activeRecords.Add(index, record);
                        index++;
                    }
                }
                // The strip scrolls to the first None record, or failing that the first Finish
                // record. Otherwise its offset is left as it was. For example, doIndex 2 gives
                // OffsetX 1234.
                if (doIndex != -1)
                {
                    m_listViewForActive.OffsetX = (int)(doIndex * m_listViewForActive.DataSize.x);
                }
                else if (readyIndex != -1)
                {
                    m_listViewForActive.OffsetX = (int)(readyIndex * m_listViewForActive.DataSize.x);
                }
            }
        }
    }
}
