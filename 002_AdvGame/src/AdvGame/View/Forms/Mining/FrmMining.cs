/*
 * Runs the mining-map screen: it draws a scrollable grid of tiles under fog of war, sends dig,
 * pick-up, pre-fight and detonator requests through the mining-map controller, and reacts to that
 * controller's result events. The constructor subscribes to controller events and builds every
 * component through InitForm, so the event handlers and per-frame code can assume all fields
 * exist. Each frame OnUpdate advances timers, animations and layout, and OnDraw has the list view
 * call DrawTiles once per visible cell and DrawTilesEnd once afterwards. DrawTiles records screen
 * positions (digging tile, first and last rows, relocation target) that DrawTilesEnd and later
 * frames use to place overlays, refresh the ore panel and auto-scroll. Dig progress is computed
 * locally from the digging node's StartTime ticks, and a finished countdown sends the pick-up
 * request from CheckTraceDigging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.Achievements;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Fight;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Mining;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Global;
using Adventure.Client.Entity.UserGuids;
using Adventure.Client.Logic.Controller.Achievement;
using Adventure.Client.Logic.Controller.Bag;
using Adventure.Client.Logic.Controller.Fight;
using Adventure.Client.Logic.Controller.Hero;
using Adventure.Client.Logic.Controller.MiningMap;
using Adventure.Client.Utils;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.RichText;
using AdvGame.View.Components;
using AdvGame.View.Forms.Arena;
using AdvGame.View.Forms.Common;
using AdvGame.View.Forms.HeroView.Components;
using DogSE.Library.Time;
using DogSE.Library.Util;
using UnityEngine;

namespace AdvGame.View.Forms.Mining
{
    /// <summary>
    /// 挖矿
    /// </summary>
    class FrmMining : FrmRecordClient
    {
        /// <summary>
        /// Unscaled tile size in pixels; every screen position derived from a grid cell multiplies
        /// it by m_listView.Scale, and InitForm also uses it as the list view's DataSize.
        /// </summary>
        public int TilePixielWidth = 112;
        public int TilePixielHeight = 112;
        /// <summary>
        /// Number of ore count slots; InitForm creates this many text areas, and
        /// InitComponentsPosition lays them out as two rows of MaxDisplayResCount / 2 (three per
        /// row with the default 6).
        /// </summary>
        public int MaxDisplayResCount = 6;

        #region 变量

        private int m_selectIndex = -1;

        /// <summary>
        /// 挖矿总条数
        /// </summary>
        private int m_totalTileCount;

        /// <summary>
        /// 背景图偏移量X
        /// </summary>
        private float m_backGroundOffsetX;

        /// <summary>
        /// 背景图偏移量Y
        /// </summary>
        private float m_backGroundOffsetY;

        private Vector2 m_lastScale = Vector2.one;
        private Color m_alertColor;

        private bool m_hasInit;
        /// <summary>
        /// Cleared at the start of OnDraw and set by the first DrawTiles call that reaches a map
        /// tile, so the header background and sprite are drawn once per frame, directly above the
        /// first drawn row.
        /// </summary>
        private bool m_hasDrawBackground;
        /// <summary>
        /// Set by RefreshBoss while the boss is still within its LifeTime; cleared when the boss
        /// fight is won, when the map is reset, or when the boss countdown ends. It gates boss tile
        /// drawing, boss tile clicks and the boss info panel.
        /// </summary>
        private bool m_showBoss;
        /// <summary>
        /// Set only when DrawTiles visits the digging tile this frame with progress shown;
        /// DrawTilesEnd draws the digging overlay and clears it, so the overlay is skipped on
        /// frames where that tile is scrolled out of view.
        /// </summary>
        private bool m_showDigging;
        /// <summary>
        /// True between ShowDigProgress and HideDigProgress; CheckTraceDigging does nothing while
        /// it is false, and DrawTiles uses it to pick between the progress overlay and the
        /// wait-for-pickup marker.
        /// </summary>
        private bool m_showDigProgress;

        private int m_totalResCount;
        /// <summary>
        /// Grid rows of the first and last map tiles drawn in the latest frame; FilterCurrentOre
        /// takes their midpoint to choose which map layer's ores to list.
        /// </summary>
        private int m_firstGridY;
        private int m_lastGridY;
        /// <summary>
        /// False forces FilterCurrentOre to run on the next DrawTilesEnd in which the list view is
        /// not scrolling; it is cleared by scrolling, jumps and map syncs.
        /// </summary>
        private bool m_hasRefreshOreInfo;
        /// <summary>
        /// Resource id of the ore flying to the panel, -1 before the first pickup; DrawCurrentOres
        /// pulses the icon with this id, and the flight end handler resyncs this id in the bag.
        /// </summary>
        private int m_flyResId = -1;
        private int m_flyResCount = -1;
        /// <summary>
        /// True until the first OnShowing restores the saved zoom; DrawTiles does not consume
        /// RequestLocationIndex while it is still true.
        /// </summary>
        private bool m_isFirstReset = true;

        /// <summary>
        /// Multiplier on the per-frame auto-scroll step in SlowMoveBorderlineBlock; vertical upward
        /// scrolling also requires OffsetY to be at least this value.
        /// </summary>
        private int m_slowMoveStep = 1;
        /// <summary>
        /// Turned on by a successful dig and off by any manual move or zoom of the list view, or
        /// once the digging tile sits inside the sight margin on both axes; while on, DrawTilesEnd
        /// keeps nudging the view.
        /// </summary>
        private bool m_checkSlowMoveMapping;

        private Vector2 m_flyResDestination = Vector2.zero;

        private long m_intervalTimeForUserGuid;

        /// <summary>
        /// Screen position of the digging tile from the last DrawTiles pass, handed to
        /// SlowMoveBorderlineBlock each frame.
        /// </summary>
        private float m_diggingX;
        private float m_diggingY;

        /// <summary>
        /// Grid cell of the last dig request, saved by the list view click handler so the
        /// MiningPickLevelLess branch of the dig result can look the tile back up.
        /// </summary>
        private float m_requestDiggingX;
        private float m_requestDiggingY;

        /// <summary>
        /// Milliseconds accumulated since the last workshop proxy check; OnUpdate polls the
        /// controller once the counter reaches 1000 and then resets it.
        /// </summary>
        private int m_checkWorkshopCounter;
        /// <summary>
        /// Count returned by RefreshProjectProxyStatus at the last poll; greater than zero shows
        /// the workshop info image and the hint icon drawn in OnDraw.
        /// </summary>
        private int m_waitingGetProxyNum;

        private string m_audioDiggingUrl = @"resources/audios/Building";
        private string m_audioPickupUrl = @"resources/audios/Pickup";
        private string m_audioDangerUrl = @"resources/audios/Laugh";

        private System.Random rand = new System.Random();

        public event EventHandler<ReLocationEventArgs> ReLocationEvent;

        /// <summary>
        /// Screen position of the tile matching RequestLocationIndex, captured in DrawTiles;
        /// DrawTilesEnd reports it through ReLocationEvent and resets both to 0, and a value of 0
        /// or less is treated as nothing pending.
        /// </summary>
        private float m_specialBlockX;
        private float m_specialBlockY;

        /// <summary>
        /// Children added through AddChild are updated and drawn as a group in OnUpdate and OnDraw;
        /// components not added here are updated and drawn by hand in the methods below.
        /// </summary>
        private FormComponentManager components = new FormComponentManager();

        /// <summary>
        /// Root folders for the UI images; UsingImageRoot exposes both to the base form.
        /// </summary>
        private string baseFolder = FContent.PATH_UI + "挖矿/";
        private string baseFolderForMap = FContent.PATH_UI + "挖矿地图point/";

        #endregion

        /// <summary>
        /// Subscribes to controller events, builds all components, then fits the fog background to
        /// the list view. The handlers only run later, after InitForm has created every field they
        /// use.
        /// </summary>
        public FrmMining(Game game)
            : base(game)
        {
            // While this form is hidden but the adventure form is shown, the dig countdown keeps
            // advancing and CheckTraceDigging can still send the pick-up request, so a dig that
            // finishes off-screen is collected without opening the map.
            Game.Invoke((timer) =>
                            {
                                if (!IsVisable && Game.FrmAdv.IsVisable)
                                {
                                    if (m_digTimeProgress != null)
                                    {
                                        m_digTimeProgress.Update(timer);
                                        CheckTraceDigging();
                                    }
                                }
                                return false;
                            });
            // InitForm must run first: InitComponentsPosition, the scale capture and the
            // background clip below all read components that InitForm creates.
            InitForm();
            InitComponentsPosition();
            m_lastScale = m_listView.Scale;

            // Clip ratios are the list view's draw area divided by the fog image size, with 20
            // extra pixels of width, so the fog image is tiled or stretched over the whole visible
            // grid.
            var width = (m_listView.DrawSize.x + 20) / m_fullDardImage.Width;
            var height = (m_listView.DrawSize.y) / m_fullDardImage.Height;
            Vector2 clip = new Vector2(width, height);
            m_listView.SetBackgroundClip(m_fullDardImage, clip);
            // GetTileCount adds m_compatibleRows, which is still 0 at this point because DrawTiles
            // has not run; the list view calls GetTileCount itself and so gets the larger count
            // later.
            m_totalTileCount = GetTileCount();
            m_alertColor = new Color(1.086274529f, 0.6862745f, 0.3490196f);

            GameCenter.Controller.Achievement.SyncAchievementsEvent += delegate { m_fatalismBtn.BindData(); };
            GameCenter.Controller.Achievement.UpdateAchievementEvent += (s, e) =>
            {
                // Only the first entry of UpdateData and ChangeCount is read; updates of any
                // non-artifact type are ignored.
                if (e.UpdateData[0].Template.AchievementType != AchievementTypes.Artifact)
                {
                    return;
                }
                if (m_fatalismBtn != null)
                {
                    // Looks up the updated achievement among the mining artifact achievements; the
                    // add animation plays only when it belongs there, the form is visible and the
                    // count grew.
                    var update = GameCenter.Controller.Achievement.GetAchievementsForArtifact(ArtifactModuleTypes.Mining)[0].FirstOrDefault(o => o.TemplateId == e.UpdateData[0].TemplateId);
                    m_fatalismBtn.BindData();
                    var count = e.ChangeCount[0];
                    if (count > 0 && IsVisable && update != null)
                    {
                        m_fatalismBtn.PlayAddArtifact(count);
                    }
                }
            };

            // Only failed monster fights produce feedback here, as a floating text built from the
            // enum's description.
            GameCenter.Controller.MiningMap.FightMonsterResultEvent += (s, e) =>
            {
                if (e.Result != FightMonsterResult.Success)
                {
                    var msg = UIUtils.GetEnumDescription(e.Result);
                    FrmMessage.Float(msg, 2000, null, null, null, 380);
                }
            };

            // A won mining boss fight marks the boss killed in the model straight away and hides
            // the boss tile, before any later map sync.
            GameCenter.Controller.Fight.FightResult += (s, e) =>
            {
                if (e.Result.IsLeftWin)
                {
                    if (e.Type == FightType.MiningBoss)
                    {
                        GameCenter.Controller.Model.MiningMap.Boss.Status = BossStatus.Killed;
                        m_showBoss = false;
                    }
                }
            };

            // Runs after each map sync, including the one requested by OnShowing. Setting
            // m_hasInit lets DrawTiles start drawing, and GotoDigging scrolls to the current dig.
            GameCenter.Controller.MiningMap.SyncMiningMapEvent += (s, e) =>
            {
                m_hasInit = true;
                GotoDigging();
                if (GameCenter.Controller.Model.MiningMap.DiggingNode.NodeId != -1)
                {
                    var tempDig = Templates.GetTileTemplate(GameCenter.Controller.Model.MiningMap.DiggingNode.NodeId);
                    if (tempDig != null)
                    {
                        // NodeId -1 means no dig in progress. Elapsed ticks divided by
                        // Templates.TenMillion are compared with DigCostTime indexed by
                        // MiningPickLevel - 1, so the level is treated as 1-based and must stay
                        // within the array.
                        if ((OneServer.NowTime.Ticks - GameCenter.Controller.Model.MiningMap.DiggingNode.StartTime) / Templates.TenMillion >= tempDig.DigCostTime[GameCenter.Controller.Model.MiningMap.MiningPickLevel - 1]) //挖矿结束
                        {
                            // A finished dig shows the wait-for-pickup marker at screen centre
                            // until DrawTiles moves it onto the tile; an unfinished one restarts
                            // the progress display from the stored StartTime.
                            ProgressBarExtend.SetXY(m_waitPickupAnimation, (Game.LOGIC_WIDTH / 2), (Game.LOGIC_HEIGHT / 2));
                            m_waitPickupAnimation.IsVisval = true;
                        }
                        else
                        {
                            SetDig(GameCenter.Controller.Model.MiningMap.DiggingNode.NodeId);
                        }
                    }
                }
                var boss = GameCenter.Controller.Model.MiningMap.Boss;
                if (boss != null)
                {
                    if (boss.Status == BossStatus.Occur)
                    {
                        var temp = Templates.GetBossTemplate(boss.BossId);
                        if (temp != null)
                        {
                            // A boss whose LifeTime has already passed since OccurTime is hidden
                            // without a RefreshBoss call; for example LifeTime 600 with 700
                            // elapsed seconds hides it.
                            if ((int)((OneServer.NowTime.Ticks - boss.OccurTime) / Templates.TenMillion) >= temp.LifeTime)
                            {
                                m_showBoss = false;
                                m_bossInfoText.IsVisval = false;
                                m_bossPositionText.IsVisval = false;
                            }
                            else
                            {
                                RefreshBoss(boss.BossId, boss.OccurTime, boss.X, boss.Y);
                            }
                        }
                    }
                }
                // Forces the ore panel to be rebuilt on the next frame in which the list view is
                // not scrolling.
                m_hasRefreshOreInfo = false;
            };

            // While a mining fight animation is pending, IsPauseUpdate is true and the ore count
            // refresh is queued; FrmFight_Closed runs the queue when the fight window closes.
            GameCenter.Controller.Bag.SyncResouceEvent += (s, e) =>
            {
                if (GameCenter.Controller.MiningMap.IsPauseUpdate)
                {
                    GameCenter.Controller.MiningMap.UpdateDataQueue.Add(GetCurrentOresCount);
                }
                else
                {
                    GetCurrentOresCount();
                }
            };

            // Result of the check made before fighting a boss or statue tile or entering the
            // entrance tile, requested by the list view click handler.
            GameCenter.Controller.MiningMap.PreDigTestEvent += (s, e) =>
                {
                    if (e.Result == DigResult.Normal)
                    {
                        var blockNodeEx = GameCenter.Controller.Model.MiningMap.MapData[(int)e.X, (int)e.Y];
                        if (blockNodeEx != null)
                        {
                            var tileTemplate = Templates.GetTileTemplate(blockNodeEx.TileId);
                            if (tileTemplate != null)
                            {
                                // Defaults leave the dialog without a model and with empty texts
                                // when the tile is neither a boss nor a statue.
                                var modelId = -1;
                                var title = "";
                                var context = "";
                                switch (tileTemplate.RelationType)
                                {
                                    case (int)RelationTypes.Boss:
                                        var boss = Templates.GetBossTemplate(tileTemplate.RelationId);
                                        if (boss != null)
                                        {
                                            title = boss.BossName;
                                            context = boss.Describe;
                                            int.TryParse(boss.ModelId, out modelId);
                                        }
                                        break;
                                    case (int)RelationTypes.Statue:
                                        var res = Templates.GetResouceTemplate(5) as IResouceTemplate;//金锭
                                        if (res != null)
                                        {
                                            title = res.Name;
                                            modelId = GlobalTemplate.MiningMap.StatueModelId;
                                        }
                                        context = GlobalTemplate.MiningMap.StatueDescribe;
                                        break;
                                }
                                // Fills the pre-fight dialog with the fight strength, food cost
                                // and target cell from the result, then sets its cooldown.
                                Game.FrmMiningPreFight.ShowDialog(new Adventure.Client.Entity.Template.GameLevelEvent()
                                {
                                    Title = title,
                                    Context = context,
                                    HP = e.FightStrength,
                                    CostFood = e.CostFood
                                }, e.X, e.Y, modelId);
                                Game.FrmMiningPreFight.SetCoolingTime(e.CoolingTime);
                            }
                        }
                        // This parameterless call runs for every Normal result, also when the map
                        // cell or tile template lookup above failed and the dialog was not
                        // refilled.
                        Game.FrmMiningPreFight.ShowDialog();
                    }
                    else if (e.Result == DigResult.NeedBump)
                    {
                        // NeedBump hands the rock position and the player's detonator count to the
                        // detonator dialog; no message is floated.
                        Game.FrmMiningUseDetonator.SetRockPosition(e.X, e.Y);
                        Game.FrmMiningUseDetonator.SetRockData(90, GameCenter.Controller.Model.Res.Detonator);
                    }
                    else if (e.Result == DigResult.LessMiningPickNum)
                    {
                        // The recover time shown is MiningPickRecoverSpeed divided by 60 using
                        // integer division; for example 1800 gives 30.
                        FrmMessage.Float(Lang.TransFormat("您已经没有力气开采！{0}", GlobalTemplate.MiningMap.MiningPickRecoverSpeed / 60), 2000, null, null, null, 380);
                    }
                    else if (e.Result != DigResult.Digging)
                    {
                        var msg = UIUtils.GetEnumDescription(e.Result);
                        FrmMessage.Float(msg, 2000, null, null, null, 380);
                    }
                };

            // Result of DigRequest sent from the list view click handler; Digging and NeedBump
            // results produce no message here.
            GameCenter.Controller.MiningMap.DigEvent += (s, e) =>
            {
                string msg = null;
                if (e.Result == DigResult.Normal)
                {
                    GameCenter.Controller.Player.UpdateUserGuidStatus(UserGuidTypes.MiningDig);
                    // Starts the dig timer from the local clock, and SetDig with flag true resets
                    // the bar to zero and shows the full DigCostTime.
                    GameCenter.Controller.Model.MiningMap.DiggingNode.StartTime = OneServer.NowTime.Ticks;
                    // Marks the dug cell as the focus, shows the selection animation with life 3
                    // and enables auto-scroll so the new dig is pulled away from the view edge.
                    SetDig(GameCenter.Controller.Model.MiningMap.DiggingNode.NodeId, true);
                    m_FocusPosition = new Vector2(GameCenter.Controller.Model.MiningMap.DiggingNode.X, GameCenter.Controller.Model.MiningMap.DiggingNode.Y);
                    m_focusAnimation.SetLife(3);
                    m_checkSlowMoveMapping = true;
                    if (e.HasStatue)
                    {
                        // Cost shown is 1 plus StatueCount times StatueMiningPickNum; for example
                        // 2 statues at 3 each gives 7.
                        FrmMessage.Float(Lang.TransFormat("挖矿.发现雕像，共{0}雕像，消耗{1}点", GameCenter.Controller.Model.MiningMap.StatueCount, 1 + GameCenter.Controller.Model.MiningMap.StatueCount * GlobalTemplate.MiningMap.StatueMiningPickNum), 4000, null, null, null, 380);
                    }
                    if (e.HasBoss || e.HasStatue)
                    {
                        AudioManager.PlayEffect(m_audioDangerUrl);
                    }
                    else
                    {
                        AudioManager.PlayEffect(m_audioDiggingUrl);
                    }
                }
                else if (e.Result == DigResult.LessMiningPickNum)
                {
                    FrmMessage.Float(Lang.TransFormat("您已经没有力气开采！{0}", GlobalTemplate.MiningMap.MiningPickRecoverSpeed / 60), 2000, null, null, null, 380);
                }
                else if (e.Result == DigResult.MiningPickLevelLess)
                {
                    // The result carries no cell here, so the coordinates saved by the click
                    // handler before DigRequest are used to find the tile and the pick template it
                    // requires.
                    var blockNodeEx = GameCenter.Controller.Model.MiningMap.MapData[(byte)m_requestDiggingX, (byte)m_requestDiggingY];
                    if (blockNodeEx != null)
                    {
                        var tileTemplate = Templates.GetTileTemplate(blockNodeEx.TileId);
                        if (tileTemplate != null)
                        {
                            var miningPickTemplate = Templates.GetMiningPickTemplate(tileTemplate.MiningPickLevel);
                            if (miningPickTemplate != null)
                            {
                                FrmMessage.Float(miningPickTemplate.Description, 2000, null, null, null, 380);
                            }
                        }
                    }
                    else
                    {
                        msg = UIUtils.GetEnumDescription(e.Result);
                    }
                }
                else if (e.Result != DigResult.NeedBump)
                {
                    if (e.Result != DigResult.Digging)
                    {
                        msg = UIUtils.GetEnumDescription(e.Result);
                    }
                }
                if (msg != null)
                {
                    FrmMessage.Float(msg, 2000, null, null, null, 380);
                }
            };

            // Detonators shorten the running dig by moving its start time back instead of changing
            // the duration.
            GameCenter.Controller.MiningMap.UseDetonatorResultEvent += (s, e) =>
            {
                if (e.Result == UseDetonatorResult.Success)
                {
                    var temp = Templates.GetTileTemplate(GameCenter.Controller.Model.MiningMap.DiggingNode.NodeId);
                    if (temp != null)
                    {
                        var tempTime = new DateTime(GameCenter.Controller.Model.MiningMap.DiggingNode.StartTime);
                        // For example DetonatorEqueTime 30 and NeedDetonatorNum 2 move StartTime
                        // 60 seconds earlier, so SetDig without flag recomputes a shorter
                        // remaining time and a fuller bar.
                        GameCenter.Controller.Model.MiningMap.DiggingNode.StartTime = tempTime.AddSeconds(-(GlobalTemplate.MiningMap.DetonatorEqueTime * e.NeedDetonatorNum)).Ticks;
                        SetDig(GameCenter.Controller.Model.MiningMap.DiggingNode.NodeId);
                    }
                }
                else if (e.Result == UseDetonatorResult.LessDetonator)
                {
                    FrmMessage.Float(Lang.TransFormat("缺少 {0} 个雷管", e.NeedDetonatorNum), 2000, null, null, null, 380);
                }
                else
                {
                    var msg = UIUtils.GetEnumDescription(e.Result);
                    FrmMessage.Float(msg, 2000, null, null, null, 380);
                }
            };

            // After a successful pickup the marker is hidden, the ore flies to its panel slot, and
            // NodeId -1 ends the dig so the next click starts a new one.
            GameCenter.Controller.MiningMap.PickOreEvent += (s, e) =>
            {
                if (e.Result == PickOreResult.Success)
                {
                    GameCenter.Controller.Player.UpdateUserGuidStatus(UserGuidTypes.MiningPickOre1);
                    m_waitPickupAnimation.IsVisval = false;
                    DoFlyOreAnimation(e.ResId, e.ResCount);
                    // ResCount is compared with the bag's current amount for that resource; for
                    // example 13 against 10 shows "+3". OnDraw renders this text with number
                    // images.
                    int addCount = e.ResCount - GameCenter.Controller.Bag.GetResouce(e.ResId);
                    m_addOreCountText.Text = "+" + addCount.ToString();
                    m_addOreCountText.SetShowTime(2000);
                    GameCenter.Controller.Model.MiningMap.DiggingNode.NodeId = -1;
                    AudioManager.PlayEffect(m_audioPickupUrl);
                }
                else
                {
                    var msg = UIUtils.GetEnumDescription(e.Result);
                    FrmMessage.Float(msg, 2000, null, null, null, 380);
                }
            };

            // A successful reset scrolls back to the top centre of the map through GotoWorkShop
            // and hides the boss.
            GameCenter.Controller.MiningMap.ResetMiningMapResultEvent += (s, e) =>
            {
                if (e.Result == ResetMiningMapResult.Success)
                {
                    GotoWorkShop();
                    m_showBoss = false;
                }
                else
                {
                    FrmMessage.Float(UIUtils.GetEnumDescription(e.Result), 2000, null, null, null, 380);
                }
            };

            // A boss appearance pushed by the controller goes through the same RefreshBoss path as
            // a boss found in a map sync.
            GameCenter.Controller.MiningMap.RefreshBossEvent += (s, e) =>
            {
                var id = e.Result.BossId;
                var time = e.Result.OccurTime;
                RefreshBoss(id, time, e.Result.X, e.Result.Y);
            };

            // Starts the header sprite's walking animation; it is updated in OnUpdate and drawn by
            // DrawTiles above the first row.
            m_randomSprite.PlayAction(SpriteActions.DownWalk);
            GameCenter.Controller.Hero.HeroAddHp += OnHeroAddHp;

            // Press on the statue area shows the statue help text only when no boss tile exists; a
            // click cycles the view through boss tiles.
            m_statueClickArea.Click += new EventHandler(m_statueClickArea_Click);
            m_statueClickArea.Pressed += new EventHandler(m_statueClickArea_Pressed);

            //减少其他动画影响
            GameCenter.Controller.Fight.FightResult += Fight_FightResult;
            // Together these two handlers pause map updates while a mining fight runs and replay
            // the queued updates when the fight window closes.
            this.Game.FrmFight.Closed += FrmFight_Closed;

        }

        /// <summary>
        /// Reset to false at the start of every OnUpdate; set again during the same update by a
        /// press on the statue area or m_pressedArea1, so the help texts stay visible only while a
        /// press is reported.
        /// </summary>
        private bool m_isPressed;

        /// <summary>
        /// Number of list view cells taken by the header image, computed in DrawTiles as header
        /// rows times map width; cell indices below it are not map tiles.
        /// </summary>
        private int m_compatibleRows;
        #region 事件处理
        /// <summary>
        /// Clears the pause flag before running the queue, and copies and clears the queue first so
        /// callbacks added while running are kept for the next time.
        /// </summary>
        void FrmFight_Closed(object sender, EventArgs e)
        {
            GameCenter.Controller.MiningMap.IsPauseUpdate = false;
            var funs = GameCenter.Controller.MiningMap.UpdateDataQueue.ToArray();
            GameCenter.Controller.MiningMap.UpdateDataQueue.Clear();
            foreach (var fun in funs)
            {
                fun();
            }
        }

        /// <summary>
        /// Only mining monster and boss fights pause updates; other fight types leave queued work
        /// untouched.
        /// </summary>
        void Fight_FightResult(object sender, FightResultEventArgs e)
        {
            if (e.Type == FightType.MiningMonster || e.Type == FightType.MiningBoss)
            {
                //暂停动画
                GameCenter.Controller.MiningMap.IsPauseUpdate = true;
            }
        }

        /// <summary>
        /// With a boss present the press does nothing, because the click handler uses the area to
        /// jump to the boss instead.
        /// </summary>
        void m_statueClickArea_Pressed(object sender, EventArgs e)
        {
            if (GameCenter.Controller.MiningMap.GetBossBlockNode().Count == 0)
            {
                m_isPressed = true;
            }
        }

        /// <summary>
        /// Index of the boss tile shown last; each click advances it modulo the current boss count,
        /// so repeated clicks cycle through all boss tiles.
        /// </summary>
        private int curBossBlockIndex = -1;
        void m_statueClickArea_Click(object sender, EventArgs e)
        {
            var bossNodes = GameCenter.Controller.MiningMap.GetBossBlockNode();
            if (bossNodes != null && bossNodes.Count > 0)
            {
                curBossBlockIndex++;
                // With 3 boss nodes, clicks with index 0, 1, 2, 3 select nodes 0, 1, 2, 0.
                var bossNode = bossNodes[curBossBlockIndex % bossNodes.Count];
                // Centres the boss column horizontally: (X + 0.5) tiles times scaled width minus
                // half the screen. If that is negative, for example column 2 with 112-pixel tiles
                // at scale 1 on a 720-wide screen gives -80, the whole map is centred instead.
                m_backGroundOffsetX = (int)((bossNode.X + 0.5) * TilePixielWidth * m_listView.Scale.x - Game.LOGIC_WIDTH / 2);
                if (m_backGroundOffsetX < 0)
                    m_backGroundOffsetX = (int)((GlobalTemplate.MiningMap.MiningMapWidth * TilePixielWidth * m_listView.Scale.x - Game.LOGIC_WIDTH) / 2);
                // The vertical offset puts the boss row's centre at the top of the view; no
                // half-screen is subtracted here.
                m_backGroundOffsetY = (int)((bossNode.Y + 0.5) * TilePixielHeight * m_listView.Scale.y);
                m_listView.OffsetX = (int)m_backGroundOffsetX;
                m_listView.OffsetY = (int)m_backGroundOffsetY;

                m_hasRefreshOreInfo = false;
            }
            else
            {
                curBossBlockIndex = -1;
            }
        }

        /// <summary>
        /// Only HP gained from battlefield wins plays the full-screen HP animation, and only after
        /// open windows have closed.
        /// </summary>
        private void OnHeroAddHp(object sender, HeroAddHpEventArgs e)
        {
            if (e.Type != AddHpType.WinBattlefiled)
            {
                return;
            }
            Game.WaitWindowsClose(() => { Game.FrmFullScreenAni.PlayHPUpdate(this, e.AddHP, UpdateHPType.Battlefield, e.Hero.IconId); });
        }
        #endregion

        /// <summary>
        /// Runs on every show: the first time it restores the saved zoom, then it marks the menu
        /// opened and asks the server for the map, whose sync event positions the view.
        /// </summary>
        protected override bool OnShowing()
        {
            if (m_isFirstReset)
            {
                m_isFirstReset = false;
                // Scale is stored as two PlayerPrefs strings; an empty X value makes both default
                // to 1.
                var xstr = PlayerPrefs.GetString("MiningScaleX");
                var ystr = PlayerPrefs.GetString("MiningScaleY");
                if (string.IsNullOrEmpty(xstr))
                {
                    xstr = "1";
                    ystr = "1";
                }
                m_listView.ResetScale(new Vector2(float.Parse(xstr), float.Parse(ystr)));
            }
            GameCenter.Controller.Player.OpenMenu(MenuTypes.MiningMap);
            GameCenter.Controller.MiningMap.SyncMiningMapRequest();
            return base.OnShowing();
        }

        /// <summary>
        /// Order matters: m_isPressed is cleared before any hit area updates it, and UpdateRichText
        /// runs after them to show or hide the help texts for this frame.
        /// </summary>
        protected override void OnUpdate(int milliseconds)
        {
            m_isPressed = false;
            m_statueClickArea.X = 0;
            m_statueClickArea.Y = m_statueInfoText.Y - 50;
            m_statueClickArea.Update(milliseconds);

            // Overlay animations share the list view's zoom so they match the tiles they are drawn
            // over.
            m_focusAnimation.Scale = m_waitPickupAnimation.Scale = m_diggingAnimation.Scale = m_diggingSplashAnimation.Scale = m_splashOre2.Scale = m_splashOre3.Scale = m_listView.Scale;
            m_intervalTimeForUserGuid += milliseconds;
            UpdateForDiggings(milliseconds);
            components.Update(milliseconds);
            m_listView.Update(milliseconds);
            UpdateLeftResetMiningmapTime();
            CheckTraceDigging();
            // When below the maximum, the bar shows progress toward the next recovered pick use.
            var maxPick = GameCenter.Controller.MiningMap.GetMaxPickNum();
            if (GameCenter.Controller.Model.MiningMap.MiningPickNum < maxPick)
            {
                // Fraction of the recover interval elapsed since LastRefreshTime; for example
                // MiningPickRecoverSpeed 600 with 300 seconds elapsed gives 0.5.
                var v = (float)(OneServer.NowTime.Ticks - GameCenter.Controller.Model.MiningMap.LastRefreshTime) / (GlobalTemplate.MiningMap.MiningPickRecoverSpeed * Templates.TenMillion);
                m_digNumberProgress.Value = (float)v;
            }
            // Clamped to a full bar when the fraction passes 1 or the pick count is at maximum;
            // UpdateRichText also reads a value of 1 to show 00:00.
            if (m_digNumberProgress.Value > 1f || GameCenter.Controller.Model.MiningMap.MiningPickNum >= maxPick)
            {
                m_digNumberProgress.Value = 1f;
            }
            m_digNumberProgressText.Text = GameCenter.Controller.Model.MiningMap.MiningPickNum + "/" + maxPick;
            m_digLevelText.Text = "Lv" + GameCenter.Controller.Model.MiningMap.MiningPickLevel;
            m_digLevelText.X = (Game.LOGIC_WIDTH - m_digLevelText.Width) / 2;
            // Column shown relative to the map's centre column; for example width 20 and focus
            // column 13 shows X:3.
            m_currentPositionText.Text = "X:" + (m_FocusPosition.x - GlobalTemplate.MiningMap.MiningMapWidth / 2) + " Y:" + (m_FocusPosition.y);
            m_maxDigDepthText.Text = GameCenter.Controller.Model.MiningMap.MaxMiningDepth.ToString();

            m_statueInfoText.Text = "Lv" + GameCenter.Controller.Model.MiningMap.StatueLevel + " x " + GameCenter.Controller.Model.MiningMap.StatueCount;

            m_splashOre2.Update(milliseconds);
            m_splashOre3.Update(milliseconds);
            // The boss panel hides itself once its countdown ends, without waiting for a server
            // event.
            if (m_showBoss)
            {
                if (m_bossInfoText.IsTimeOver())
                {
                    m_showBoss = false;
                }
                else
                {
                    m_bossInfoText.Update(milliseconds);
                    m_bossPositionText.Update(milliseconds);
                }
            }
            // Layout is recomputed each frame, so the ore slots follow m_currentOreList as
            // FilterCurrentOre changes it.
            InitComponentsPosition();
            CheckWorkshopOpen();
            m_flyAnimationController.Update(milliseconds);

            m_randomSprite.Update(milliseconds);
            m_bossSplashAni.Update(milliseconds);
            UpdateRichText(milliseconds);

            // The workshop proxy status is polled once per second of accumulated update time
            // instead of every frame.
            m_checkWorkshopCounter += milliseconds;
            if (m_checkWorkshopCounter >= 1000)
            {
                m_waitingGetProxyNum = GameCenter.Controller.MiningMap.RefreshProjectProxyStatus();
                if (m_waitingGetProxyNum > 0)
                {
                    m_workshopInfoImg.IsVisval = true;
                }
                else
                {
                    m_workshopInfoImg.IsVisval = false;
                }
                m_checkWorkshopCounter = 0;
            }
        }

        /// <summary>
        /// Draw order sets the layering: map and fog first, then panels and counts, then the flying
        /// ore, the pickup number and help texts on top.
        /// </summary>
        protected override void OnDraw(FGraphics g)
        {
            // Must be cleared before m_listView.Draw so that the first DrawTiles call of this
            // frame draws the header.
            m_hasDrawBackground = false;
            m_listView.Draw(g);
            components.Draw(g);
            DrawDetonatorCount(g);
            DrawMiningToolkitCount(g);
            DrawCurrentOres(g);
            // m_statueBackground is shared with DrawBossInfo, so it is repositioned right before
            // each use.
            ProgressBarExtend.SetXY(m_statueBackground, (int)m_statueInfoText.X - 40, (int)m_statueInfoText.Y - 4);
            m_statueBackground.Draw(g);
            g.Draw(m_statueImage, X + m_statueInfoText.X - 80, Y + m_statueInfoText.Y - 34, Color.white, Vector2.zero, 0f, new Vector2(0.75f, 0.75f));
            DrawBossInfo(g);
            m_flyAnimationController.Draw(g);
            if (m_addOreCountText.IsVisval)
            {
                // '+' is swapped for 'a' because m_numberImages maps 'a' to the plus image and the
                // digits to digit images.
                g.ImageText(m_addOreCountText.Text.Replace("+", "a"), (float)m_pickOrePositionX, (float)m_pickOrePositionY, m_numberImages);
            }
            DrawRichText(g);
            if (m_waitingGetProxyNum > 0)
            {
                var px = m_gotoWorkshopBtn.X + 134;
                var py = m_gotoWorkshopBtn.Y - 2;
                g.Draw(imgHint, px, py);
            }
        }

        /// <summary>
        /// Callback the list view calls for each visible cell, with the cell's screen position and
        /// its index counted from the top of the list, header rows included.
        /// </summary>
        private void DrawTiles(FGraphics g, float x, float y, int index)
        {
            //这样处理为了兼容背包打开时，旋转螺旋桨开启任务，矿区的奇怪问题
            var test = (int)(m_listView.HeadImageHeight / (GameCenter.Controller.Player.CheckUserGuid(UserGuidTypes.MiningPickOre1) ? TilePixielHeight : m_listView.DataSize.y));
            // Header rows are HeadImageHeight divided by a row height, times the map width; for
            // example a 336-pixel header over 112-pixel rows and width 20 gives 60 cells, so cell
            // 60 is tile 0.
            m_compatibleRows = test * GlobalTemplate.MiningMap.MiningMapWidth;
            if (index < m_compatibleRows)
            {
                return;
            }

            // Nothing on the map is drawn until the first sync event sets m_hasInit.
            if (!m_hasInit)
            {
                return;
            }
            // Index into the map itself; GetPositionByIndex turns it into a column and row.
            var tempIndex = index - m_compatibleRows;
            Vector2 gridPoint = GetPositionByIndex(tempIndex);
            // The first map cell drawn in the frame places the header background just above its
            // row and stands the sprite on the header's bottom edge, 30 pixels up.
            if (!m_hasDrawBackground)
            {
                float bx = (Game.LOGIC_WIDTH - m_imgBackground1.Width) / 2;
                float by = y - 1 - m_imgBackground1.Height;
                g.Draw(m_imgBackground1, bx, by);
                m_randomSprite.Y = by + m_imgBackground1.Height - m_randomSprite.Height * m_randomSprite.Scale.y - 30;
                m_randomSprite.Draw(g);
                m_hasDrawBackground = true;
                m_firstGridY = (int)gridPoint.y;
            }

            // Cells past the map size draw nothing. Cells with no map node or an invisible node
            // draw fog through DrawTileLight instead.
            if (tempIndex < m_totalTileCount)
            {
                var gx = (byte)gridPoint.x;
                var gy = (byte)gridPoint.y;
                var blockNodeEx = GameCenter.Controller.Model.MiningMap.MapData[gx, gy];
                if (blockNodeEx != null)
                {
                    m_lastGridY = (int)gridPoint.y;
                    // Visible nodes draw their tile image, then ore, statue or boss overlays, then
                    // the dig and focus markers.
                    if (blockNodeEx.IsVisible == true)
                    {
                        var tileTemplate = Templates.GetTileTemplate(blockNodeEx.TileId);
                        if (tileTemplate != null)
                        {
                            var img = FContent.LoadImage(baseFolderForMap + tileTemplate.IconId + ".png");
                            if (img != null)
                            {
                                // Captures the screen position of the requested cell once and
                                // clears the request; DrawTilesEnd raises ReLocationEvent with it.
                                if (RequestLocationIndex == index && !m_isFirstReset)
                                {
                                    RequestLocationIndex = -1;
                                    m_specialBlockX = x;
                                    m_specialBlockY = y;
                                }
                                g.Draw(img, x, y, Color.white, Vector2.zero, 0f, m_listView.Scale);
                                // Tiles of the Chinese relation type get only their base image and
                                // the dig and focus markers.
                                if (tileTemplate.RelationType != (int)RelationTypes.Chinese)
                                {
                                    //挖矿、雕像的绘制
                                    if (tileTemplate.RelationType == (int)RelationTypes.Resource || tileTemplate.RelationType == (int)RelationTypes.Statue)
                                    {
                                        // The dug cell whose dig has finished (no progress shown,
                                        // same position and tile id) is overdrawn with the
                                        // empty-tile icon under its ore.
                                        var currentSelect = (!m_showDigProgress && GameCenter.Controller.Model.MiningMap.DiggingNode.X == gx && GameCenter.Controller.Model.MiningMap.DiggingNode.Y == gy &&
                                                            GameCenter.Controller.Model.MiningMap.DiggingNode.NodeId == blockNodeEx.TileId);
                                        if (currentSelect)
                                        {
                                            g.Draw(m_nullTileIcon, x, y, Color.white, Vector2.zero, 0f, m_listView.Scale);
                                        }

                                        // Resource tiles show their own resource icon; statue
                                        // tiles show the icon of resource template 5.
                                        ResouceTemplate restem = null;
                                        if (tileTemplate.RelationType == (int)RelationTypes.Resource)
                                        {
                                            restem = Templates.GetResouceTemplate(tileTemplate.RelationId) as ResouceTemplate;
                                        }
                                        else
                                        {
                                            restem = Templates.GetResouceTemplate(5) as ResouceTemplate;
                                        }
                                        //矿石
                                        if (restem != null)
                                        {
                                            var resImg = FContent.LoadImage(baseFolderForMap + restem.IconId + ".png");
                                            if (resImg != null)
                                            {
                                                g.Draw(resImg, x, y, Color.white, Vector2.zero, 0f, m_listView.Scale);
                                                if (tileTemplate.RelationType == (int)RelationTypes.Resource)
                                                {
                                                    // RelationNum 2 and 3 add the blink and red-star
                                                    // sparkle on top of the ore; other amounts add none.
                                                    if (tileTemplate.RelationNum == 2)
                                                    {
                                                        ProgressBarExtend.SetXY(m_splashOre2, x, y);
                                                        m_splashOre2.Draw(g);
                                                    }
                                                    else if (tileTemplate.RelationNum == 3)
                                                    {
                                                        ProgressBarExtend.SetXY(m_splashOre3, x, y);
                                                        m_splashOre3.Draw(g);
                                                    }
                                                }
                                            }
                                            //boss
                                            if (tileTemplate.RelationType == (int)RelationTypes.Statue)
                                            {
                                                DrawBossSplashAni(g, x, y, m_listView.Scale);
                                            }
                                        }

                                        // The wait-for-pickup marker sits centred above the
                                        // finished tile. Its Y offset uses Scale.x, which
                                        // GetDiggingPosition reverses with the same factor.
                                        if (currentSelect && tileTemplate.RelationType != (int)RelationTypes.Statue)
                                        {
                                            m_waitPickupAnimation.IsVisval = true;
                                            ProgressBarExtend.SetXY(m_waitPickupAnimation, (int)(x + (TilePixielWidth - m_waitPickupAnimation.Width) * m_waitPickupAnimation.Scale.x / 2), (int)(y - m_waitPickupAnimation.Height * m_waitPickupAnimation.Scale.x));
                                            m_waitPickupAnimation.Draw(g);
                                            m_focusAnimation.X = x;
                                            m_focusAnimation.Y = y;
                                        }
                                    }
                                    //BOSS绘制
                                    else if (tileTemplate.RelationType == (int)RelationTypes.Boss)
                                    {
                                        if (m_showBoss)
                                        {
                                            var btem = Templates.GetBossTemplate(tileTemplate.RelationId);
                                            if (btem != null)
                                            {
                                                var bossImg = FContent.LoadImage(baseFolderForMap + btem.IconId + ".png");
                                                if (bossImg != null)
                                                {
                                                    g.Draw(bossImg, x, y, Color.white, Vector2.zero, 0f, m_listView.Scale);
                                                }
                                                if (tileTemplate.RelationType == (int)RelationTypes.Statue)
                                                {
                                                    DrawBossSplashAni(g, x, y, m_listView.Scale);
                                                }
                                            }
                                        }
                                    }
                                }

                                // Records the digging tile's screen position each frame for
                                // auto-scroll, and while a dig runs places the progress bar,
                                // animations and detonator button relative to it.
                                if (GameCenter.Controller.Model.MiningMap.DiggingNode.X == gridPoint.x && GameCenter.Controller.Model.MiningMap.DiggingNode.Y == gridPoint.y)
                                {
                                    // NodeId must be positive here, so a node id of 0 never shows
                                    // the digging overlay.
                                    if (GameCenter.Controller.Model.MiningMap.DiggingNode.NodeId > 0 && m_showDigProgress)
                                    {
                                        m_showDigging = true;
                                        SetDigProgressPosition(x, y);
                                        ProgressBarExtend.SetXY(m_diggingAnimation, (int)(x + (TilePixielWidth - m_diggingAnimation.Width - 30) * m_listView.Scale.x / 2), (int)(y + (TilePixielHeight - m_diggingAnimation.Height) * m_listView.Scale.y / 2));
                                        ProgressBarExtend.SetXY(m_diggingSplashAnimation, (int)(x + (TilePixielWidth - m_diggingSplashAnimation.Width + 6) * m_listView.Scale.x / 2), (int)(y + (TilePixielHeight - m_diggingSplashAnimation.Height - 40) * m_listView.Scale.y / 2));
                                        ProgressBarExtend.SetXY(m_useDetonatorBtn, (x + (int)(TilePixielWidth * m_listView.Scale.x)), y);
                                    }
                                    m_diggingX = x;
                                    m_diggingY = y;
                                }
                                // The selection frame is drawn only while its timed life lasts and
                                // only on the focused cell, offset 3 pixels up and left.
                                if (m_focusAnimation.IsLive && m_FocusPosition == gridPoint)
                                {
                                    ProgressBarExtend.SetXY(m_focusAnimation, x - 3, y - 3);
                                    m_focusAnimation.Draw(g);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Invisible nodes get a fog edge chosen from their visible neighbours.
                        DrawTileLight(g, x, y, (byte)gridPoint.x, (byte)gridPoint.y);
                    }
                }
                else
                {
                    DrawTileLight(g, x, y, (byte)gridPoint.x, (byte)gridPoint.y);
                }
            }
        }

        /// <summary>
        /// Called by the list view after all cells, so overlays drawn here sit above every tile.
        /// </summary>
        private void DrawTilesEnd(FGraphics g)
        {
            // The dig overlay is drawn only when DrawTiles saw the digging tile this frame; the
            // flag is cleared for the next frame.
            if (m_showDigProgress && m_showDigging)
            {
                DrawForDiggings(g);
                m_showDigging = false;
            }
            // The ore panel waits until scrolling stops, then refreshes once from the rows drawn
            // in this frame.
            if (m_listView.IsScrolling)
            {
                m_hasRefreshOreInfo = false;
            }
            else
            {
                if (!m_hasRefreshOreInfo)
                {
                    m_hasRefreshOreInfo = true;
                    FilterCurrentOre();
                }
            }
            // Uses the digging tile position recorded by this frame's DrawTiles; it returns at
            // once unless auto-scroll is active.
            SlowMoveBorderlineBlock(m_diggingX, m_diggingY);
            // A recorded position with both coordinates above 0 is reported once as a tile-sized
            // rectangle and then cleared.
            if (m_specialBlockX > 0 && m_specialBlockY > 0)
            {
                if (ReLocationEvent != null)
                {
                    ReLocationEvent(this, new ReLocationEventArgs()
                    {
                        TileRect = new Rect(m_specialBlockX, m_specialBlockY, m_listView.DataSize.x, m_listView.DataSize.y)
                    });
                }
                m_specialBlockX = m_specialBlockY = 0;
            }
        }

        /// <summary>
        /// Map cells plus header cells, so the list view's length covers the header rows that
        /// DrawTiles skips.
        /// </summary>
        private int GetTileCount()
        {
            return GlobalTemplate.MiningMap.MiningMapWidth * GlobalTemplate.MiningMap.MiningMapHeight + m_compatibleRows;
        }

        /// <summary>
        /// Row-major: with a map width of 20, index 45 gives column 5, row 2. A negative index
        /// keeps its sign in C#, so -5 gives column -5.
        /// </summary>
        private Vector2 GetPositionByIndex(int index)
        {
            int gridX = index % GlobalTemplate.MiningMap.MiningMapWidth;
            int gridY = index / GlobalTemplate.MiningMap.MiningMapWidth;
            return new Vector2(gridX, gridY);
        }

        /// <summary>
        /// 绘制灯光效果
        /// </summary>
        private void DrawTileLight(FGraphics g, float x, float y, byte gx, byte gy)
        {
            // Picks one fog image from the straight-neighbour pattern (TestTileLight) and the
            // diagonal pattern (TestTileLightEx) and draws it over the cell at the list's zoom.
            FImage currentImage = null;
            var type = TestTileLight(gx, gy);
            var typeEx = TestTileLightEx(gx, gy);
            var result = true;
            // For each straight pattern, diagonal patterns that fit it choose a partial fog piece,
            // and patterns that open the tile more widely fall back to the 迷雾2_10 image.
            switch (type)
            {
                case TileLightTypes.LeftLight:
                    if (typeEx == TileLightTypes.RightUpPointLight || typeEx == TileLightTypes.UpLight || typeEx == TileLightTypes.LeftUpLight || typeEx == TileLightTypes.RightUpLeftDownLight)
                    {
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_01.png");
                    }
                    else if (typeEx == TileLightTypes.RightDownPointLight || typeEx == TileLightTypes.DownLight || typeEx == TileLightTypes.LeftDownLight || typeEx == TileLightTypes.LeftUpRightDownLight)
                    {
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_07.png");
                    }
                    else if (typeEx == TileLightTypes.RightDownLight || typeEx == TileLightTypes.RightUpLight || typeEx == TileLightTypes.All)
                    {
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_10.png");
                    }
                    else
                    {
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_04.png");
                    }
                    break;
                case TileLightTypes.UpLight:
                    if (typeEx == TileLightTypes.LeftDownPointLight || typeEx == TileLightTypes.Dark || typeEx == TileLightTypes.LeftUpLight || typeEx == TileLightTypes.RightUpLeftDownLight)
                    {
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_01.png");
                    }
                    else if (typeEx == TileLightTypes.RightDownPointLight || typeEx == TileLightTypes.RightLight || typeEx == TileLightTypes.RightUpLight || typeEx == TileLightTypes.LeftUpRightDownLight)
                    {
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_03.png");
                    }
                    else if (typeEx == TileLightTypes.LeftDownLight || typeEx == TileLightTypes.RightDownLight || typeEx == TileLightTypes.All)
                    {
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_10.png");
                    }
                    else
                    {
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_02.png");
                    }
                    break;
                case TileLightTypes.RightLight:
                    if (typeEx == TileLightTypes.LeftUpPointLight || typeEx == TileLightTypes.UpLight || typeEx == TileLightTypes.RightUpLight || typeEx == TileLightTypes.LeftUpRightDownLight)
                    {
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_03.png");
                    }
                    else if (typeEx == TileLightTypes.LeftDownPointLight || typeEx == TileLightTypes.DownLight || typeEx == TileLightTypes.RightDownLight || typeEx == TileLightTypes.RightUpLeftDownLight)
                    {
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_09.png");
                    }
                    else if (typeEx == TileLightTypes.LeftDownLight || typeEx == TileLightTypes.LeftUpLight || typeEx == TileLightTypes.All)
                    {
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_10.png");
                    }
                    else
                    {
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_06.png");
                    }
                    break;
                case TileLightTypes.DownLight:
                    if (typeEx == TileLightTypes.LeftUpPointLight || typeEx == TileLightTypes.Dark || typeEx == TileLightTypes.LeftDownLight || typeEx == TileLightTypes.LeftUpRightDownLight)
                    {
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_07.png");
                    }
                    else if (typeEx == TileLightTypes.RightUpPointLight || typeEx == TileLightTypes.RightLight || typeEx == TileLightTypes.RightDownLight || typeEx == TileLightTypes.RightUpLeftDownLight)
                    {
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_09.png");
                    }
                    else if (typeEx == TileLightTypes.LeftUpLight || typeEx == TileLightTypes.RightUpLight || typeEx == TileLightTypes.All)
                    {
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_10.png");
                    }
                    else
                    {
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_08.png");
                    }
                    break;
                case TileLightTypes.LeftUpLight:
                    if (typeEx == TileLightTypes.DownLight || typeEx == TileLightTypes.LeftDownLight || typeEx == TileLightTypes.RightUpLight || typeEx == TileLightTypes.RightDownLight || typeEx == TileLightTypes.LeftUpRightDownLight || typeEx == TileLightTypes.RightDownPointLight || typeEx == TileLightTypes.All)
                    {
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_10.png");
                    }
                    else
                    {
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_01.png");
                    }
                    break;
                case TileLightTypes.RightUpLight:
                    if (typeEx == TileLightTypes.DownLight || typeEx == TileLightTypes.RightDownLight || typeEx == TileLightTypes.LeftUpLight || typeEx == TileLightTypes.LeftDownLight || typeEx == TileLightTypes.RightUpLeftDownLight || typeEx == TileLightTypes.LeftDownPointLight || typeEx == TileLightTypes.All)
                    {
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_10.png");
                    }
                    else
                    {
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_03.png");
                    }
                    break;
                case TileLightTypes.LeftDownLight:
                    if (typeEx == TileLightTypes.UpLight || typeEx == TileLightTypes.LeftUpLight || typeEx == TileLightTypes.RightDownLight || typeEx == TileLightTypes.RightUpLight || typeEx == TileLightTypes.RightUpLeftDownLight || typeEx == TileLightTypes.RightUpPointLight || typeEx == TileLightTypes.All)
                    {
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_10.png");
                    }
                    else
                    {
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_07.png");
                    }
                    break;
                case TileLightTypes.RightDownLight:
                    if (typeEx == TileLightTypes.UpLight || typeEx == TileLightTypes.RightUpLight || typeEx == TileLightTypes.LeftDownLight || typeEx == TileLightTypes.LeftUpLight || typeEx == TileLightTypes.LeftUpRightDownLight || typeEx == TileLightTypes.LeftUpPointLight || typeEx == TileLightTypes.All)
                    {
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_10.png");
                    }
                    else
                    {
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_09.png");
                    }
                    break;
                // A fully dark straight pattern first loads the full fog image; the second switch
                // below replaces it using the diagonal pattern.
                case TileLightTypes.Dark:
                    currentImage = FContent.LoadImage(baseFolderForMap + "迷雾-1280_10.png");
                    break;
                case TileLightTypes.All:
                    currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_10.png");
                    break;
            }
            // With no lit straight neighbour, the diagonal pattern alone decides the image.
            // Diagonal Dark or All reaches the default case, and nothing is drawn; the constructor
            // gave the list view m_fullDardImage, loaded from the same file as the Dark case, as
            // its background clip.
            if (type == TileLightTypes.Dark)
            {
                switch (typeEx)
                {
                    case TileLightTypes.LeftLight:
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_04.png");
                        break;
                    case TileLightTypes.UpLight:
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_02.png");
                        break;
                    case TileLightTypes.RightLight:
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_06.png");
                        break;
                    case TileLightTypes.DownLight:
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_08.png");
                        break;
                    case TileLightTypes.LeftUpPointLight:
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾-1280_09.png");
                        break;
                    case TileLightTypes.RightUpPointLight:
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾-1280_07.png");
                        break;
                    case TileLightTypes.LeftDownPointLight:
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾-1280_03.png");
                        break;
                    case TileLightTypes.RightDownPointLight:
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾-1280_01.png");
                        break;
                    case TileLightTypes.LeftUpRightDownLight:
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾顶角_左.png");
                        break;
                    case TileLightTypes.RightUpLeftDownLight:
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾顶角_右.png");
                        break;
                    case TileLightTypes.LeftUpLight:
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_01.png");
                        break;
                    case TileLightTypes.RightUpLight:
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_03.png");
                        break;
                    case TileLightTypes.RightDownLight:
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_09.png");
                        break;
                    case TileLightTypes.LeftDownLight:
                        currentImage = FContent.LoadImage(baseFolderForMap + "迷雾2_07.png");
                        break;
                    default:
                        result = false;
                        break;
                }
            }
            // Draws only when a case set an image and the second switch did not clear result.
            if (result && currentImage != null)
            {
                g.Draw(currentImage, x, y, Color.white, Vector2.zero, 0f, m_listView.Scale);
            }
        }

        /// <summary>
        /// Builds one value from the four straight neighbours, checked in the order left, up,
        /// right, down, each step depending on the value so far. Traces: left only gives LeftLight,
        /// up only LeftUpLight, left and up UpLight, right only All, left and right RightLight,
        /// down only LeftDownLight, left and down DownLight.
        /// </summary>
        private TileLightTypes TestTileLight(byte x, byte y)
        {
            var temp = TileLightTypes.Dark;
            // At column 0 the byte cast wraps to 255, which GetTile rejects as long as the map is
            // narrower than 255 columns; the same holds for row 0 and the other edges.
            var blockNodeEx = GetTile((byte)(x - 1), y);
            if (blockNodeEx != null && blockNodeEx.IsVisible)
            {
                temp = TileLightTypes.LeftLight;
            }
            blockNodeEx = GetTile(x, (byte)(y - 1));
            if (blockNodeEx != null && blockNodeEx.IsVisible)
            {
                if (temp == TileLightTypes.Dark)
                {
                    temp = TileLightTypes.LeftUpLight;
                }
                else
                {
                    temp = TileLightTypes.UpLight;
                }
            }
            blockNodeEx = GetTile((byte)(x + 1), y);
            if (blockNodeEx != null && blockNodeEx.IsVisible)
            {
                if (temp == TileLightTypes.Dark || temp == TileLightTypes.LeftUpLight)
                {
                    temp = TileLightTypes.All;
                }
                else if (temp == TileLightTypes.UpLight)
                {
                    temp = TileLightTypes.RightUpLight;
                }
                else
                {
                    temp = TileLightTypes.RightLight;
                }
            }
            // Once the value is All, a lit lower neighbour changes nothing; after any upper
            // variant it becomes All.
            blockNodeEx = GetTile(x, (byte)(y + 1));
            if (blockNodeEx != null && blockNodeEx.IsVisible)
            {
                if (temp != TileLightTypes.All)
                {
                    if (temp == TileLightTypes.UpLight || temp == TileLightTypes.LeftUpLight || temp == TileLightTypes.RightUpLight)
                    {
                        temp = TileLightTypes.All;
                    }
                    else
                    {
                        if (temp == TileLightTypes.Dark)
                        {
                            temp = TileLightTypes.LeftDownLight;
                        }
                        else if (temp == TileLightTypes.RightLight)
                        {
                            temp = TileLightTypes.RightDownLight;
                        }
                        else
                        {
                            temp = TileLightTypes.DownLight;
                        }
                    }
                }
            }

            return temp;
        }

        /// <summary>
        /// Classifies the four diagonal neighbours by how many are visible; zero visible stays
        /// Dark.
        /// </summary>
        private TileLightTypes TestTileLightEx(byte x, byte y)
        {
            var l1 = TileLightTypes.Dark;
            var l2 = TileLightTypes.Dark;
            var l3 = TileLightTypes.Dark;
            var l4 = TileLightTypes.Dark;
            var temp = TileLightTypes.Dark;
            var pcount = 0;
            // l1 to l4 are the upper-left, upper-right, lower-right and lower-left diagonals, each
            // counted in pcount when visible.
            var blockNodeEx = GetTile((byte)(x - 1), (byte)(y - 1));
            if (blockNodeEx != null && blockNodeEx.IsVisible)
            {
                l1 = TileLightTypes.LeftUpPointLight;
                pcount++;
            }
            blockNodeEx = GetTile((byte)(x + 1), (byte)(y - 1));
            if (blockNodeEx != null && blockNodeEx.IsVisible)
            {
                l2 = TileLightTypes.RightUpPointLight;
                pcount++;
            }
            blockNodeEx = GetTile((byte)(x + 1), (byte)(y + 1));
            if (blockNodeEx != null && blockNodeEx.IsVisible)
            {
                l3 = TileLightTypes.RightDownPointLight;
                pcount++;
            }
            blockNodeEx = GetTile((byte)(x - 1), (byte)(y + 1));
            if (blockNodeEx != null && blockNodeEx.IsVisible)
            {
                l4 = TileLightTypes.LeftDownPointLight;
                pcount++;
            }

            // One lit diagonal returns that corner's point type.
            if (pcount == 1)
            {
                if (l1 == TileLightTypes.LeftUpPointLight)
                {
                    temp = l1;
                }
                else if (l2 == TileLightTypes.RightUpPointLight)
                {
                    temp = l2;
                }
                else if (l3 == TileLightTypes.RightDownPointLight)
                {
                    temp = l3;
                }
                else if (l4 == TileLightTypes.LeftDownPointLight)
                {
                    temp = l4;
                }
            }
            else if (pcount == 2)
            {
                // Two lit diagonals map by pair: both upper gives UpLight, both left LeftLight,
                // both right RightLight, both lower DownLight, and the crossing pairs give the two
                // diagonal-line types.
                if (l1 != TileLightTypes.Dark && l2 != TileLightTypes.Dark)
                {
                    temp = TileLightTypes.UpLight;
                }
                else if (l1 != TileLightTypes.Dark && l3 != TileLightTypes.Dark)
                {
                    temp = TileLightTypes.LeftUpRightDownLight;
                }
                else if (l1 != TileLightTypes.Dark && l4 != TileLightTypes.Dark)
                {
                    temp = TileLightTypes.LeftLight;
                }
                else if (l2 != TileLightTypes.Dark && l3 != TileLightTypes.Dark)
                {
                    temp = TileLightTypes.RightLight;
                }
                else if (l2 != TileLightTypes.Dark && l4 != TileLightTypes.Dark)
                {
                    temp = TileLightTypes.RightUpLeftDownLight;
                }
                else if (l3 != TileLightTypes.Dark && l4 != TileLightTypes.Dark)
                {
                    temp = TileLightTypes.DownLight;
                }
            }
            else if (pcount == 3)
            {
                // Three lit diagonals are named by the one dark corner: a dark upper-left gives
                // RightDownLight, a dark upper-right LeftDownLight, a dark lower-right
                // LeftUpLight, a dark lower-left RightUpLight.
                if (l1 == TileLightTypes.Dark)
                {
                    temp = TileLightTypes.RightDownLight;
                }
                else if (l2 == TileLightTypes.Dark)
                {
                    temp = TileLightTypes.LeftDownLight;
                }
                else if (l3 == TileLightTypes.Dark)
                {
                    temp = TileLightTypes.LeftUpLight;
                }
                else if (l4 == TileLightTypes.Dark)
                {
                    temp = TileLightTypes.RightUpLight;
                }
            }
            else if (pcount == 4)
            {
                // All four lit gives All, which DrawTileLight treats as a fully opened tile.
                temp = TileLightTypes.All;
            }
            return temp;
        }

        /// <summary>
        /// Returns the map node at a cell, or null outside the configured width and height; callers
        /// treat null like an invisible node.
        /// </summary>
        private BlockNodeEx GetTile(byte x, byte y)
        {
            BlockNodeEx tileTemplate = null;
            if (x >= 0 && x < GlobalTemplate.MiningMap.MiningMapWidth && y >= 0 && y < GlobalTemplate.MiningMap.MiningMapHeight)
            {
                tileTemplate = GameCenter.Controller.Model.MiningMap.MapData[x, y];
            }
            return tileTemplate;
        }

        /// <summary>
        /// Computes the remaining seconds, starts the countdown from them and shows the dig
        /// overlay; flag true means the dig has just begun.
        /// </summary>
        private void SetDig(int nodeId, bool flag = false)
        {
            var timeSec = UpdateDigProgress(nodeId, flag);
            m_digTimeProgress.SetLessTimeSec(timeSec);
            ShowDigProgress(timeSec);
        }

        /// <summary>
        /// Places the countdown half a tile above the digging tile, the bar just above it, and the
        /// alarm icon to its left.
        /// </summary>
        private void SetDigProgressPosition(float x, float y)
        {
            //把倒计时显示在进度条前面
            var disVal = TilePixielHeight / 2;
            m_digTimeProgress.X = x + 10;
            m_digTimeProgress.Y = y - disVal;

            m_digProgress.X = x;
            m_digProgress.Y = y - m_digProgress.Height;

            m_alertTime.X = x - m_alertTime.Image.Width + 15;
            m_alertTime.Y = y - m_alertTime.Image.Height;
        }

        /// <summary>
        /// Returns remaining whole seconds plus one and updates the progress bar as a side effect;
        /// returns 1 for an unknown tile or a finished dig.
        /// </summary>
        private int UpdateDigProgress(int nodeId, bool flag = false)
        {
            var lessTimeSec = 0;
            var tempDig = Templates.GetTileTemplate(nodeId);
            if (tempDig != null)
            {
                // Ticks divided by 10000 give milliseconds, since a DateTime tick is 100 ns; the
                // variable holds milliseconds despite its name.
                var totalTimeSec = (OneServer.NowTime.Ticks - GameCenter.Controller.Model.MiningMap.DiggingNode.StartTime) / 10000;
                // DigCostTime is read for the current pick level in seconds and turned into
                // milliseconds, with the level used 1-based as elsewhere.
                var timeMYR = tempDig.DigCostTime[GameCenter.Controller.Model.MiningMap.MiningPickLevel - 1] * 1000;//毫秒
                // Example: a 60-second dig with 15000 ms elapsed sets the bar to 0.25 and returns
                // 45 + 1 = 46. With flag true the bar is 0 and the result is 60 + 1 = 61.
                if (!flag)
                {
                    if (totalTimeSec < timeMYR)
                    {
                        m_digProgress.Value = (float)totalTimeSec / timeMYR;
                        lessTimeSec = (int)(timeMYR - totalTimeSec) / 1000;
                    }
                }
                else
                {
                    m_digProgress.Value = 0;
                    lessTimeSec = timeMYR / 1000;
                }
            }
            return lessTimeSec + 1;
        }
        /// <summary>
        /// 显示挖矿进度条
        /// </summary>
        /// <param name="lessTimeSec">剩余秒数</param>
        private void ShowDigProgress(int lessTimeSec)
        {
            m_digTimeProgress.IsVisval = true;
            m_digProgress.IsVisval = true;
            m_showDigProgress = true;
            m_diggingAnimation.IsVisval = true;
            m_diggingSplashAnimation.IsVisval = true;
            // The detonator button appears only when more than 15 seconds remain; HideDigProgress
            // hides and disables it again.
            if (lessTimeSec > 15)
            {
                m_useDetonatorBtn.IsVisval = true;
                m_useDetonatorBtn.IsEnable = true;
            }
        }
        /// <summary>
        /// 隐藏挖矿进度条
        /// </summary>
        private void HideDigProgress()
        {
            m_digTimeProgress.IsVisval = false;
            m_digProgress.IsVisval = false;
            m_showDigProgress = false;
            m_diggingAnimation.IsVisval = false;
            m_diggingSplashAnimation.IsVisval = false;
            m_useDetonatorBtn.IsVisval = false;
            m_useDetonatorBtn.IsEnable = false;
        }

        /// <summary>
        /// Registers a component with the shared manager so OnUpdate and OnDraw handle it.
        /// </summary>
        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        public override string[] UsingImageRoot
        {
            get { return new string[] { baseFolder, baseFolderForMap }; }
        }

        /// <summary>
        /// Digit images keyed by '0' to '9' plus 'a' for the plus sign, filled in InitForm for
        /// ImageText drawing.
        /// </summary>
        private Dictionary<char, FImage> m_numberImages;
        private Dictionary<char, FImage> m_numberImagesEx;
        private FImage m_fullDardImage;

        private CAnimationInTime m_focusAnimation;
        private CAnimation m_waitPickupAnimation;

        private CAnimation m_diggingAnimation;
        private CAnimation m_diggingSplashAnimation;

        /// <summary>
        /// Focused grid cell; it starts at the centre column of row 0 and is moved by digs and
        /// GotoDigging. FilterCurrentOre and the position text also read it.
        /// </summary>
        private Vector2 m_FocusPosition = new Vector2(GlobalTemplate.MiningMap.MiningMapWidth / 2f, 0);

        private CTextArea m_statueInfoText;
        private CImage m_alertTime;

        private CButtonZoom m_useDetonatorBtn;

        private CButtonViewArtifact m_fatalismBtn;

        private CAnimation m_splashOre2;
        private CAnimation m_splashOre3;

        private float m_pickOrePositionX;
        private float m_pickOrePositionY;

        private FImage m_statueImage;
        private CHitArea m_statueClickArea;

        private FImage m_bossImage;

        private CTextCountdown m_bossInfoText;
        private CTextArea m_bossPositionText;

        private CAnimation m_bossSplashAni;

        private CDataListViewForMining m_listView;

        private CButtonMenuLock m_gotoWorkshopBtn;
        private CImage imgGotoWrokshopNew;
        private CButtonZoom m_gotoDiggingBtn;
        private CButtonZoom m_refreshMiningMapBtn;
        private CButtonZoom m_buyDetonatorBtn;
        private CButtonZoom m_useMiningToolkitBtn;
        private CButtonZoom m_lookOreBtn;
        private CImage m_ingotIcon;
        private CImage m_workshopInfoImg;
        private FImage imgHint;
        private FImage imgNew;

        private CTextArea m_leftRefreshMiningmapTimeText;
        private CTextArea m_digNumberProgressText;
        private CTextArea m_digLevelText;

        private C3Panel m_panel;
        private CProgressBarMask m_digProgress;
        private CTextCountdown m_digTimeProgress;
        private CProgressBarMask m_digNumberProgress;
        private CImage m_statueBackground;

        private CTextArea m_currentPositionLabel;
        private CTextArea m_currentPositionText;
        private CTextArea m_maxDigDepthLabel;
        private CTextArea m_maxDigDepthText;
        private CImage imgCanDigCount;

        private FImage m_nullTileIcon;
        private List<FImage> m_currentOreIconList;
        private List<CTextArea> m_currentOreTextList;
        private List<ResouceTemplate> m_currentOreList;

        private FImage m_imgBackground1;

        private CAnimation m_flyOreAnimation;
        private CImage m_flyOre;
        private CFlyAnimation m_flyAnimationController;
        private CMiningSprite m_randomSprite;
        private CTextAreaInTime m_addOreCountText;

        private CHitArea m_pressedArea1;

        private MultiRichText m_statueRichText;

        private RichTextBlock m_recoverDigRichText;


        /// <summary>
        /// Creates every image, animation, button and text used by the form, and wires the list
        /// view callbacks that drive DrawTiles, DrawTilesEnd and tile clicks.
        /// </summary>
        private void InitForm()
        {
            m_numberImages = new Dictionary<char, FImage>();
            m_numberImagesEx = new Dictionary<char, FImage>();
            // Keys are the first character of each digit string, so ImageText can look up each
            // character of a number directly.
            for (int i = 0; i < 10; ++i)
            {
                var c = i.ToString();
                m_numberImages.Add(c[0], FContent.LoadImage(baseFolder + c + ".png"));
                m_numberImagesEx.Add(c[0], FContent.LoadImage(baseFolderForMap + "G_" + c + ".png"));
            }
            m_numberImages.Add('a', FContent.LoadImage(baseFolder + "加.png"));
            m_numberImagesEx.Add('a', FContent.LoadImage(baseFolderForMap + "G_加.png"));
            m_fullDardImage = FContent.LoadImage(baseFolderForMap + @"迷雾-1280_10.png");

            // The fly controller pulses the target ore icon for OverSplashCount frames;
            // DrawCurrentOres reads this value.
            m_flyAnimationController = new CFlyAnimation(this) { OverSplashCount = 10 };
            // When the flight ends, the bag is resynced to the total amount from the pickup
            // result, so the panel count updates as the ore lands.
            m_flyAnimationController.AllEndEvent += (s, e) =>
            {
                var count = GameCenter.Controller.Bag.GetResouce(m_flyResId);
                GameCenter.Controller.Bag.ClientReSyncResource(m_flyResId, m_totalResCount);
            };

            var statueRes = Templates.GetResouceTemplate(5);
            m_statueImage = FContent.LoadImage(baseFolderForMap + statueRes.IconId + ".png");

            m_statueInfoText = new CTextArea(this, 110) { GuidName = "挖矿恶魔雕像" };
            m_statueInfoText.FontColor = Color.white;
            AddChild(m_statueInfoText);

            // The statue hit area is created here but positioned in OnUpdate and updated by hand
            // there, not through AddChild.
            m_statueClickArea = new CHitArea(this, 201);
            m_statueClickArea.Width = 160;
            m_statueClickArea.Height = 100;

            m_bossInfoText = new CTextCountdown(this)
            {
                AutoWidth = true,
                IsVisval = false
            };

            m_bossPositionText = new CTextArea(this, 110)
            {
                FontColor = Color.red,
                IsVisval = false
            };

            // Frame time is 1000 * frames / 24 milliseconds, so the boss splash plays at 24 frames
            // per second; it starts off-screen at y = -200.
            m_bossSplashAni = new CAnimation(this, GlobalTemplate.MiningMap.BossSplashUrl, GlobalTemplate.MiningMap.BossSplashFrames, 1000 * GlobalTemplate.MiningMap.BossSplashFrames / 24, baseFolderForMap, 0, 4);
            ProgressBarExtend.SetXY(m_bossSplashAni, 0, -200);

            m_currentOreIconList = new List<FImage>();
            m_currentOreTextList = new List<CTextArea>();
            m_currentOreList = new List<ResouceTemplate>();
            // Exactly MaxDisplayResCount ore text slots exist; GetCurrentOresCount and the layout
            // index them by ore position in m_currentOreList.
            for (int i = 0; i < MaxDisplayResCount; i++)
            {
                m_currentOreTextList.Add(new CTextArea(this, 110) { FontColor = Color.white });
            }
            m_imgBackground1 = FContent.LoadImage(baseFolder + @"矿区背景图.png");

            var nullTile = Templates.GetTileTemplate(99);
            if (nullTile != null)
            {
                m_nullTileIcon = FContent.LoadImage(baseFolderForMap + nullTile.IconId + ".png");
            }

            //选中方块时显示的动画
            m_focusAnimation = new CAnimationInTime(this, "Select", 14, 583, baseFolderForMap, 0, 4);

            //等待挖掘的动画
            m_waitPickupAnimation = new CAnimation(this, "Signal", 16, 620, baseFolderForMap, 0, 4);
            // Hidden until a dig finishes; its position is later read by IsNeedGotoDigging and
            // GetDiggingPosition.
            m_waitPickupAnimation.IsVisval = false;

            m_diggingAnimation = new CAnimation(this, "Pick", 14, 583, baseFolderForMap, 0, 4)
            {
                LoopDelay = 200
            };
            m_diggingAnimation.IsVisval = false;

            m_diggingSplashAnimation = new CAnimation(this, "StoneCrack", 12, 500, baseFolderForMap, 0, 4)
            {
                PreDelay = 84,
                LoopDelay = 200
            };
            m_diggingSplashAnimation.IsVisval = false;

            // Sparkle animations are parked off-screen until DrawTiles moves them onto a tile
            // carrying 2 or 3 ore.
            m_splashOre2 = new CAnimation(this, "blink", 23, 980, baseFolderForMap, 0, 4);
            ProgressBarExtend.SetXY(m_splashOre2, 0, -200);
            m_splashOre3 = new CAnimation(this, "RedStar", 23, 980, baseFolderForMap, 0, 4);
            ProgressBarExtend.SetXY(m_splashOre3, 0, -200);

            m_flyOreAnimation = new CAnimation(this, "blink", 23, 980, baseFolderForMap, 0, 4) { IsVisval = false };
            ProgressBarExtend.SetXY(m_flyOreAnimation, 0, -200);
            m_flyOre = new CImage(this);

            // Countdown for the running dig; CheckTraceDigging treats its end as the signal to
            // collect the ore.
            m_digTimeProgress = new CTextCountdown(this)
            {
                AutoWidth = true,
                IsVisval = false
            };

            m_digProgress = new CProgressBarMask(this, FContent.LoadImage(baseFolderForMap + "ProgressBar.png"), FContent.LoadImage(baseFolderForMap + "ProgressPanel.png"))
            {
                IsVisval = false,
                Mode = 3,
                X = 0,
                Y = 0
            };

            m_alertTime = new CImage(this);
            m_alertTime.Image = FContent.LoadImage(baseFolderForMap + "Alarm.png");

            // The panel height is the screen height minus 240.
            m_panel = new C3Panel(this, FContent.LoadImage(baseFolder + "挖矿-1280_01.png"), FContent.LoadImage(baseFolder + "挖矿-1280_02.png"), FContent.LoadImage(baseFolder + "挖矿-1280_04.png"));
            m_panel.Height = Game.LOGIC_HEIGHT - 240;
            AddChild(m_panel);

            // A press on this lower screen area shows the help texts just like a press on the
            // statue area.
            m_pressedArea1 = ProgressBarExtend.CreateHitArea(this, 8, Game.LOGIC_HEIGHT - 305, 705, 146);
            m_pressedArea1.Pressed += delegate { m_isPressed = true; };
            AddChild(m_pressedArea1);

            var strList = new List<string>();
            var colorList = new List<Color>();

            strList.Add(Lang.Trans("挖矿.巨魔雕像文本标题"));
            colorList.Add(new Color(1f, 0.64705884f, 0f, 1f));
            strList.Add(Lang.Trans("挖矿.巨魔雕像文本1"));
            colorList.Add(new Color(1f, 1f, 1f, 1f));
            strList.Add(Lang.Trans("挖矿.巨魔雕像文本2"));
            colorList.Add(Color.red);
            // Three statue help lines with their own colours; all are shown only while a press is
            // active.
            m_statueRichText = new MultiRichText(this, FContent.LoadImage(baseFolder + @"按下提示文字底.png"), strList, colorList, 420);
            m_recoverDigRichText = new RichTextBlock(this, FContent.LoadImage(baseFolder + @"按下提示文字底.png"));
            m_recoverDigRichText.MaxWidth = int.MaxValue;

            //刷新矿区
            m_refreshMiningMapBtn = new CButtonZoom(this
                 , FContent.LoadImage(baseFolder + "刷新按钮-1280.png"), null, 0, 0, 0) { GuidName = "挖矿刷新", FloatX = -30 };
            // The prompt gets the seconds left until the map may be reset, or 0 once
            // MiningMapResetDelayTime has passed since LastResetTime.
            m_refreshMiningMapBtn.Click += delegate
                {
                    var time = (OneServer.NowTime.Ticks - GameCenter.Controller.Model.MiningMap.LastResetTime) / Templates.TenMillion;
                    if (time >= GlobalTemplate.MiningMap.MiningMapResetDelayTime)
                    {
                        Game.FrmPromptMiningRefresh.SetLeftTime(0);
                    }
                    else
                    {
                        Game.FrmPromptMiningRefresh.SetLeftTime((int)(GlobalTemplate.MiningMap.MiningMapResetDelayTime - time));
                    }
                    Game.FrmPromptMiningRefresh.ShowDialog();
                };
            AddChild(m_refreshMiningMapBtn);

            //购买雷管
            m_buyDetonatorBtn = new CButtonZoom(this
                    , FContent.LoadImage(baseFolder + "挖矿-雷管-1280_01.png"), null, 0, 0, 0) { GuidName = "购买雷管" };
            // Opens the purchase prompt with resource template 6 and shop template 5003 and a
            // quantity of 1.
            m_buyDetonatorBtn.Click += delegate
                {
                    var res = Templates.GetResouceTemplate(6);
                    var sh = Templates.GetShopTemplate(5003);
                    Game.FrmMiningBuyPrompt.SetData(res as ResouceTemplate, sh, 1);
                    Game.FrmMiningBuyPrompt.ShowDialog();
                };
            AddChild(m_buyDetonatorBtn);

            //神力矿工包
            m_useMiningToolkitBtn = new CButtonZoom(this
                    , FContent.LoadImage(baseFolder + "挖矿-神力旷工包-1280_01_01.png"), null, 0, 0, 0) { GuidName = "使用矿工包" };
            m_useMiningToolkitBtn.IsEnable = true;
            // With toolkits in the bag the last matching item is used, one at a time; with none
            // the purchase prompt opens for shop template 1006.
            m_useMiningToolkitBtn.Click += delegate
                {
                    if (GameCenter.Controller.Model.Bag.MiningToolkitNum > 0)
                    {
                        var lastItem = GameCenter.Controller.Bag.ItemBag.Items.LastOrDefault(o => o.Template.ExType == ItemTypeEx.MiningToolkit);
                        if (lastItem != null)
                        {
                            GameCenter.Controller.Bag.UseItem(lastItem.Id, 1);
                        }
                    }
                    else
                    {
                        var temp = Templates.GetShopTemplate(1006);
                        Game.FrmMiningBuyPrompt.SetData(null, temp, 1);
                        Game.FrmMiningBuyPrompt.ShowDialog();
                    }
                };
            AddChild(m_useMiningToolkitBtn);

            //雷管加速
            m_useDetonatorBtn = new CButtonZoom(this
                    , FContent.LoadImage(baseFolder + "使用雷管.png"), null, 0, 0, 0) { GuidName = "使用雷管" };
            // Only acts while a dig is running; it passes the node, the detonator count and the
            // elapsed dig time to the speed-up dialog.
            m_useDetonatorBtn.Click += delegate
                {
                    if (GameCenter.Controller.Model.MiningMap.DiggingNode.NodeId != -1 && m_showDigProgress)
                    {
                        Game.FrmMiningUseDetonator.SetSpeedUpData(GameCenter.Controller.Model.MiningMap.DiggingNode.NodeId, GameCenter.Controller.Model.Res.Detonator, (OneServer.NowTime.Ticks - GameCenter.Controller.Model.MiningMap.DiggingNode.StartTime) / Templates.TenMillion);
                    }
                };
            m_useDetonatorBtn.IsVisval = false;

            //矿石包
            m_lookOreBtn = new CButtonZoom(this
                  , FContent.LoadImage(baseFolder + "挖矿-查看矿石包-1280_01.png"), null, 0, 0, 0) { GuidName = "查看资源" };
            m_lookOreBtn.IsEnable = true;
            m_lookOreBtn.Click += delegate
            {
                Game.FrmResouceView.ShowDialog();
            };
            AddChild(m_lookOreBtn);

            //天命徽章
            m_fatalismBtn = new CButtonViewArtifact(this, ArtifactModuleTypes.Mining, 0) { GuidName = "挖矿成就" };
            m_fatalismBtn.IsEnable = true;
            AddChild(m_fatalismBtn);

            m_ingotIcon = new CImage(this);
            m_ingotIcon.Image = FContent.LoadImage(baseFolder + "加.png");

            m_statueBackground = new CImage(this);
            m_statueBackground.Image = FContent.LoadImage(baseFolder + "挖矿-巨魔雕像底-new-1280_03.png");

            imgHint = FContent.LoadImage(baseFolder + "hint.png");
            imgNew = FContent.LoadImage(baseFolder + "new.png");
            // Starts locked; CheckWorkshopOpen unlocks it each frame once the workshop menu is
            // opened.
            m_gotoWorkshopBtn = new CButtonMenuLock(this
                 , FContent.LoadImage(baseFolder + "挖矿-工坊-1280_03.png"), FContent.LoadImage(baseFolder + "ButtonShadow.png"), MenuTypes.MiningWorkshop, 0) { GuidName = "工坊" };
            m_gotoWorkshopBtn.IsLocked = true;
            m_gotoWorkshopBtn.Click += delegate
                {
                    Game.FrmMiningWorkShop.ShowDialog();
                };
            AddChild(m_gotoWorkshopBtn);

            imgGotoWrokshopNew = new CImage(this);
            imgGotoWrokshopNew.Image = imgNew;
            imgGotoWrokshopNew.IsVisval = false;
            AddChild(imgGotoWrokshopNew);

            m_gotoDiggingBtn = new CButtonZoom(this
                 , FContent.LoadImage(baseFolder + "挖矿-定位-1280_03.png"), null, 0, 0, 0) { GuidName = "定位矿区" };
            m_gotoDiggingBtn.IsEnable = true;
            // Scrolls to the digging cell, horizontally centred and clamped at 0, with its row
            // centre at the top. Without a digging node the last stored offsets are reapplied.
            m_gotoDiggingBtn.Click += delegate
            {
                if (GameCenter.Controller.Model.MiningMap.DiggingNode != null)
                {
                    m_backGroundOffsetX = (int)((GameCenter.Controller.Model.MiningMap.DiggingNode.X + 0.5) * TilePixielWidth * m_listView.Scale.x - Game.LOGIC_WIDTH / 2);
                    if (m_backGroundOffsetX < 0)
                        m_backGroundOffsetX = 0;
                    m_backGroundOffsetY = (int)((GameCenter.Controller.Model.MiningMap.DiggingNode.Y + 0.5) * TilePixielHeight * m_listView.Scale.y);
                }
                m_listView.OffsetX = (int)m_backGroundOffsetX;
                m_listView.OffsetY = (int)m_backGroundOffsetY;
                m_hasRefreshOreInfo = false;
            };
            AddChild(m_gotoDiggingBtn);

            m_leftRefreshMiningmapTimeText = new CTextCountdown(this);
            m_leftRefreshMiningmapTimeText.FontColor = Color.white;
            AddChild(m_leftRefreshMiningmapTimeText);
            // Pick count bar; OnUpdate sets its value from the recovery timer, and UpdateRichText
            // reads it to detect a full bar.
            m_digNumberProgress = new CProgressBarMask(this
               , FContent.LoadImage(baseFolder + @"挖矿-进度条-1280_03.png"), null);
            AddChild(m_digNumberProgress);
            m_digNumberProgressText = new CTextArea(this, 110) { GuidName = "挖矿次数", FloatX = -20 };
            m_digNumberProgressText.FontColor = Color.white;
            AddChild(m_digNumberProgressText);
            imgCanDigCount = ProgressBarExtend.CreateImage(this
              , FContent.LoadImage(baseFolder + @"次数.png"), 1, 1, 0);
            AddChild(imgCanDigCount);

            m_digLevelText = new CTextArea(this, 110);
            m_digLevelText.FontColor = Color.yellow;
            AddChild(m_digLevelText);

            m_currentPositionLabel = new CTextArea(this, 110);
            m_currentPositionLabel.FontColor = Color.white;
            m_currentPositionLabel.Text = Lang.Trans("当前(米)");
            AddChild(m_currentPositionLabel);
            m_currentPositionText = new CTextArea(this, 110);
            m_currentPositionText.FontColor = Color.green;
            AddChild(m_currentPositionText);

            m_maxDigDepthLabel = new CTextArea(this, 110);
            m_maxDigDepthLabel.FontColor = Color.gray;
            m_maxDigDepthLabel.Text = Lang.Trans("最大深度(米)");
            AddChild(m_maxDigDepthLabel);
            m_maxDigDepthText = new CTextArea(this, 110);
            m_maxDigDepthText.FontColor = Color.red;
            AddChild(m_maxDigDepthText);

            m_addOreCountText = new CTextAreaInTime(this, 110);
            m_addOreCountText.FontColor = Color.white;
            // Parked off-screen at x = -1000; it is drawn in OnDraw at the pickup position
            // instead.
            ProgressBarExtend.SetXY(m_addOreCountText, -1000, 0);
            AddChild(m_addOreCountText);

            m_workshopInfoImg = new CImage(this);
            m_workshopInfoImg.Image = FContent.LoadImage(baseFolder + @"ChestNumberPanel.png");
            m_workshopInfoImg.IsVisval = false;

            // The sprite is drawn at double size, centred horizontally, and placed vertically by
            // DrawTiles.
            m_randomSprite = new CMiningSprite(this) { Scale = new Vector2(2, 2) };
            m_randomSprite.X = (Game.LOGIC_WIDTH - m_randomSprite.Width * m_randomSprite.Scale.x) / 2;
            m_randomSprite.AddAction(SpriteActions.LeftWalk, baseFolder, "left", 3, 600);
            m_randomSprite.AddAction(SpriteActions.RightWalk, baseFolder, "right", 3, 600);
            m_randomSprite.AddAction(SpriteActions.DownWalk, baseFolder, "down", 3, 600);
            m_randomSprite.AddExpresion(SpriteExpresions.Digging, baseFolder, "digging", 7, 1400);
            m_randomSprite.AddExpresion(SpriteExpresions.Fight, baseFolder, "fight", 7, 1400);
            m_randomSprite.AddExpresion(SpriteExpresions.Laugh, baseFolder, "laugh", 7, 1400);
            m_randomSprite.AddExpresion(SpriteExpresions.Light, baseFolder, "light", 7, 1400);
            m_randomSprite.AddExpresion(SpriteExpresions.Money, baseFolder, "money", 7, 1400);
            m_randomSprite.AddExpresion(SpriteExpresions.Null, baseFolder, "null", 7, 1400);
            m_randomSprite.AddExpresion(SpriteExpresions.Other, baseFolder, "other", 7, 1400);
            m_randomSprite.AddExpresion(SpriteExpresions.Sleep, baseFolder, "sleep", 7, 1400);
            m_randomSprite.AddExpresion(SpriteExpresions.Hungry, baseFolder, "food", 7, 1400);
            m_randomSprite.SetSpriteShadow(baseFolder + @"Shadow.png");

            // The list view is the map: it asks GetTileCount for the length, calls DrawTiles per
            // cell and DrawTilesEnd after the last one, and reports clicks with the element index.
            m_listView = new CDataListViewForMining(this) { GuidName = "矿区" };
            m_listView.DrawSize = m_listView.InputSize = new Vector2(Game.LOGIC_WIDTH - 40, (Game.LOGIC_HEIGHT - 300 - 200 - 20));
            m_listView.ColumnShowCount = GlobalTemplate.MiningMap.MiningMapWidth;
            m_listView.GetDataLength = GetTileCount;
            m_listView.EnableScale = true;
            m_listView.DrawData = DrawTiles;
            m_listView.DrawDataEnd = DrawTilesEnd;
            m_listView.EnableXScroll = true;
            m_listView.EnableYScroll = true;
            m_listView.EnableAnimation = false;
            m_listView.DataSize = new Vector2(TilePixielWidth, TilePixielHeight);
            m_listView.X = 20;
            m_listView.Y = 192;
            m_listView.ScrollTriggerDistance = 5.0f;
            m_listView.SpeedTimes = 10;
            m_listView.ScrollSpeed = 2f;
            m_listView.ScrollSpeedx2 = 6;
            // DrawTiles and the click handler divide this height by the row height to find how
            // many leading cells belong to the header.
            m_listView.HeadImageHeight = m_imgBackground1.Height;

            // Any manual zoom or move stops auto-scroll; a move also hides the pickup number.
            m_listView.ScaleChangedEvent += (s, e) => { m_checkSlowMoveMapping = false; };
            m_listView.Moved += (s, e) =>
            {
                m_checkSlowMoveMapping = false;
                m_addOreCountText.Text = "";
                m_addOreCountText.IsVisval = false;
            };
            // Maps a click on the list to a map cell, then chooses among a pre-fight check, a
            // pickup, or a new dig request.
            m_listView.Click += (s, e) =>
            {
                //这样处理为了兼容背包打开时，旋转螺旋桨开启任务，矿区的奇怪问题
                var test = (int)(m_listView.HeadImageHeight / (GameCenter.Controller.Player.CheckUserGuid(UserGuidTypes.MiningPickOre1) ? TilePixielHeight : m_listView.DataSize.y)) * GlobalTemplate.MiningMap.MiningMapWidth;

                // Uses the same header offset as DrawTiles; for example element 65 with a 60-cell
                // header is tile 5.
                var index = e.ElementIndex - test;
                Vector2 gridPoint = GetPositionByIndex(index);

                // Clicks on the header give a negative index, which GetPositionByIndex turns into
                // a negative column, so they are ignored.
                if (gridPoint.x < 0 || gridPoint.y < 0)
                {
                    return;
                }
                var blockNodeEx = GameCenter.Controller.Model.MiningMap.MapData[(byte)gridPoint.x, (byte)gridPoint.y];
                if (blockNodeEx != null)
                {
                    m_selectIndex = e.ElementIndex;
                    if (blockNodeEx.IsVisible == true)
                    {
                        var tileTemplate = Templates.GetTileTemplate(blockNodeEx.TileId);
                        if (tileTemplate != null)
                        {
                            m_backGroundOffsetX = m_listView.OffsetX;
                            m_backGroundOffsetY = m_listView.OffsetY;
                            // Boss tiles, but only while the boss is shown, and statue tiles go
                            // through PreDigTest and are handled in PreDigTestEvent.
                            if (tileTemplate.RelationType == (int)RelationTypes.Boss && m_showBoss
                                || tileTemplate.RelationType == (int)RelationTypes.Statue)
                            {
                                GameCenter.Controller.MiningMap.PreDigTest((byte)gridPoint.x, (byte)gridPoint.y);
                                return;
                            }
                            else if (tileTemplate.RelationType == (int)RelationTypes.Chinese)
                            {
                                // Among Chinese-type tiles only tile id 90 is clickable, through
                                // the same pre-fight check.
                                if (blockNodeEx.TileId == 90)//如果为入口则进入。
                                {
                                    GameCenter.Controller.MiningMap.PreDigTest((byte)gridPoint.x, (byte)gridPoint.y);
                                    return;
                                }
                            }
                            // Clicking the digging cell after its DigCostTime has elapsed collects
                            // the ore instead of digging again.
                            if (GameCenter.Controller.Model.MiningMap.DiggingNode != null && GameCenter.Controller.Model.MiningMap.DiggingNode.NodeId > 0
                                && gridPoint.x == GameCenter.Controller.Model.MiningMap.DiggingNode.X && gridPoint.y == GameCenter.Controller.Model.MiningMap.DiggingNode.Y)
                            {
                                //完成挖矿动作
                                if ((OneServer.NowTime.Ticks - GameCenter.Controller.Model.MiningMap.DiggingNode.StartTime) / Templates.TenMillion >= tileTemplate.DigCostTime[GameCenter.Controller.Model.MiningMap.MiningPickLevel - 1]) //挖矿结束
                                {
                                    GameCenter.Controller.MiningMap.PickOreRequest((byte)gridPoint.x, (byte)gridPoint.y);
                                    return;
                                }
                            }
                            // Saved before sending so the dig result handler can find the tile if
                            // the pick level is too low.
                            m_requestDiggingX = gridPoint.x;
                            m_requestDiggingY = gridPoint.y;
                            GameCenter.Controller.MiningMap.DigRequest((byte)gridPoint.x, (byte)gridPoint.y, false);

                            // Once the MiningDig user guide check passes, the click is also
                            // reported through CheckDigTileValidEvent with the raw element index.
                            if (GameCenter.Controller.Player.CheckUserGuid(UserGuidTypes.MiningDig))
                            {
                                if (CheckDigTileValidEvent != null)
                                {
                                    CheckDigTileValidEvent(this, new CheckDigTileValidEventArgs() { TileIndex = e.ElementIndex });
                                }
                            }
                        }
                    }
                }
            };
        }

        public event EventHandler<CheckDigTileValidEventArgs> CheckDigTileValidEvent;

        public override FrmType Type
        {
            get { return FrmType.IngoreBottom; }
        }

        public override WimdowsType WimdowsType
        {
            get { return WimdowsType.MiningMap; }
        }

        /// <summary>
        /// Lists the ores of the map layer at the middle of the visible rows, removes duplicate
        /// ids, loads their icons and refreshes the counts.
        /// </summary>
        private void FilterCurrentOre()
        {
            // The midpoint is rounded up; for example rows 10 to 15 give 12.5, which becomes layer
            // 13.
            int temp = (int)Math.Ceiling(((m_firstGridY + m_lastGridY) / 2f));
            // A last row of 0, as before any tile is drawn, falls back to the focused row.
            if (m_lastGridY == 0)
            {
                temp = (int)m_FocusPosition.y;
            }
            var mapLayerTemplate = Templates.GetMapLayerTemplateEx(temp);
            if (mapLayerTemplate != null && mapLayerTemplate.OreIdList != null)
            {
                var ids = new List<string>();
                m_currentOreList.Clear();
                for (int i = 0; i < mapLayerTemplate.OreIdList.Count; i++)
                {
                    var id = mapLayerTemplate.OreIdList[i];
                    var resourceTemplate = Templates.GetResouceTemplate(id) as ResouceTemplate;

                    // Duplicate ids are detected by string comparison against ids already added,
                    // so each ore appears once in layer order.
                    var oo = ids.FirstOrDefault(o => o == resourceTemplate.Id.ToString());
                    if (string.IsNullOrEmpty(oo))
                    {
                        m_currentOreList.Add(resourceTemplate);
                        ids.Add(resourceTemplate.Id.ToString());
                    }
                }

                for (int i = 0; i < m_currentOreList.Count; i++)
                {
                    var path = baseFolderForMap + m_currentOreList[i].IconId.ToString() + ".png";
                    // Icon slots are reused by index and the list only grows, so icons past the
                    // current ore count are kept but not drawn.
                    if (m_currentOreIconList.Count > i)
                    {
                        m_currentOreIconList[i] = FContent.LoadImage(path);
                    }
                    else
                    {
                        m_currentOreIconList.Add(FContent.LoadImage(path));
                    }
                }
                // Counts are refreshed right after the list changes so the text slots match the
                // new ores.
                GetCurrentOresCount();
            }
        }

        /// <summary>
        /// Writes each listed ore's bag amount into the text slot with the same index; null
        /// templates leave their slot unchanged.
        /// </summary>
        private void GetCurrentOresCount()
        {
            for (int i = 0; i < m_currentOreList.Count; i++)
            {
                if (m_currentOreList[i] != null)
                {
                    var count = GameCenter.Controller.Bag.GetResouce(m_currentOreList[i].Id);
                    m_currentOreTextList[i].Text = count.ToString();
                }
            }
        }

        /// <summary>
        /// Draws each ore icon at 0.6 scale left of its count, enlarged while the fly controller
        /// pulses the ore just collected.
        /// </summary>
        private void DrawCurrentOres(FGraphics g)
        {
            for (int i = 0; i < m_currentOreList.Count; i++)
            {
                float scaleUp = 0f;
                // Each draw of the pulsing icon decrements SplashCount. While positive the scale
                // grows by (OverSplashCount - count) * 0.015, afterwards it shrinks by
                // (OverSplashCount + count) * 0.015, and at -OverSplashCount the controller is
                // reset. With OverSplashCount 10, counts 5 and -5 both add 0.075.
                if (m_flyAnimationController.NeedDrawSplash && m_currentOreList[i].Id == m_flyResId)
                {
                    m_flyAnimationController.SplashCount--;
                    if (m_flyAnimationController.SplashCount == -m_flyAnimationController.OverSplashCount)
                    {
                        m_flyAnimationController.ResetOverSplashSetting();
                    }
                    else if (m_flyAnimationController.SplashCount > 0)
                    {
                        scaleUp = (m_flyAnimationController.OverSplashCount - m_flyAnimationController.SplashCount) * 0.015f;
                    }
                    else
                    {
                        scaleUp = (m_flyAnimationController.OverSplashCount + m_flyAnimationController.SplashCount) * 0.015f;
                    }
                }
                else
                {
                    scaleUp = 0f;
                }
                // Shifts the icon left and up by half its extra width so it grows around the same
                // point.
                var offsetX = scaleUp * m_currentOreIconList[i].Width / 2;
                g.Draw(m_currentOreIconList[i], m_currentOreTextList[i].X - 60 - offsetX, m_currentOreTextList[i].Y - offsetX - (int)(m_currentOreIconList[i].Height * 0.2), Color.white, Vector2.zero, 0f, new Vector2(0.6f + scaleUp, 0.6f + scaleUp));
                m_currentOreTextList[i].Draw(g);
            }
        }

        /// <summary>
        /// Shows either the ready text or the time left until the map can be reset, as
        /// hours:minutes:seconds.
        /// </summary>
        private void UpdateLeftResetMiningmapTime()
        {
            var val = (OneServer.NowTime.Ticks - GameCenter.Controller.Model.MiningMap.LastResetTime) / Templates.TenMillion;
            if (val >= GlobalTemplate.MiningMap.MiningMapResetDelayTime)
            {
                m_leftRefreshMiningmapTimeText.Text = Lang.Trans("可刷新");
            }
            else
            {
                // Hours use TotalHours so waits over a day still show; for example 3725 seconds
                // left shows 01:02:05.
                var ts = TimeSpan.FromSeconds(GlobalTemplate.MiningMap.MiningMapResetDelayTime - val);
                m_leftRefreshMiningmapTimeText.Text = string.Format("{0:d2}:{1:d2}:{2:d2}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
            }
        }

        /// <summary>
        /// Advances the dig overlay parts, the focus frame and the pickup marker every frame, also
        /// while they are hidden or off-screen.
        /// </summary>
        private void UpdateForDiggings(int milliseconds)
        {
            m_alertTime.Update(milliseconds);
            m_diggingAnimation.Update(milliseconds);
            m_diggingSplashAnimation.Update(milliseconds);
            m_useDetonatorBtn.Update(milliseconds);
            m_digProgress.Update(milliseconds);
            m_digTimeProgress.Update(milliseconds);

            m_focusAnimation.Update(milliseconds);
            m_waitPickupAnimation.Update(milliseconds);
        }

        /// <summary>
        /// Draws the dig overlay in layers: cracks under the pick, then bar, countdown, alarm and
        /// the detonator button on top.
        /// </summary>
        private void DrawForDiggings(FGraphics g)
        {
            m_diggingSplashAnimation.Draw(g);
            m_diggingAnimation.Draw(g);
            m_digProgress.Draw(g);
            m_digTimeProgress.Draw(g);
            m_alertTime.Draw(g);
            m_useDetonatorBtn.Draw(g);
        }

        /// <summary>
        /// Last seconds string shown, so the rich text is rebuilt only when the displayed second
        /// changes.
        /// </summary>
        private string lastSS = "";
        private void UpdateRichText(int milliseconds)
        {
            m_statueRichText.IsVisval = m_isPressed;
            m_recoverDigRichText.IsVisval = m_isPressed;
            if (m_isPressed)
            {
                // Seconds left until the next pick recovery; for example 125.4 seconds shows
                // 02:05. Only the minutes and seconds parts of the TimeSpan are shown.
                var v = GlobalTemplate.MiningMap.MiningPickRecoverSpeed - (float)(OneServer.NowTime.Ticks - GameCenter.Controller.Model.MiningMap.LastRefreshTime) / Templates.TenMillion;
                var ts = TimeSpan.FromSeconds(v);
                var min = ts.Minutes < 10 ? "0" + ts.Minutes : ts.Minutes.ToString();
                var sec = ts.Seconds < 10 ? "0" + ts.Seconds : ts.Seconds.ToString();
                // A full bar or a non-positive remaining time shows 00:00.
                if (ts.Minutes == 0 || v <= 0 || m_digNumberProgress.Value == 1)
                {
                    min = "00";
                }
                if (ts.Seconds == 0 || v <= 0 || m_digNumberProgress.Value == 1)
                {
                    sec = "00";
                }
                if (sec != lastSS)
                {
                    lastSS = sec;
                    m_recoverDigRichText.Clear().AddString(Lang.Trans("挖矿.挖矿次数") + " ", new Color(1f, 0.64705884f, 0f, 1f)).AddString(Lang.Trans("挖矿.倒计时") + " ", new Color(1f, 1f, 1f, 1f)).AddString(Lang.TransFormat("{0}:{1}", min, sec), new Color(1f, 1f, 0f, 1f)).End();
                }
            }
        }

        private void DrawRichText(FGraphics g)
        {
            m_statueRichText.Draw(g);
            m_recoverDigRichText.Draw(g);
        }

        /// <summary>
        /// Sets the boss countdown and position text from the boss template when the boss is still
        /// alive, otherwise hides the boss panel.
        /// </summary>
        private void RefreshBoss(int bossId, long ocurrTime, byte x, byte y)
        {
            var bossTemplate = Templates.GetBossTemplate(bossId);
            if (bossTemplate != null)
            {
                m_bossImage = FContent.LoadImage(baseFolderForMap + bossTemplate.IconId + ".png");
                // Remaining life is LifeTime minus whole seconds since OccurTime; for example 600
                // minus 120 starts a 480-second countdown.
                int diff = (int)((OneServer.NowTime.Ticks - ocurrTime) / Templates.TenMillion);
                if (diff < bossTemplate.LifeTime)
                {
                    m_bossInfoText.SetLessTimeSec(bossTemplate.LifeTime - diff);
                    var x_ = x;
                    var y_ = y;
                    // The column is shown relative to the map centre, as in the position text in
                    // OnUpdate.
                    m_bossPositionText.Text = Lang.TransFormat("Boss{0}，正在 {1},{2} 附近游荡 ！", bossTemplate.BossName, x_ - GlobalTemplate.MiningMap.MiningMapWidth / 2, y_);
                    m_showBoss = true;
                    m_bossInfoText.IsVisval = true;
                    m_bossPositionText.IsVisval = true;
                }
                else
                {
                    m_showBoss = false;
                    m_bossInfoText.IsVisval = false;
                    m_bossPositionText.IsVisval = false;
                }
            }
        }

        /// <summary>
        /// Draws the boss panel in the same layout as the statue panel, moving the shared
        /// background image under the boss text first.
        /// </summary>
        private void DrawBossInfo(FGraphics g)
        {
            if (m_showBoss)
            {
                // OnDraw draws the statue panel before calling this, so moving the shared
                // background here does not affect the statue panel drawn earlier.
                ProgressBarExtend.SetXY(m_statueBackground, (int)m_bossInfoText.X - 40, (int)m_bossInfoText.Y - 4);
                m_statueBackground.Draw(g);
                g.Draw(m_bossImage, m_bossInfoText.X - 80, m_bossInfoText.Y - 34, Color.white, Vector2.zero, 0f, new Vector2(0.75f, 0.75f));
                m_bossInfoText.Draw(g);
                m_bossPositionText.Draw(g);
            }
        }

        /// <summary>
        /// Shows the detonator count as number images on the buy button, or the plus icon when the
        /// player has none.
        /// </summary>
        private void DrawDetonatorCount(FGraphics g)
        {
            var px = (int)(X + m_buyDetonatorBtn.X + m_buyDetonatorBtn.Bounds.width - 33 - 28);
            var py = (int)(Y + m_buyDetonatorBtn.Y + 32);
            // m_ingotIcon is shared with DrawMiningToolkitCount and is repositioned before each
            // draw.
            if (GameCenter.Controller.Model.Res.Detonator > 0)
            {
                g.ImageText(GameCenter.Controller.Model.Res.Detonator.ToString(), px + 25, py + 8, m_numberImages, 0, null, null, -20);
            }
            else
            {
                ProgressBarExtend.SetXY(m_ingotIcon, px + 25, py + 8);
                m_ingotIcon.Draw(g);
            }
        }

        private void DrawMiningToolkitCount(FGraphics g)
        {
            var px = (int)(X + m_useMiningToolkitBtn.X + m_useMiningToolkitBtn.Bounds.width - 33 - 28);
            var py = (int)(Y + m_useMiningToolkitBtn.Y + 32);
            if (GameCenter.Controller.Model.Bag.MiningToolkitNum > 0)
            {
                g.ImageText(GameCenter.Controller.Model.Bag.MiningToolkitNum.ToString(), px + 25, py + 8, m_numberImages, 0, null, null, -20);
            }
            else
            {
                ProgressBarExtend.SetXY(m_ingotIcon, px + 25, py + 8);
                m_ingotIcon.Draw(g);
            }
        }

        /// <summary>
        /// Lays out the fixed HUD. It runs in the constructor and again every update, so positions
        /// follow changes in text widths, the ore list and the screen size.
        /// </summary>
        private void InitComponentsPosition()
        {
            m_digNumberProgress.X = 220;
            m_digNumberProgress.Y = Game.LOGIC_HEIGHT - 307;
            var tX = 219;
            var tY = m_digNumberProgress.Y + 74;
            m_digNumberProgressText.X = tX - 87;
            m_digNumberProgressText.Y = m_digNumberProgress.Y - 6;
            m_digLevelText.X = 587;
            m_digLevelText.Y = m_digNumberProgress.Y - 10;

            ProgressBarExtend.SetXY(imgCanDigCount, 75, m_digNumberProgress.Y - 5);

            m_currentPositionLabel.X = Game.LOGIC_WIDTH / 2 - m_currentPositionLabel.Width - 5;
            m_currentPositionLabel.Y = tY;
            m_currentPositionText.X = Game.LOGIC_WIDTH / 2 + 10;
            m_currentPositionText.Y = tY;
            m_maxDigDepthLabel.X = Game.LOGIC_WIDTH / 2 - m_maxDigDepthLabel.Width - 5;
            m_maxDigDepthLabel.Y = tY + 30;
            m_maxDigDepthText.X = Game.LOGIC_WIDTH / 2 + 10;
            m_maxDigDepthText.Y = tY + 30;

            m_buyDetonatorBtn.X = 40;
            m_buyDetonatorBtn.Y = 197;

            m_useMiningToolkitBtn.X = 168;
            m_useMiningToolkitBtn.Y = 197;

            m_lookOreBtn.X = 20;
            m_lookOreBtn.Y = 43;

            m_leftRefreshMiningmapTimeText.X = 520;
            m_leftRefreshMiningmapTimeText.Y = 60;
            m_refreshMiningMapBtn.X = 625;
            m_refreshMiningMapBtn.Y = 45;

            const int tempY3 = 130;
            const int tempY4 = 70;
            // With the default 6 slots, slots 0 to 2 form the first row at y 70 and slots 3 to 5
            // the second at y 128, each 114 pixels apart; for example slot 4 starts at x 244 and
            // its text at 279.
            int temp = MaxDisplayResCount / 2;
            for (int i = 0; i < m_currentOreList.Count; i++)
            {
                int px;
                int py;
                if (i < temp)
                {
                    px = tempY3 + i * 114;
                    py = tempY4;
                }
                else
                {
                    px = tempY3 + (i - temp) * 114;
                    py = tempY4 + 58;
                }
                // GetOrePosition subtracts 35 again, so the flying ore lands on the slot's start
                // rather than on its text.
                m_currentOreTextList[i].X = px + 35;
                m_currentOreTextList[i].Y = py;
            }

            //巨魔雕像
            m_statueInfoText.X = 92;
            m_statueInfoText.Y = m_digNumberProgressText.Y - 80;
            // The statue help text is right-aligned to the screen edge with a width of 420 and
            // sits just above the statue info.
            m_statueRichText.SetPosition(X + Game.LOGIC_WIDTH - 20 - 420, m_statueInfoText.Y - m_statueRichText.Height + 40);
            ProgressBarExtend.SetXY(m_recoverDigRichText, m_digNumberProgress.X + 16, m_digNumberProgress.Y - 20 - 25);

            m_gotoWorkshopBtn.X = 2;
            m_gotoWorkshopBtn.Y = Game.LOGIC_HEIGHT - 234;
            m_gotoDiggingBtn.X = 554;
            m_gotoDiggingBtn.Y = Game.LOGIC_HEIGHT - 234;
            // The workshop info image is centred on the workshop button's top-right corner.
            ProgressBarExtend.SetXY(m_workshopInfoImg, m_gotoWorkshopBtn.X + m_gotoWorkshopBtn.Bounds.width - m_workshopInfoImg.Image.Width / 2, m_gotoWorkshopBtn.Y - m_workshopInfoImg.Image.Height / 2);

            m_bossInfoText.X = m_statueInfoText.X;
            m_bossInfoText.Y = m_statueInfoText.Y - 80;
            m_bossPositionText.X = m_statueInfoText.X + m_bossInfoText.Width + 10;
            m_bossPositionText.Y = m_bossInfoText.Y;

            m_fatalismBtn.X = Game.LOGIC_WIDTH - 173;
            m_fatalismBtn.Y = 103;
        }

        /// <summary>
        /// Unlocks the workshop button once its menu is opened and places the new marker on it
        /// while the menu is still new.
        /// </summary>
        private void CheckWorkshopOpen()
        {
            m_gotoWorkshopBtn.IsLocked = !GameCenter.Controller.Player.IsOpenMenu(MenuTypes.MiningWorkshop);
            if (!m_gotoWorkshopBtn.IsLocked && GameCenter.Controller.Player.IsNewMenu(MenuTypes.MiningWorkshop))
            {
                ProgressBarExtend.SetXY(imgGotoWrokshopNew, m_gotoWorkshopBtn.X + 92, m_gotoWorkshopBtn.Y - 14);
            }
        }

        /// <summary>
        /// Called both from OnUpdate and from the hidden-form timer; when the countdown ends it
        /// hides the overlay and sends the pick-up request.
        /// </summary>
        private void CheckTraceDigging()
        {
            if (!m_showDigProgress)
            {
                return;
            }
            var diggingNode = GameCenter.Controller.Model.MiningMap.DiggingNode;
            // A finished countdown requests the pickup only when the node's tile template exists,
            // but shows the wait marker in both cases.
            if (m_digTimeProgress.IsTimeOverEx())
            {
                HideDigProgress();
                if (Templates.GetTileTemplate(diggingNode.NodeId) != null)
                {
                    GameCenter.Controller.MiningMap.PickOreRequest(diggingNode.X, diggingNode.Y);
                }
                m_waitPickupAnimation.IsVisval = true;
            }
            else
            {
                // While the countdown runs, the progress bar is recomputed from StartTime each
                // call.
                UpdateDigProgress(diggingNode.NodeId);
            }
        }

        /// <summary>
        /// Returns true when the wait marker has never been placed (still at 0, 0), or when it is
        /// visible and the digging tile lies outside the area starting at (80, 560) with size 460
        /// by 570.
        /// </summary>
        public bool IsNeedGotoDigging()
        {
            var temp = false;
            var po = new Rect(80, 560, 460, 570);
            var r = GetDiggingPosition();
            // A marker still at the origin counts as never placed, so the caller is told to go to
            // the dig.
            if (m_waitPickupAnimation.X != 0 || m_waitPickupAnimation.Y != 0)
            {
                bool result = po.Contains(new Vector2(r.x, r.y));
                if (m_waitPickupAnimation.IsVisval && !result)
                {
                    temp = true;
                }
            }
            else
            {
                temp = true;
            }
            return temp;

        }

        /// <summary>
        /// Reverses the marker placement from DrawTiles to get the digging tile's screen rectangle,
        /// sized as one tile at the focus animation's scale.
        /// </summary>
        public Rect GetDiggingPosition()
        {
            var x = m_waitPickupAnimation.X - (TilePixielWidth - m_waitPickupAnimation.Width) * m_waitPickupAnimation.Scale.x / 2 + 0;
            var y = m_waitPickupAnimation.Y + m_waitPickupAnimation.Height * m_waitPickupAnimation.Scale.x + 0;
            return new Rect(x, y, (int)(TilePixielWidth * m_focusAnimation.Scale.x), (int)(TilePixielHeight * m_focusAnimation.Scale.y));
        }

        /// <summary>
        /// True from the moment a dig finishes until a successful pickup hides the marker.
        /// </summary>
        public bool HasWaitPickOre()
        {
            return m_waitPickupAnimation.IsVisval;
        }

        /// <summary>
        /// Centres the map horizontally and scrolls to the top row.
        /// </summary>
        private void GotoWorkShop()
        {
            m_listView.OffsetX = (int)((GlobalTemplate.MiningMap.MiningMapWidth * TilePixielWidth * m_listView.Scale.x - Game.LOGIC_WIDTH) / 2);
            m_listView.OffsetY = 0;
        }

        /// <summary>
        /// Moves the focus to the digging node if there is one and scrolls so its column is half a
        /// screen from the left and its row is at the top.
        /// </summary>
        public void GotoDigging()
        {
            var miningMap = GameCenter.Controller.Model.MiningMap;
            if (miningMap.DiggingNode != null)
            {
                m_FocusPosition = new Vector2(miningMap.DiggingNode.X, miningMap.DiggingNode.Y);
            }
            // A negative focus, only possible if the node holds one, centres the whole map
            // horizontally instead.
            if ((int)m_FocusPosition.x >= 0 && (int)m_FocusPosition.y >= 0)
            {
                m_backGroundOffsetX = m_listView.OffsetX = (int)(m_FocusPosition.x * TilePixielWidth * m_listView.Scale.x - Game.LOGIC_WIDTH / 2);
                m_backGroundOffsetY = m_listView.OffsetY = (int)(m_FocusPosition.y * TilePixielHeight * m_listView.Scale.y);
            }
            else
            {
                m_backGroundOffsetX = m_listView.OffsetX = (int)((GlobalTemplate.MiningMap.MiningMapWidth * TilePixielWidth * m_listView.Scale.x - Game.LOGIC_WIDTH) / 2);
                m_backGroundOffsetY = m_listView.OffsetY = (int)(miningMap.DiggingNode.Y * TilePixielHeight * m_listView.Scale.y);
            }
        }

        /// <summary>
        /// 挖掘点靠近边界时缓慢移动地图
        /// </summary>
        private void SlowMoveBorderlineBlock(float x, float y)
        {
            // Active only after a successful dig and until the player moves or zooms the view.
            if (!m_checkSlowMoveMapping)
            {
                return;
            }
            var insideX = false;
            var insideY = false;
            var tileWidth = TilePixielWidth * m_listView.Scale.x;
            // halfColumns is half the number of columns visible at the current zoom, rounded down;
            // sight is the smaller of that and the player's sight range, in scaled pixels.
            var halfColumns = (int)((int)Math.Ceiling(m_listView.DrawSize.x / (m_listView.DataSize.x * m_listView.Scale.x)) * 0.5f);
            // Example: 112-pixel tiles at scale 1 with a sight range of 2 give a 224-pixel margin.
            float sight = Math.Min(halfColumns, GlobalTemplate.MiningMap.DefaultSight + GameCenter.Controller.Model.MiningMap.ExpandSight) * tileWidth;
            float stepX;
            float stepY;

            // When the margin crosses the left edge plus 10 pixels, the view shifts by a tenth of
            // the overshoot. For example x 200 with list X 20 gives |224 - 170| / 10 = 5.4, so
            // OffsetX drops by 5; repeated each frame this slows as the tile comes inside.
            if (x - sight <= m_listView.X + 10)
            {
                stepX = Math.Abs(sight - (x - m_listView.X - 10)) / 10f;
                m_listView.OffsetX -= (int)(m_slowMoveStep * stepX);
            }
            else if (x + sight + tileWidth >= m_listView.X + m_listView.DrawSize.x - 10)
            {
                stepX = Math.Abs(sight + tileWidth - (m_listView.X + m_listView.DrawSize.x - 10 - x)) / 10f;
                m_listView.OffsetX += (int)(m_slowMoveStep * stepX);
            }
            else
            {
                insideX = true;
            }

            // Upward scrolling stops once OffsetY is below m_slowMoveStep; the vertical checks
            // also use the tile width as the tile size.
            if (y - sight <= m_listView.Y + 10 && m_listView.OffsetY >= m_slowMoveStep)
            {
                stepY = Math.Abs(sight - (y - m_listView.Y - 10)) / 10f;
                m_listView.OffsetY -= (int)(m_slowMoveStep * stepY);
            }
            else if (y + sight + tileWidth >= m_listView.Y + m_listView.DrawSize.y - 10)
            {
                stepY = Math.Abs(sight + tileWidth - (m_listView.Y + m_listView.DrawSize.y - 10 - y)) / 10f;
                m_listView.OffsetY += (int)(m_slowMoveStep * stepY);
            }
            else
            {
                insideY = true;
            }

            // Auto-scroll ends only when the digging tile is inside the margin on both axes in the
            // same frame.
            if (insideX && insideY)
            {
                m_checkSlowMoveMapping = false;
            }
        }

        /// <summary>
        /// One shared animation is moved to each statue tile and drawn there, centred on the tile
        /// plus the configured offsets.
        /// </summary>
        private void DrawBossSplashAni(FGraphics g, float x, float y, Vector2 scale)
        {
            var temp = m_bossSplashAni;
            temp.IsVisval = true;
            temp.Scale = scale;
            ProgressBarExtend.SetXY(m_bossSplashAni, x + (TilePixielWidth - m_bossSplashAni.Width) / 2 + GlobalTemplate.MiningMap.BossSplashOffsetX, y + (TilePixielHeight - m_bossSplashAni.Height) / 2 + GlobalTemplate.MiningMap.BossSplashOffsetY);
            m_bossSplashAni.Draw(g);
        }

        /// <summary>
        /// Flies the picked ore in two legs: a 1.5-second arc thrown away from the screen side the
        /// tile is on, then a 0.5-second move to its panel slot while shrinking to a third.
        /// </summary>
        private void DoFlyOreAnimation(int resId, int resCount)
        {
            var template = Templates.GetResouceTemplate(resId);
            if (template != null)
            {
                // If the ore has no slot in the panel, GetOrePosition returns (-100, -100) and the
                // ore flies to the ore bag button instead.
                m_flyResDestination = GetOrePosition(resId);
                if (m_flyResDestination.x < 0 || m_flyResDestination.y < 0)
                {
                    m_flyResDestination = new Vector2(m_lookOreBtn.X, m_lookOreBtn.Y);
                }
                m_flyResId = resId;
                m_totalResCount = resCount;
                m_flyOre.Image = FContent.LoadImage(baseFolderForMap + template.IconId + ".png");
                m_flyOreAnimation.X = m_flyOre.X = m_focusAnimation.X;
                m_flyOreAnimation.Y = m_flyOre.Y = m_focusAnimation.Y;
                m_flyOreAnimation.IsVisval = true;

                m_pickOrePositionX = m_focusAnimation.X + m_focusAnimation.Width * m_focusAnimation.Scale.x;
                m_pickOrePositionY = m_focusAnimation.Y;

                // Tiles left of the screen centre throw the ore to the right, and tiles on the
                // right throw it to the left.
                float tempX = m_waitPickupAnimation.X < Game.LOGIC_WIDTH / 2 ? 1 : -1;
                float t1 = 1.5f;
                float t2 = 0.5f;

                float ax = tempX > 0 ? -450 : 450;
                float ay = 300;

                float vx = tempX > 0 ? 600 : -600;
                float vy = -270;

                // The first destination follows p + v*t + a*t^2/2. Thrown right: x moves 600*1.5 -
                // 450*2.25/2 = 393.75 and y moves -270*1.5 + 300*2.25/2 = -67.5, a short rise
                // before the second leg.
                var nextDest = new Vector2((float)(m_focusAnimation.X + vx * t1 + ax * Math.Pow(t1, 2) / 2), (float)(m_focusAnimation.Y + vy * t1 + ay * Math.Pow(t1, 2) / 2));

                // The queues are filled leg by leg, so the Times, Destinations and Scales entries
                // line up; only the first leg gets a speed and acceleration.
                m_flyAnimationController.Times.Enqueue(t1);
                m_flyAnimationController.Times.Enqueue(t2);

                m_flyAnimationController.Destinations.Enqueue(nextDest);
                m_flyAnimationController.Destinations.Enqueue(m_flyResDestination);

                m_flyAnimationController.Scales.Enqueue(new Vector2(1, 1));
                m_flyAnimationController.Scales.Enqueue(new Vector2(0.33f, 0.33f));

                m_flyAnimationController.Speeds.Enqueue(new Vector2(vx, vy));
                m_flyAnimationController.Accelerations.Enqueue(new Vector2(ax, ay));


                // The ore image and its sparkle fly together as one group.
                var allPropertys = new List<ComponentBase>();
                allPropertys.Add(m_flyOre);
                allPropertys.Add(m_flyOreAnimation);

                m_flyAnimationController.ResetScale();
                m_flyAnimationController.StartFly(allPropertys);
            }
        }

        /// <summary>
        /// Returns the start of the ore's panel slot, or (-100, -100) when the ore is not listed.
        /// </summary>
        private Vector2 GetOrePosition(int resId)
        {
            Vector2 temp = new Vector2(-100, -100);
            for (int i = 0; i < m_currentOreList.Count; i++)
            {
                var res = m_currentOreList[i];
                if (res != null && res.Id == resId)
                {
                    temp = new Vector2(m_currentOreTextList[i].X - 35, m_currentOreTextList[i].Y);
                    break;
                }
            }
            return temp;
        }

        /// <summary>
        /// Element index, header cells included, of a tile whose screen rectangle should be
        /// reported; DrawTiles clears it to -1 once that tile is drawn, and DrawTilesEnd raises
        /// ReLocationEvent.
        /// </summary>
        public int RequestLocationIndex
        {
            get;
            set;
        }
    }
}
