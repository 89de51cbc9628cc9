/*
 * Draws one row of the announcement list as a button whose background is the list-item image, with
 * a horn icon and the announcement title laid out beside it. FrmNewsList creates one row per
 * announcement and calls SetData, which stores the announcement in Tag; a click hands that stored
 * object to FrmNewsDetail.SetData. The icon and title live in a SubComponentManager that is
 * updated before the button itself and drawn after it, so they sit on top of its background.
 */
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Content;
using AdvGame.View.Components;
using UnityEngine;
using Adventure.Client.Entity.Notice;
using AdvGame.View.Forms.HeroView.Components;
namespace AdvGame.View.Forms.News.Components
{
    class CNewsItem : CButtonZoom
    {
        #region 成员变量
        private static readonly string baseFolder = FContent.PATH_UI + "News/";
        HeroView.Components.SubComponentManager components;

        /// <summary>
        /// Title colours, given as 0–255 channel values scaled to Unity's 0–1 range. SetData uses
        /// the first for unread announcements and the second for read ones.
        /// </summary>
        Color redColor = new Color(227f/255f, 108f / 255f, 20f / 255f);
        Color blackColor = new Color(91f/255f, 81f / 255f, 47f / 255f);
        #endregion
        #region 控件
        CImage imgHorn;
        CTextArea txtNewsTitle;

        #endregion
        public CNewsItem(FrmBase parent)
            : base(parent, FContent.LoadImage(baseFolder + "00.png"))
        {
            components = new SubComponentManager(this);
            InitForm();
            // Press scaling is off and both scale limits are 1, so the row never zooms when
            // pressed.
            IsPressScale = false;
            MaxScaleRate = MinScaleRate = 1;
            this.Click += (o, e) =>
            {
                Parent.Game.FrmNewsDetail.SetData(this.Tag as PlayerServerNews);
            };
        }

        #region 私有方法
        void AddChild(ComponentBase c)
        {
            components.Add(c);
        }
        void InitForm()
        {
            FImage img = FContent.LoadImage(baseFolder + "horn.png");
            imgHorn = ProgressBarExtend.CreateImage(this.Parent, img, 30, 10);
            AddChild(imgHorn);
            txtNewsTitle = ProgressBarExtend.CreateTextArea(this.Parent, imgHorn.X + imgHorn.Image.Width + 20, imgHorn.Y);
            AddChild(txtNewsTitle);
        }
        #endregion
        public void SetData(bool isNeedBG, PlayerServerNews news)
        {
            this.IsDrawBG = isNeedBG;
            if (news.IsRead)
            {
                this.txtNewsTitle.FontColor = this.blackColor;
            }
            else
            {
                this.txtNewsTitle.FontColor = this.redColor;
            }
            this.txtNewsTitle.Text = news.Title;
            this.Tag = news;
        }

        protected override void OnUpdate(int milliseconds)
        {
            components.Update(milliseconds);
            base.OnUpdate(milliseconds);
        }
        protected override void OnDraw(FGraphics g)
        {
            base.OnDraw(g);
            components.Draw(g);
        }

    }
}
