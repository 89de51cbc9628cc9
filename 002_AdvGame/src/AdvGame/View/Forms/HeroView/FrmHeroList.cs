/*
 * Shows a full-screen form with team stats, the player's main hero sprite and a scrolling list of
 * hero rows, plus checks for weapon-upgrade and awakening hints. One row control per hero is kept
 * in m_heroInfoCtrls: hero sync events build it, un-employ results shrink it and ResetIndex
 * reorders it. The list view asks for its length and, for each row index, calls back to update and
 * draw the matching control at the cell's position. Controller result events call Bind to refresh
 * the labels even while the form is hidden, and play row animations only when it is visible.
 * OnShowing rebuilds the main hero sprite and OnShowed binds the data, while OnUpdate re-reads
 * money and max HP every frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Forms.Common;
using AdvGame.View.Components;
using Adventure.Client.Logic.Controller.Hero;
using UnityEngine;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Logic.Controller;
using Adventure.CLient.Entity.Template.Fight;
using Adventure.Client.Entity.Template;
using AdvGame.FScene.TweenLite;
using Adventure.Client.Entity.UserGuids;
using Adventure.Client.Entity.Character;
using Adventure.Client.Logic.Controller.Player;
using Ctrl = AdvGame.View.Forms.HeroView.Components;
using AdvGame.View.Forms.HeroView.Components;

namespace AdvGame.View.Forms.HeroView
{
    /// <summary>
    /// 英雄信息面板
    /// </summary>
    class FrmHeroList : FrmRecordClient
    {
        public override FrmType Type
        {
            get { return FrmType.FillScreen; }
        }

        public override WimdowsType WimdowsType
        {
            get
            {
                return WimdowsType.HeroList;
            }
        }
      

        CTextArea m_labXianGong;//先攻
        CTextArea m_labFangYu;//防御
        CTextArea m_labShanBi;//闪避
        CTextArea m_labWangZhe;//王者
        CTextArea m_labMoney;//钱
        CTextArea m_labName;//名称
        CTextArea m_labHP;//体力
        CCenterTextArea m_labOutFightCount;//出站人数
        CCenterTextArea m_labVipOutFightCount;//Vip+tt
        CButtonZoom btnVipAddOutFightCount;
        CDataListView m_heroListView;//英雄列表
        CButtonMenuLock m_btnEmply;//开启招募按钮
        CButtonMenuLock m_btnReSetIndex;//重新排列按钮
        CButtonZoom m_btnBack;//返回按钮
        CHitArea m_hitViewHero;
        FSprite m_playerHeroSprite;
        C3Panel m_panel;//面板背景

        /// <summary>
        /// One control per hero row; its position in this list is the row index the list view
        /// passes to the update and draw callbacks.
        /// </summary>
        private List<Ctrl.CHeroInfo> m_heroInfoCtrls = new List<CHeroInfo>();
        /// <summary>
        /// Every child component is added here, and OnUpdate and OnDraw drive the form only through
        /// this manager.
        /// </summary>
        FormComponentManager components = new FormComponentManager();
        string baseFolder = FScene.Content.FContent.PATH_UI + "成员列表/";

#region Create
        Color colorPropertyName = new Color(255f / 255f, 186f / 255f, 78f / 255f);
        public FrmHeroList(Game game)
            : base(game)
        {
            // InitForm must run first because it creates the buttons, list view and hit area whose
            // events are subscribed below; subscribing earlier would hit null fields.
            InitForm();

            // The controller events stay subscribed while the form is hidden, so their handlers
            // keep labels and row controls current between showings.
            GameCenter.Controller.Hero.SyncHero += new EventHandler<SyncHeroEventArgs>(OnSyncHeroEvent);
            GameCenter.Controller.Hero.UnEmployResultEvent += new EventHandler<UnEmployResultEventArgs>(OnUnEmployResultEvent);
            GameCenter.Controller.Hero.WorkResultEvent += new EventHandler<WorkResultEventArgs>(OnWorkResultEvent);
            GameCenter.Controller.Hero.RestResultEvent += new EventHandler<RestResultEventArgs>(OnHeroRestResult);

            GameCenter.Controller.Player.HeroLevelUpEvnet += new EventHandler<HeroLevelUpEventArgs>(Player_HeroLevelUpEvnet);

            m_btnBack.Click += new EventHandler(OnBtnBackClick);
            m_btnEmply.Click += new EventHandler(OnBtnEmplyClick);
            m_btnReSetIndex.Click += new EventHandler(m_btnReSetIndex_Click);
            m_heroListView.Moved += new EventHandler<EventArgs>(m_heroListView_Moved);
            m_hitViewHero.Click += new EventHandler(m_hitViewHero_Click);
        }

        void m_hitViewHero_Click(object sender, EventArgs e)
        {
            if (m_playerHeroSprite != null)
            {
                // The sprite jumps for 900 ms, and the 0-to-1 tween of the same length only serves
                // as a timer whose completion callback opens the main hero's row.
                m_playerHeroSprite.MakeJump(900, 3, 0, 200);
                TweenLite.To(0, 1, 900, Empty.EaseIn, null, () =>
                {
                    // Finds the row whose Hero compares equal with == to the team's main hero; if
                    // there is none, the click does nothing after the jump.
                    var heroInfo = m_heroInfoCtrls.FirstOrDefault(o => o.Hero == GameCenter.Controller.Model.HeroTeam.MainHero);
                    if (heroInfo != null)
                    {
                        heroInfo.FireClick();
                    }
                });
            }
        }

        void m_heroListView_Moved(object sender, EventArgs e)
        {
            // Scrolling clears the pressed look from every row, so a drag that began on a row does
            // not leave it highlighted.
            foreach (var hero in m_heroInfoCtrls)
            {
                hero.LeavePressedState();
            }
        }

        void Player_HeroLevelUpEvnet(object sender, HeroLevelUpEventArgs e)
        {
            // Bind runs before the visibility check, so the labels are refreshed even when the
            // form is hidden.
            Bind();
            if (!this.IsVisable)
            {
                return;
            }

            CHeroInfo heroInfo = this.m_heroInfoCtrls.FirstOrDefault(o => o.Hero.HeroId == e.Hero.HeroId);
            if (heroInfo != null)
            {
                // The HP gain overlay waits for the row's level-up animation to finish, because it
                // is started from that animation's completion callback.
                heroInfo.PlayLevelUp(() =>
                {
                    this.Game.FrmFullScreenAni.PlayHPUpdate(this, e.AddHP, UpdateHPType.LevelUp, e.Hero.IconId);
                });
            }
        }

        void m_btnReSetIndex_Click(object sender, EventArgs e)
        {
            Game.FrmRebuildHeroIndex.ShowDialog();
        }

        void OnHeroListViewClick(object sender, DataListViewEventArgs e)
        {
            // Clicks are forwarded only while the user guide form is visible; in that case any
            // index outside 0..Count-1 is ignored.
            if (this.Game.FrmUserGuid.IsVisable)
            {
                //在第一个英雄没解锁之前屏蔽所有触摸事件
                if (e.ElementIndex >= m_heroInfoCtrls.Count || e.ElementIndex <= -1)
                {
                    return;
                }
                m_heroInfoCtrls[e.ElementIndex].FireClick();
            }
        }

        void OnHeroRestResult(object sender, RestResultEventArgs e)
        {
            // Labels refresh for any rest result; only a failure shows a floating message, whose
            // text is the result enum's description.
            Bind();
            if (e.Result != Adventure.Client.Entity.Hero.RestResult.Success)
            {
                FrmMessage.Float(Adventure.Client.Utils.UIUtils.GetEnumDescription(e.Result));
            }
        }

        void OnBtnEmplyClick(object sender, EventArgs e)
        {
            Game.FrmUnManyEmploy.Show();
        }

        private void OnHeroListViewItemUpdate(int index, int timer, float x, float y)
        {
            // Bounds check, because the list view may ask for an index that no longer has a
            // control, for example after heroes are removed.
            if (index < m_heroInfoCtrls.Count && index > -1)
            {
                CHeroInfo ctrl = m_heroInfoCtrls[index];
                // GuidIndex and FloatX/FloatY record the row index and the untranslated cell
                // position, and they keep these values after the temporary move is undone.
                ctrl.GuidIndex = index;
                ctrl.FloatX = (int)x;
                ctrl.FloatY = (int)y;
                float orignlx = ctrl.X;
                float orignly = ctrl.Y;
                // The control is moved to a position computed from the cell coordinates for the
                // duration of Update and then restored. With X 0, Parent.X 20 and x 52 it runs at
                // 32, and its stored X stays 0 for the next frame.
                ctrl.X = x - ctrl.X - ctrl.Parent.X;
                ctrl.Y = y - ctrl.Y - ctrl.Parent.Y;
                ctrl.Update(timer);
                ctrl.X = orignlx;
                ctrl.Y = orignly;
            }
        }

        void OnHeroListViewItemDraw(FGraphics g, float x, float y, int index)
        {
            if (index < m_heroInfoCtrls.Count && index > -1)
            {
                CHeroInfo ctrl = m_heroInfoCtrls[index];
                float orginalX = ctrl.X;
                float orginalY = ctrl.Y;
                // Draws at the cell's position relative to the form, shifted 10 right. With this.X
                // 200 and x 232 the control draws at 42, then its own X is restored.
                ctrl.X = x - this.X + 10;
                ctrl.Y = y - this.Y;
                ctrl.Draw(g);
                ctrl.X = orginalX;
                ctrl.Y = orginalY;
            }
        }

        void OnBtnBackClick(object sender, EventArgs e)
        {
            Game.FrmAdv.Show();
        }

        void OnWorkResultEvent(object sender, WorkResultEventArgs e)
        {
            // Bind runs before the visibility check, so team counts stay correct even when the
            // result arrives while the form is hidden.
            Bind();
            if (!this.IsVisable)
            {
                return;
            }

            if (e.Result == Adventure.Client.Entity.Hero.WorkResult.Success)
            {
                // Successfully sending out the heroes in team positions 1, 2 or 3 advances the
                // HeroOutFight3, HeroOutFight or HeroOutFight2 guide step respectively. Position 0 triggers
                // none.
                if (GameCenter.Controller.Model.HeroTeam.Heros.Count > 1)
                {
                    if (GameCenter.Controller.Model.HeroTeam.Heros[1].HeroId == e.HeroId)
                    {
                        GameCenter.Controller.Player.UpdateUserGuidStatus(UserGuidTypes.HeroOutFight3);
                    }
                    else if (GameCenter.Controller.Model.HeroTeam.Heros.Count > 2)
                    {
                        if (GameCenter.Controller.Model.HeroTeam.Heros[2].HeroId == e.HeroId)
                        {
                            GameCenter.Controller.Player.UpdateUserGuidStatus(UserGuidTypes.HeroOutFight);
                        }
                        else if (GameCenter.Controller.Model.HeroTeam.Heros.Count > 3 && GameCenter.Controller.Model.HeroTeam.Heros[3].HeroId == e.HeroId)
                        {
                            GameCenter.Controller.Player.UpdateUserGuidStatus(UserGuidTypes.HeroOutFight2);
                        }
                    }
                }

                // Only a successful send-out that matches a row plays the row's out-fight
                // animation and the HP overlay with that hero's current HP.
                CHeroInfo ctrl = m_heroInfoCtrls.FirstOrDefault(o => o.Hero.HeroId == e.HeroId);
                if (ctrl != null)
                {
                    ctrl.PlayerHeroOutfight();
                    this.Game.FrmFullScreenAni.PlayHPUpdate(this, ctrl.Hero.HP, UpdateHPType.Work, ctrl.Hero.IconId);                    
                }
            }
            else
            {
                // Any result other than Success is shown as a floating message built from the enum
                // description.
                FrmMessage.Float(Adventure.Client.Utils.UIUtils.GetEnumDescription(e.Result));
            }
        }

        void OnUnEmployResultEvent(object sender, UnEmployResultEventArgs e)
        {
            Bind();
            if (e.Result == Adventure.Client.Entity.Hero.UnEmployResult.Success)
            {
                // The loop walks a ToArray snapshot because removing items from the list inside a
                // foreach over that same list would throw InvalidOperationException.
                foreach (var item in m_heroInfoCtrls.ToArray())
                {
                    // e.HeroId holds several ids, and every row whose hero id appears in it is
                    // removed. Rows are matched by id, not by position.
                    if (e.HeroId.IndexOf(item.Hero.HeroId) > -1)
                    {
                        m_heroInfoCtrls.Remove(item);
                    }
                }
                // The remaining rows reload their hero data after removals.
                m_heroInfoCtrls.ForEach(o => { o.RefreshHeroData(); });
            }
        }

        void OnSyncHeroEvent(object sender, SyncHeroEventArgs e)
        {
            // First discards every row and rebuilds one per hero in HeroTeam.Heros, in that order.
            if (e.SyncType == Adventure.Client.Entity.Hero.SyncHeroType.First)
            {
                m_heroInfoCtrls.Clear();
                foreach (var hero in GameCenter.Controller.Model.HeroTeam.Heros)
                {
                    CHeroInfo ctrl = new CHeroInfo(this);
                    ctrl.Hero = hero;
                    m_heroInfoCtrls.Add(ctrl);
                }
            }
            // Add appends rows for the heroes in the event without checking for ids already
            // listed; other sync types change nothing here.
            if (e.SyncType == Adventure.Client.Entity.Hero.SyncHeroType.Add)
            {
                foreach (var hero in e.Heros)
                {
                    CHeroInfo ctrl = new CHeroInfo(this);
                    ctrl.Hero = hero;
                    m_heroInfoCtrls.Add(ctrl);
                }
            }
        }

        protected override bool OnShowing()
        {
            Adventure.Client.Entity.Hero.Hero hero = GameCenter.Controller.Model.HeroTeam.MainHero;
            // Any earlier FSprite is removed before a new one is created, so showing the form
            // again replaces the main hero sprite instead of stacking copies.
            components.RemoveByType(typeof(FSprite));
            m_playerHeroSprite = FSprite.CreateSpriteByID(hero.IconId, this);
            // Placed at (104,116), inside the 160x160 hit area that InitForm places at panel
            // offset (56,32).
            m_playerHeroSprite.SetXY(104, 116);
            AddChild(m_playerHeroSprite);
            return base.OnShowing();
        }

        protected override void OnShowed()
        {
            // Data is bound after the form has been shown, and base.OnShowed runs afterwards.
            Bind();
            base.OnShowed();
        }

        /// <summary>
        /// Selection sort by Hero.Index: each pass takes the remaining row with the smallest Index,
        /// and the strict comparison keeps the first one found on ties. Rows with Index 3, 1, 2 end
        /// up in the order 1, 2, 3.
        /// </summary>
        public void ResetIndex()
        {
            List<CHeroInfo> tmpInfoCtrls = new List<CHeroInfo>();
            while (m_heroInfoCtrls.Count > 0)
            {
                CHeroInfo ctrl = null;
                foreach (var info in m_heroInfoCtrls)
                {
                    if (ctrl == null)
                    {
                        ctrl = info;
                    }
                    if (info.Hero.Index < ctrl.Hero.Index)
                    {
                        ctrl = info;
                    }
                }
                if (ctrl == null)
                {
                    break;
                }
                // Each picked row gets the hero object with the same id from the hero controller's
                // list, then reloads its display from it.
                ctrl.Hero = GameCenter.Controller.Hero.Heros.FirstOrDefault(o => o.HeroId == ctrl.Hero.HeroId);
                tmpInfoCtrls.Add(ctrl);
                m_heroInfoCtrls.Remove(ctrl);
                ctrl.RefreshHeroData();
            }
            // After the loop m_heroInfoCtrls is empty, so appending the sorted rows leaves the
            // same controls in Index order.
            m_heroInfoCtrls.AddRange(tmpInfoCtrls);
        }

        private void Bind()
        {
            Adventure.Client.Entity.Hero.HeroTeam heroTeam = GameCenter.Controller.Model.HeroTeam;
            // The team spell properties are refreshed before the team stat labels below read the
            // team's values.
            GameCenter.Controller.Hero.RefreshTeamSpellProperty();
            m_labFangYu.Text = heroTeam.FangYu.ToString();
            m_labShanBi.Text = heroTeam.ShanBi.ToString();
            m_labWangZhe.Text = heroTeam.WangZhe.ToString();
            m_labXianGong.Text = heroTeam.XianGong.ToString();
            m_labName.Text = GameCenter.Controller.Model.PlayerName;

            // Each button's lock state is set from whether its menu is open, so it flips as soon
            // as Bind runs after the menu opens.
            m_btnEmply.IsLocked = !GameCenter.Controller.Player.IsOpenMenu(Adventure.Client.Entity.Character.MenuTypes.Recruit);
            m_btnReSetIndex.IsLocked = !GameCenter.Controller.Player.IsOpenMenu(Adventure.Client.Entity.Character.MenuTypes.HeroIndex);
            // Shown as current/max, for example 2 heroes out of 5 allowed gives "2/5".
            m_labOutFightCount.Text = String.Format("{0}/{1}", heroTeam.CurrentOutHeroCount, heroTeam.MaxWorker);
            // The VIP label is "+" followed by the extra workers from the player's VIP level
            // template, for example "+1".
            m_labVipOutFightCount.Text = "+" + GameCenter.Controller.Model.Player.VipLevelTemplate.AddWorker;

            BindHero();
        }

        /// <summary>
        /// Split out from Bind because OnUpdate calls it every frame, so money and max HP stay
        /// current without waiting for an event.
        /// </summary>
        private void BindHero()
        {
            Adventure.Client.Entity.Character.Res res = GameCenter.Controller.Model.Res;
            m_labMoney.Text = res.Money.ToString();
            Adventure.Client.Entity.Hero.HeroTeam heroTeam = GameCenter.Controller.Model.HeroTeam;
            m_labHP.Text = heroTeam.MaxHP.ToString();
        }

        /// <summary>
        /// Overrides without calling base and drives all children through the component manager
        /// after refreshing money and HP.
        /// </summary>
        protected override void OnUpdate(int milliseconds)
        {
            BindHero();
            components.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
        }

        /// <summary>
        /// 判断是否有强化武器
        /// </summary>
        /// <returns></returns>
        public bool CanShowWeaponUpHint(Adventure.Client.Entity.Hero.Hero tmpHero)
        {
            // Returns false for a null hero or a hero that is not out fighting, before any cost
            // lookup.
            if (tmpHero == null || tmpHero.IsOutFight == false)
            {
                return false;
            }
            // Stays true if the next level's cost lists no resources. It becomes false at the
            // first resource whose bag amount is below the required count.
            bool result = true;
            // The player hero's weapon uses the artifact upgrade cost table, and every other hero
            // uses the weapon cost table.
            if (tmpHero.IsPlayer)
            {
                int count = Templates.UpgradeArtifactCost.Count;
                int level = tmpHero.WeaponLevel + 1;
                // The next level must be below the table count. With 10 entries and WeaponLevel 9
                // the next level is 10, so there is no further upgrade and the result is false.
                if (level >= count)
                {
                    return false;
                }
                Adventure.Client.Entity.Template.Fight.UpgradeArtifactCost cost = Templates.GetUpgradeArtifactCost(level);
                for (int i = 0; i < cost.NeedResourceIdList.Count; i++)
                {
                    // The id and count lists are read pairwise by the same index.
                    int resId = cost.NeedResourceIdList[i];
                    int needCount = cost.NeedResourceCountList[i];
                    if (GameCenter.Controller.Bag.GetResouce(resId) < needCount)
                    {
                        result = false;
                        break;
                    }
                }

                //可强化等级与主角武器等级一致时才体现
                int count1 = 0;
                // Counts the artifact status entries that are not Lock.
                for (int i = 0; i < GameCenter.Controller.Model.Artifact.Status.Count; i++)
                {
                    if (GameCenter.Controller.Model.Artifact.Status[i].Status != Adventure.Client.Entity.Hero.ArtifactStatusType.Lock)
                    {
                        count1++;
                    }
                }
                // The player also needs more unlocked artifact entries than the current weapon
                // level. With 3 unlocked and WeaponLevel 3 the hint stays off even when resources
                // suffice.
                result = result && count1 > tmpHero.WeaponLevel;

            }
            else
            {
                // Same next-level bound and resource check as above, using the weapon cost table
                // and with no artifact condition.
                int count = Templates.WeaponCost.Count;
                int level = tmpHero.WeaponLevel + 1;
                if (level >= count)
                {
                    return false;
                }
                Adventure.CLient.Entity.Template.Fight.UpgradeWeaponCost cost = Templates.GetWeaponCost(level);
                for (int i = 0; i < cost.NeedResourceIdList.Count; i++)
                {
                    int resId = cost.NeedResourceIdList[i];
                    int needCount = cost.NeedResourceCountList[i];
                    if (GameCenter.Controller.Bag.GetResouce(resId) < needCount)
                    {
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 英雄觉醒效果
        /// </summary>
        /// <returns></returns>
        public bool CanShowHeroAwakeHint(Adventure.Client.Entity.Hero.Hero tmpHero)
        {
            // The cost entry is the one whose Level equals the hero's current awake count. With no
            // such entry the hint is off.
            Adventure.Client.Entity.Template.Fight.AwakeCost template = Templates.AwakeCosts.FirstOrDefault(o => o.Level == tmpHero.AwakeCount);
            if (template == null)
            {
                return false;
            }
            // No hint once the awake count reaches the hero template's awake limit.
            if (tmpHero.AwakeCount >= tmpHero.HeroTemplate.AwakeCount)
            {
                return false;
            }
            Adventure.Client.Entity.Character.Res res = GameCenter.Controller.Model.Res;
            // Statue must at least equal the cost and money must exceed it, so money exactly equal
            // to the cost returns false. The hero must also be level 30 or higher.
            return res.Statue >= template.Statue
                && res.Money > template.Money
                && tmpHero.Level >= 30;
        }

        /// <summary>
        /// Every child goes through the component manager, the only place OnUpdate and OnDraw
        /// reach.
        /// </summary>
        void AddChild(ComponentBase c)
        {
            components.Add(c);
        }
#endregion

        public override string[] UsingImageRoot
        {
            get
            {
                // The only image root is the folder every asset in InitForm is loaded from.
                return new string[] { baseFolder };
            }
        }

        private void InitForm()
        {
            m_panel = new C3Panel(this, FContent.LoadImage(baseFolder + "Top_Panel.png"), FContent.LoadImage(baseFolder + "Middle_Panel.png"), FContent.LoadImage(baseFolder + "Bottom_Panel.png"));
            m_panel.Y = 0;

            // The list shows whole 168-unit rows in the logical height left after 368 units. With
            // a logical height of 1136, (1136-368)/168 truncates to 4 rows, a list height of 672.
            int count = (int)((Game.LOGIC_HEIGHT - 368) / 168);
            int height = count * 168;
   

            // The panel adds 338 units to the list height, 1010 in the example, and the form's Y
            // centres it vertically, (1136-1010)/2 = 63.
            m_panel.Height = height + 200 + 138;
            this.Y = (Game.LOGIC_HEIGHT - m_panel.Height) / 2;

            m_heroListView = new CDataListView(this) { GuidName = "英雄列表" };
            m_heroListView.SetXY(32, 198);
            m_heroListView.Click += new EventHandler<DataListViewEventArgs>(OnHeroListViewClick);
            // One column of 660x168 cells gives one hero row per cell, matching the 168-unit step
            // used for the list height.
            m_heroListView.ColumnShowCount = 1;
            m_heroListView.DataSize = new Vector2(660, 168);
            m_heroListView.InputSize = m_heroListView.DrawSize = new Vector2(660, height);
            // The list length always follows the number of row controls, so adding or removing
            // controls changes the rows with no extra notification.
            m_heroListView.GetDataLength += new Func<int>(() => { return m_heroInfoCtrls.Count; });
            m_heroListView.UpdataData += new Action<int, int, float, float>(OnHeroListViewItemUpdate);
            m_heroListView.DrawData += new Action<FGraphics, float, float, int>(OnHeroListViewItemDraw);
            // The overscroll limit is set to one row height.
            m_heroListView.MAX_OVER_Y = 168;
            m_heroListView.EnableMoveFixedY = true;
            m_heroListView.SpeedTimes = -10;
            m_heroListView.EnableAnimation = true;
            m_heroListView.ScrollTriggerDistance = 5;
            m_heroListView.SpeedTimes = -10;
            m_heroListView.ScrollSpeed = 2.5f;
            m_heroListView.ScrollSpeedx2 = 6.0f;


            AddChild(m_panel);
            AddChild(m_heroListView);

            int x1 = 500;
            int x2 = 604;

            // Each stat icon has a label 46 units to its right and 6 units lower. The two columns
            // start at x1 and x2.
            AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + "FirstStrike.png", x1, 86));

            m_labXianGong = ProgressBarExtend.CreateTextArea(this, x1 + 46, 92);
            AddChild(m_labXianGong);

            AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + "deffense.png", x2, 86));
            m_labFangYu = ProgressBarExtend.CreateTextArea(this, x2 + 46, 92);
            AddChild(m_labFangYu);

            AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + "evade.png", x1, 130));
            m_labShanBi = ProgressBarExtend.CreateTextArea(this, x1 + 46, 136);
            AddChild(m_labShanBi);

            AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + "king.png", x2, 126));
            m_labWangZhe = ProgressBarExtend.CreateTextArea(this, x2 + 46, 136);
            AddChild(m_labWangZhe);

            AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + "coin.png", 500, 30));
            m_labMoney = ProgressBarExtend.CreateTextArea(this,  560, 38);
            AddChild(m_labMoney);

            m_labName = ProgressBarExtend.CreateTextArea(this, 216, 38);
            AddChild(m_labName);

            AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + "fighting.png", 178, 80));
            m_labHP = ProgressBarExtend.CreateTextArea(this, 216, 92);
            AddChild(m_labHP);

            AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + "staff.png", 182, 130));
            m_labOutFightCount = ProgressBarExtend.CreateCenterTextArea(this, 270, 144);
            AddChild(m_labOutFightCount);

            // The green VIP bonus label sits 50 units to the right of the out-fight count, and its
            // button is 40 further right and 22 higher.
            m_labVipOutFightCount = ProgressBarExtend.CreateCenterTextArea(this, m_labOutFightCount.X + 50, m_labOutFightCount.Y);
            m_labVipOutFightCount.FontColor = Color.green;
            AddChild(m_labVipOutFightCount);

            var img = FContent.LoadImage(baseFolder + "vip增加上限.png");
            btnVipAddOutFightCount = new CButtonZoom(this, img, null);
            btnVipAddOutFightCount.SetXY(m_labVipOutFightCount.X + 40, m_labVipOutFightCount.Y - 22);
            AddChild(btnVipAddOutFightCount);
            // The VIP button only opens the VIP form.
            btnVipAddOutFightCount.Click += (s, e) =>
            {
                Game.FrmVip.Show();
            };

            FImage imgBtnNormal = FContent.LoadImage(baseFolder + "EnlistButton_normal.png");
            FImage imgBtnLock = FContent.LoadImage(baseFolder + "招募-未开启.png");
            // Both menu buttons get a normal image and a locked image plus the menu type whose
            // open state Bind uses to lock or unlock them.
            m_btnEmply = new CButtonMenuLock(this, imgBtnNormal, imgBtnLock, MenuTypes.Recruit);
            m_btnEmply.X = 492;
            // The bottom buttons are placed from the panel height, so they follow the panel when
            // the row count changes.
            m_btnEmply.Y = m_panel.Height - 100;
            AddChild(m_btnEmply);
            imgBtnNormal = FContent.LoadImage(baseFolder + "MemberSequenceButton.png");
            m_btnReSetIndex = new CButtonMenuLock(this, imgBtnNormal, imgBtnLock, MenuTypes.HeroIndex);
            m_btnReSetIndex.X = 310;
            m_btnReSetIndex.Y = m_btnEmply.Y;
            AddChild(m_btnReSetIndex);


            imgBtnNormal = FContent.LoadImage(baseFolder + "BackButton.png");
            m_btnBack = new CButtonZoom(this, imgBtnNormal) { GuidName = "返回" };
            m_btnBack.X = 40;
            m_btnBack.Y = m_panel.Height - 116;
            AddChild(m_btnBack);

            // The hit area is placed from the panel's position and covers the main hero sprite, so
            // clicking it runs the jump and opens the main hero's row.
            m_hitViewHero = ProgressBarExtend.CreateHitArea(this, m_panel.X + 56, m_panel.Y + 32, 160, 160);
            m_hitViewHero.GuidName = "主角英雄";
            AddChild(m_hitViewHero);
        }

    }
}
