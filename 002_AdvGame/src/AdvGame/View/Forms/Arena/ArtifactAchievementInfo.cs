/*
 * Shows four artifact achievements as slots, with a detail area for the selected one and a button
 * to claim its reward. Show copies the caller's list, and BindData fills each slot. BindData also
 * stores each entry in its slot's hit area Tag. Clicking a slot passes that Tag to
 * SelectAchievement. SelectAchievement fills the title, description and progress, shows the reward
 * button or the received label by status, and moves the highlight to the slot whose Tag holds the
 * entry. All child widgets go into one SubComponentManager, which OnUpdate and OnDraw drive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DogSE.Library.Util;
using Adventure.Client.Entity.Achievements;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using UnityEngine;

namespace AdvGame.View.Forms.Arena
{
    class ArtifactAchievementInfo : ComponentBase
    {
        /// <summary>
        /// Holds every widget added through AddChild, so OnUpdate and OnDraw reach them all; it
        /// must exist before InitComponent runs.
        /// </summary>
        private readonly SubComponentManager components;

        protected string BasePath = FContent.PATH_UI + "神器/";

        /// <summary>
        /// Sizes all slot arrays and bounds every slot loop; the four-entry position table in
        /// InitComponent and the length check in Show both depend on it.
        /// </summary>
        const int ShowCount = 4;

        /// <summary>
        /// Copy of the list last passed to Show; BindData reads only its first ShowCount entries.
        /// </summary>
        readonly List<AchievementLog> data = new List<AchievementLog>();

        private CImage backgound;
        CHitArea[] btnAchievement = new CHitArea[ShowCount];
        CImage[] imgAchievment = new CImage[ShowCount];
        CImage[] imgAchievmentLock = new CImage[ShowCount];
        CCenterTextArea[] labAchievmentName = new CCenterTextArea[ShowCount];
        CAnimation[] aniGet = new CAnimation[ShowCount];
        CImage imgSelect;
        /// <summary>
        /// Last entry passed to SelectAchievement; BindData selects it again so its details reflect
        /// refreshed status.
        /// </summary>
        AchievementLog selected;
        CTextArea labTitle;
        CCenterTextArea labPro;
        CProgressBarMask proExp;
        CTextArea labContext;
        CButton btnGetReward;
        CTextArea labIsReward;
        CCenterTextArea labFrmTitle;

        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        public ArtifactAchievementInfo(FrmBase parent)
            : base(parent)
        {
            // Created before InitComponent because every AddChild call there goes through it; in
            // the other order the first AddChild would hit a null manager.
            components = new SubComponentManager(this);

            InitComponent();

            // btnGetReward is only assigned inside InitComponent, so the handler can only be
            // attached after that call.
            btnGetReward.Click += new EventHandler(btnGetReward_Click);
        }

        void btnGetReward_Click(object sender, EventArgs e)
        {
            // The Tag is only set when a Finish entry is selected, and the button stays disabled
            // until then, so the cast sees an AchievementLog here.
            var achievement = (AchievementLog)btnGetReward.Tag;

            GameCenter.Controller.Achievement.RecieveAchievementReward(achievement.TemplateId);
        }

        private void InitComponent()
        {
            //初始化背景
            FImage backgroundImage = FContent.LoadImage(BasePath + "竞技场-宿命武器底.png");
            backgound = ProgressBarExtend.CreateImage(Parent, backgroundImage, 0, 0, 0);
            AddChild(backgound);

            // Slot left edges 150 apart; the name labels and triangles below are placed relative
            // to these.
            int[] xArray = new int[] { 80, 230, 380, 530 };
            int y = 110;

            FImage btnAchievementFImage = FContent.LoadImage(BasePath + "背包格子_01.png");
            FImage imgAchievmentLockFImage = FContent.LoadImage(BasePath + "主界面-未解锁.png");
            //初始化神器成就
            for (int i = 0; i < ShowCount; i++)
            {
                CImage bgImage = ProgressBarExtend.CreateImage(Parent, btnAchievementFImage, xArray[i], y, 0);
                AddChild(bgImage);

                // The hit area has the same position and size as the slot background, so the whole
                // cell is clickable.
                CHitArea btn = ProgressBarExtend.CreateHitArea(Parent, xArray[i], y, btnAchievementFImage.Width, btnAchievementFImage.Height);
                btn.Click += OnbtnAchievementClick;
                btnAchievement[i] = btn;
                AddChild(btn);

                //字如背包格子
                imgAchievment[i] = ProgressBarExtend.CreateImage(Parent, null, xArray[i], y, 0);
                AddChild(imgAchievment[i]);

                //神器名字
                labAchievmentName[i] = ProgressBarExtend.CreateCenterTextArea(Parent, xArray[i] + 60, y + 140, 110);
                labAchievmentName[i].FontColor = ProgressBarExtend.GetColor(DefaultColor.灰色);
                AddChild(labAchievmentName[i]);

                // Drawn 2 px above the slot; BindData shows it only for UnActive entries.
                imgAchievmentLock[i] = ProgressBarExtend.CreateImage(Parent, imgAchievmentLockFImage, xArray[i], y - 2, 0);
                AddChild(imgAchievmentLock[i]);
            }

            //三角形
            FImage triangle = FContent.LoadImage(BasePath + "小三角形.png");
            // One triangle between each adjacent pair of slots, so ShowCount − 1 of them; the
            // first lands at (202, 158).
            for (int i = 0; i < ShowCount - 1; i++)
            {
                CImage imgTriangle = ProgressBarExtend.CreateImage(Parent, triangle, xArray[i] + 120 + 2, y + 60 - 12, 0);
                AddChild(imgTriangle);
            }

            //成就信息
            labTitle = ProgressBarExtend.CreateTextArea(Parent, 120, 334, 110);
            AddChild(labTitle);

            labContext = ProgressBarExtend.CreateMultiLineTextArea(Parent, 120, 380, 500);
            labContext.FontColor = ProgressBarExtend.GetColor(DefaultColor.灰色);
            AddChild(labContext);

            labIsReward = ProgressBarExtend.CreateTextArea(Parent, 510, 336, 110);
            // Stays hidden until SelectAchievement picks a Receive entry.
            labIsReward.Text = Lang.Trans("已领取");
            labIsReward.FontColor = ProgressBarExtend.GetColor(DefaultColor.灰色);
            labIsReward.IsVisval = false;
            AddChild(labIsReward);

            var imgTakeReward = FContent.LoadImage(BasePath + "领取.png");
            // Hidden and disabled until SelectAchievement picks a Finish entry, which also puts
            // that entry in its Tag.
            btnGetReward = new CButtonZoom(Parent, imgTakeReward, imgTakeReward);
            btnGetReward.SetXY(490, 320);
            btnGetReward.IsVisval = false;
            btnGetReward.IsEnable = false;
            AddChild(btnGetReward);

            proExp = ProgressBarExtend.CreateProcessBarMask(Parent, BasePath + "竞技场-进度条-1280_02.png",270,338);            
            AddChild(proExp);

            // Shows "TotalCount / ConditionCount" over the progress bar.
            labPro = new CCenterTextArea(Parent, 110);
            labPro.SetXY(370, 344);
            labPro.FontColor = new Color(108/255f,67/255f,1/255f);
            AddChild(labPro);

            labFrmTitle = ProgressBarExtend.CreateCenterTextArea(Parent, 360, 40, 110);
            labFrmTitle.Text = Lang.Trans("神器");
            labFrmTitle.FontColor = ProgressBarExtend.GetColor(DefaultColor.灰色2);
            AddChild(labFrmTitle);


            // Sits at the origin until the first selection moves it onto a slot.
            imgSelect = ProgressBarExtend.CreateImage2(Parent, BasePath + "select.png", 0, 0, 0);
            AddChild(imgSelect);
        }

        /// <summary>
        /// Clicks on a slot whose Tag is not an AchievementLog, such as before the first BindData,
        /// are ignored.
        /// </summary>
        void OnbtnAchievementClick(object sender, EventArgs e)
        {
            var hitArea = sender as CHitArea;
            if (hitArea != null)
            {
                var achievement = hitArea.Tag as AchievementLog;
                if (achievement != null)
                {
                    SelectAchievement(achievement);
                }
            }
        }

        /// <summary>
        /// show在控制类中
        /// </summary>
        /// <param name="artifactAchievement"></param>
        public void Show(List<AchievementLog> artifactAchievement)
        {
            // Requires at least ShowCount entries; with 3 entries this throws before data is
            // touched, so the previous list stays bound. Extra entries are kept but not shown.
            if (artifactAchievement.Count < ShowCount)
                throw new Exception(string.Format("AchievementLog length not enough {1}. current length = {0}", artifactAchievement.Count, ShowCount));
            // Clearing first makes the new list replace the old one rather than append to it.
            data.Clear();
            data.AddRange(artifactAchievement);
            BindData();
        }
        /// <summary>
        /// 绑定数据时的显示
        /// </summary>
        public void BindData()
        {
            // Assumes data holds at least ShowCount entries; called before Show, indexing the
            // empty list throws.
            for (int i = 0; i < ShowCount; i++)
            {
                // The Tag is what OnbtnAchievementClick reads and what SelectAchievement searches
                // to place the highlight.
                btnAchievement[i].Tag = data[i];

                FImage img = FContent.LoadIcon(data[i].Template.IconId, IconType.Normal);
                imgAchievment[i].Image = img;
                labAchievmentName[i].Text = data[i].Template.Name;

                //判断对应成就是否已经解锁（这里的锁解开都是从之前的锁定状态变化而来，后台已解除的话，这里将不作处理）
                if (data[i].Status == AchievementStatus.UnActive)
                    imgAchievmentLock[i].IsVisval = true;
                else
                    imgAchievmentLock[i].IsVisval = false;
            }

            // The shown entry is refreshed first; then every activated or rewardable entry is
            // selected in turn, so the last such entry in list order ends up selected; if none
            // qualifies the previous selection stays, shown with its new status.
            if (selected != null)
                SelectAchievement(selected);
            foreach (var achievementLog in this.data)
            {
                if (achievementLog.Status == AchievementStatus.Active || achievementLog.Status == AchievementStatus.Finish)
                {
                    SelectAchievement(achievementLog);
                }
            }
        }

        public int Height
        {
            // Width and Height come from the background image, so the panel's size is that of the
            // background.
            get { return backgound.Image.Height; }
        }

        public int Width
        {
            get { return backgound.Image.Width; }
        }

        /// <summary>
        /// Fills the detail area from one entry. For TotalCount 3 and ConditionCount 5, the label
        /// reads "3 / 5" and the bar gets 0.6. The division is in float, so a zero ConditionCount
        /// yields Infinity or NaN rather than throwing.
        /// </summary>
        private void SelectAchievement(AchievementLog achievenment)
        {
            selected = achievenment;
            labTitle.Text = achievenment.Template.Name;
            labContext.Text = achievenment.Template.Describe;
            labPro.Text = string.Format("{0} / {1}", achievenment.TotalCount, achievenment.ConditionCount);
            proExp.Value = (float)achievenment.TotalCount / (float)achievenment.ConditionCount;

            // Everything is hidden first so that moving from a Finish or Receive entry to another
            // status clears the old button or label; UnActive and Active entries show neither.
            btnGetReward.IsEnable = false;
            btnGetReward.IsVisval = false;
            labIsReward.IsVisval = false;

            if (achievenment.Status == AchievementStatus.Finish)
            {
                btnGetReward.IsEnable = true;
                btnGetReward.IsVisval = true;
                // btnGetReward_Click reads this Tag to know which template's reward to claim.
                btnGetReward.Tag = achievenment;
            }

            if (achievenment.Status == AchievementStatus.Receive)
            {
                labIsReward.IsVisval = true;
                labIsReward.IsVisval = true;
            }

            // Finds the slot bound to this entry; if none matches, the highlight stays where it
            // was.
            CHitArea hitArea = btnAchievement.FirstOrDefault(o => o.Tag == achievenment);
            if (hitArea != null)
            {
                // The highlight is offset by (10, 12) from the slot's corner.
                imgSelect.SetXY(hitArea.X + 10, hitArea.Y + 12);
            }
        }
        protected override void OnUpdate(int milliseconds)
        {
            // Children are updated before the base class's own update.
            components.Update(milliseconds);

            base.OnUpdate(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            // Children are drawn before the base class draws.
            components.Draw(g);
            base.OnDraw(g);
        }
    }
}
