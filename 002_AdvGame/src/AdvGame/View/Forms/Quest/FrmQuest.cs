/*
 * Shows a full-screen achievement screen with three tabs, each listing one group of achievement
 * records from the achievement controller: the day group, the many-day circle group and the once
 * group. Selecting a tab rebuilds m_datas and, from it, the claim buttons, description blocks and
 * sprite cache that the list view's draw and update callbacks read by row index. When a reward is
 * received, the controller event reselects the current tab and recomputes the claim flags.
 * refreshCanget scans all three groups for Finish records, to mark tabs with a hint and to answer
 * CanGet.
 */
using AdvGame.FScene;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using Adventure.Client.Entity.Achievements;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DogSE.Library;
using DogSE.Library.Util;
using Adventure.Client.Logic.Controller.Achievement;
using AdvGame.RichText;
using Adventure.Client.Entity.Common;
using AdvGame.FScene.Content;
using AdvGame.FScene.Input;

namespace AdvGame.View.Forms.Quest
{
    internal class FrmQuest : FrmRecordClient
    {
        private FImage m_bg;
        private FImage m_brownPanel;
        private FImage m_TitleBarGrey;
        private FImage m_TitleBarNormal;
        private FImage m_chengJiu;
        private FImage m_meiRiRenWu;
        private FImage m_qiRiRenWu;
        private FImage m_panel;
        private FImage m_icon;
        private FImage m_shadow;
        private FImage m_timerbg;
        private CTab m_tab;
        private CDataListView dataList;
        private CButtonZoom m_btnReturn;
        /// <summary>
        /// Rows currently listed, sorted and filtered; null until the first tab selection in the
        /// constructor. m_gets and m_descriptions are rebuilt with the same length and order, so
        /// index i in all three arrays refers to the same record.
        /// </summary>
        private AchievementLog[] m_datas;
        private CButtonZoom[] m_gets;
        private RichTextBlock2[] m_descriptions;
        /// <summary>
        /// Animated icon sprites keyed by row index, created lazily by whichever list callback
        /// reaches the row first.
        /// </summary>
        private Dictionary<int, FSprite> m_spriteDict;
        /// <summary>
        /// True when any of the three groups held at least one Finish record the last time
        /// refreshCanget ran.
        /// </summary>
        private bool _canget = false;
        private FImage imghint = null;

        public override FrmType Type {
            get { return FrmType.FillScreen; }
        }

        public override WimdowsType WimdowsType => WimdowsType.FrmQuest;

        public override string[] UsingImageRoot {
            get {
                return new string[] {
					FContent.PATH_UI + "成就"
				};
            }
        }

        /// <summary>
        /// Reselecting tab 0 on every show rebuilds the rows from current controller data before
        /// the claim flags are refreshed.
        /// </summary>
        protected override void OnShowed() {
            if (this.Game.FrmMoneyCheats.IsVisable) {
                this.Game.FrmMoneyCheats.Close();
            }
            m_tab.Select(0);
            refreshCanget();
            base.OnShowed();
        }

        /// <summary>
        /// Recomputes the flags only on frames whose count is a multiple of 60, so a caller polling
        /// every frame may see a result up to 59 frames old.
        /// </summary>
        public bool CanGet() {
            if (UnityEngine.Time.frameCount % 60 == 0) {
                refreshCanget();
            }
            return _canget;
        }

        /// <summary>
        /// The flags are cleared first, and each loop stops at the first Finish record in its
        /// group, so a group with none leaves its tab unmarked.
        /// </summary>
        private void refreshCanget() {
            _canget = false;
            tabhits[0] = false;
            tabhits[1] = false;
            tabhits[2] = false;
            foreach (var item in GameCenter.Controller.Achievement.GetDayAchievements()) {
                if (item.Status == AchievementStatus.Finish) {
                    _canget = true;
                    tabhits[0] = true;
                    break;
                }
            }
            foreach (var item in GameCenter.Controller.Achievement.GetManyDayCircleAchievements()) {
                if (item.Status == AchievementStatus.Finish) {
                    _canget = true;
                    tabhits[1] = true;
                    break;
                }
            }
            foreach (var item in GameCenter.Controller.Achievement.GetOnceAchievements()) {
                if (item.Status == AchievementStatus.Finish) {
                    _canget = true;
                    tabhits[2] = true;
                    break;
                }
            }
        }

