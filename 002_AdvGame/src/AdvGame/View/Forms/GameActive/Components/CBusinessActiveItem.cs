/*
 * Builds the list rows for several activity kinds and the reward tiles shown inside each row. Each
 * row class's SetData does four things: it stores the activity and item ids, writes a localized
 * caption, rebuilds rewardIcons with one CNewActivityRewardItem per reward, and picks a
 * RewardGetState. That state comes from the activity's per-item status record, or, when there is
 * no record, from accumulated progress or the current time of day. CNewActivityRewardItem creates
 * its child images and text once in its constructor, keeps them in a SubComponentManager that it
 * updates and draws, and fills them in SetRewrd according to the reward type.
 */
using System;
using System.Linq;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.GameActive;
using Adventure.Client.Entity.Template;
using Adventure.Client.Logic.Entity.Template.Fight;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using DogSE.Library.Log;
using DogSE.Library.Time;
using DogSE.Library.Util;
using UnityEngine;

namespace AdvGame.View.Forms.GameActive.Components
{
    #region 累计充值

    /// <summary>
    /// Row for a cumulative recharge tier, where item.Num is the amount of 血钻 that must be reached.
    /// </summary>
    class CTotalRechargeBusinessActiveItem : CNewActivityItem
    {
        public CTotalRechargeBusinessActiveItem(FrmBase parent)
            : base(parent)
        {
        }

        /// <summary>
        /// A status record for the item wins over progress: claimed gives IsGet and unclaimed gives
        /// CanGet. Without a record, Progress is compared to Num, so with Num 500, a Progress of
        /// 300 gives NotCanGet and a Progress of exactly 500 already gives CanGet.
        /// </summary>
        public void SetData(TotalRechargeBusinessActive active, BusinessActiveItem item)
        {
            this.BusinessActiveId = active.Id;
            this.BusinessActiveItemId = item.Id;
            
            txtInfo.Text = Lang.TransFormat("累计充值{0}血钻", item.Num);

            // The list is cleared first so that calling SetData again on the same row replaces the
            // reward icons instead of appending to them.
            rewardIcons.Clear();
            foreach (var reward in item.Rewards)
            {
                var icon = new CNewActivityRewardItem(Parent);
                icon.SetRewrd(reward);
                rewardIcons.Add(icon);
            }

            // Looks up this tier's record by item id. FirstOrDefault yields null when the server
            // has no record, and the first match when there are several.
            var status = active.Status.Items.FirstOrDefault(o => o.ItemId == item.Id);
            if (status != null)
            {
                if (status.IsReciveReawrd) this.SetRewardState(RewardGetState.IsGet);
                else this.SetRewardState(RewardGetState.CanGet);
            }
            else
            {
                // This check only runs when no record exists, and the tier is reached at Progress
                // equal to Num.
                if (active.Status.Progress < item.Num)
                {
                    this.SetRewardState(RewardGetState.NotCanGet);
                }
                else
                {
                    this.SetRewardState(RewardGetState.CanGet);
                }
            }

        }

    }

    #endregion

    #region 累计消费

    /// <summary>
    /// Row for a cumulative spending tier; the state rules are the same as for the recharge row,
    /// with Progress standing for the amount spent.
    /// </summary>
    class CTotalConsumeBusinessActiveItem : CNewActivityItem
    {
        public CTotalConsumeBusinessActiveItem(FrmBase parent)
            : base(parent)
        {

        }

        /// <summary>
        /// Fills the caption from item.Num, rebuilds the reward icons and chooses the state exactly
        /// as the recharge row does.
        /// </summary>
        public void SetData(TotalConsumeBusinessActive active, BusinessActiveItem item)
        {
            this.BusinessActiveId = active.Id;
            this.BusinessActiveItemId = item.Id;

            txtInfo.Text = Lang.TransFormat("累计消费{0}血钻", item.Num);

            rewardIcons.Clear();
            foreach (var reward in item.Rewards)
            {
                var icon = new CNewActivityRewardItem(Parent);
                icon.SetRewrd(reward);
                rewardIcons.Add(icon);
            }

            var status = active.Status.Items.FirstOrDefault(o => o.ItemId == item.Id);
            if (status != null)
            {
                if (status.IsReciveReawrd) this.SetRewardState(RewardGetState.IsGet);
                else this.SetRewardState(RewardGetState.CanGet);
            }
            else
            {
                if (active.Status.Progress < item.Num)
                {
                    this.SetRewardState(RewardGetState.NotCanGet);
                }
                else
                {
                    this.SetRewardState(RewardGetState.CanGet);
                }
            }
        }

    }

