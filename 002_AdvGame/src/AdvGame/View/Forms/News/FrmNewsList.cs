/*
 * Lists the announcements held by the model in a scrolling dialog, with one CNewsItem row each.
 * Every OnShowed takes a fresh copy of the model's ServerNews, sorted by Id from highest to
 * lowest, and rebuilds the rows, with alternate rows drawing their background. The CDataListView
 * asks for the row count and calls UpdateItems and DrawItems to position each row. FrmNewsDetail
 * uses this sorted copy as its sequence through FindNewsIndex, FindNews and GetNewsCount, and
 * pushes server results into it through SyncOneNotice. Until the first OnShowed the copy is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Content;
using Adventure.Client.Entity.Common;
using AdvGame.View.Forms.HeroView.Components;
using AdvGame.View.Components;
using AdvGame.Utils;
using UnityEngine;
using Adventure.Client.Entity.Notice;
using AdvGame.View.Forms.News.Components;

namespace AdvGame.View.Forms.News
{
    class FrmNewsList : FrmRecordClient
    {
        #region 成员变量
        FormComponentManager components = new FormComponentManager();
        public override FrmType Type { get { return FrmType.Top; } }
        public override WimdowsType WimdowsType { get { return WimdowsType.FrmNewsList; } }
        private static readonly string baseFolder = FScene.Content.FContent.PATH_UI + "News/";
        #endregion
        #region 控件
        C3Panel2 m_background;
        CImage imgWoodBG;
        CImage imgWoodFont;
        CDataListView m_listView = null;


        /// <summary>
        /// Rows run parallel to lstPlayerServerNews: row i shows entry i.
        /// </summary>
        CNewsItem[] lstAllNews;
        List<PlayerServerNews> lstPlayerServerNews;

        Color levelColor = new Color(1f, 230f / 255f, 136f / 255f);
        Color weaponLevelColor = new Color(186f / 255f, 66f / 255f, 3f / 255f);
        Color spellNameColor = new Color(30f / 255f, 119f / 255f, 123f / 255f);
        Color spellDescriptionColor = new Color(105f / 255f, 96f / 255f, 55f / 255f);

        CButtonZoom btnClose;
        CImage imgDownArrows;


        #endregion
        public FrmNewsList(Game game) : base(game)
        {
            InitForm();
            // Whenever the list scrolls, every row leaves its pressed state, so a drag that began
            // on a row does not leave that row pressed.
            m_listView.Moved += (o, e) => 
            {
                foreach (var item in lstAllNews)
                {
                    item.LeavePressedState();
                }
            };
        }
        protected override void OnShowed()
        {
            lstPlayerServerNews = GameCenter.Controller.Model.ServerNews;
            // ToList makes a separate list, so the reordering and later SyncOneNotice replacements
            // never touch the model's own list.
            lstPlayerServerNews = lstPlayerServerNews.OrderByDescending(o => o.Id).ToList();
            lstAllNews = new CNewsItem[lstPlayerServerNews.Count];
            for (int i = 0; i < lstAllNews.Length; ++i)
            {
                lstAllNews[i] = new CNewsItem(this);
                // Even indexes draw the row background and odd ones do not, so rows 0, 2, 4 … are
                // striped.
                lstAllNews[i].SetData(i % 2 == 0, lstPlayerServerNews[i]);
            }
            base.OnShowed();
        }

        protected override void OnUpdate(int milliseconds)
        {
            // Total height is 60 per row. With 12 announcements that is 720 against the 540-tall
            // viewport, so the arrow shows while OffsetY is at most 720 − 540 − 30 = 150.
            float realDis = this.m_listView.DataSize.y * lstPlayerServerNews.Count;
            if (realDis <= m_listView.DrawSize.y)
            {
                imgDownArrows.IsVisval = false;
            }
            else
            {
                imgDownArrows.IsVisval = (m_listView.OffsetY <= realDis - m_listView.DrawSize.y - 30);
            }

            components.Update(milliseconds);
        }

        protected override void OnDraw(FScene.Graphics.FGraphics g)
        {
            components.Draw(g);
        }

        #region 方法
        /// <summary>
        /// The row count comes from the model, not from lstAllNews. UpdateItems and DrawItems skip
        /// indexes past the rows built at the last OnShowed.
        /// </summary>
        int GetItemCount()
        {
            return GameCenter.Controller.Model.ServerNews.Count;
        }
        /// <summary>
        /// a indexes lstAllNews and b is passed to the row's Update. Only the upper bound of a is
        /// checked here.
        /// </summary>
        void UpdateItems(int a, int b, float x, float y)
        {
            if (a < lstAllNews.Length)
            {
                var n = lstAllNews[a];
                if (n != null)
                {
                    n.X = x - this.X;
                    n.Y = y - this.Y;
                    n.Update(b);
                }
            }
        }
        void DrawItems(FGraphics g, float x, float y, int index)
        {
            if (index >= 0 && index < lstAllNews.Length)
            {
                var n = lstAllNews[index];
                if (n != null)
                {
                    n.X = x - this.X;
                    n.Y = y - this.Y;
                    n.Draw(g);
                }
            }
        }

        /// <summary>
        /// Replaces every cached entry whose Id matches with the server's object. Entries are
        /// matched by Id here but by reference in FindNewsIndex.
        /// </summary>
        public void SyncOneNotice(PlayerServerNews news)
        {
            for(int i = 0; i < lstPlayerServerNews.Count; ++i)
            {
                if (news.Id ==  lstPlayerServerNews[i].Id)
                {
                    lstPlayerServerNews[i] = news;
                }
            }
        }

        /// <summary>
        /// Returns the position of this exact object (reference equality), or -1.
        /// </summary>
        public int FindNewsIndex(PlayerServerNews news)
        {
            for (int i = 0; i < lstPlayerServerNews.Count; ++i)
            {
                if (object.ReferenceEquals(lstPlayerServerNews[i], news))
                {
                    return i;
                }
            }
            return -1;
        }

        public int GetNewsCount()
        {
            return lstPlayerServerNews.Count;
        }

        /// <summary>
        /// There is no bounds check here; the detail form's buttons check the index against
        /// GetNewsCount first.
        /// </summary>
        public PlayerServerNews FindNews(int index)
        {
            return lstPlayerServerNews[index];
        }
        #endregion
        #region 私有方法
        void AddChild(ComponentBase c)
        {
            components.Add(c);
        }
        public override string[] UsingImageRoot
        {
            get { return new string[] { baseFolder }; }
        }

        void InitForm()
        {
            // init img
            FImage img = FScene.Content.FContent.LoadImage(baseFolder + "提示界面底框.png");
            this.Width = img.Width;
            this.Height = 850;
            this.X = (Game.LOGIC_WIDTH - this.Width) / 2;
            this.Y = (Game.LOGIC_HEIGHT - this.Height) / 2;
            // init m_background
            this.m_background = new C3Panel2(this, img, 50, 50, 800);
            AddChild(this.m_background);
            // wood bg
            img = FScene.Content.FContent.LoadImage(baseFolder + "wood.png");
            imgWoodBG = ProgressBarExtend.CreateImage(this, img, m_background.X + (int)(m_background.Width / 2) - (int)(img.Width / 2), m_background.Y - 10);
            AddChild(imgWoodBG);

            img = FContent.LoadImage(baseFolder + "announcement.png");
            imgWoodFont = ProgressBarExtend.CreateImage(this, img, GloFunc.Ins.X(imgWoodBG, img), GloFunc.Ins.Y(imgWoodBG, img));
            AddChild(imgWoodFont);

            m_listView = new CDataListView(this);
            m_listView.GetDataLength = GetItemCount;
            m_listView.UpdataData = UpdateItems;
            m_listView.DrawData = DrawItems;
            m_listView.ScrollAddValueY = 10;
            // The list's X includes the form's own X, which UpdateItems and DrawItems subtract
            // again.
            m_listView.X = imgWoodBG.X - 35 + this.X;
            m_listView.Y = imgWoodBG.Y + imgWoodBG.Image.Height + 30;
            m_listView.MAX_OVER_Y = 50;
            m_listView.SpeedTimes = -8;
            m_listView.ScrollSpeedx2 = 6;
            m_listView.ScrollTriggerDistance = 10;
            m_listView.ScrollSpeed = 2.5f;
            m_listView.EnableAnimation = true;
            m_listView.ColumnShowCount = 1;
            AddChild(m_listView);
            m_listView.EnableMoveFixedY = true;
            // The viewport is 540 tall and rows are 60 tall, so 9 rows are visible at once.
            m_listView.DrawSize = m_listView.InputSize = new Vector2(579f, 540f);
            m_listView.DataSize = new Vector2(m_listView.DrawSize.x, 60f);

            // down arrow
            img = FContent.LoadImage(baseFolder + "arrow_small_down.png");
            imgDownArrows = ProgressBarExtend.CreateImage(this, img, 330.5f, 700);
            AddChild(imgDownArrows);


            // init btnClose
            img = FContent.LoadImage(baseFolder + "BackButton.png");
            this.btnClose = new CButtonZoom(this, img);
            btnClose.X = m_background.X + 50;
            btnClose.Y = m_background.Y + m_background.Height - btnClose.Height / 2 - 20;
            AddChild(this.btnClose);
            btnClose.Click += (s, e) =>
            {
                Close();
            };
        }
        #endregion
    }
}