        /// <summary>
        /// One flag per tab in tab order (day, many-day circle, once); OnDraw draws the hint image
        /// over each tab whose flag is set.
        /// </summary>
        bool[] tabhits = new bool[3];

        /// <summary>
        /// Chooses the form the return button opens; FrmQuestDone sets it before showing this form.
        /// </summary>
        public ReturnWhere ReturnToWhere = ReturnWhere.Activity;
        public FrmQuest(Game game) : base(game) {
            m_icon = FContent.LoadImage(FContent.PATH_UI + "成就/荣誉大厅icon.png");
            m_bg = FContent.LoadImage(FContent.PATH_UI + "成就/PanelBG.png");
            m_brownPanel = FContent.LoadImage(FContent.PATH_UI + "成就/BrownPanel.png");
            m_TitleBarGrey = FContent.LoadImage(FContent.PATH_UI + "成就/TitleBarGrey.png");
            m_TitleBarNormal = FContent.LoadImage(FContent.PATH_UI + "成就/TitleBarNormal.png");
            m_chengJiu = FContent.LoadImage(FContent.PATH_UI + "成就/成就.png");
            m_meiRiRenWu = FContent.LoadImage(FContent.PATH_UI + "成就/每日任务.png");
            m_qiRiRenWu = FContent.LoadImage(FContent.PATH_UI + "成就/七日任务.png");
            m_panel = FContent.LoadImage(FContent.PATH_UI + "成就/详细面板.png");
            m_shadow = FContent.LoadImage(FContent.PATH_UI + "成就/shadow.png");
            m_timerbg = FContent.LoadImage(FContent.PATH_UI + "成就/倒计时底_03.png");
            imghint = FContent.LoadImage(FContent.PATH_UI + "成就/hint.png");


            m_spriteDict = new Dictionary<int, FSprite>();


            m_btnReturn = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "成就/BackButton.png"), null, 0, 42, (int)Game.LOGIC_HEIGHT - 170 - 15);
            m_btnReturn.Click += (s, e) => {
                // Activity and Adv both open FrmAdv; a value not tested here leaves the click
                // without effect.
                if (ReturnToWhere == ReturnWhere.MyBase) {
                    Game.FrmMyBase.Show();
                }
                else if (ReturnToWhere == ReturnWhere.Activity) {
                    Game.FrmAdv.Show();
                }
                else if (ReturnToWhere == ReturnWhere.Adv) {
                    Game.FrmAdv.Show();
                }
                else if (ReturnToWhere == ReturnWhere.Friends) 
                {
                    Game.FrmFriends.Show();
                }
            };
            m_tab = new CTab(this, m_TitleBarNormal, m_TitleBarGrey);
            // This width also places the strip below and each tab's hint in OnDraw.
            m_tab.TabWidth = m_TitleBarNormal.Width - 8;
            m_tab.AddTab(m_meiRiRenWu, () =>
            {
                // Sorted by OrderId, then stably re-sorted by a status key, so records with equal
                // keys keep OrderId order. Finish keys on OrderId; Active on 100000 plus the
                // unfinished share scaled to 100000, so 3 of 4 done gives 125000 and sorts ahead
                // of 1 of 4 at 175000; Receive adds 1000000 and UnActive 10000000 to OrderId; any
                // other status keys as 0.
                m_datas = GameCenter.Controller.Achievement.GetDayAchievements().OrderBy(o =>
                {
                    return o.Template.OrderId;
                }).OrderBy(o =>
                {
                    switch (o.Status) {
                        case AchievementStatus.Finish:
                            return o.Template.OrderId; //有序
                        case AchievementStatus.Active:
                            return 1 * 100000 + (int)(100000 - ((((float)o.TotalCount) / o.ConditionCount) * 100000)); //有序
                        case AchievementStatus.Receive:
                            return 10 * 100000 + o.Template.OrderId;
                        case AchievementStatus.UnActive:
                            return 100 * 100000 + o.Template.OrderId;
                    }
                    return 0;
                }).ToArray();
                // Filtering runs before the buttons and text blocks are built, so those arrays
                // match the filtered rows.
                FilteMData();
                // The sprite cache is keyed by row index, so it must be emptied whenever the rows
                // change.
                m_spriteDict.Clear();
                m_gets = new CButtonZoom[m_datas.Length];
                for (int i = 0; i < m_datas.Length; i++) {
                    var t = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "成就/领取.png"), null);
                    m_gets[i] = t;
                    t.Tag = m_datas[i];
                    // Each handler reads its record from the button's Tag and asks the controller
                    // to receive that record's reward by TemplateId.
                    t.Click += (s, e) => {
                        AchievementLog v = (s as CButtonZoom).Tag as AchievementLog;
                        GameCenter.Controller.Achievement.RecieveAchievementReward(v.TemplateId);
                    };
                }
                m_descriptions = new RichTextBlock2[m_datas.Length];
                for (int i = 0; i < m_datas.Length; i++) {
                    m_descriptions[i] = new RichTextBlock2(this);
                    m_descriptions[i].MaxWidth = 500;
                    m_descriptions[i].Text = m_datas[i].Template.Describe;
                }
                return true;
            }
            );
            // Same rebuild as the day tab, but from the many-day circle group.
            m_tab.AddTab(m_qiRiRenWu, () =>
            {
                m_datas = GameCenter.Controller.Achievement.GetManyDayCircleAchievements().OrderBy(x =>
                {
                    return x.Template.OrderId;
                }).OrderBy(x =>
                {
                    switch (x.Status) {
                        case AchievementStatus.Finish:
                            return x.Template.OrderId; //有序
                        case AchievementStatus.Active:
                            return 1 * 100000 + (int)(100000 - ((((float)x.TotalCount) / x.ConditionCount) * 100000)); //有序
                        case AchievementStatus.Receive:
                            return 10 * 100000 + x.Template.OrderId;
                        case AchievementStatus.UnActive:
                            return 100 * 100000 + x.Template.OrderId;
                    }
                    return 0;
                }).ToArray();
                FilteMData();
                m_spriteDict.Clear();
                m_gets = new CButtonZoom[m_datas.Length];
                for (int i = 0; i < m_datas.Length; i++) {
                    var t = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "成就/领取.png"), null);
                    m_gets[i] = t;
                    t.Tag = m_datas[i];
                    t.Click += (s, e) => {
                        AchievementLog v = (s as CButtonZoom).Tag as AchievementLog;
                        GameCenter.Controller.Achievement.RecieveAchievementReward(v.TemplateId);
                    };
                }
                m_descriptions = new RichTextBlock2[m_datas.Length];
                for (int i = 0; i < m_datas.Length; i++) {
                    m_descriptions[i] = new RichTextBlock2(this);
                    m_descriptions[i].MaxWidth = 500;
                    m_descriptions[i].Text = m_datas[i].Template.Describe;
                };
                return true;
            }
            );
            // Same rebuild for the once group; OnDraw shows no countdown for this tab.
            m_tab.AddTab(m_chengJiu, () =>
            {
                m_datas = GameCenter.Controller.Achievement.GetOnceAchievements().OrderBy(o =>
                {
                    return o.Template.OrderId;
                }).OrderBy(o =>
                {
                    switch (o.Status) {
                        case AchievementStatus.Finish:
                            return o.Template.OrderId; //有序
                        case AchievementStatus.Active:
                            return 1 * 100000 + (int)(100000 - ((((float)o.TotalCount) / o.ConditionCount) * 100000)); //有序
                        case AchievementStatus.Receive:
                            return 10 * 100000 + o.Template.OrderId;
                        case AchievementStatus.UnActive:
                            return 100 * 100000 + o.Template.OrderId;
                    }
                    return 0;
                }).ToArray();
                FilteMData();
                m_spriteDict.Clear();
                m_gets = new CButtonZoom[m_datas.Length];
                for (int i = 0; i < m_datas.Length; i++) {
                    var t = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "成就/领取.png"), null);
                    m_gets[i] = t;
                    t.Tag = m_datas[i];
                    t.Click += (s, e) => {
                        AchievementLog v = (s as CButtonZoom).Tag as AchievementLog;
                        GameCenter.Controller.Achievement.RecieveAchievementReward(v.TemplateId);
                    };
                }
                m_descriptions = new RichTextBlock2[m_datas.Length];
                for (int i = 0; i < m_datas.Length; i++) {
                    m_descriptions[i] = new RichTextBlock2(this);
                    m_descriptions[i].MaxWidth = 500;
                    m_descriptions[i].Text = m_datas[i].Template.Describe;
                };
                return true;
            }
            );
            // Shifted left by one tab width from 370, so the first tab ends at x 370.
            m_tab.X = 370 - m_tab.TabWidth;
            m_tab.Y = 261;
            dataList = new CDataListView(this);
            dataList.X = 44;
            dataList.Y = 311;
            dataList.ColumnShowCount = 1;
            // The list spans the full logical width; its height is the logical height minus 536
            // (315 + 158 + 100 - 40 + 3), e.g. 184 for a height of 720.
            dataList.InputSize = dataList.DrawSize = new Vector2((Game.LOGIC_WIDTH), ((Game.LOGIC_HEIGHT - 315f - 158f - 100f) + 40f) - 3f);
            // Called per visible row with the list's position for that row; each row is pushed
            // down 10 units, matching the extra 10 in DataSize, and indexes outside m_datas are
            // ignored.
            dataList.DrawData = (g, px, py, i) => {
                py += 10;
                if (i < 0 || i >= m_datas.Length) { return; }
                AchievementLog v = m_datas[i];
                g.Draw(m_panel, px, py, 0);

                if (v.Template.IconType == (Int32)AchievementIconTypes.Sprite) {
                    // Animated icons are cached by row index; the cache is cleared whenever the
                    // rows are rebuilt, so a row never reuses another achievement's sprite.
                    if (!m_spriteDict.ContainsKey(i)) {
                        m_spriteDict[i] = FSprite.CreateSpriteByID(v.Template.IconId, this);
                    }
                    // Components owned by the form are placed by subtracting the form's X and Y
                    // from the row position, while direct g.Draw calls use px and py unchanged.
                    m_spriteDict[i].X = px - X + 21 + 55;
                    m_spriteDict[i].Y = py - Y + 18 + 110 - 20;
                    m_spriteDict[i].Draw(g);
                } else {
                    // Static icons are centred in a 110-unit square at offset 21,18; an
                    // 80-unit-wide icon starts at px + 36.
                    FImage icon = FContent.LoadIcon(v.Template.IconId, AdvGame.FScene.Content.IconType.Normal);
                    g.Draw(icon, px + 21 + (110 - icon.Width) / 2f, py + 18 + (110 - icon.Height) / 2f, 1);
                }
                g.Text(v.Template.Name, px + 155, py + 28, Color.yellow);
                m_descriptions[i].X = px - X + 155;
                m_descriptions[i].Y = py - Y + 70;
                m_descriptions[i].Draw(g);

                // The right column shows the claim button for Finish, the received label for
                // Receive, and TotalCount/ConditionCount progress otherwise, e.g. 3/10.
                if (v.Status == AchievementStatus.Finish) {
                    // The button's right edge lands at row x + 585, whatever its width.
                    m_gets[i].X = px - X + 547 + 38 - m_gets[i].Bounds.width;
                    m_gets[i].Y = py - Y + 70;
                    m_gets[i].Draw(g);
                } else if (v.Status == AchievementStatus.Receive) {
                    g.AnchorRightText(Lang.Trans("已领取"), px + 547 + 30, py + 70, new Color(0.211765f, 0.513725f, 0.117647f));
                } else {
                    g.AnchorRightText(v.TotalCount + "/" + v.ConditionCount, px + 547 + 30, py + 70, new Color(0.211765f, 0.513725f, 0.117647f));
                }
            };
            // Mirrors the positions used in DrawData so animated sprites advance and only the
            // claim buttons of Finish rows get Update calls.
            dataList.UpdataData = (i, timer, px, py) => {
                py += 10;
                if (i < 0 || i >= m_datas.Length) { return; }
                if (m_datas[i].Template.IconType == (Int32)AchievementIconTypes.Sprite) {
                    if (!m_spriteDict.ContainsKey(i)) {
                        m_spriteDict[i] = FSprite.CreateSpriteByID(m_datas[i].Template.IconId, this);
                    }
                    m_spriteDict[i].X = px - X + 21 + 55;
                    m_spriteDict[i].Y = py - Y + 18 + 110 - 20;
                    m_spriteDict[i].Update(timer);
                }
                if (m_datas[i].Status == AchievementStatus.Finish) {
                    m_gets[i].X = px - X + 547 + 38 - m_gets[i].Bounds.width;
                    m_gets[i].Y = py - Y + 70;
                    m_gets[i].Update(timer);
                }
            };
            // m_datas may be null before the first tab selection; the list then reports zero rows.
            dataList.GetDataLength = () => {
                return m_datas == null ? 0 : m_datas.Length;
            };
            // Row height is the panel height plus 10, the same offset each callback adds to py.
            dataList.DataSize = new Vector2(m_panel.Width, m_panel.Height + 10);
            // Selecting tab 0 here fills m_datas and its arrays before the list can draw.
            m_tab.Select(0);
            // Handlers are subscribed once, here in the constructor.
            GameCenter.Controller.Achievement.NewAchievementEvent += Achievement_NewAchievementEvent;
            GameCenter.Controller.Achievement.FinishAchievementEvent += Achievement_FinishAchievementEvent;
            GameCenter.Controller.Achievement.RecieveAchievementsEvent += Achievement_RecieveAchievementsEvent;
        }

        /// <summary>
        /// Reselecting the current tab rebuilds its rows, so a received record shows the received
        /// label or is dropped by FilteMData when its next record is in the list.
        /// </summary>
        void Achievement_RecieveAchievementsEvent(object sender, RecieveAchievementsEventArgs e) {
            m_tab.Select(m_tab.SelectedIndex);
            refreshCanget();
        }
        //完成成就时
        private void Achievement_FinishAchievementEvent(object sender, ChangeAchievementEventArgs e) {
            //每日任务不弹
            if (e.UpdateData.Length > 0 && e.UpdateData[0].Template.AchievementType != AchievementTypes.DayCircle) {
                // The callback returns false without showing anything while any listed form is
                // visible, an employ animation plays, windows are queued, loading shows, or the
                // fight form is visible; it returns true without a popup when this form is
                // visible, and otherwise shows FrmQuestDone and returns true.
                Game.Invoke((timer) => {
                    if (Game.FrmEmployManyHero.IsVisable) { return false; }
                    if (Game.FrmBox.IsVisable) { return false; }
                    if (Game.FrmCrit.IsVisable) { return false; }
                    if (Game.FrmEmploy.IsAnimPlaying) { return false; }
                    if (Game.FrmMoneyCheats.IsVisable) { return false; }
                    if (Game.FrmFengShen.IsVisable) { return false; }
                    if (Game.FrmBag2.IsVisable) { return false; }
                    if (Workflow.WindowQueueCount == 0 && !Game.FrmLoading.IsVisable) {
                        if (Game.FrmQuest.IsVisable) {
                            return true;
                        }
                        if (Game.FrmFight.IsVisable) {
                            return false;
                        }
                        Game.FrmQuestDone.ShowDialog();
                        return true;
                    }
                    return false;
                });
            }
        }

        //完成新成就时
        private void Achievement_NewAchievementEvent(object sender, ChangeAchievementEventArgs e) {
            //每日任务不弹
            if (e.UpdateData.Length > 0 && e.UpdateData[0].Template.AchievementType != AchievementTypes.DayCircle) {
                // No popup is shown while this form is already visible.
                if (Game.FrmQuest.IsVisable) {
                    return;
                }
                Game.FrmNewQuest.ShowDialog();
            }
        }

        /// <summary>
        /// Drops each Receive record whose NextId matches the Id of a record in the same list,
        /// keeping the rest in order; e.g. a received record with NextId 7 is removed when record 7
        /// is present. A null m_datas is left unchanged.
        /// </summary>
        private void FilteMData() {
            if (m_datas != null) {
                List<AchievementLog> orlt = new List<AchievementLog>();

                for (int i = 0; i < m_datas.Length; i++) {
                    bool hasnext = false;
                    if (m_datas[i].Status == AchievementStatus.Receive)
                    {
                        int nextid = m_datas[i].Template.NextId;
                        for (int o = 0; o < m_datas.Length; o++)
                        {
                            if (m_datas[o].Template.Id == nextid)
                            {
                                hasnext = true; break;
                            }
                        }
                    }
                    if (!hasnext)
                    {
                        orlt.Add(m_datas[i]);
                    }
                }

                m_datas = orlt.ToArray();
            }

        }

        /// <summary>
        /// Rows, claim buttons and sprites are not updated here; they get their updates through the
        /// list's UpdataData callback.
        /// </summary>
        protected override void OnUpdate(int milliseconds) {
            m_btnReturn.Update(milliseconds);
            dataList.Update(milliseconds);
            m_tab.Update(milliseconds);
        }

        protected override void OnDraw(AdvGame.FScene.Graphics.FGraphics g) {
            g.ScaleYDraw(m_bg, 0, 158, 350, 300, (int)Game.LOGIC_HEIGHT - 104 - 158);
            g.ScaleYDraw(m_brownPanel, 23, 293, 50, 50, (int)Game.LOGIC_HEIGHT - 320 - 158 - 12);
            g.Draw(m_icon, 65, 50, 0);
            // The countdown shows on the day tab, using the day refresh time, and on the circle
            // tab, using the week refresh time; its text is hidden once that time has passed.
            if (m_tab.SelectedIndex != 2) {
                var vv = (int)(m_btnReturn.Y) + 5;
                g.Draw(m_timerbg, X + 652 - m_timerbg.Width + 25, vv, 0);
                var timeSpan = (m_tab.SelectedIndex == 0 ? GameCenter.Controller.Model.Player.NextRefreshDayAchievementTime : GameCenter.Controller.Model.Player.NextRefreshWeekAchievementTime) - DogSE.Library.Time.OneServer.NowTime;
                if (timeSpan.TotalSeconds > 0) {
                    // Hours, minutes and seconds are zero-padded to two digits, so 1 day 3 h 5 min
                    // 9 s shows 1, 03, 05 and 09.
                    g.Text(Lang.TransFormat("{0}天 {1}:{2}:{3}", new object[] { timeSpan.Days, timeSpan.Hours.ToString().PadLeft(2, '0'), timeSpan.Minutes.ToString().PadLeft(2, '0'), timeSpan.Seconds.ToString().PadLeft(2, '0') }), X + 652 - m_timerbg.Width + 42 + 25 + 3, vv + 7, Color.white);
                }
            }
            dataList.Draw(g);
            m_tab.Draw(g);
            // Each hint sits 20 units left of its tab's right edge, e.g. the second tab's at
            // m_tab.X + 2 × TabWidth − 20 past the form's X.
            for (int i = 0; i < tabhits.Length; i++) {
                if (tabhits[i]) {
                    g.Draw(imghint, m_tab.X + X + (i + 1) * m_tab.TabWidth - 20, m_tab.Y + Y, null, null, 0, new Vector2(1, 1));
                }
            }
            // Drawn last so the return button stays above the list and tabs.
            m_btnReturn.Draw(g);
        }
    }
}