    #endregion

    #region 每日登录

    /// <summary>
    /// Row for a consecutive-login tier, where item.Num is a number of days.
    /// </summary>
    class CDailyLoginBusinessActiveItem : CNewActivityItem
    {
        public CDailyLoginBusinessActiveItem(FrmBase parent)
            : base(parent)
        {

        }

        /// <summary>
        /// Progress is read as days logged in, so with Num 7 a Progress of 6 shows NotCanGet and a
        /// Progress of 7 shows CanGet when no record exists.
        /// </summary>
        public void SetData(DailyLoginBusinessActive active, BusinessActiveItem item)
        {
            this.BusinessActiveId = active.Id;
            this.BusinessActiveItemId = item.Id;

            txtInfo.Text = Lang.TransFormat("连续登陆{0}天", item.Num);

            rewardIcons.Clear();
            foreach (var reward in item.Rewards)
            {
                var icon = new CNewActivityRewardItem(Parent);
                icon.SetRewrd(reward);
                rewardIcons.Add(icon);
            }

            var status = active.Status.Items.FirstOrDefault(o => o.ItemId == item.Id);
            if (status != null)
            {
                if (status.IsReciveReawrd) this.SetRewardState(RewardGetState.IsGet);
                else this.SetRewardState(RewardGetState.CanGet);
            }
            else
            {
                if (active.Status.Progress < item.Num)
                {
                    this.SetRewardState(RewardGetState.NotCanGet);
                }
                else
                {
                    this.SetRewardState(RewardGetState.CanGet);
                }
            }
        }
    }

    #endregion

    #region 特定时段在线
    /// <summary>
    /// Row for an online-during-a-time-window reward, where the window is given as seconds since
    /// midnight.
    /// </summary>
    class CSpecificTimeOnlineBusinessActiveItem : CNewActivityItem
    {
        public CSpecificTimeOnlineBusinessActiveItem(FrmBase parent)
            : base(parent)
        {

        }


        /// <summary>
        /// Unlike the other rows, the claimable state depends on the clock when SetData runs rather
        /// than on Progress.
        /// </summary>
        public void SetData(SpecificTimeOnlineBusinessActive active, SpecificTimeOnlineItem item)
        {
            this.BusinessActiveId = active.Id;
            this.BusinessActiveItemId = item.Id;

            // Start and end are converted so their hour and minute parts can be shown, e.g.
            // StartTimeSec 45000 becomes 12:30 and EndTimeSec 48600 becomes 13:30.
            var startTimeSpan = TimeSpan.FromSeconds(item.StartTimeSec);
            var endTimeSpan = TimeSpan.FromSeconds(item.EndTimeSec);

            txtInfo.Text = Lang.TransFormat("开始时间{0}结束时间{1}",
                startTimeSpan.Hours.ToString("D2") + ":" + startTimeSpan.Minutes.ToString("D2"),
                endTimeSpan.Hours.ToString("D2") + ":" + endTimeSpan.Minutes.ToString("D2")
                );

            rewardIcons.Clear();
            foreach (var reward in item.Rewards)
            {
                var icon = new CNewActivityRewardItem(Parent);
                icon.SetRewrd(reward);
                rewardIcons.Add(icon);
            }


            var status = active.Status.Items.FirstOrDefault(o => o.ItemId == item.Id);
            if (status != null)
            {
                // An existing but unclaimed record still only shows CanGet while the current time
                // is inside the window.
                if (status.IsReciveReawrd) this.SetRewardState(RewardGetState.IsGet);
                else
                {
                    var now = OneServer.NowTime;
                    // Subtracting the date leaves the time of day as a TimeSpan, which is compared
                    // in the same seconds-since-midnight unit as the item.
                    var sec = now - now.Date;
                    // Both ends are inclusive and fractions are truncated: with a window 43200 to
                    // 46800, 13:00:00.9 counts as 46800 and is inside, while 13:00:01 is outside.
                    var isRchangeTime = (int)(sec.TotalSeconds) >= item.StartTimeSec && (int)sec.TotalSeconds <= item.EndTimeSec;
                    if (isRchangeTime) SetRewardState(RewardGetState.CanGet);
                    else SetRewardState(RewardGetState.NotCanGet);
                }
            }
            else
            {

                // With no record at all, the same window test alone decides between CanGet and
                // NotCanGet.
                var now2 = OneServer.NowTime;
                var sec2 = now2 - now2.Date;
                var isRchangeTimeb = (int)(sec2.TotalSeconds) >= item.StartTimeSec && (int)sec2.TotalSeconds <= item.EndTimeSec;
                if (isRchangeTimeb) SetRewardState(RewardGetState.CanGet);
                else SetRewardState(RewardGetState.NotCanGet);
            }
        }

    }

