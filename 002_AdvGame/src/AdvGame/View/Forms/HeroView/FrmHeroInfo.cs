/*
 * Shows every hero in the team as one full-screen page of a horizontally paged CHeroScroll. Each
 * hero has one CHeroInfoFull kept in m_heroInfoCtrls, and the scroll view does not own them: it
 * asks for the count and calls back to update and draw the control at a given index and position.
 * SyncHero events build the list (First rebuilds it from the model, Add appends to it). Awake,
 * dismissal, level-up, work and rest events from the controllers rebind pages or play animations.
 * Show selects a page by offsetting the scroll by index times screen width, and SelfClose returns
 * to the hero list or to the employ form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Adventure.Client;
using AdvGame.FScene.Content;
using AdvGame.View.Components;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Logic.Controller.Hero;
using Adventure.Client.Logic.Controller.Player;
using Adventure.Client.Logic.Controller;
using Adventure.Client.Utils;
using DogSE.Library.Util;
using Adventure.Client.Entity.Common;
using AdvGame.View.Forms.HeroView.Components;
using AdvGame.View.Forms.Common;
using AdvGame.FScene.Graphics;


namespace AdvGame.View.Forms.HeroView
{
    class FrmHeroInfo : FrmRecordClient
    {
        public CHeroInfoFull HeroInfo { get; private set; }
        /// <summary>
        /// Chooses where SelfClose navigates; only Show sets it, so ShowHeroFromWeapon keeps the
        /// previous value.
        /// </summary>
        bool OpenFormEmploy;//是否从召募单界面打开
        public override FrmType Type
        {
            get { return FrmType.FillScreen; }
        }
        public override WimdowsType WimdowsType
        {
            get
            {
                return WimdowsType.HeroInfo;
            }
        }
        CHeroScroll m_gridView;
        /// <summary>
        /// Page controls in display order; the order is rebuilt by ResetIndex from each hero's
        /// Index.
        /// </summary>
        List<CHeroInfoFull> m_heroInfoCtrls = new List<CHeroInfoFull>();
        FormComponentManager components = new FormComponentManager();

        string baseFolder = FContent.PATH_UI + "成员详细/";
        public FrmHeroInfo(Game game)
            : base(game)
        {
            InitForm();
            GameCenter.Controller.Hero.AwakeReturn += OnAwakeResult;
            GameCenter.Controller.Hero.UnEmployResultEvent += OnUnEmployResultEvent;
            GameCenter.Controller.Player.HeroLevelUpEvnet+=Player_HeroLevelUpEvnet;
            GameCenter.Controller.Hero.WorkResultEvent+=Hero_WorkResultEvent;
            GameCenter.Controller.Hero.RestResultEvent+=OnHeroRestResult;
            // Temporary value only: OnUpdate recomputes Y with a different formula on every frame.
            Y = (Game.LOGIC_HEIGHT - 1300f) / 2f;
            GameCenter.Controller.Hero.SyncHero += OnSyncHeroEvent;
        }

        void Hero_WorkResultEvent(object sender, WorkResultEventArgs e)
        {
            if (!IsVisable) return;
            // A failed work request still falls through to the rebind below after the message is
            // shown.
            if(e.Result !=  WorkResult.Success)
            {
                FrmMessage.Float(e.Result.GetEnumDescription());
            }
            // FindHeroCtrl returns null for an unknown hero id, in which case nothing is
            // rebound. When the hero has a combination skill, every page is rebound,
            // because the skill state of the other heroes may depend on it.
            CHeroInfoFull workCtrl = FindHeroCtrl(e.HeroId);
            if (workCtrl != null && workCtrl.Hero.HeroTemplate.CombinationSpllId > 0)
            {
                foreach (var item in m_heroInfoCtrls)
                {
                    item.BindHero();
                }
            }
        }
        private void OnHeroRestResult(object sender, RestResultEventArgs e)
        {
            if (!IsVisable) return;
            // Same rebinding rule as for work results, but a rest result never shows a message.
            CHeroInfoFull restCtrl = FindHeroCtrl(e.HeroId);
            if (restCtrl != null && restCtrl.Hero.HeroTemplate.CombinationSpllId > 0)
            {
                foreach (var item in m_heroInfoCtrls)
                {
                    item.BindHero();
                }
            }
        }

        /// <summary>
        /// Not gated on visibility, so the page list stays current while the form is hidden.
        /// </summary>
        private void OnSyncHeroEvent(object sender, SyncHeroEventArgs e)
        {
            if(e.SyncType == SyncHeroType.First)
            {
                // A full sync drops every existing page and rebuilds one per hero in the model's
                // team.
                m_heroInfoCtrls.Clear();
                foreach (var item in GameCenter.Controller.Model.HeroTeam.Heros)
                {
                    CHeroInfoFull hero = new CHeroInfoFull(this);
                    hero.Hero = item;
                    m_heroInfoCtrls.Add(hero);
                }
            }
            if (e.SyncType == SyncHeroType.Add)
            {
                // Added heroes are appended at the end unsorted; ResetIndex is what puts pages
                // back in Index order.
                foreach (var item in e.Heros)
                {
                    CHeroInfoFull hero = new CHeroInfoFull(this);
                    hero.Hero = item;
                    m_heroInfoCtrls.Add(hero);
                }
            }
        }

        private void Player_HeroLevelUpEvnet(object sender, HeroLevelUpEventArgs e)
        {
            if (!IsVisable) return;
            CHeroInfoFull ctrl = FindHeroCtrl(e.Hero.HeroId);
            if(ctrl!=null)
            {
                ctrl.PlayerHeroLevelUp();
                Game.FrmFullScreenAni.PlayHPUpdate(this, e.AddHP, UpdateHPType.LevelUp, e.Hero.IconId);
            }
        }

        /// <summary>
        /// The scroll view can ask for indices outside the current list, hence the bounds check.
        /// The control's X/Y are temporarily replaced by a value derived from the supplied x/y, its
        /// own position and its parent's position, updated, and then restored so its stored
        /// position never changes.
        /// </summary>
        void OnHeroListViewItemUpdate(int index, int timer, float x, float y)
        {
            if (index < m_heroInfoCtrls.Count && index > -1)
            {
                CHeroInfoFull heroInfoCtrl = m_heroInfoCtrls[index];
                float xx = heroInfoCtrl.X; float yy = heroInfoCtrl.Y;
                heroInfoCtrl.X = x - heroInfoCtrl.X - heroInfoCtrl.Parent.X;
                heroInfoCtrl.Y = y - heroInfoCtrl.Y - heroInfoCtrl.Parent.Y;
                heroInfoCtrl.Update(timer);
                heroInfoCtrl.X = xx;
                heroInfoCtrl.Y = yy;
            }
        }
        void OnHeroListViewItemDraw(FGraphics g, float x, float y, int index)
        {
            if (index < m_heroInfoCtrls.Count && index > -1)
            {
                CHeroInfoFull heroInfoCtrl = m_heroInfoCtrls[index];
                float xx = heroInfoCtrl.X; float yy = heroInfoCtrl.Y;
                // Drawing offsets by the form's own X/Y instead, so each page is drawn at the slot
                // position the scroll supplied, relative to the form.
                heroInfoCtrl.X = x - X;
                heroInfoCtrl.Y = y - Y;
                heroInfoCtrl.Draw(g);
                heroInfoCtrl.X = xx;
                heroInfoCtrl.Y = yy;
            }
        }
        #region OnUnEmployResultEvent
        void OnUnEmployResultEvent(object sender, UnEmployResultEventArgs e)
        {
            if (e.Result == UnEmployResult.Success)
            {
                // Iterates a copy because removing from the list inside its own foreach would
                // throw; every page whose hero id appears in e.HeroId is dropped.
                foreach (var item in m_heroInfoCtrls.ToArray())
                {
                    if (e.HeroId.IndexOf(item.Hero.HeroId) > -1)
                    {
                        m_heroInfoCtrls.Remove(item);
                    }
                }
                // Re-sorts and rebinds the remaining pages after the removals.
                ResetIndex();
            }
            else
            {
                FrmMessage.Float(e.Result.GetEnumDescription());
            }
        }
        #endregion

        #region OnAwakeResult
        private void OnAwakeResult(object sender, AwakeEventArgs e)
        {
            if (!IsVisable) return;
            if (e.Result == AwakeResult.Success)
            {
                CHeroInfoFull ctrl = FindHeroCtrl(e.HeroId);
                if (ctrl != null)
                {
                    // The callback returns false while FrmAwake is still visible, so the awake
                    // animation and HP popup are held back until that dialog has closed; it
                    // returns true once they have played.
                    Game.Invoke((o) =>
                    {
                        if( Game.FrmAwake.IsVisable)
                        {
                            return false;
                        }
                        ctrl.PlayerAwakeAni();
                        Game.FrmFullScreenAni.PlayHPUpdate(this, e.AddHP, UpdateHPType.Awake, ctrl.Hero.IconId, ctrl.Hero.AwakeCount);
                        return true;
                    });
                }
                else
                {
                    DogSE.Library.Log.Logs.Error("觉醒完成后，没有找到对应的客户端控件");
                }
            }
        }
        #endregion

        #region FindHeroCtrl
        /// <summary>
        /// Linear search by hero id that returns the first match, or null if no page holds that
        /// hero.
        /// </summary>
        CHeroInfoFull FindHeroCtrl(int heroId)
        {
            for (int i = 0; i < m_heroInfoCtrls.Count; i++)
            {
                if(m_heroInfoCtrls[i].Hero.HeroId == heroId)
                {
                    return m_heroInfoCtrls[i];
                }
            }
            return null;
        }
        #endregion

        #region Show
        public void Show(Hero hero, bool isOpenFromEmploy)
        {
            // BaseShow runs before the flag is set; the flag is only read later, by SelfClose.
            BaseShow(hero);
            OpenFormEmploy = isOpenFromEmploy;
        }

        void BaseShow(Hero hero)
        {
            // Matches by Hero reference, not by id. If no page holds the hero, HeroInfo and the
            // scroll offset keep their previous values, but the form is still shown.
            for (int i = 0; i < m_heroInfoCtrls.Count; i++)
            {
                if (m_heroInfoCtrls[i].Hero == hero)
                {
                    HeroInfo = m_heroInfoCtrls[i];
                    // Page i starts i screen widths along, e.g. i = 2 on a 1280-wide screen gives
                    // OffsetX 2560.
                    m_gridView.OffsetX = (int)(i * Game.LOGIC_WIDTH);
                    break;
                }
            }
            Show();
        }

        public void ShowHeroFromWeapon(Hero hero)
        {
            BaseShow(hero);
        }
        #endregion

        #region ResetIndex
        /// <summary>
        /// Selection sort by Hero.Index ascending: it repeatedly takes the lowest remaining index,
        /// so [3,1,2] is emitted as 1,2,3. Ties keep list order, because only a strictly smaller
        /// index replaces the current pick.
        /// </summary>
        public void ResetIndex(Hero hero = null)
        {
            List<CHeroInfoFull> sortList = new List<CHeroInfoFull>();
            while (m_heroInfoCtrls.Count > 0)
            {
                CHeroInfoFull minIndexCtrl = null;
                foreach (var item in m_heroInfoCtrls)
                {
                    if (minIndexCtrl == null)
                    {
                        minIndexCtrl = item;
                    }
                    if (item.Hero.Index < (int)(minIndexCtrl.Hero.Index))
                    {
                        minIndexCtrl = item;
                    }
                }
                if (minIndexCtrl == null)
                {
                    break;
                }
                // Each page's Hero is swapped for the controller's current object with the same id
                // before it is rebound, so later reference comparisons must use those objects.
                minIndexCtrl.Hero = GameCenter.Controller.Hero.Heros.FirstOrDefault(o => o.HeroId == minIndexCtrl.Hero.HeroId);
                sortList.Add(minIndexCtrl);
                m_heroInfoCtrls.Remove(minIndexCtrl);
                minIndexCtrl.BindHero();
            }
            m_heroInfoCtrls.AddRange(sortList);
            // Optionally re-selects the page for a given hero, with the same offset rule as
            // BaseShow.
            if (hero != null)
            {
                for (int i = 0; i < m_heroInfoCtrls.Count; i++)
                {
                    if (m_heroInfoCtrls[i].Hero == hero)
                    {
                        HeroInfo = m_heroInfoCtrls[i];
                        m_gridView.OffsetX = (int)(i * Game.LOGIC_WIDTH);
                        break;
                    }
                }
            }
        }
        #endregion

        protected override void InternalLoaded()
        {
            foreach (var item in m_heroInfoCtrls)
            {
                item.BindHero();
            }
        }
        #region OnUpdate OnDraw
        protected override void OnUpdate(int milliseconds)
        {
            // Recomputed every frame, e.g. LOGIC_HEIGHT 1280 gives (1280 - 1050) / 2 - 70 = 45.
            Y = (Game.LOGIC_HEIGHT - 1050f) / 2f - 70f;
            components.Update(milliseconds);
        }
        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
        }
        #endregion
        /// <summary>
        /// Only opens the destination form; it does not call Close on this form.
        /// </summary>
        internal void SelfClose()
        {
            if (OpenFormEmploy)
            {
                Game.FrmEmploy.Show(false, false);
            }
            else
            {
                Game.FrmHeroList.Show();
            }
        }
        #region AddChild
        void AddChild(ComponentBase c)
        {
            components.Add(c);
        }
        #endregion

        public override string[] UsingImageRoot
        {
            get { return new string[] { baseFolder }; }
        }

        #region InitForm
        void InitForm()
        {
            m_gridView = new CHeroScroll(this);
            // One data slot is a full logical screen width, and 200 px taller than the screen.
            m_gridView.DataSize = new Vector2(Game.LOGIC_WIDTH, Game.LOGIC_HEIGHT + 200);
            m_gridView.DrawSize = m_gridView.DataSize;
            m_gridView.InputSize = m_gridView.DataSize;
            m_gridView.UpdataData = this.OnHeroListViewItemUpdate;
            m_gridView.DrawData = this.OnHeroListViewItemDraw;
            // Besides returning the count, this keeps ColumnShowCount equal to the page count, so
            // every hero is one column.
            m_gridView.GetDataLength = () =>
            {
                m_gridView.ColumnShowCount = m_heroInfoCtrls.Count;
                return m_heroInfoCtrls.Count;
            };
            m_gridView.EnableYScroll = false;
            m_gridView.EnableXScroll = true;
            // Overscroll past either end is limited to a quarter of the screen width.
            m_gridView.MAX_OVER_X = (int)Game.LOGIC_WIDTH / 4;
            m_gridView.EnableMoveFixedX = true;
            m_gridView.MoveFixedTriggerX = 60;
            m_gridView.EnableAnimation = true;
            m_gridView.ScrollTriggerDistance = 50;
            m_gridView.SpeedTimes = -3;
            m_gridView.ScrollSpeed = 3;
            m_gridView.ScrollSpeedx2 = 7;
            m_gridView.PassX = 80;
            m_gridView.MoveFixedTriggerX = 100;
            AddChild(m_gridView);
        }
        #endregion
    }
}
