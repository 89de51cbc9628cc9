/*
 * Full-screen form for dismissing several heroes at once. BindData takes the heroes that are not
 * out fighting and keeps one RemoveHeroInfo per hero in m_allHeroInfoCtrls, sorted by quality.
 * m_heroInfoCtrls holds the subset that is shown, optionally only heroes with zero Exp, and it is
 * what the two-column list view reads and what the dismiss button submits. Five quality buttons
 * tick or untick every shown hero of their quality, and a checkbox toggles the filter. Dismissal
 * asks for confirmation, sends the ticked ids to the hero controller, and removes the dismissed
 * heroes when the result event arrives. Controls are reused across rebinds, so ticks persist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using Adventure.Client;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Logic.Controller.Hero;
using Adventure.Client.Utils;
using DogSE.Library.Log;
using DogSE.Library.Util;
using UnityEngine;

namespace AdvGame.View.Forms.HeroView
{
    class FrmUnManyEmploy : FrmRecordClient
    {
        public FrmUnManyEmploy(Game game)
            : base(game)
        {
            // Init creates the buttons, so it must run before their Click events are hooked.
            Init();
            GameCenter.Controller.Hero.ManyUnEmployResultEvent += new EventHandler<UnEmployResultEventArgs>(Hero_UnEmployResultEvent);

            m_btnBack.Click += new EventHandler(m_btnBack_Click);
            m_btnUnEmploy.Click += new EventHandler(m_btnUmEmploy_Click);
        }

        private string baseFolder = FContent.PATH_UI + "批量解雇/";

        FormComponentManager components = new FormComponentManager();
        /// <summary>
        /// The shown subset; the list view takes its row count from here, and the draw and update
        /// callbacks index into it.
        /// </summary>
        List<RemoveHeroInfo> m_heroInfoCtrls = new List<RemoveHeroInfo>();
        /// <summary>
        /// Every eligible hero's control, kept so that a rebind can reuse controls and keep their
        /// tick state.
        /// </summary>
        List<RemoveHeroInfo> m_allHeroInfoCtrls = new List<RemoveHeroInfo>();

        #region 初始化

        CDataListView m_heroListView;
        CImage imgSelect;
        CButtonZoom m_btnUnEmploy;
        CButtonZoom m_btnBack;
        List<SelectUnemployHero> selectColorHeros = new List<SelectUnemployHero>();

        void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        public override FrmType Type
        {
            get
            {
                return FrmType.FillScreen;
            }
        }

        void Init()
        {
            var img = FContent.LoadImage(baseFolder + "panel.png");
            var cloud = ProgressBarExtend.CreateImage(this, img, 0, 0);
            AddChild(cloud);
            // Centres the panel vertically on the logical screen.
            Y = (Game.LOGIC_HEIGHT - cloud.Image.Height) / 2f;

            var titleBack = ProgressBarExtend.CreateImage2(this, baseFolder + "批量解雇.png", 500, 116);
            AddChild(titleBack);

            m_heroListView = new CDataListView(this);
            m_heroListView.SetXY(40, 210);
            // Two columns of 328×140 cells, so each list row is 140 px tall; hitSelectColor_Click
            // scrolls using the same row height.
            m_heroListView.ColumnShowCount = 2;
            m_heroListView.DataSize = new Vector2(328, 140);
            m_heroListView.InputSize = m_heroListView.DrawSize = new Vector2(670, 600);
            {
                m_heroListView.GetDataLength += delegate
                {
                    return m_heroInfoCtrls.Count;
                };
                m_heroListView.UpdataData += OnHeroListViewItemUpdate;
                m_heroListView.DrawData += OnHeroListViewItemDraw;

                m_heroListView.MAX_OVER_Y = 140;
                m_heroListView.EnableMoveFixedY = true;
                m_heroListView.EnableAnimation = true;
                m_heroListView.ScrollTriggerDistance = 5;
                m_heroListView.SpeedTimes = -10;
                m_heroListView.ScrollSpeed = 2.5f;
                m_heroListView.ScrollSpeedx2 = 6;
            }

            AddChild(m_heroListView);

            var shadow = ProgressBarExtend.CreateImage2(this, baseFolder + "shadow.png", 30, 710, 120);
            shadow.Scale = new Vector2(0.99f, 1);
            AddChild(shadow);

            // One toggle per quality value 0–4, spaced 130 px apart from x = 40 (40, 170, 300,
            // 430, 560). TxtHeroNumber is assigned before Quality because the Quality setter
            // colours that text.
            for (int i = 0; i < 5; i++)
            {
                var quality = (QualityType)i;
                var hit = new SelectUnemployHero(this);
                hit.SetXY(130 * i + 40, 870);
                hit.TxtHeroNumber = ProgressBarExtend.CreateCenterTextArea(this, hit.X + 36, hit.Y + 56 + 20, 110);
                hit.Quality = quality;
                hit.Click += new EventHandler(hitSelectColor_Click);
                selectColorHeros.Add(hit);

                AddChild(hit);
                AddChild(hit.TxtHeroNumber);
            }

            var img2 = ProgressBarExtend.CreateImage2(this, baseFolder + "small.png", 40, 1000);
            AddChild(img2);
            imgSelect = ProgressBarExtend.CreateImage2(this, baseFolder + "打开.png", img2.X - 6, img2.Y - 28);
            // The visibility of imgSelect is the "only heroes with zero Exp" filter state (see
            // IsOnlyNotOutHeroSelect), so the first BindData already applies the filter.
            imgSelect.IsVisval = true;
            AddChild(imgSelect);
            var lan = ProgressBarExtend.CreateTextArea(this, img2.X + 64, img2.Y + 10, 110);
            lan.Text = ("只显示未出战过的佣兵".Trans());
            lan.FontColor = new Color(88f / 255, 78f / 255, 42f / 255);
            AddChild(lan);
            var hitr = ProgressBarExtend.CreateHitArea(this, img2.X - 10, img2.Y - 8, img2.Image.Width + 20, img2.Image.Height + lan.Width);
            hitr.Click += new EventHandler(hitSelectHero_Click);
            AddChild(hitr);

            var img3 = FContent.LoadImage(baseFolder + "CashierButton.png");
            m_btnUnEmploy = new CButtonZoom(this, img3, null, 0, 0);
            m_btnUnEmploy.X = 450;
            m_btnUnEmploy.Y = 1072;
            AddChild(m_btnUnEmploy);

            var img4 = FContent.LoadImage(baseFolder + "BackButton.png");
            m_btnBack = new CButtonZoom(this, img4, null, 0, 0);
            m_btnBack.X = 84f;
            m_btnBack.Y = 1050f;
            AddChild(m_btnBack);
        }

        // 佣兵列表Draw事件
        void OnHeroListViewItemDraw(FGraphics g, float x, float y, int index)
        {
            // The index check skips cells beyond the current count, for example after heroes have
            // been removed.
            if (index < m_heroInfoCtrls.Count && index > -1)
            {
                var ctrl = m_heroInfoCtrls[index];

                var backupX = ctrl.X;
                var backupY = ctrl.Y;
                // The controls keep their own X/Y, so each one is moved to its cell, converted to
                // form-relative coordinates, drawn, and then restored; one control is never left
                // at a cell's position.
                ctrl.X = x - X;
                ctrl.Y = y - Y;
                ctrl.Draw(g);
                ctrl.X = backupX;
                ctrl.Y = backupY;
            }
        }

        // 佣兵列表Update事件
        void OnHeroListViewItemUpdate(int index, int timer, float x, float y)
        {
            if (index < m_heroInfoCtrls.Count && index > -1)
            {
                var ctrl = m_heroInfoCtrls[index];
                // Records the list index and the cell's position on the control before its update
                // runs at a temporary position, which is restored afterwards.
                ctrl.GuidIndex = index;

                ctrl.FloatX = (int)x;
                ctrl.FloatY = (int)y;

                var backupX = ctrl.X;
                var backupY = ctrl.Y;
                ctrl.X = x - ctrl.X - ctrl.Parent.X;
                ctrl.Y = y - ctrl.Y - ctrl.Parent.Y;
                ctrl.Update(timer);
                ctrl.X = backupX;
                ctrl.Y = backupY;
            }
        }

        #endregion
        protected override void OnUpdate(int milliseconds)
        {
            // Recomputed every frame: each toggle shows "selected/total" for its quality among the
            // shown heroes, for example "3/5". It counts as selected only when all of them are
            // ticked, which also holds for a quality with no heroes (0/0).
            foreach (var c in selectColorHeros)
            {
                var q = c.Quality;

                var count = m_heroInfoCtrls.Count((o) => o.Hero.Quality == q);
                var count2 = m_heroInfoCtrls.Count((o) => o.Hero.Quality == q && o.IsSelectHero);

                c.NumberText = string.Format("{0}/{1}", count2, count);
                c.IsSelect = count2 == count;
            }

            components.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
        }

        private void hitSelectColor_Click(object sender, EventArgs e)
        {
            var obj = sender as SelectUnemployHero;
            if (obj == null)
            {
                Logs.Error("选中颜色的时候数据为空");
                return;
            }

            // Toggles every shown hero of this quality. When ticking with the filter on, only
            // heroes with Exp 0 are ticked.
            if (obj.IsSelect)
            {
                foreach (var r in m_heroInfoCtrls)
                {
                    if (r.Hero.Quality == obj.Quality)
                    {                        
                        r.IsSelectHero = false;
                    }
                }

                obj.IsSelect = false;
            }
            else
            {
                foreach (var r in m_heroInfoCtrls)
                {
                    if (r.Hero.Quality == obj.Quality)
                    {                        
                        r.IsSelectHero = IsOnlyNotOutHeroSelect ? r.Hero.Exp == 0 : true;
                    }
                }

                obj.IsSelect = true;
            }

            // Because the list is sorted by quality, the first match starts that quality's block.
            // The view scrolls to its row: for example, index 5 is row 2, so OffsetY is 280.
            var index = -1;
            for (int s = 0; s < m_heroInfoCtrls.Count; s++)
            {
                if (m_heroInfoCtrls[s].Hero.Quality == obj.Quality)
                {
                    index = s;
                    break;
                }
            }

            if (index != -1)
            {
                m_heroListView.OffsetY = (index / 2) * 140;
            }
        }

        private void hitSelectHero_Click(object sender, EventArgs e)
        {
            // Flips the filter and rebinds. Controls that drop out of the shown list are unticked,
            // so hidden heroes do not stay selected.
            IsOnlyNotOutHeroSelect = !IsOnlyNotOutHeroSelect;

            BindData();

            foreach (var r in m_allHeroInfoCtrls)
            {
                if (m_heroInfoCtrls.IndexOf(r) == -1)
                {                    
                    r.IsSelectHero = false;
                }
            }
        }

        public bool IsOnlyNotOutHeroSelect
        {
            get { return imgSelect.IsVisval; }
            set { imgSelect.IsVisval = value; }
        }

        private void m_btnUmEmploy_Click(object sender, EventArgs e)
        {
            // Only ticked heroes in the shown list are collected. The ids are captured by the
            // confirmation callback and sent only when the player confirms.
            var list = new List<int>();
            foreach (var r in m_heroInfoCtrls)
            {
                if (r.IsSelectHero)
                {
                    list.Add(r.Hero.HeroId);
                }
            }

            if (list.Count == 0)
            {
                FrmMessage.Float("请勾选要解雇的佣兵".Trans(), 2000);
                return;
            }

            FrmMessage.Popup("批量解雇 {0} 佣兵确认提示".TransFormat(list.Count), PopupStyle.OKCannecl, delegate(bool result)
            {
                if (result)
                {
                    GameCenter.Controller.Hero.UnEmployManyHeros(list.ToArray());
                }
            });
        }

        private void m_btnBack_Click(object sender, EventArgs e)
        {
            Close();
        }

        void Hero_UnEmployResultEvent(object sender, UnEmployResultEventArgs e)
        {
            // Iterates over copies so that entries can be removed from the lists during the loop.
            // Heroes listed in e.HeroId are dropped from both lists whatever the result, and a
            // message shows only when the result is not Success.
            foreach (var r in m_heroInfoCtrls.ToArray())
            {
                if (e.HeroId.IndexOf(r.Hero.HeroId) > -1)
                {
                    m_heroInfoCtrls.Remove(r);
                }
            }

            foreach (var r in m_allHeroInfoCtrls.ToArray())
            {
                if (e.HeroId.IndexOf(r.Hero.HeroId) > -1)
                {
                    m_allHeroInfoCtrls.Remove(r);
                }

            }

            if (e.Result != UnEmployResult.Success)
            {
                FrmMessage.Float(e.Result.GetEnumDescription(), 2000);
            }
        }

        private void BindData()
        {
            var list = new List<RemoveHeroInfo>();

            // Only heroes that are not out fighting are eligible. An existing control for the same
            // hero is reused, and a new one is bound for a new hero; controls for heroes no longer
            // eligible are dropped.
            var heros = GameCenter.Controller.Model.HeroTeam.Heros.Where((o) => o.IsOutFight == false).ToArray();

            for (int i = 0; i < heros.Length; i++)
            {
                var temp = heros[i];

                var c = m_allHeroInfoCtrls.FirstOrDefault((o) => o.Hero == temp);
                if (c == null)
                {
                    c = new RemoveHeroInfo(this);
                    c.BindHero(temp);
                }

                list.Add(c);
            }

            m_allHeroInfoCtrls.Clear();
            // Sorted by quality so each quality forms a contiguous block in the list, which the
            // scroll in hitSelectColor_Click relies on.
            m_allHeroInfoCtrls.AddRange(list.OrderBy((o) => o.Hero.Quality));

            m_heroInfoCtrls.Clear();

            if (IsOnlyNotOutHeroSelect)
            {
                m_heroInfoCtrls.AddRange(m_allHeroInfoCtrls.Where((o) => o.Hero.Exp == 0));
            }
            else
            {
                m_heroInfoCtrls.AddRange(m_allHeroInfoCtrls);
            }

        }

        protected override void OnShowed()
        {
            // Each showing clears the quality toggles and rebinds, so the list reflects the
            // current team.
            foreach (var hit in selectColorHeros)
            {
                hit.IsSelect = false;
            }

            BindData();

            base.OnShowed();
        }

        public override string[] UsingImageRoot
        {
            get
            {
                return new[] { baseFolder };
            }
        }

        public override WimdowsType WimdowsType
        {
            get
            {
                return WimdowsType.FrmUnManyEmploy;
            }
        }
    }
}