    #endregion

    #region 单次充值

    /// <summary>
    /// Row for a single-recharge tier, where item.Num is the amount one recharge must reach.
    /// </summary>
    class COnceRechargeBusinessActiveItem : CNewActivityItem
    {
        public COnceRechargeBusinessActiveItem(FrmBase parent)
            : base(parent)
        {

        }

        /// <summary>
        /// Progress is compared to Num in the same way as the cumulative rows, and a status record,
        /// when present, takes precedence.
        /// </summary>
        public void SetData(OnceRechargeBusinessActive active, BusinessActiveItem item)
        {
            this.BusinessActiveId = active.Id;
            this.BusinessActiveItemId = item.Id;

            txtInfo.Text = Lang.TransFormat("单次充值{0}血钻", item.Num);

            rewardIcons.Clear();
            foreach (var reward in item.Rewards)
            {
                var icon = new CNewActivityRewardItem(Parent);
                icon.SetRewrd(reward);
                rewardIcons.Add(icon);
            }

            var status = active.Status.Items.FirstOrDefault(o => o.ItemId == item.Id);
            if (status != null)
            {
                if (status.IsReciveReawrd) this.SetRewardState(RewardGetState.IsGet);
                else this.SetRewardState(RewardGetState.CanGet);
            }
            else
            {
                if (active.Status.Progress < item.Num)
                {
                    this.SetRewardState(RewardGetState.NotCanGet);
                }
                else
                {
                    this.SetRewardState(RewardGetState.CanGet);
                }
            }
        }
    }

    #endregion

    #region 链接回访
    /// <summary>
    /// Row for a visit-a-link reward whose caption is a translated title instead of a formatted
    /// amount.
    /// </summary>
    class CLinkCallbackBusinessActiveItem : CNewActivityItem
    {
        public CLinkCallbackBusinessActiveItem(FrmBase parent)
            : base(parent)
        {

        }

