/*
 * Shows one announcement in a centred dialog: the title on the wooden board, a scrollable body
 * with an optional link under it, and buttons to step to the previous or next announcement.
 * SetData is the entry point. When the announcement's body or link title has not been loaded, it
 * asks the server. The reply arrives through Login_GetServerNoticeResultRet, which fills the view
 * and copies the notice into FrmNewsList's cache. Prev/next positions are indexes into
 * FrmNewsList's sorted list, and that list is only filled when it is shown. The body and link are
 * not direct children: a one-row CDataListView repositions, updates and draws them each frame so
 * they scroll together.
 */
using System;
using System.Linq;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Content;
using Adventure.Client.Entity.Common;
using UnityEngine;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using Adventure.Client.Logic.Controller.Login;
using AdvGame.Utils;
using Adventure.Client.Entity.Notice;
namespace AdvGame.View.Forms.News
{
    class FrmNewsDetail : FrmRecordClient
    {
          #region 成员变量
           FormComponentManager components = new FormComponentManager();
          public override FrmType Type { get { return FrmType.Top; } }
          public override WimdowsType WimdowsType { get { return WimdowsType.FrmNewsDetail; } }
          /// <summary>
          /// The announcement currently shown. It is null until the first SetData, and every
          /// incoming notice result is compared with it by Id.
          /// </summary>
          PlayerServerNews m_news;
          private static readonly string baseFolder = FScene.Content.FContent.PATH_UI + "News/";
          #endregion
          #region 控件
          View.Components.C3Panel2 m_background;
          View.Components.CImage imgWoodBG;
          View.Components.CImage imgWoodFont;
          View.Components.CButtonZoom btnClose;
          View.Components.CTextArea txtNewsTitle;
          View.Components.CDataListView rewardDataList;
          View.Components.CTextArea txtNewsContent;
          View.Components.CTextArea txtLink;
          View.Components.CTextArea txtLinkLine;
          View.Components.CHitArea hitLink;
          View.Components.CImage imgDownArrows;
          View.Components.CButtonZoom btnPrevNews;
          View.Components.CButtonZoom btnNextNews;
          #endregion

          /// <summary>
          /// redColor is used for the title and brownColor for the body text.
          /// </summary>
          Color redColor = new Color(227f / 255f, 108f / 255f, 20f / 255f);
          Color blackColor = new Color(91f / 255f, 81f / 255f, 47f / 255f);
          Color brownColor = new Color(88f / 255f, 77f / 255f, 44f / 255f);

        public FrmNewsDetail(Game game)
            : base(game)
        {
            InitForm();
            // Subscribed once for the form's lifetime. Every notice result updates the list's cached
            // entry, and this view only when it belongs to the announcement shown.
            GameCenter.Controller.Login.GetServerNoticeResultRet += new EventHandler<GetServerNoticeResultEventArgs>(Login_GetServerNoticeResultRet);
            hitLink.Click += new EventHandler(hitLink_Click);
        }

        /// <summary>
        /// Runs only when the announcement has a link title. It opens the link, then reports the
        /// click for this announcement's Id through OpenNewsLink once a 2000 ms tween has finished.
        /// The tween's update callback is empty, so it acts only as a delay.
        /// </summary>
        void hitLink_Click(object sender, EventArgs e)
        {
            if (m_news.LinkTitle != null)
            {
                AdvGame.Utils.PlatformUtils.OpenUrl(m_news.Link);
                FScene.TweenLite.TweenLite.To(0, 1f, 2000, FScene.TweenLite.Linear.EaseIn, (xSpan) => 
                {
                }, () => 
                {
                    UnityEngine.Debug.LogWarning(m_news.Id);
                    // 发送查看点击记录
                    GameCenter.Controller.Login.OpenNewsLink(m_news.Id);
                }); 
                UnityEngine.Debug.LogWarning("link");
            }
        }

