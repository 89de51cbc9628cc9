/*
 * Shows the artifact achievement panel for a list of at least four achievement logs. UpdateData
 * copies the logs into the form's own list, and ReBindData uses IsGetArtifact to show exactly one
 * of two panels. info1 shows the full list while the artifact is not obtained, and info_r1 shows
 * the fifth log once it is; with only four logs and the artifact obtained, the form closes
 * instead. Controller events keep the form current: a successful receive rebinds the data and
 * refreshes the visible panel, and an achievement power gain plays the full-screen power-up
 * animation.
 */
using AdvGame.View.Components;
using System;
using System.Collections.Generic;
using Adventure.Client.Logic.Controller.Achievement;
using Adventure.Client.Entity.Achievements;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Utils;
using AdvGame.View.Forms.HeroView.Components;
using Adventure.Client.Entity.Common;
using AdvGame.FScene.Graphics;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using Adventure.Client.Entity.Template;
using DogSE.Library.Util;
using Adventure.Client.Entity.Character;

namespace AdvGame.View.Forms.Arena
{
    /// <summary>
    /// 神器查看界面
    /// </summary>
    class FrmArenaViewArtifact : FrmRecordClient
    {
        private ArtifactAchievementInfo info1;
        private ArtifactAchievementInfo2 info_r1;
        private AdvGame.View.Components.CButton btnBack;

        /// <summary>
        /// The form's own list of logs. It stays empty until the first UpdateData, which lets the
        /// receive handler tell whether the form was ever filled.
        /// </summary>
        private readonly List<AchievementLog> data = new List<AchievementLog>();
        private readonly FormComponentManager components = new FormComponentManager();
        private readonly string baseFolder = FContent.PATH_UI + "神器/";

        private readonly int[] offsetY = { 134, 254, 380 };
        /// <summary>
        /// Minimum log count accepted by UpdateData, and the count at which an obtained artifact
        /// has nothing more to show.
        /// </summary>
        private const int ShowCount = 4;
        public FrmArenaViewArtifact(Game game)
            : base(game)
        {
            InitForm();
            btnBack.Click += OnBtnBackClick;
            // Centered on info1's size, which InitForm also copies into Width and Height.
            X = (Game.LOGIC_WIDTH - info1.Width) / 2f;
            Y = (Game.LOGIC_HEIGHT - info1.Height) / 2f;
            GameCenter.Controller.Achievement.RecieveAchievementsEvent += OnRecieveAchievementsReturn;
            GameCenter.Controller.Hero.HeroAddHp += OnHeroAddHp;
        }

        private void OnHeroAddHp(object sender, Adventure.Client.Logic.Controller.Hero.HeroAddHpEventArgs e)
        {
            // 不是领取任务蒜子增加的战力
            if (e.Type != AddHpType.Achievement)
            {
                return;
            }
            // The delegate returns false without playing while the loading form or the reward
            // description form is visible. Otherwise it starts the animation with the gain, the
            // hero icon and the icon of the last received achievement, and returns true.
            Game.Invoke(o =>
            {
                if(Game.FrmLoading.IsVisable||Game.FrmPromptRewardDesciption.IsVisable)
                {
                    return false;
                }
                Game.FrmFullScreenAni.PlayHPUpdate(this, e.AddHP, e.Hero.IconId, FContent.LoadIcon((GameCenter.Controller.Achievement.GetLastRecieveLog()).IconId, IconType.Normal));
                return true;
            }, null);
        }

        private void OnRecieveAchievementsReturn(object sender, RecieveAchievementsEventArgs e)
        {
            // 但是数据为空.这时候弹出没有意思
            if (data.Count == 0)
            {
                return;
            }
            // On success the list is rebound first, then each panel refreshes only if both the
            // form and that panel are visible.
            if (e.Result == RecieveAchievementsResult.Success)
            {
                ReBindData();
                if (IsVisable && info1.IsVisval)
                {
                    info1.BindData();
                }
                if (IsVisable && info_r1.IsVisval)
                {
                    info_r1.BindData();
                }
                return;
            }

            // Any other result floats the description of the result enum.
            FrmMessage.Float(UIUtils.GetEnumDescription(e.Result), 2000, null, null, null, 380f, true);
        }

        private void OnBtnBackClick(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// 显示子界面
        /// </summary>
        public void Show(List<AchievementLog> artifactAchievement)
        {
            // UpdateData throws for fewer than four logs and may already close the form. If the
            // artifact is obtained and there are exactly four logs, the dialog is not opened at
            // all.
            UpdateData(artifactAchievement);
            if (data.IsGetArtifact() && data.Count == ShowCount)
            {
                return;
            }
            ShowDialog();
        }

        /// <summary>
        /// 更新列表界面.最少有4个.最多5个
        /// </summary>
        public void UpdateData(List<AchievementLog> artifactAchievement)
        {
            // For example, three logs throw with a message naming both counts; data is left
            // unchanged because the check comes before Clear.
            if (artifactAchievement.Count < ShowCount)
            {
                throw new Exception(string.Format("AchievementLog length not enough {1}. current length = {0}", artifactAchievement.Count, ShowCount));
            }
            data.Clear();
            // Only element references are copied, so adding or removing items in the caller's list
            // later does not change data.
            data.AddRange(artifactAchievement);
            ReBindData();
        }

        private void ReBindData()
        {
            // isGet sets both the enabled and visible state of the two panels, so exactly one of
            // them is active.
            var isGet = data.IsGetArtifact();
            info1.IsEnable = !isGet;
            info1.IsVisval = !isGet;

            info_r1.IsEnable = isGet;
            info_r1.IsVisval = isGet;
            if (isGet)
            {
                // info_r1 shows the fifth log, so with the artifact obtained and only four logs
                // there is nothing to show and the form closes.
                if (data.Count == 4)
                {
                    this.Close();
                }
                else
                {
                    info_r1.Show(data[4]);
                }
            }
            else
            {
                info1.Show(data);
            }
        }

        protected override void OnUpdate(int milliseconds)
        {
            components.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
        }

        public override FrmType Type
        {
            get { return FrmType.Top; }
        }

        public override WimdowsType WimdowsType
        {
            get { return WimdowsType.ArenaViewArtifact; }
        }
        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        public override string[] UsingImageRoot
        {
            get { return new string[] { }; }
        }

        private void InitForm()
        {
            info1 = new ArtifactAchievementInfo(this);
            AddChild(info1);
            Width = info1.Width;
            Height = info1.Height;

            info_r1 = new ArtifactAchievementInfo2(this);
            AddChild(info_r1);

            var btnImage = FContent.LoadImage(this.baseFolder + "BackButton.png");
            btnBack = new CButtonZoom(this, btnImage, btnImage);
            ProgressBarExtend.SetXY(btnBack, 100, 480);
            AddChild(btnBack);

        }
    }
}