        public void SetData(LinkCallbackBusinessActive active, LinkCallbackBusinessActiveItem item)
        {
            this.BusinessActiveId = active.Id;
            this.BusinessActiveItemId = item.Id;
            // The item's URL is copied onto the row before any state is set, so the inherited link
            // handling has it.
            this.LinkUrl = item.LinkUrl;

            txtInfo.Text = Lang.Trans(item.Title);

            rewardIcons.Clear();
            foreach (var reward in item.Rewards)
            {
                var icon = new CNewActivityRewardItem(Parent);
                icon.SetRewrd(reward);
                rewardIcons.Add(icon);
            }

            var status = active.Status.Items.FirstOrDefault(o => o.ItemId == item.Id);
            if (status != null)
            {
                // A record whose Status is zero or below is treated like a missing record: the row
                // stays in Link state with the item's own button image. Only a positive Status
                // moves it on to claim handling.
                if (status.Status <= 0)
                {
                    this.SetRewardState(RewardGetState.Link);
                    var img1 = FContent.TryLoadImage(FContent.PATH_UI + "精彩活动/" + item.LinkButtonFileName);
                    this.btnLink.SetImage(img1, null);
                }
                else
                {
                    if (status.IsReciveReawrd) this.SetRewardState(RewardGetState.IsGet);
                    else this.SetRewardState(RewardGetState.CanGet);
                }
            }
            else
            {
                // Without any record the row starts in Link state, and the button image is loaded
                // from the activity UI folder using the item's LinkButtonFileName.
                this.SetRewardState(RewardGetState.Link);
                var img = FContent.TryLoadImage(FContent.PATH_UI + "精彩活动/" + item.LinkButtonFileName);
                this.btnLink.SetImage(img, null);
            }
        }
    }
    #endregion
    #region 奖励项
    /// <summary>
    /// 活动展示项
    /// </summary>
    public class CNewActivityRewardItem : ComponentBase
    {
        #region 生命周期

        /// <summary>
        /// components must exist before Init runs, because every AddChild call inside Init adds to
        /// it.
        /// </summary>
        public CNewActivityRewardItem(FrmBase parent)
            : base(parent)
        {
            this.components = new SubComponentManager(this);

            this.Init();
        }
        #endregion

        /// <summary>
        /// Children are advanced before the base update.
        /// </summary>
        protected override void OnUpdate(int milliseconds)
        {
            this.components.Update(milliseconds);

            base.OnUpdate(milliseconds);
        }

        /// <summary>
        /// The base drawing comes first, so the child images and text are drawn over it.
        /// </summary>
        protected override void OnDraw(FGraphics g)
        {
            base.OnDraw(g);

            this.components.Draw(g);
        }

        private void AddChild(ComponentBase c)
        {
            this.components.Add(c);
        }

        private static readonly string BaseFolder = FContent.PATH_UI + "精彩活动/";

        private readonly SubComponentManager components;

        /// <summary>
        /// The fields keep the children that SetDate and SetHero change after Init; other
        /// decorations are only added to components.
        /// </summary>
        private CTextArea txtNum;

        private CCenterTextArea txtName;
        private CImage imgIcon;
        private CImage imgNumBG;

        private CHitArea hitHero;

        /// <summary>
        /// Lays out a fixed tile: panel background at the origin, an icon scaled to 0.8 at (6,7), a
        /// count backdrop and text, a shadow stretched 1.2 wide, and a centered name 110 wide.
        /// </summary>
        private void Init()
        {
            {
                this.AddChild(ProgressBarExtend.CreateImage2(Parent, BaseFolder + "small panel.png", 0, 0));
            }
            {
                this.imgIcon = new CImage(Parent);
                ProgressBarExtend.SetXY(imgIcon, 6, 7);
                this.imgIcon.Scale = new Vector2(0.8f, 0.8f);
                this.imgIcon.LayerDepth = 1;
                this.AddChild(imgIcon);
            }
            {
                this.imgNumBG = ProgressBarExtend.CreateImage2(Parent, BaseFolder + "shadow_2.png", 8, 74, 2);
                this.AddChild(imgNumBG);

                this.txtNum = ProgressBarExtend.CreateTextArea(Parent, 0, 0, 110);
                this.AddChild(txtNum);
            }
            {
                var imgShadow = FContent.LoadImage(BaseFolder + "blackshadow.png");
                var item3 = ProgressBarExtend.CreateImage(Parent, imgShadow, -7.5f, 109, 2);
                item3.Scale = new Vector2(1.2f, 1);
                this.AddChild(item3);
            }
            {
                this.txtName = new CCenterTextArea(Parent, 110);
                this.txtName.FontScale = new Vector2(0.9f, 0.9f);
                this.AddChild(txtName);
            }
        }

