/*
 * Shows one achievement as a card: a background, an icon inside a box frame, a name and a
 * condition label, a description, a progress bar with a "done / needed" label, and either a claim
 * button or a received label. InitComponent builds every child once and registers it with the
 * sub-component manager, which then receives every update and draw. Show loads the icon, stores
 * the AchievementLog and calls BindData, which copies its texts and counts into the children and
 * sets the button and label from its status. Clicking the enabled button sends the claim request
 * for the log held in the button's Tag.
 */
using Adventure.Client.Entity.Achievements;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using DogSE.Library.Util;
using System;
using UnityEngine;
namespace AdvGame.View.Forms.Arena
{
    /// <summary>
    /// 成就信息
    /// </summary>
    class ArtifactAchievementInfo2 : ComponentBase
    {
        /// <summary>
        /// Owns every child added through AddChild, so OnUpdate and OnDraw only have to pass
        /// through it.
        /// </summary>
        private readonly SubComponentManager components;
        protected string BasePath = FContent.PATH_UI + "神器/";
        /// <summary>
        /// Null until Show runs, and BindData does nothing while it stays null.
        /// </summary>
        AchievementLog m_artifactAchievement;//当前成就
        CImage backgound;//背景
        CImage imgBoxBG;//宝箱背景
        CImage imgAchievment;//成就图片
        CTextArea labTitle;//成就条件
        CCenterTextArea labPro;//成就进度

        CCenterTextArea labAchievmentName;//成就名称
        CProgressBarMask proExp;//成就进度条
        CTextArea labContext;//成就描述
        CButton btnGetReward;//领取按钮
        CTextArea labIsReward;//已经领取

        CCenterTextArea labFrmTitle;
        public ArtifactAchievementInfo2(FrmBase parent)
            : base(parent)
        {
            components = new SubComponentManager(this);
            InitComponent();
            // Must come after InitComponent, because the button is only created there and
            // subscribing earlier would hit a null field.
            this.btnGetReward.Click += new EventHandler(btnGetReward_Click);
        }

        /// <summary>
        /// Tag is set only when the achievement is Finish, and the button is enabled only then,
        /// so the cast has a value.
        /// </summary>
        void btnGetReward_Click(object sender, EventArgs e)
        {
            AchievementLog template = (AchievementLog)btnGetReward.Tag;
            // Only the template id is sent, and the card is not changed here.
            GameCenter.Controller.Achievement.RecieveAchievementReward(template.TemplateId);
        }

        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        private void InitComponent()
        {

            FImage image = FContent.LoadImage(BasePath + "竞技场-宿命武器底.png");
            this.backgound = ProgressBarExtend.CreateImage(Parent, image, 0, 0);
            AddChild(backgound);

            //成就图片及名称

            image = FContent.LoadImage(BasePath + "背包格子_01.png");
            imgBoxBG = ProgressBarExtend.CreateImage(Parent, image, 300, 110);
            AddChild(imgBoxBG);

            // Created with no image at the box's position; Show supplies the achievement icon
            // later.
            imgAchievment = ProgressBarExtend.CreateImage(Parent, null, imgBoxBG.X, imgBoxBG.Y);

            AddChild(imgAchievment);

            // Placed at fixed offsets from the box frame, so moving imgBoxBG moves the name with
            // it.
            labAchievmentName = ProgressBarExtend.CreateCenterTextArea(Parent, imgBoxBG.X + 60, imgBoxBG.Y + 140);
            labAchievmentName.FontColor = ProgressBarExtend.GetColor(DefaultColor.灰色);
            AddChild(labAchievmentName);
            labTitle = ProgressBarExtend.CreateTextArea(Parent, 120, 334);
            AddChild(labTitle);

            labContext = ProgressBarExtend.CreateMultiLineTextArea(Parent, 120, 380, 500);
            labContext.FontColor = ProgressBarExtend.GetColor(DefaultColor.灰色);
            AddChild(labContext);




            //已经领取


            labIsReward = ProgressBarExtend.CreateTextArea(Parent, 510, 336);
            labIsReward.Text = Lang.Trans("已领取");
            labIsReward.FontColor = ProgressBarExtend.GetColor(DefaultColor.灰色);

            // Hidden at build time and only turned on by BindData when the status is Receive.
            labIsReward.IsVisval = false;
            AddChild(labIsReward);


            image = FContent.LoadImage(BasePath + "领取.png");
            btnGetReward = new CButtonZoom(Parent, image, image);
            btnGetReward.SetXY(490, 320);
            // Hidden and disabled until BindData finds a Finish status.
            btnGetReward.IsVisval = false;
            btnGetReward.IsEnable = false;
            AddChild(btnGetReward);

            proExp = ProgressBarExtend.CreateProcessBarMask(Parent, BasePath + "竞技场-进度条-1280_02.png", 270, 338);
            AddChild(proExp);

            labPro = new CCenterTextArea(Parent, 110);
            // Unity's Color takes components from 0 to 1, so each 0–255 value is divided by 255f.
            labPro.FontColor = new Color(108 / 255f, 67 / 255f, 1 / 255f);
            labPro.SetXY(370, 344);
            AddChild(labPro);

            labFrmTitle = ProgressBarExtend.CreateCenterTextArea(Parent, 360, 40);
            labFrmTitle.Text = Lang.Trans("神器");
            labFrmTitle.FontColor = ProgressBarExtend.GetColor(DefaultColor.灰色2);
            AddChild(labFrmTitle);
        }
        public void Show(AchievementLog artifactAchievement)
        {
            FImage image = FContent.LoadIcon(artifactAchievement.Template.IconId, AdvGame.FScene.Content.IconType.Normal);
            this.imgAchievment.Image = image;
            // The log must be stored before BindData, which reads only this field.
            this.m_artifactAchievement = artifactAchievement;
            BindData();
        }

        public void BindData()
        {
            if (m_artifactAchievement == null) return;
            labTitle.Text = m_artifactAchievement.Template.Name;
            labContext.Text = m_artifactAchievement.Template.Describe;
            // For example, TotalCount 3 and ConditionCount 10 give "3 / 10".
            labPro.Text = string.Format("{0} / {1}", this.m_artifactAchievement.TotalCount, m_artifactAchievement.ConditionCount);

            labAchievmentName.Text = m_artifactAchievement.Template.Name;
            // The cast forces float division, so 3 of 10 gives 0.3 instead of integer 0; a
            // ConditionCount of 0 yields infinity or NaN instead of throwing.
            proExp.Value = ((float)m_artifactAchievement.TotalCount) / m_artifactAchievement.ConditionCount;

            // Reset on every bind, so a card reused for another achievement does not keep the
            // button from the previous one.
            btnGetReward.IsEnable = false;
            btnGetReward.IsVisval = false;
            if (m_artifactAchievement.Status == AchievementStatus.Finish)
            {
                btnGetReward.IsEnable = true;
                btnGetReward.IsVisval = true;
                // The click handler reads the log back from this Tag.
                this.btnGetReward.Tag = m_artifactAchievement;
            }
            if (m_artifactAchievement.Status == AchievementStatus.Receive)
            {
                labIsReward.IsVisval = true;
            }
        }

        protected override void OnUpdate(int milliseconds)
        {
            // Children are updated before the base component.
            this.components.Update(milliseconds);
            base.OnUpdate(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            // Children are drawn first, before the base component's own draw.
            components.Draw(g);
            base.OnDraw(g);
        }
    }
}