        void Login_GetServerNoticeResultRet(object sender, GetServerNoticeResultEventArgs e)
        {
            // A result for a different announcement, or one that arrives before anything has been
            // shown, only refreshes the list's cached copy and leaves this view unchanged.
            if (m_news == null || e.Notice.Id != m_news.Id)
            {
                this.Game.FrmNewsList.SyncOneNotice(e.Notice);
                return;
            }
            txtNewsContent.Text = e.Notice.Context;
            // 更新link
            txtLink.Text = e.Notice.LinkTitle;
            // The underline is one dash per character of the link title, so a 6-character title
            // gives 6 dashes. The hit area then takes the title's rendered size.
            string lineStr = "";
            for (int i = 0; i < txtLink.Text.Length; ++i) lineStr += "—";
            txtLinkLine.Text = lineStr;
            hitLink.Width = txtLink.GetTextSize().x;
            hitLink.Height = txtLink.GetTextSize().y;
            // The single list row is the body's rendered height plus 40, so a 700-tall body gives
            // a 740-tall row and the list can scroll through all of it.
            rewardDataList.DataSize = new Vector2(500, txtNewsContent.GetTextSize().y + 40);
            this.Game.FrmNewsList.SyncOneNotice(e.Notice);
        }

        protected override void OnUpdate(int milliseconds)
        {
            // Down arrow: hidden when the body fits the 490-tall viewport. Otherwise it shows
            // until the list has scrolled to within 10 of the end; for example, a 700-tall body
            // shows it while OffsetY is at most 700 − 490 − 10 = 200.
            float realDis = txtNewsContent.GetTextSize().y;
            if (realDis <= rewardDataList.DrawSize.y)
            {
                imgDownArrows.IsVisval = false;
            }
            else
            {
                imgDownArrows.IsVisval = (rewardDataList.OffsetY <= realDis - rewardDataList.DrawSize.y - 10);
            }
            components.Update(milliseconds);
        }
        protected override void OnDraw(FScene.Graphics.FGraphics g)
        {
            components.Draw(g);
        }

        /// <summary>
        /// Called from a list row click and from the prev/next buttons. It ends by opening the
        /// dialog.
        /// </summary>
        public void SetData(PlayerServerNews news)
        {
            m_news = news;
            // Looks up the index by reference in FrmNewsList's list. It is -1 when this exact
            // object is not there, and CheckBtnShow then hides Previous just as it does at index
            // 0.
            this.curNewsIndex = this.Game.FrmNewsList.FindNewsIndex(news);
            this.txtNewsTitle.Text = news.Title;
            // Centres the title on the wooden board: with the board at X 100 and 400 wide, a
            // 120-wide title lands at 100 + 200 − 60 = 240.
            this.txtNewsTitle.X = imgWoodBG.X + imgWoodBG.Image.Width / 2 - this.txtNewsTitle.GetTextSize().x * 1.0f / 2;
            // If the body or link title has not been loaded yet, the link is cleared and the
            // server is asked; the reply fills the rest. Otherwise the cached body is shown and
            // the list row is sized to it.
            if (news.Context == null || news.Context == string.Empty || news.LinkTitle == null)
            {
                txtLink.Text = "";
                txtLinkLine.Text = "";
                GameCenter.Controller.Login.GetServerNews(news.Id);
            }
            else
            {
                txtNewsContent.Text = news.Context;
                rewardDataList.DataSize = new Vector2(500, txtNewsContent.GetTextSize().y + 40);
            }

            // The link and its hit area are laid out only for a non-empty link title. Otherwise
            // both texts are blanked and the hit area is resized to the empty text.
            if (news.LinkTitle != null && news.LinkTitle != string.Empty)
            {
                txtLink.Text = news.LinkTitle;
                string lineStr = "";
                for (int i = 0; i < txtLink.Text.Length; ++i) lineStr += "—";
                txtLinkLine.Text = lineStr;
                hitLink.Width = txtLink.GetTextSize().x;
                hitLink.Height = txtLink.GetTextSize().y;
            }
            else
            {
                txtLink.Text = "";
                txtLinkLine.Text = "";
                hitLink.Width = txtLink.GetTextSize().x;
                hitLink.Height = txtLink.GetTextSize().y;
            }

            this.CheckBtnShow();

            ShowDialog();
        }

        /// <summary>
        /// Position of m_news in FrmNewsList's list; it stays -1 until SetData has run.
        /// </summary>
        int curNewsIndex = -1;

