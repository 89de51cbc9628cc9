/*
 * Lets the player choose a new position for one hero in the team order. Show pins the chosen
 * hero's card in a fixed panel, fills a scrolling list with a control for each other team hero,
 * and sets the scroll offset so the list starts at the hero's current slot. Scrolling moves the
 * list under the pinned card. On OK, the scroll offset is turned back into a zero-based slot; if
 * it differs from the hero's index, the slot goes to the hero controller and the hero info and
 * hero list forms are refreshed. Show must run before OK, because OK reads the hero that Show
 * stores.
 */
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Hero;
using DogSE.Library.Util;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AdvGame.View.Forms.HeroView {
    class FrmReSetIndex : FrmRecordClient {
        FormComponentManager components = new FormComponentManager();
        /// <summary>
        /// Folder under the UI root from which every image of this form is loaded.
        /// </summary>
        string baseFolder = FContent.PATH_UI + "调整位置/";

        private FImage imgBackgound;
        private C3Panel2 imgBG;

        private CImage imgArrow;
        private CImage imgColor;
        private CImage imgIndexBG;
        private CTextArea labName;
        private CTextArea labLevel;
        private CTextArea labHP;
        private CCenterTextArea labIndex;

        private CDataListView m_heroListView;
        private Color fontColor = new Color(0.9529412f, 0.9254902f, 0.75686276f);
        /// <summary>
        /// Holds one control per team hero except the one being moved. Each Show rebuilds it, and
        /// the list callbacks draw it. List rows map onto it with an offset of three.
        /// </summary>
        private List<CHeroIndexInfo> m_heroInfoCtrls = new List<CHeroIndexInfo>();

        private CButtonZoom btnOk;
        private CButtonZoom btnClose;

        void AddChild(ComponentBase c) { components.Add(c); }

        public FrmReSetIndex(Game game) : base(game) {
            InitForm();
            btnClose.Click += btnClose_Click;
            btnOk.Click += btnOk_Click;
        }

        void btnOk_Click(object sender, EventArgs e) {
            // The scroll offset is divided by the row height and rounded to the nearest slot, so a
            // list left between rows still gives a whole index: with 146-pixel rows, an offset of
            // 300 gives round(2.05) = 2.
            int index = (int)Math.Round(m_heroListView.OffsetY / m_heroListView.DataSize.y);
            // Hero.Index is compared as one-based against this zero-based slot. A hero at Index 3
            // left at offset 292 gives slot 2, which matches, so nothing is sent and no form is
            // refreshed.
            if (index + 1 != currentHero.Index) {
                GameCenter.Controller.Hero.SetHeroIndex(currentHero, index);
                Game.FrmHeroInfo.ResetIndex(currentHero);
                Game.FrmHeroList.ResetIndex();
            }
            Close();
        }

        void btnClose_Click(object sender, EventArgs e) {
            Close();
        }

        public override WimdowsType WimdowsType {
            get { return WimdowsType.ReSetIndex; }
        }

        public override FrmType Type { get { return FrmType.Top; } }

        protected override void OnUpdate(int milliseconds) {
            components.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g) {
            components.Draw(g);
        }

        private static string[] UsingImageRootEmpty = new string[0];
        public override string[] UsingImageRoot { get { return UsingImageRootEmpty; } }

        private void InitForm() {
            Width = (int)Game.LOGIC_WIDTH;
            // The list shows as many whole 146-pixel rows as fit in the logical height after 264
            // pixels of margin and the form's current Y. Integer division drops any partial row.
            int itemHeight = 146; int itemNum = (int)((Game.LOGIC_HEIGHT - 50 - Y - 200 - 14) / itemHeight);
            int listHeight = itemNum * itemHeight;
            // Leaves 92 pixels above the list for the title and 128 below it for the buttons. The
            // form is then centered vertically using this final height.
            Height = listHeight + 92 + 128;
            Y = (Game.LOGIC_HEIGHT - Height) / 2;

            imgBackgound = FContent.LoadImage($"{baseFolder}BG Panel.png");
            imgBG = new C3Panel2(this, imgBackgound, 450, 700, Height);
            AddChild(imgBG);

            AddChild(ProgressBarExtend.CreateImage2(this, $"{baseFolder}调整位置text.png", 0 + 490, 0 + 16));

            m_heroListView = new CDataListView(this);
            ProgressBarExtend.SetXY(m_heroListView, 0 + 242, 0 + 96);
            m_heroListView.ColumnShowCount = 1;
            m_heroListView.DataSize = new Vector2(470, itemHeight);
            m_heroListView.DrawSize = m_heroListView.InputSize = new Vector2(470, listHeight);
            // The data length adds itemNum spacer rows to the hero count, so the list can scroll
            // far enough for the last heroes to reach the pinned slot. Rows without a hero draw
            // nothing.
            m_heroListView.GetDataLength += () => { return m_heroInfoCtrls.Count + itemNum; };
            m_heroListView.UpdataData += OnHeroListViewItemUpdate;
            m_heroListView.DrawData += OnHeroListViewItemDraw;
            // Overscroll is limited to half a row, which is 73 pixels.
            m_heroListView.MAX_OVER_Y = itemHeight / 2;
            m_heroListView.EnableMoveFixedY = true;
            m_heroListView.ScrollTriggerDistance = 5f;
            m_heroListView.SpeedTimes = -10;
            m_heroListView.ScrollSpeed = 2.5f;
            m_heroListView.ScrollSpeedx2 = 6f;
            AddChild(m_heroListView);
            AddChild(ProgressBarExtend.CreateImage2(this, $"{baseFolder}panel2.png", 0 + 40, 0 + 458));
            imgColor = new CImage(this);
            ProgressBarExtend.SetXY(imgColor, 0 + 56, 0 + 470);
            AddChild(imgColor);

            // The number badge, the labels and the arrow are all placed relative to imgColor, so
            // the pinned card moves as one block if imgColor moves.
            imgIndexBG = ProgressBarExtend.CreateImage2(this, $"{baseFolder}numberpanel.png", imgColor.X - 37, imgColor.Y - 32);
            AddChild(imgIndexBG);

            labIndex = new CCenterTextArea(this, 110);
            labIndex.X = imgIndexBG.X + 27;
            labIndex.Y = imgIndexBG.Y + 21;
            AddChild(labIndex);

            labName = ProgressBarExtend.CreateTextArea(this, imgColor.X - 16, imgColor.Y + 136, 110);
            labName.FontColor = fontColor;
            AddChild(labName);

            labLevel = ProgressBarExtend.CreateTextArea(this, imgColor.X - 14, imgColor.Y + 170, 110);
            labLevel.FontColor = fontColor;
            AddChild(labLevel);

            labHP = ProgressBarExtend.CreateTextArea(this, imgColor.X - 16, imgColor.Y + 200, 110);
            labHP.FontColor = fontColor;
            AddChild(labHP);

            imgArrow = ProgressBarExtend.CreateImage2(this, $"{baseFolder}arrow.png", 0 + 176, imgColor.Y + 18);
            AddChild(imgArrow);

            FImage img = FContent.LoadImage($"{baseFolder}确定.png");
            btnOk = new CButtonZoom(this, img, null);
            ProgressBarExtend.SetXY(btnOk, 0 + 460, Height - 70);
            AddChild(btnOk);

            img = FContent.LoadImage($"{baseFolder}取消.png");
            btnClose = new CButtonZoom(this, img, null);
            ProgressBarExtend.SetXY(btnClose, 0 + 90, Height - 70);
            AddChild(btnClose);
        }

        void OnHeroListViewItemUpdate(int index, int timer, float x, float y) {
            // The first three rows have no hero: row 3 shows m_heroInfoCtrls[0]. Any row below 3
            // or past the hero count is skipped.
            int realIndex = index - 3;
            if (realIndex < m_heroInfoCtrls.Count && realIndex > -1) {
                CHeroIndexInfo c = m_heroInfoCtrls[realIndex];
                c.GuidIndex = realIndex;
                c.FloatX = (int)x;
                c.FloatY = (int)y;
                // The list passes screen coordinates, so the control is moved into form-relative
                // space with a 15/14 inset for this update only and then put back. This lets one
                // control serve whatever row it scrolls into.
                float xx = c.X, yy = c.Y;
                c.X = x - X + 15;
                c.Y = y - Y + 14;
                c.Update(timer);
                c.X = xx; c.Y = yy;
            }
        }
        void OnHeroListViewItemDraw(FGraphics g, float x, float y, int index) {
            // Uses the same row mapping and temporary move as the update callback, so each hero is
            // drawn where it was updated.
            int realIndex = index - 3;
            if (realIndex < m_heroInfoCtrls.Count && realIndex > -1) {
                CHeroIndexInfo c = m_heroInfoCtrls[realIndex];
                float xx = c.X, yy = c.Y;
                c.X = x - X + 15;
                c.Y = y - Y + 14;
                c.Draw(g);
                c.X = xx; c.Y = yy;
            }
        }

        /// <summary>
        /// Set by Show and read by the OK handler.
        /// </summary>
        Hero currentHero;
        public void Show(Hero hero) {
            currentHero = hero;
            HeroTeam heroTeam = GameCenter.Controller.Model.HeroTeam;
            List<Hero> heros = new List<Hero>();
            heros.AddRange(heroTeam.Heros);
            // The hero's position in the full team list becomes the starting scroll slot. It is
            // taken before the hero is removed, and the other heroes keep their relative order.
            int index = heros.IndexOf(hero);
            heros.Remove(hero);
            labName.Text = hero.Name;
            labLevel.Text = Lang.TransFormat("LV {0}", hero.Level);
            labHP.Text = Lang.TransFormat("战力 {0}", hero.HP);
            labIndex.Text = hero.Index.ToString();
            string png = HeroViewExtend.GetQualityTypePng(hero.Quality);
            if (png != null)
                imgColor.Image = FContent.LoadImage($"{baseFolder}{png}");
            else
                imgColor.Image = null;
            // Icons left from an earlier Show are removed first, so reopening the form does not
            // stack hero icons.
            components.RemoveByType(typeof(FSprite));
            FSprite icon = FSprite.CreateSpriteByID(hero.IconId, this);
            ProgressBarExtend.SetXY(icon, imgColor.X + 47, imgColor.Y + 84);
            icon.IsSplashGold = hero.HeroTemplate.QualityType == QualityType.Gold;
            AddChild(icon);

            m_heroInfoCtrls.Clear();
            foreach (Hero h in heros) {
                CHeroIndexInfo info = new CHeroIndexInfo(this);
                info.BindHero(h);
                m_heroInfoCtrls.Add(info);
            }
            // Starting the offset at index * 146 means that pressing OK without scrolling gives
            // back the same slot and sends no change.
            m_heroListView.OffsetY = (int)((int)(index) * m_heroListView.DataSize.y);
            ShowDialog();
        }
    }
}
