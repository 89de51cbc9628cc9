/*
 * Runs the arena screen: a scrolling list of challenge targets, a bar of remaining challenges, a
 * win-progress bar with 1, 4 and 9 win reward markers, two artifact buttons and a paid refresh
 * with a countdown. Arena and achievement controller events drive it. SyncArena resets the markers
 * and rebinds, and ChallengeResult remembers which target card was fought and whether it was won.
 * Closing the fight window after an arena fight then plays the win or loss animation. Bind
 * rebuilds the challengePlayer array from the model, and the list view reads that array through
 * GetItemLength, UpdateItem and DrawItem. OnUpdate polls the refresh time and asks the server to
 * reopen the arena.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client;
using Adventure.Client.Entity.Achievements;
using Adventure.Client.Entity.Arean;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Item;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Global;
using Adventure.Client.Logic;
using Adventure.Client.Logic.Controller.Achievement;
using DogSE.Library.Time;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.TweenLite;
using AdvGame.RichText;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using Adventure.Client.Logic.Controller.Arena;
using AdvGame.FScene.Content;
using DogSE.Library.Log;
using UnityEngine;
using Adventure.Client.Utils;
using AdvGame.Utils;
using DogSE.Library.Util;

namespace AdvGame.View.Forms.Arena
{
    class FrmArena : FrmRecordClient
    {
        /// <summary>
        /// Artifact achievement updates that arrive between a challenge and its win animation; the
        /// delayed step of PlayerWinAni replays them, then clears the list.
        /// </summary>
        readonly List<UpdateAchievementEventArgs> lastUpdateAchievements = new List<UpdateAchievementEventArgs>();
        /// <summary>
        /// Fixed notification id, so OnSyncArena can cancel the pending arena notification before
        /// scheduling a new one.
        /// </summary>
        private const int AreanNotifyId = 10;
        /// <summary>
        /// Set by Arena_ChallengeResult and read by FrmFight_Closed to choose between the win and
        /// the loss animation.
        /// </summary>
        bool animationIsWin;
        /// <summary>
        /// Card that matched the last successful challenge; PlayerWinAni looks it up again by Tag
        /// because Bind replaces every card.
        /// </summary>
        CChallengePlayer animationPlayer;
        /// <summary>
        /// OnTargetClick ignores clicks before this time and sets it to one second after each
        /// challenge it sends, so clicks are throttled to one request per second.
        /// </summary>
        DateTime nextCallengeTime = DateTime.MinValue;
        private CDataListView m_dataView;
        private CButton btnRefersh;
        private FImage m_imgCharacterBackgroundWin;
        private FImage m_imgCharacterBackgroundNotChallenge;
        private FImage m_imgCharacterBackgroundWinTxt;

        public override FrmType Type
        {
            get { return FrmType.Center; }
        }
        /// <summary>
        /// Starts empty, so the list reports zero rows until the first Bind replaces it with one
        /// card per arena target.
        /// </summary>
        private CChallengePlayer[] challengePlayer = new CChallengePlayer[0];
        C3Panel m_panel;

        public override WimdowsType WimdowsType
        {
            get { return WimdowsType.Arena; }
        }
        /// <summary>
        /// Every child added through AddChild is updated and drawn through this manager in OnUpdate
        /// and OnDraw.
        /// </summary>
        private readonly FormComponentManager components = new FormComponentManager();

        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        readonly string baseFolder = FContent.PATH_UI + "竞技场2/";
        readonly string baseFolder2 = FContent.PATH_UI + "竞技场2/";

        public override string[] UsingImageRoot
        {
            get { return new string[] { baseFolder, baseFolder2 }; }
        }

        readonly Color fontColor = new Color(0.28235295f, 0.24313726f, 0.11764706f);
        private CImage WinImg;

        /// <summary>
        /// Builds all child widgets; the constructor calls it before wiring events, because those
        /// handlers attach to btnRefersh, helpTips, m_dataView and the animations created here.
        /// </summary>
        private void InitForm()
        {
            m_imgCharacterBackgroundWin = FContent.LoadImage(baseFolder + @"竞技场-挑战成功-1280.png");
            m_imgCharacterBackgroundWinTxt = FContent.LoadImage(baseFolder + @"竞技场-挑战成功-文字.png");
            m_imgCharacterBackgroundNotChallenge = FContent.LoadImage(baseFolder + @"竞技场-未挑战1280.png");
            m_panel = new C3Panel(this, FContent.LoadImage(baseFolder + @"竞技场1280-new2_02.png"), FContent.LoadImage(baseFolder + @"竞技场1280-new2_03.png"), FContent.LoadImage(baseFolder + @"竞技场1280-new3_05.png"));
            m_panel.Y = 0;
            // Panel height is the logic height minus fixed margins; the list, shadow, win bar and
            // artifact buttons below are all placed relative to it.
            m_panel.Height = Game.LOGIC_HEIGHT - 180 - 100 - m_panel.Y - 26 - 30-10;
            m_dataView = new CDataListView(this);
            m_dataView.GetDataLength = GetItemLength;
            m_dataView.UpdataData = UpdateItem;
            m_dataView.DrawData = DrawItem;
            m_dataView.DataSize = new Vector2(340, 140);
            // The visible list area is 680 wide and 250 shorter than the panel, with one 340x140
            // card per row.
            m_dataView.InputSize = m_dataView.DrawSize = new Vector2(680, m_panel.Height-140-100-10);
            m_dataView.ColumnShowCount = 1;
            m_dataView.X = 16;
            // The list starts 104 pixels below the top of the panel.
            m_dataView.Y = m_panel.Y + 100+4;
            m_dataView.MAX_OVER_Y = 140;
            m_dataView.EnableMoveFixedY = true;
            m_dataView.SpeedTimes = -10;

            m_dataView.EnableAnimation = true;
            m_dataView.ScrollTriggerDistance = 5;
            m_dataView.SpeedTimes = -10;

            m_dataView.ScrollSpeed = 2.5f;
            m_dataView.ScrollSpeedx2 = 6f;
          
            AddChild(m_dataView);
            
            AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + @"shadow.png", 38, m_panel.Height - 160 - 28 + 4, 100));


            refreshLessTime = new CTextCountdown(this);
            refreshLessTime.SetXY(520, 38);
            AddChild(refreshLessTime);

            FImage tmp = FContent.LoadImage(baseFolder + @"刷新按钮-1280.png");
            btnRefersh = new CButtonZoom(this, tmp, tmp, 0, 0);
            btnRefersh.SetXY(620, 24);
            AddChild(btnRefersh);


            // MaxValue is overwritten in OnShowed with the template's MaxChallengeCount; the
            // displayed value is copied from bindData in OnUpdate.
            processChallengeCount = new CStartProgressBar(this, @"竞技场2/竞技场-战斗次数2-1280.png", @"竞技场2/竞技场-战斗次数1-1280.png", 0, 0);
            processChallengeCount.SetXY(76, 22);
            processChallengeCount.StartSpan = -2;
            processChallengeCount.MaxValue = 10;
            AddChild(processChallengeCount);




            FImage imgPro = FContent.LoadImage(baseFolder + @"竞技场-血条_04.png");
            processWinCount = new CProgressBarMask(this, imgPro, null);
            // Win bar position derives from the panel bottom; the reward markers, the hit area and
            // the tooltip are placed relative to it.
            processWinCount.SetXY(70, m_panel.Y + m_panel.Height - 172 + 12 + 4-2+84);

            AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + @"ProgressBarPanel.png", processWinCount.X - 2, processWinCount.Y, 0));
            AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + @"sx.png", processWinCount.X - 2, processWinCount.Y, 0));
          
            AddChild(processWinCount);


            // The two buttons show the Arena1 and Arena2 artifacts; Bind refreshes them, and
            // PlayAchievementAni animates whichever matches an achievement.
            btnViewArtifact1 = new CButtonViewArtifact((FrmBase)this, ArtifactModuleTypes.Arena1, 0);
            btnViewArtifact1.X = 442;
            btnViewArtifact1.Y = m_panel.Y + m_panel.Height - 170 + 40;
            btnViewArtifact2 = new CButtonViewArtifact((FrmBase)this, ArtifactModuleTypes.Arena2, 0);
            btnViewArtifact2.X = 566;
            btnViewArtifact2.Y = m_panel.Y + m_panel.Height - 170+40;
            AddChild(btnViewArtifact2);
            AddChild(btnViewArtifact1);

            FImage img = FContent.LoadImage(baseFolder + @"竞技场-挑战成功-文字.png");
            WinImg = new CImage(this);
            WinImg.Image = img; //竞技场-挑战成功-文字
            WinImg.IsVisval = false;

            // Fly animation child, added so the manager updates and draws it.
            flyAni = new CFlyAnimation(this);
            AddChild(flyAni);



            // Both animations play once and stay stopped until PlayReduceChallengeAni positions
            // and starts them; their Done handlers hide them.
            aniSword = new CAnimation((FrmBase)this, "Sword", 15, 600, baseFolder2);
            aniSword.IsLoop = false;
            aniSword.Stop();
            AddChild(aniSword);
            aniHalo = new CAnimation((FrmBase)this, "clilk effect", 16, 640, baseFolder2);
            aniHalo.IsLoop = false;
            aniHalo.Stop();
            AddChild(aniHalo);

            // The text stays hidden until PlayerWinAni shows it full-screen and tweens it onto the
            // won card.
            imgWinFlyText = ProgressBarExtend.CreateImage2(this, baseFolder + @"竞技场-挑战成功-文字.png",0,0,120);
            imgWinFlyText.IsVisval = false;
            AddChild(imgWinFlyText);



            
            // Markers above the win bar at the 1, 4 and 9 win positions; they are hidden once the
            // win count reaches each threshold and shown again by OnSyncArena.
            imgWin1 = ProgressBarExtend.CreateImage2(this, baseFolder + @"1win.png", processWinCount.X-14, processWinCount.Y - 56);
            AddChild(imgWin1);
            imgWin4 = ProgressBarExtend.CreateImage2(this, baseFolder + @"4win.png", processWinCount.X + 90, processWinCount.Y - 56);
            AddChild(imgWin4);
            imgWin9 = ProgressBarExtend.CreateImage2(this, baseFolder + @"9win.png", processWinCount.X + 274, processWinCount.Y - 56);
            AddChild(imgWin9);

            // Invisible press area covering the win bar and its markers; pressing it shows the
            // reward tooltip.
            helpTips = ProgressBarExtend.CreateHitArea(this, processWinCount.X, processWinCount.Y - 56, processWinCount.MaxWidth, processWinCount.Height + 56);
            AddChild(helpTips);

            // Parallel text and colour lists: each reward has an orange title line and a white
            // content line, and an empty white line separates rewards.
            List<string> txts = new List<string>();
            List<Color> colors = new List<Color>();
            txts.Add(Lang.Trans("1胜奖励标题"));
            colors.Add(new Color(1, 0.64705884f, 0, 1));
            txts.Add(Lang.Trans("1胜奖励内容"));
            colors.Add(new Color(1, 1, 1, 1));

            txts.Add("");
            colors.Add(new Color(1, 1, 1, 1));


            txts.Add(Lang.Trans("4胜奖励标题"));
            colors.Add(new Color(1, 0.64705884f, 0, 1));
            txts.Add(Lang.Trans("4胜奖励内容"));
            colors.Add(new Color(1, 1, 1, 1));

            txts.Add("");
            colors.Add(new Color(1, 1, 1, 1));


            txts.Add(Lang.Trans("9胜奖励标题"));
            colors.Add(new Color(1, 0.64705884f, 0, 1));
            txts.Add(Lang.Trans("9胜奖励内容"));
            colors.Add(new Color(1, 1, 1, 1));

            // Tooltip 420 wide, positioned so its bottom sits 72 pixels above the win bar.
            m_statueRichText = new MultiRichText(this, FContent.LoadImage(baseFolder + @"按下提示文字底.png"), txts, colors, 420);
            m_statueRichText.IsVisval = false;
            m_statueRichText.LineSpan = -18;
            m_statueRichText.EmptyLineSpan = 16;
            m_statueRichText.FilletSize = 18;

            m_statueRichText.SetPosition(processWinCount.X - 20, processWinCount.Y - 72 - m_statueRichText.Height);


          AddChild(m_statueRichText);

        }

        private MultiRichText m_statueRichText;
       
        private CHitArea helpTips;
        private CAnimation aniHalo;
        private CAnimation aniSword;
        private CFlyAnimation flyAni;
        private CStartProgressBar processChallengeCount;

        private CProgressBarMask processWinCount;
        readonly BindEntity bindData = new BindEntity();
        private CImage imgWin1;
        private CImage imgWin4;
        private CImage imgWin9;
        private CImage imgWinFlyText;

        public FrmArena(Game game)
            : base(game)
        {
            // InitForm must run first so the controls whose events are wired below already exist.
            InitForm();
            GameCenter.Controller.Arena.SyncArena += OnSyncArena;
            GameCenter.Controller.Arena.RefreshArenaResult += OnRefreshArenaResult;
            GameCenter.Controller.Arena.ChallengeResult += Arena_ChallengeResult;
            GameCenter.Controller.Achievement.UpdateAchievementEvent += OnUpdateAchievementEvent;
            GameCenter.Controller.Achievement.RecieveAchievementsEvent += OnRecieveAchievementsEvent;

            btnRefersh.Click += BtnRefershClick;
            helpTips.Pressed += helpTips_Pressed;
            m_dataView.Moved += m_dataView_Moved;
            Y = 170;
            aniHalo.Done += aniHalo_Done;
            aniSword.Done += aniSword_Done;

            // Every fight window close is observed; the handler itself filters for arena fights.
            game.FrmFight.Closed += FrmFight_Closed;
        }
        CChallengePlayer currentWin;
        /// <summary>
        /// Plays the result animation only for arena PK fights and only while this form is visible;
        /// if no matching card was recorded, PlayerWinAni returns at once.
        /// </summary>
        private void FrmFight_Closed(object sender, EventArgs e)
        {
            if (Game.FrmFight.FightType != Adventure.Client.Entity.Fight.FightType.AreanPK) return;

            if (IsVisable)
            {
                if (animationIsWin)
                {
                    PlayerWinAni(animationPlayer);
                }
                else
                {
                    PlayerLostAni();
                }
            }
        }

        /// <summary>
        /// A successful reward claim changes the arena state, so the whole view is rebound.
        /// </summary>
        private void OnRecieveAchievementsEvent(object sender, RecieveAchievementsEventArgs e)
        {
            if (e.Result == RecieveAchievementsResult.Success)
            {
                Bind();
            }
        }



        /// <summary>
        /// OnUpdate clears this flag at the start of every frame, so the tooltip appears only in
        /// frames where this handler runs after that reset.
        /// </summary>
        private void helpTips_Pressed(object sender, EventArgs e)
        {
            m_statueRichText.IsVisval = true;
        }

        /// <summary>
        /// Scrolling the list drops the pressed state of every card, so a drag is not shown as a
        /// press on a target.
        /// </summary>
        private void m_dataView_Moved(object sender, EventArgs e)
        {
            foreach (var t in challengePlayer)
            {
                t.LeavePressedState();
            }
        }


        void aniSword_Done(object sender, EventArgs e)
        {
            aniSword.IsVisval = false;
        }

        void aniHalo_Done(object sender, EventArgs e)
        {
            aniHalo.IsVisval = false;
        }

        /// <summary>
        /// Only the first entry of UpdateData is examined, so the event must carry at least one;
        /// updates of any other type are ignored.
        /// </summary>
        private void OnUpdateAchievementEvent(object sender, UpdateAchievementEventArgs e)
        {
            if (e.UpdateData[0].Template.AchievementType != AchievementTypes.Artifact)
                return;
            lastUpdateAchievements.Add(e);
        }

        /// <summary>
        /// 播放秘宝增加动画
        /// </summary>
        /// <param name="e"></param>
        void PlayAchievementAni(UpdateAchievementEventArgs e)
        {
            // Index 0 and 1 of the Arena artifact logs correspond to button 1 and button 2; if the
            // updated template appears in a log and its change count is positive, that button
            // animates, so both can play.
            if (e == null)
                return;
            if (!IsVisable)
                return;
            var artifactLogs = GameCenter.Controller.Achievement.GetAchievementsForArtifact(ArtifactModuleTypes.Arena);
            var artifact1Logs = artifactLogs[0];
            var artifact2Logs = artifactLogs[1];
            if (artifact1Logs.FirstOrDefault(o => o.TemplateId == e.UpdateData[0].TemplateId) != null && e.ChangeCount[0] > 0)
            {
                btnViewArtifact1.PlayAddArtifact(e.ChangeCount[0]);
            }
            if (artifact2Logs.FirstOrDefault(o => o.TemplateId == e.UpdateData[0].TemplateId) != null && e.ChangeCount[0] > 0)
            {
                btnViewArtifact2.PlayAddArtifact(e.ChangeCount[0]);
            }
        }

        void Arena_ChallengeResult(object sender, ChallengeResultEventArgs e)
        {
            // The card is found by comparing each card's FightTarget PlayerId with the result's
            // target; if several match, the last one is kept, and nothing is recorded when none
            // does.
            if (e.Result == ChallengeResult.Success)
            {
                CChallengePlayer hit = null;
                foreach (CChallengePlayer c in challengePlayer)
                {
                    if (c == null)
                        continue;
                    FightTarget ft = c.Tag as FightTarget;
                    if (ft == null)
                    {
                        continue;
                    }
                    if (ft.PlayerId == e.TargetPlayerId)
                    {
                        hit = c;
                    }
                }
                if (hit != null)
                {
                    animationIsWin = e.IsWin;
                    animationPlayer = hit;
                }
            }
            else
            {
                // Failure reasons are shown as a floating message using the enum's description
                // text; an empty description shows nothing.
                string r = UIUtils.GetEnumDescription(e.Result);
                if (!string.IsNullOrEmpty(r))
                {
                    FrmMessage.Float(r, 2000, null, null, null, 380, true);

                }
            }
        }

        /// <summary>
        /// Copies the model's counts into bindData, refreshes both artifact buttons and detaches
        /// clicks from the old cards before creating one new card per target.
        /// </summary>
        private void Bind()
        {
            PlayerArena pa = GameCenter.Controller.Model.Arena;

            bindData.ChallengeCount = pa.ChallengeCount;
            int winC = pa.GetWinCount();
            bindData.WinCount = winC;
            bindData.CanGetRewad = false;

            btnViewArtifact1.BindData();
            btnViewArtifact2.BindData();

            foreach (CChallengePlayer c in challengePlayer)
            {
                if (c == null)
                    continue;
                c.Click -= OnTargetClick;
            }

            List<CChallengePlayer> rivals = new List<CChallengePlayer>();

            foreach (FightTarget t in pa.Targets)
            {
                CChallengePlayer p = new CChallengePlayer(this, m_imgCharacterBackgroundNotChallenge);
                p.Bind(t);
                rivals.Add(p);
                p.Click += OnTargetClick;
            }
            challengePlayer = rivals.ToArray();
            // Win fraction of the bar: for example, 4 wins among 10 targets gives 0.4.
            processWinCount.Value = (float)bindData.WinCount / (float)pa.Targets.Count;
            // Markers are only ever hidden here, and instantly; the animated fade happens in
            // PlayerWinAni and re-showing happens in OnSyncArena.
            if (imgWin1.IsVisval)
                if (winC >= 1)
                    imgWin1.IsVisval = false;
            if (imgWin4.IsVisval)
                if (winC >= 4)
                    imgWin4.IsVisval = false;
            if (imgWin9.IsVisval)
                if (winC >= 9)
                    imgWin9.IsVisval = false;
        }

        private void OnTargetClick(object sender, EventArgs e)
        {
            // Clicks within a second of the last sent challenge, and clicks on targets already
            // beaten, send nothing.
            if (OneServer.NowTime < nextCallengeTime)
                return;
            FightTarget player = (FightTarget)((CChallengePlayer)sender).Tag;
            if (!player.IsWin)
            {
                GameCenter.Controller.Arena.Challenge(player.PlayerId);
                nextCallengeTime = OneServer.NowTime.AddSeconds(1);
            }
        }

        /// <summary>
        /// A loss still uses up a challenge, so the view is rebound and the sword animation marks
        /// the spent attempt.
        /// </summary>
        private void PlayerLostAni()
        {
            Bind();
            PlayReduceChallengeAni();
        }

        /// <summary>
        /// Rebinds, plays the challenge-spent animation, then flies the win text from full-screen
        /// size onto the won card and finishes with a delayed follow-up step.
        /// </summary>
        private void PlayerWinAni(CChallengePlayer targetPlayer)
        {
            if (targetPlayer == null)
                return;

            Bind();
            PlayReduceChallengeAni();

            // Scale at which the text spans the logic width; sy then centres it vertically at that
            // size.
            float maxScale = Game.LOGIC_WIDTH / imgWinFlyText.Image.Width;
            // Target point converts the card's recorded screen position to form coordinates, plus
            // a fixed 393 by 36 offset onto the card.
            float targetX = targetPlayer.SceenX - this.X + 360 + 33;
            float targetY = targetPlayer.SceenY - this.Y + 36;
            int sx = 0; ;
            float sy = (Game.LOGIC_HEIGHT - imgWinFlyText.Image.Height * maxScale) / 2;
            imgWinFlyText.X = 0;
            imgWinFlyText.Y = sy;
            imgWinFlyText.Scale = new Vector2(maxScale, maxScale);

            imgWinFlyText.IsVisval = true;
            // Bind has just replaced every card, so the new card for the same target is found by
            // matching Tag.
            targetPlayer = challengePlayer.FirstOrDefault(o => o.Tag == targetPlayer.Tag);
            if (targetPlayer == null)
            {
                //找不到T.T
                Logs.Error("竞技场胜利返回时找不到之前挑战的玩家");
                return;
            }
            currentWin = targetPlayer;
            currentWin.WinImg.IsVisval = false;
            // Tween over 246 ms with o running from 0 to 1: at o=0 the text is at (sx, sy) at
            // maxScale, and at o=1 it reaches the target at scale 1, moving linearly.
            TweenLite.To(0f, 1.000f, 246, Linear.EaseIn, o =>
            {
                imgWinFlyText.X = targetX + (sx - targetX) * (1 - o);
                imgWinFlyText.Y = targetY + (sy - targetY) * (1 - o);
                float scale = 1f + (maxScale - 1f) * (1 - o);
                imgWinFlyText.Scale = new Vector2(scale, scale);
            }, () =>
            {
                // At the end the text collapses to zero scale and the card's own win image is
                // shown.
                imgWinFlyText.X = targetX;
                imgWinFlyText.Y = targetY;
                imgWinFlyText.Scale = Vector2.zero;
                currentWin.WinImg.IsVisval = true;
                Game.Invoke(t =>
                {
                    imgWinFlyText.IsVisval = false;
                    // Rebinds once more and looks the card up again, since the cards shown during
                    // the tween have been replaced.
                    Bind();
                    targetPlayer = challengePlayer.FirstOrDefault(o => o.Tag == currentWin.Tag);
                    if (targetPlayer != null)
                        targetPlayer.Tremble();
                    currentWin = null;

                    // Achievement animations queued since the challenge are played now, once the
                    // win text has landed.
                    foreach (var achievement in lastUpdateAchievements)
                    {
                        PlayAchievementAni(achievement);
                    }
                    PlayerArena pa = GameCenter.Controller.Model.Arena;
                    // Wins are counted directly from the model targets; for example 4 beaten
                    // targets fades out the 1 and 4 markers but leaves the 9 marker.
                    int winsDenom = 0;
                    for (int i = 0; i < pa.Targets.Count; i++)
                    {
                        if (pa.Targets[i].IsWin) ++winsDenom;
                    }

                    if (imgWin1.IsVisval)
                        if (winsDenom >= 1)
                            HideComponentBase(imgWin1);
                    if (imgWin4.IsVisval)
                        if (winsDenom >= 4)
                            HideComponentBase(imgWin4);
                    if (imgWin9.IsVisval)
                        if (winsDenom >= 9)
                            HideComponentBase(imgWin9);
                    lastUpdateAchievements.Clear();
                    return true;
                });
            });




        }

        /// <summary>
        /// Fades opacity from 1 to 0 over 300 ms, then hides the component and restores opacity to
        /// 1, so showing it again in OnSyncArena displays it fully.
        /// </summary>
        private void HideComponentBase(ComponentBase c)
        {
            TweenLite.To(1f, 0.000f, 300, Linear.EaseIn, (o) => { c.Opacity = o; }, () =>
            { c.IsVisval = false; c.Opacity = 1; });
        }



        /// <summary>
        /// 播放减少挑战次数剑的动画
        /// </summary>
        void PlayReduceChallengeAni()
        {
            PlayerArena pa = GameCenter.Controller.Model.Arena;
            float x = processChallengeCount.X + 39 * pa.ChallengeCount + 20 + 20 - 78 + 2;
            float y = processChallengeCount.Y + 28;
            // The halo is centred on that point and the sword is placed just to its left, with its
            // bottom near the bar.
            aniHalo.X = x - 170 + 22; aniHalo.Y = y - 170;
            aniHalo.Play();
            aniSword.X = x - 10 - 4 - 2; aniSword.Y = y + 20 - aniSword.Height + 12;
            aniSword.Play();
        }



        private void OnRefreshArenaResult(object sender, RefreshArenaResultEventArgs e)
        {
            // Only failures give feedback, as a floating message with the enum description;
            // success waits for the SyncArena event.
            if (e.Result != RefreshArenaResult.Success)
            {
                FrmMessage.Float(UIUtils.GetEnumDescription(e.Result), 2000, null, null, null, 380, true);
            }
        }

        protected override void OnShowed()
        {
            // The maximum must be set before Bind so the challenge bar uses the template limit.
            processChallengeCount.MaxValue = GlobalTemplate.Arena.MaxChallengeCount;
            Bind();
            // Asks the server for fresh arena data; the reply arrives through OnSyncArena.
            GameCenter.Controller.Arena.OpenArena();
            GameCenter.Controller.Player.OpenMenu(MenuTypes.Artifact);

            base.OnShowed();
        }

        private void BtnRefershClick(object sender, EventArgs e)
        {
            // Asks for confirmation showing the ingot cost; the refresh request is sent only when
            // the player confirms.
            int cost = GlobalTemplate.Arena.RefreshIngot;
            FrmMessage.Popup(Lang.TransFormat("你需要{0}元宝重新开始竞技场挑战吗？", cost), PopupStyle.OKCannecl, (result) =>
            {
                if (result)
                {
                    GameCenter.Controller.Arena.RefreshArena(true);
                }
            });
        }

        CTextCountdown refreshLessTime;
        int waitOpenArena;
        private void OnSyncArena(object sender, SyncArenaEventArgs e)
        {
            // Seconds until the next refresh, truncated and then increased by one: 59.7 seconds
            // gives 59 and a countdown of 60.
            int min = (int)(GameCenter.Controller.Model.Arena.NextRefreshTime - OneServer.NowTime).TotalSeconds;
            refreshLessTime.SetLessTimeSec(min + 1);
            // All markers are shown again, then Bind hides those whose thresholds the new win
            // count has already reached.
            imgWin1.IsVisval = true;
            imgWin4.IsVisval = true;
            imgWin9.IsVisval = true;
            Bind();
            // The phone notification is replaced only when the SendArenaRefresh preference equals
            // 1.
            if (PlayerPrefs.GetInt("SendArenaRefresh", 0) == 1)
            {
                PhoneNotification.StopNotify(AreanNotifyId);
                PhoneNotification.Notify(@"竞技场", "你可以重新挑战玩家了", 1, AreanNotifyId);
            }
        }
        CButtonViewArtifact btnViewArtifact1;
        CButtonViewArtifact btnViewArtifact2;
        /// <summary>
        /// While the refresh time has passed, waitOpenArena counts down. It starts at 0, so the
        /// first frame goes negative and calls OpenArena at once, then again about every 2000 ms
        /// until a sync moves NextRefreshTime into the future.
        /// </summary>
        protected override void OnUpdate(int milliseconds)
        {
            m_statueRichText.IsVisval = false;
            m_panel.Update(milliseconds);
            if (GameCenter.Controller.Model.Arena.NextRefreshTime < OneServer.NowTime)
            {
                waitOpenArena -= milliseconds;
                if (waitOpenArena < 0)
                {
                    GameCenter.Controller.Arena.OpenArena();
                    waitOpenArena = 2000;
                }
            }
            // The challenge bar shows the count stored by the last Bind.
            processChallengeCount.CurrentValue = bindData.ChallengeCount;
            components.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            m_panel.Draw(g);
            components.Draw(g);
        }

        /// <summary>
        /// The list row count is the number of cards built by the last Bind.
        /// </summary>
        private int GetItemLength()
        {
            return challengePlayer.Length;
        }

        /// <summary>
        /// Records the card's screen position for the win animation, moves the card into its list
        /// slot only for this update, then restores its stored X and Y.
        /// </summary>
        private void UpdateItem(int index, int milliseconds, float x, float y)
        {
            if (index < challengePlayer.Length && index > -1)
            {
                CChallengePlayer p = challengePlayer[index];
                if (p == null)
                {
                    Logs.Info(" index {0} is null", index);
                    return;
                }
                p.SceenX = x;
                p.SceenY = y;
                float tx = p.X;
                float ty = p.Y;
                p.X = x - p.X - p.Parent.X;
                p.Y = y - p.Y - p.Parent.Y;
                p.Update(milliseconds);
                p.X = tx;
                p.Y = ty;
            }
        }

        /// <summary>
        /// Same temporary move for drawing, shifted 30 pixels right inside the form; the stored
        /// position is restored afterwards.
        /// </summary>
        private void DrawItem(FGraphics g, float x, float y, int index)
        {
            if (index < challengePlayer.Length && index > -1)
            {
                CChallengePlayer p = challengePlayer[index];
                if (p == null)
                    return;
                float tx = p.X;
                float ty = p.Y;
                p.X = x - this.X + 10 + 20;
                p.Y = y - this.Y;
                p.Draw(g);
                p.X = tx;
                p.Y = ty;
            }
        }

        /// <summary>
        /// Snapshot of the model values taken by Bind and read by OnUpdate and the win bar.
        /// </summary>
        private class BindEntity
        {
            public int ChallengeCount;
            public int WinCount;
            public bool CanGetRewad;
        }
    }
}
