/*
 * A full-screen form that pages horizontally through one CHeroWeaponInfo per non-player hero, with
 * each page one logical screen wide inside a CHeroScroll. The constructor builds the scroller and
 * subscribes to hero, player and achievement controller events; the handlers find a hero's control
 * by id and rebind it or play an animation. Show rebuilds the control list from the hero team,
 * scrolls to the requested hero and opens the dialog. The controls are not registered as
 * components: the scroller callbacks move each control to its cell position for one Update or Draw
 * and then restore it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AdvGame.FScene.Content;
using UnityEngine;
using AdvGame.FScene.Graphics;
using Adventure.Client.Logic.Controller.Hero;
using Adventure.Client.Entity.Hero;
using AdvGame.View.Forms.HeroView.Components;
using Adventure.Client.Logic.Controller.Player;
using Adventure.Client.Logic.Controller.Achievement;
using Adventure.Client.Entity.Achievements;

namespace AdvGame.View.Forms.HeroView
{
    class FrmWeapon : FrmRecordClient
    {
        FormComponentManager components = new FormComponentManager();
        string baseFolder = FContent.PATH_UI + "武器强化1280/";
        CHeroScroll m_gridView;
        /// <summary>
        /// A control's position in this list is its data index in the scroller, and Show rebuilds
        /// the list.
        /// </summary>
        List<CHeroWeaponInfo> m_heroInfoCtrls = new List<CHeroWeaponInfo>();
        public CHeroWeaponInfo HeroInfo { get; private set; }

        public FrmWeapon(Game game)
            : base(game)
        {
            InitFrom();
            // The form is centred vertically for a content height of 1036; for example, a logical
            // height of 1136 gives Y = 50.
            this.Y = (Game.LOGIC_HEIGHT - 1036) / 2;
            // These handlers stay attached for the form's lifetime, which is why several of them
            // check IsVisable first.
            GameCenter.Controller.Hero.UpgradeWeaponReturn += new EventHandler<UpgradeWeaponResultEventArgs>(OnUpgradeWeaponResult);
            GameCenter.Controller.Hero.AdvanceWeaponReturn += Hero_AdvanceWeaponReturn;
            GameCenter.Controller.Player.HeroLevelUpEvnet += Player_HeroLevelUpEvnet;
            GameCenter.Controller.Achievement.RecieveAchievementsEvent += OnRecieveAchievementsEvent;
            GameCenter.Controller.Achievement.UpdateAchievementEvent += OnUpdateAchievementEvent;
        }

        /// <summary>
        /// On success, only the advanced hero's control is rebound. On failure, the result's enum
        /// description is shown as a floating message for 2000 ms.
        /// </summary>
        void Hero_AdvanceWeaponReturn(object sender, AdvanceWeaponResultEventArgs e)
        {
            if (e.Result == AdvanceWeaponResult.Success)
            {
                var ctrl = FindHeroCtrl(e.HeroId);
                if (null != ctrl)
                {
                    ctrl.BindData();
                }
            }
            else
            {                
                FrmMessage.Float(Adventure.Client.Utils.UIUtils.GetEnumDescription(e.Result), 2000);
            }
        }
        /// <summary>
        /// Only the first entry of UpdateData and ChangeCount is examined, and only Artifact
        /// achievements that match the first UpgradeWeapon group. The animation plays on the page
        /// currently in view, computed as OffsetX / LOGIC_WIDTH; for example, an offset of two
        /// screen widths gives index 2.
        /// </summary>
        void OnUpdateAchievementEvent(object sender, UpdateAchievementEventArgs e)
        {
            if (e.UpdateData[0].Template.AchievementType != Adventure.Client.Entity.Achievements.AchievementTypes.Artifact)
            {
                return;
            }
            var achievements = GameCenter.Controller.Achievement.GetAchievementsForArtifact(ArtifactModuleTypes.UpgradeWeapon);
            var result = achievements[0].FirstOrDefault(o => o.TemplateId == e.UpdateData[0].TemplateId);
            if (IsVisable && result != null)
            {            
                var changeCount = e.ChangeCount[0];
                if (changeCount > 0)
                {
                    var dataIndex = (int)(m_gridView.OffsetX / Game.LOGIC_WIDTH);
                    if (dataIndex > -1 && dataIndex < m_heroInfoCtrls.Count)
                    {
                        m_heroInfoCtrls[dataIndex].PlayUpdateAchievementAni(changeCount);
                    }
                }
            }
        }
        void OnRecieveAchievementsEvent(object sender, RecieveAchievementsEventArgs e)
        {
            if (IsVisable)
            {
                foreach (var i in m_heroInfoCtrls) { i.BindData(); }
            }
        }
        /// <summary>
        /// Player heroes get no control in Show, so FindHeroCtrl returns null for them and nothing
        /// plays.
        /// </summary>
        void Player_HeroLevelUpEvnet(object sender, HeroLevelUpEventArgs e)
        {
            if (!IsVisable)
                return;
            var ctrl = FindHeroCtrl(e.Hero.HeroId);
            if (null != ctrl)
            {
                ctrl.PlayerHeroLevelUp();
                // 飄字
                Game.FrmFullScreenAni.PlayHPUpdate(this, e.AddHP, Common.UpdateHPType.LevelUp, e.Hero.IconId);
            }
        }
        /// <summary>
        /// On success, every other control is rebound at once, while the upgraded hero's own rebind
        /// is passed as the callback to PlayWeapon. If no control matches the id, an error is
        /// logged instead.
        /// </summary>
        void OnUpgradeWeaponResult(object sender, UpgradeWeaponResultEventArgs e)
        {
            if (e.Result == UpgradeWeaponResult.Success)
            {
                var ctrl = FindHeroCtrl(e.HeroId);
                if (null != ctrl)
                {
                    foreach (var i in m_heroInfoCtrls)
                    {
                        if (i != ctrl) i.BindData();
                    }
                    GameCenter.Controller.Player.UpdateUserGuidStatus(Adventure.Client.Entity.UserGuids.UserGuidTypes.HeroWeaponForging);
                    Game.FrmFullScreenAni.PlayWeapon(this, () =>
                    {
                        ctrl.BindData();
                    });
                    // 飄字
                    Game.FrmFullScreenAni.PlayHPUpdate(this, e.AddHP, Common.UpdateHPType.WeaponUp, ctrl.Hero.IconId);
                }
                else
                {
                    DogSE.Library.Log.Logs.Error("未找到HeroId " + e.HeroId);
                }
            }
            else
            {
                FrmMessage.Float(Adventure.Client.Utils.UIUtils.GetEnumDescription(e.Result), 2000);
            }
        }
        public override FrmType Type
        {
            get { return FrmType.FillScreen; }
        }
        /// <summary>
        /// AniQueue is cleared and the controls are rebuilt from the current team. When the passed
        /// hero is not in the list (for example, a player hero or null), OffsetX and HeroInfo keep
        /// their earlier values.
        /// </summary>
        public void Show(Hero hero)
        {
            AniQueue.Clear();
            m_heroInfoCtrls.Clear();
            int index = 0;
            {
                foreach (var i in GameCenter.Controller.Model.HeroTeam.Heros)
                {
                    if (i.IsPlayer == false)
                    {
                        var heroInfo = new CHeroWeaponInfo(this);
                        heroInfo.SetDate(i);
                        m_heroInfoCtrls.Add(heroInfo);
                        if (i == hero)
                        {
                            // index counts only non-player heroes, so the page offset matches the
                            // control's position in m_heroInfoCtrls.
                            m_gridView.OffsetX = (int)(index * Game.LOGIC_WIDTH);
                            HeroInfo = heroInfo;
                        }
                        index++;
                    }                    
                }
            }       
            ShowDialog();
        }
        #region 绘制更新
        public override Adventure.Client.Entity.Common.WimdowsType WimdowsType
        {
            get { return Adventure.Client.Entity.Common.WimdowsType.Weapon; }
        }
        protected override void OnUpdate(int milliseconds)
        {
            this.components.Update(milliseconds);
        }
        protected override void OnDraw(FGraphics g)
        {
            this.components.Draw(g);
        }
        void AddChild(ComponentBase c)
        {
            this.components.Add(c);
        }
        public override string[] UsingImageRoot
        {
            get
            {
                return new string[] { baseFolder };
            }
        }
        #endregion
        #region 注册控件
        void InitFrom()
        {
            m_gridView = new CHeroScroll(this);
            // DrawSize and InputSize equal DataSize, so one item fills the whole viewport and each
            // scroll cell is one page.
            m_gridView.DataSize = new Vector2(Game.LOGIC_WIDTH, Game.LOGIC_HEIGHT + 200);
            m_gridView.DrawSize = m_gridView.DataSize;
            m_gridView.InputSize = m_gridView.DataSize;
            m_gridView.UpdataData = OnHeroListViewItemUpdate;
            m_gridView.DrawData = OnHeroListViewItemDraw;
            // Each poll also sets ColumnShowCount to the count, which puts every page in a single
            // row. With 4 heroes, MaxOffsetX is therefore 3 × LOGIC_WIDTH.
            m_gridView.GetDataLength = () =>
                {
                    m_gridView.ColumnShowCount = m_heroInfoCtrls.Count;
                    return m_heroInfoCtrls.Count;
                };
            m_gridView.EnableYScroll = false;
            m_gridView.EnableXScroll = true;
            // The drag can overshoot by a quarter screen at either end before it is pulled back.
            m_gridView.MAX_OVER_X = (int)Game.LOGIC_WIDTH/4;
            m_gridView.EnableMoveFixedX = true;
            m_gridView.MoveFixedTriggerX = 80;
            m_gridView.EnableAnimation = true;
            // A drag must pass 50 px before the pages move, so short taps still reach the
            // controls.
            m_gridView.ScrollTriggerDistance = 50;
            m_gridView.PassX = 80;
            m_gridView.MoveFixedTriggerX = 100;
            m_gridView.CanneclInputWhenMoving = true;
            AddChild(m_gridView);
        }

        #endregion
        #region 英雄列表
        /// <summary>
        /// The callback gives absolute screen coordinates. Subtracting the form's position makes
        /// them relative to the form, and the control's own X and Y are restored afterwards so they
        /// stay unchanged between frames.
        /// </summary>
        void OnHeroListViewItemUpdate(int index, int timer, float x, float y)
        {
            if (index < m_heroInfoCtrls.Count && index > -1)
            {
                var ctrl = m_heroInfoCtrls[index];
                var oldX = ctrl.X;
                var oldY = ctrl.Y;
                ctrl.X = x - this.X;
                ctrl.Y = y - this.Y;
                ctrl.Update(timer);
                ctrl.X = oldX;
                ctrl.Y = oldY;
            }
        }
        void OnHeroListViewItemDraw(FGraphics g, float x, float y, int index)
        {
            if (index < m_heroInfoCtrls.Count && index > -1)
            {
                var ctrl = m_heroInfoCtrls[index];
                var oldX = ctrl.X;
                var oldY = ctrl.Y;
                ctrl.X = x - this.X;
                ctrl.Y = y - this.Y;
                ctrl.Draw(g);
                ctrl.X = oldX;
                ctrl.Y = oldY;
            }
        }
        /// <summary>
        /// This is a linear search by HeroId that returns null when no control matches.
        /// </summary>
        CHeroWeaponInfo FindHeroCtrl(int heroId)
        {
            for (int i = 0; i < m_heroInfoCtrls.Count; i++)
            {
                if (m_heroInfoCtrls[i].Hero.HeroId == heroId)
                {
                    return m_heroInfoCtrls[i];
                }
            }
            return null;
        }
        #endregion

    }
}