        /// <summary>
        /// Shows an icon, a count prefixed with "+" and a shortened name. Names of six or more
        /// characters keep their first four plus "..", so a five-character name stays whole and a
        /// six-character name becomes four characters and "..".
        /// </summary>
        private void SetDate(int iconid, string num, string name)
        {
            var img = FContent.LoadIcon(iconid, IconType.Normal);
            this.imgIcon.Image = img;

            this.txtNum.Text = "+" + num;
            if (name.Length >= 6)
            {
                name = name.Substring(0, 4) + "..";
            }
            this.txtName.Text = name;
            this.txtNum.SetAlignRight(96, 72);

            ProgressBarExtend.SetXY(txtName, 62, 122);
        }

        /// <summary>
        /// Chooses the tile content by reward type. Item rewards look up the item template by
        /// Param1 and leave the tile unfilled if no template matches. Icon rewards use Param1 as
        /// the icon id and Context as the name. Any other type is looked up as a resource template.
        /// </summary>
        public void SetRewrd(Reward reward)
        {
            if (reward.Type == RewardEventType.Hero)
            {
                this.SetHero(reward);
            }
            else if (reward.Type == RewardEventType.Item)
            {
                var itemtemplate = Templates.Items.FirstOrDefault(o => o.Id == reward.Param1);
                if (itemtemplate != null) this.SetDate(itemtemplate.IconId, reward.Param2.ToString(), itemtemplate.Name);
            }
            else if (reward.Type == RewardEventType.Icon)
            {
                this.SetDate(reward.Param1, reward.Param2.ToString(), reward.Context);
            }
            else
            {
                var recoure = Templates.GetResouceTemplate(reward.Param1);
                // Counts above 10000 are shown in units of 万, e.g. 30000 becomes 3万, while exactly
                // 10000 is not greater and is shown in full.
                if (reward.Param2 > 10000)
                {
                    this.SetDate(recoure.IconId, Lang.TransFormat("{0}万", reward.Param2 / 10000), recoure.Name);
                }
                else
                {
                    this.SetDate(recoure.IconId, reward.Param2.ToString(), recoure.Name);
                }
            }
        }

        /// <summary>
        /// Hero rewards replace the icon with a hero sprite and a quality frame, and add a
        /// clickable area over the frame; a missing template is logged and the tile is left
        /// unfilled.
        /// </summary>
        private void SetHero(Reward reward)
        {
            var hero = Templates.GetHeroTemplate(reward.Param1);
            if (hero == null)
            {
                Logs.Error("signin not find herotemplaetId={0}", reward.Param1);
                return;
            }
            
            var hsprite = FSprite.CreateSpriteByID(hero.IconId, Parent);
            ProgressBarExtend.SetXY(hsprite, 56, 90);
            hsprite.IsSplashGold = hero.QualityType == QualityType.SplashGold;
            this.AddChild(hsprite);

            {
                var icoframe = hero.QualityType.GetQualityTypePng();
                this.imgIcon.Image = FContent.LoadImage(BaseFolder + icoframe);
                // The frame is shown at full size, undoing the 0.8 scale that Init applied for
                // ordinary icons.
                this.imgIcon.Scale = Vector2.one;
            }

            // The hit area takes the frame's position and image size, so it must be created after
            // imgIcon.Image has been replaced.
            hitHero = new CHitArea(Parent, 201);
            hitHero.X = imgIcon.X;
            hitHero.Y = imgIcon.Y;
            hitHero.Width = imgIcon.Image.Width;
            hitHero.Height = imgIcon.Image.Height;
            hitHero.Tag = hero;
            this.AddChild(hitHero);
            hitHero.Click += hitHero_Click;

            this.txtName.Text = hero.Name;
            // Heroes have no count, so the count backdrop is hidden and txtNum gets no text here.
            this.imgNumBG.IsVisval = false;
            this.txtNum.SetAlignRight(96, 72);

            ProgressBarExtend.SetXY(txtName, 60, 120);
        }

        void hitHero_Click(object sender, EventArgs e)
        {
            // The hero stored in the hit area's Tag is passed to the recharge hero view, and the
            // as-cast yields null if Tag holds anything else.
            Parent.Game.FrmRechargeHeroView.Show(hitHero.Tag as Hero);
        }
    }
    #endregion

}