        /// <summary>
        /// Starts with both step buttons shown and enabled. It then hides Previous at index 0 or
        /// below, or else Next at the last index. It hides both when the model holds one
        /// announcement or none.
        /// </summary>
        private void CheckBtnShow()
        {
            var count = this.Game.FrmNewsList.GetNewsCount();
            this.btnPrevNews.IsEnable = true;
            this.btnPrevNews.IsVisval = true;
            this.btnNextNews.IsEnable = true;
            this.btnNextNews.IsVisval = true;
            if (curNewsIndex <= 0)
            {
                this.btnPrevNews.IsEnable = false;
                this.btnPrevNews.IsVisval = false;
            }
            else if (curNewsIndex >= count - 1)
            {
                this.btnNextNews.IsEnable = false;
                this.btnNextNews.IsVisval = false;
            }
            if (GameCenter.Controller.Model.ServerNews.Count <= 1)
            {
                this.btnPrevNews.IsEnable = false;
                this.btnPrevNews.IsVisval = false;
                this.btnNextNews.IsEnable = false;
                this.btnNextNews.IsVisval = false;
            }

        }
        #region 私有方法
        void AddChild(ComponentBase c)
        {
            components.Add(c);
        }
        public override string[] UsingImageRoot
        {
            get { return new string[] { baseFolder }; }
        }
        /// <summary>
        /// CalcX and CalcY centre img inside parentImg. For example, a 60-wide image over a
        /// 400-wide parent at X 100 goes to 100 + 200 − 30 = 270.
        /// </summary>
        public float CalcX(View.Components.CImage parentImg, FImage img)
        {
            return parentImg.X + parentImg.Image.Width / 2 - img.Width / 2;
        }
        public float CalcY(View.Components.CImage parentImg, FImage img)
        {
            return parentImg.Y + parentImg.Image.Height / 2 - img.Height / 2;

        }
        void InitForm()
        {
            // init img
            FImage img = FScene.Content.FContent.LoadImage(baseFolder + "提示界面底框.png");
            // The form takes the background image's width and a fixed height of 800, and is
            // centred on the logical screen.
            this.Width = img.Width;
            this.Height = 800;
            this.X = (Game.LOGIC_WIDTH - this.Width) / 2;
            this.Y = (Game.LOGIC_HEIGHT - this.Height) / 2;
            // init m_background
            this.m_background = new View.Components.C3Panel2(this, img, 50, 50, 800);
            AddChild(this.m_background);
            // wood bg
            img = FScene.Content.FContent.LoadImage(baseFolder + "wood.png");
            imgWoodBG = ProgressBarExtend.CreateImage(this, img, m_background.X + (int)(m_background.Width / 2) - (int)(img.Width / 2), m_background.Y - 10);
            AddChild(imgWoodBG);

            img = FContent.LoadImage(baseFolder + "announcement.png");
            imgWoodFont = ProgressBarExtend.CreateImage(this, img, CalcX(imgWoodBG, img), CalcY(imgWoodBG, img));
            AddChild(imgWoodFont);
            // close btn
            img = FContent.LoadImage(baseFolder + "BackButton.png");
            this.btnClose = new CButtonZoom(this, img);
            btnClose.X = m_background.X + 50;
            btnClose.Y = m_background.Y + m_background.Height - btnClose.Height / 2 - 20;
            AddChild(this.btnClose);
            btnClose.Click += (s, e) =>
            {
                Close();
            };

            // news title
            txtNewsTitle = ProgressBarExtend.CreateTextArea(this, (float)Width / 2, imgWoodBG.Y + imgWoodBG.Image.Height + 30);
            txtNewsTitle.FontColor = this.redColor;
            txtNewsTitle.FontScale = new Vector2(1.5f, 1.5f);
            txtNewsTitle.X = (float)Width / 2;
            txtNewsTitle.Y = imgWoodBG.Y + imgWoodBG.Image.Height + 30;
            AddChild(txtNewsTitle);
            // news content
            txtNewsContent = ProgressBarExtend.CreateTextArea(this, imgWoodBG.X, imgWoodBG.Y + 200);
            txtNewsContent.FontColor = this.brownColor;
            txtNewsContent.FontScale = new Vector2(1.2f, 1.2f);

            txtNewsContent.Width = 500;
            txtNewsContent.AllowMultiLine = true;
            txtNewsContent.AutoWidth = false;
            txtNewsContent.LineSpan = 8;

            // These are starting positions only; UpdataData and DrawData move the link under the
            // body every frame.
            txtLink = ProgressBarExtend.CreateTextArea(this, txtNewsContent.X, txtNewsContent.Y + txtNewsContent.GetTextSize().x);
            txtLink.FontColor = GloFunc.Ins.RedOrangeColor;

            txtLinkLine = ProgressBarExtend.CreateTextArea(this, txtNewsContent.X, txtNewsContent.Y + txtNewsContent.GetTextSize().x);
            txtLinkLine.FontColor = txtLink.FontColor;

            hitLink = new CHitArea(this, 201) { X = txtLink.X, Y = txtLink.Y, Width = 100, Height = 23 };

            rewardDataList = new CDataListView(this);
            rewardDataList.X = imgWoodBG.X;
            rewardDataList.Y = imgWoodBG.Y + 200;
            // Drawing and input share the same 500×490 viewport. DataSize is the size of the one
            // row, and SetData or a server reply grows it to fit the body.
            rewardDataList.DataSize = new Vector2(500, 490);
            rewardDataList.InputSize = rewardDataList.DrawSize = new Vector2(500, 490);
            rewardDataList.EnableAnimation = true;
            rewardDataList.EnableYScroll = true;
            rewardDataList.EnableXScroll = false;
            rewardDataList.ColumnShowCount = 1;
            // There is exactly one row, holding the whole body, so scrolling moves the text within
            // the viewport.
            rewardDataList.GetDataLength = () => { return 1; };
            rewardDataList.UpdataData = (i, timer, px, py) =>
            {
                // Both callbacks ignore every index but 0. The list passes px/py in its own
                // coordinates, and subtracting the form's position gives the positions the text
                // areas are set to. The link goes directly under the body's rendered height.
                if (i < 0 || i >= 1)
                {
                    return;
                }

                var item = txtNewsContent;
                item.X = px - this.X;
                item.Y = py - this.Y;
                item.Update(timer);

                txtLink.X = item.X;
                txtLink.Y = item.Y + txtNewsContent.GetTextSize().y;
                txtLink.Update(timer);
                hitLink.X = txtLink.X;
                hitLink.Y = txtLink.Y;
                hitLink.Update(timer);
            };
            rewardDataList.DrawData = (g, x, y, i) =>
            {
                if (i < 0 || i >= 1)
                {
                    return;
                }
                var item = txtNewsContent;
                item.X = x - this.X;
                item.Y = y - this.Y;
                item.Draw(g);

                txtLink.X = item.X;
                txtLink.Y = item.Y + txtNewsContent.GetTextSize().y;
                txtLink.Draw(g);
                hitLink.X = txtLink.X;
                hitLink.Y = txtLink.Y;
                hitLink.Draw(g);
            };

            AddChild(this.rewardDataList);

            // 向下箭头
            img = FContent.LoadImage(baseFolder + "arrow_small_down.png");
            imgDownArrows = ProgressBarExtend.CreateImage(this, img, 330.5f, 700);
            AddChild(this.imgDownArrows);
            //前一新闻
            img = FContent.LoadImage(baseFolder + "previous.png");
            this.btnPrevNews = new CButtonZoom(this, img);
            this.btnPrevNews.X = this.btnClose.X + 180;
            this.btnPrevNews.Y = this.btnClose.Y + 20;
            AddChild(this.btnPrevNews);
            btnPrevNews.Click += (s, e) =>
            {
                // Steps back in the list's order and reloads the whole view through SetData, which
                // also recomputes the index and the button states.
                if (this.curNewsIndex > 0)
                {
                    this.curNewsIndex--;
                    SetData(this.Game.FrmNewsList.FindNews(this.curNewsIndex));
                }
            };

            //后一新闻
            img = FContent.LoadImage(baseFolder + "next record.png");
            this.btnNextNews = new CButtonZoom(this, img);
            this.btnNextNews.X = this.btnClose.X + 370;
            this.btnNextNews.Y = this.btnClose.Y + 20;
            AddChild(this.btnNextNews);
            btnNextNews.Click += (s, e) =>
            {
                // Checks against FrmNewsList's count so the step never goes past its last entry.
                var count = this.Game.FrmNewsList.GetNewsCount();
                if (this.curNewsIndex < count - 1)
                {
                    this.curNewsIndex++;
                    SetData(this.Game.FrmNewsList.FindNews(this.curNewsIndex));
                }
            };
        }
        #endregion
    }
}
