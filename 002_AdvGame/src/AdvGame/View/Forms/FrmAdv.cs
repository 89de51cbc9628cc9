/*
 * Runs the main adventure screen, which shows a scrolling row of either normal adventure levels or
 * rift levels, the hero scene, three event buttons, a reward-box button, food and progress bars,
 * and a set of shortcut buttons that open other windows. The constructor builds every widget once
 * and subscribes to controller events. Those handlers update shared state (the current level, the
 * static animation fields, the pending lists) and defer visual effects through Game.Invoke
 * callbacks, which are polled until they return true. OnUpdate re-reads the player model every
 * frame and recomputes layout, countdown texts, button wobble and reward flights; OnDraw then
 * paints that state in a fixed order. curAdvType selects which half of the paired adventure/rift
 * machinery is active, and an event effect runs as a millisecond timeline whose phase number sits
 * in m_event_animation_step for OnDraw to read.
 */
namespace AdvGame.View.Forms
{
    using AdvGame;
    using AdvGame.FScene;
    using AdvGame.FScene.Content;
    using AdvGame.FScene.Graphics;
    using AdvGame.FScene.Input;
    using AdvGame.FScene.TweenLite;
    using AdvGame.RichText;
    using AdvGame.View;
    using AdvGame.View.Components;
    using AdvGame.View.Forms.Acfun;
    using AdvGame.View.Forms.Adv;
    using AdvGame.View.Forms.Common;
    using AdvGame.View.Forms.Quest;
    using AdvGame.View.Forms.Rift.Components;
    using Adventure.Client.Entity.Adventure;
    using Adventure.Client.Entity.Character;
    using Adventure.Client.Entity.Common;
    using Adventure.Client.Entity.Hero;
    using Adventure.Client.Entity.Notice;
    using Adventure.Client.Entity.Recharge;
    using Adventure.Client.Entity.Rift;
    using Adventure.Client.Entity.Template;
    using Adventure.Client.Entity.UserGuids;
    using Adventure.Client.Logic.Controller.Adventure_c;
    using Adventure.Client.Logic.Controller.Hero;
    using Adventure.Client.Logic.Controller.Player;
    using Adventure.Client.Logic.Controller.Rewards;
    using Adventure.Client.Logic.Controller.Rift;
    using Adventure.Client.Logic.Controller.TradeTroop;
    using Adventure.Client.Utils;
    using DogSE.Library.Util;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// Form placed in the center slot (Type returns FrmType.Center). Several fields are static, so
    /// the current level template, the animation indexes, a few shared images and the layout flags
    /// belong to the class rather than the instance and can be read as FrmAdv members.
    /// </summary>
    internal class FrmAdv : FrmRecordClient
    {
        /// <summary>
        /// Event-effect timeline in milliseconds from the start of the effect: the jump phase ends
        /// at 600, the light phase at 2400, the fly phase at 2700 and the landing phase at 3060. A
        /// rift effect goes on to the pass phase, which ends at 0xf14 (3860).
        /// </summary>
        private const int EVENT_ANIMATION_STAR_JUMP_TIME = 600;
        private const int EVENT_ANIMATION_FALT_OUT_TIME = 600;
        private const int EVENT_ANIMATION_STAR_LIGHT_TIME = 2400;
        private const int EVENT_ANIMATION_STAR_FLY_TIME = 2700;
        private const int EVENT_ANIMATION_STAR_END_TIME = 3060;
        private const int EVENT_ANIMATION_RIFT_LEVEL_PASS_TIME = 0xf14;
        /// <summary>
        /// Id of the level and index (0..2) of the event whose effect is playing, or -1 when none
        /// is playing. OnDraw hides the event button whose index equals m_event_animation_index,
        /// and OnUpdate claims FInput.handleObject while it is not -1.
        /// </summary>
        internal static int m_event_animation_level = -1;
        internal static int m_event_animation_index = -1;
        /// <summary>
        /// Progress fraction of the current phase, written on every tick of an event effect.
        /// </summary>
        private float m_event_animation_fixed_value;
        /// <summary>
        /// Frame index into imgFlushStar that OnDraw uses in the light phase (step 2); it ramps
        /// from 0 toward 13 and then stays on the last frame.
        /// </summary>
        private int m_event_animation_star_index;
        /// <summary>
        /// Phase read by OnDraw: 0 jump, 2 light, 3 fly, 4 land, 5 rift pass, and -1 when idle. No
        /// phase sets 1, so OnDraw draws nothing for it.
        /// </summary>
        private int m_event_animation_step = -1;
        /// <summary>
        /// Top-left draw position of the moving star in the jump, fly and landing phases.
        /// </summary>
        private int m_event_animation_x;
        private int m_event_animation_y;
        /// <summary>
        /// Position of the star panel image drawn during the jump phase; it slides 60 px right as
        /// the phase runs.
        /// </summary>
        private int m_event_animation_x2;
        private int m_event_animation_y2;
        /// <summary>
        /// Rotation of the light image in the light phase, running from 0 down to -180 as the phase
        /// progresses.
        /// </summary>
        private int m_event_animation_r;
        /// <summary>
        /// Uniform scale of the star or light image, recomputed each tick for the current phase.
        /// </summary>
        private Vector2 m_event_animation_s;
        /// <summary>
        /// Alpha of the star panel or light image. In the rift pass phase it is reused as the
        /// uniform scale of the pass image, running from 4 down to 1.
        /// </summary>
        private float m_event_animation_o;
        /// <summary>
        /// True only while a rift effect is in its pass phase (step 5). Each tick of the rift
        /// effect first resets it to false, and the cleanup clears it again.
        /// </summary>
        internal static bool isDrawingRiftPass = false;
        /// <summary>
        /// Where the star stood at the end of the jump phase. The light phase draws there, and the
        /// fly phase starts its straight-line move from there; the rift pass phase rewrites both
        /// values as the position of the pass image.
        /// </summary>
        private int m_event_animation_fixed_x;
        private int m_event_animation_fixed_y;
        /// <summary>
        /// Wobble tuning for the event buttons. OnUpdate writes the same values inline as 2, 3 and
        /// 0x3e8 (1000).
        /// </summary>
        private const int EVENT_BUTTON_ADD_VALUE = 2;
        private const int EVENT_BUTTON_DO_COUNT = 3;
        private const int EVENT_BUTTON_WAIT_TIME = 0x3e8;
        /// <summary>
        /// Per-button wobble offset, added to each button's base X (60, 162 or 288); it stays
        /// within -3..3. The adventure and rift buttons at the same index share every wobble field,
        /// and only one set is updated at a time.
        /// </summary>
        private int m_event_button_add_value_1;
        private int m_event_button_add_value_2;
        private int m_event_button_add_value_3;
        /// <summary>
        /// Wobble direction: true while the offset climbs toward +3, false while it falls toward
        /// -3.
        /// </summary>
        private bool m_event_button_resves_1;
        private bool m_event_button_resves_2;
        private bool m_event_button_resves_3;
        /// <summary>
        /// Milliseconds left in the pause after a burst of swings. It is counted down by the frame
        /// time, and the wobble restarts once it is zero or less.
        /// </summary>
        private int m_event_button_wait_time_1;
        private int m_event_button_wait_time_2;
        private int m_event_button_wait_time_3;
        /// <summary>
        /// Number of completed left swings in the current burst. When it passes 3, the button
        /// pauses and the count resets to 0.
        /// </summary>
        private int m_event_button_do_count_1;
        private int m_event_button_do_count_2;
        private int m_event_button_do_count_3;
        /// <summary>
        /// Raised by the hit area's repeated long-click during its Update and cleared near the end
        /// of OnUpdate, so it stays true for that frame's OnDraw and the next OnUpdate. While it is
        /// true, the tooltip texts are built and drawn and btnTalk is not updated.
        /// </summary>
        private bool m_show_timer;
        private const int START_FIGHT_ANIMATION_TIME = 0x7d0;
        internal static int m_event_openningLevel = -1;
        /// <summary>
        /// Banner mode for the scene: 0 shows no banner, and 1 is set when the team's MaxHP is
        /// below the level's MinHP. OnDraw treats any other non-zero value as the second banner
        /// text, and State exposes the value.
        /// </summary>
        internal static int tipsMode;
        /// <summary>
        /// Flight-stage durations of click rewards; the reward loop in OnUpdate writes the same
        /// values inline as 800, 400 and 500.
        /// </summary>
        private const int SKIP_STAGE_0_TIME = 800;
        private const int SKIP_STAGE_1_TIME = 400;
        private const int SKIP_STAGE_2_TIME = 500;
        /// <summary>
        /// Time.frameCount at the last GameCenter.Controller.Player.UpdateClick call. It starts at
        /// 0, so the first call happens once the frame count passes 1800.
        /// </summary>
        private int lastUpdateSkipCoin;
        /// <summary>
        /// Click rewards in flight. Player_GetClickReward adds them after a 400 ms delay, OnUpdate
        /// advances their stages and removes them, and OnDraw draws each at its x/y.
        /// </summary>
        private List<SkipReward> allSkipRewards;
        /// <summary>
        /// Hero slot set by AddSkipReward and read by Player_GetClickReward to place a reward's
        /// starting x. Slot 4 forces the reward to fly right.
        /// </summary>
        private int hero_skip_index;
        /// <summary>
        /// Adventure level templates keyed by Id. GotoLevel clamps its scroll with this
        /// dictionary's count, and several handlers index it directly, so an Id missing from it
        /// throws.
        /// </summary>
        private Dictionary<int, GameLevelTemplate> levelTemplates;
        /// <summary>
        /// Corner decoration images drawn over the panel. AfterChangeLevel replaces them whenever
        /// the shown level or rift level changes.
        /// </summary>
        private FImage imgZhuangShi1;
        private FImage imgZhuangShi2;
        private FImage imgZhuangShi3;
        private FImage imgZhuangShi4;
        private AcfunBulltePanel m_acfunPanel;
        internal static FImage imgMaoXian1;
        internal static FImage imgMaoXian2;
        private FImage imgTips;
        private CProgressBarMask progMaoxian;
        private CProgressBarMask progFood;
        private CImage imgFood;
        /// <summary>
        /// Static images loaded once in the constructor and shared across the class.
        /// </summary>
        internal static FImage imgStar;
        internal static FImage imgRiftShadow;
        internal static FImage imgRiftPass;
        private CButtonZoom btnEvent1;
        private CButtonZoom btnEvent2;
        private CButtonZoom btnEvent3;
        private CButtonZoom btnRiftEvent1;
        private CButtonZoom btnRiftEvent2;
        private CButtonZoom btnRiftEvent3;
        private CButtonZoom btnFood;
        /// <summary>
        /// Horizontally scrolling rows of level icons. Only one of them is visible and enabled at a
        /// time, as chosen by SwitchAdvType; both are updated every frame.
        /// </summary>
        internal CDataListView dataListGameLevel;
        internal CDataListView dataListRiftLevel;
        private CAdvScene scene;
        private CAdvRewardBoxIcon btnBx;
        private CAnimation aniNewLevelBird;
        private CAnimation aniFoodChane;
        /// <summary>
        /// Four copies of the same floating effect, placed one per fight hero location in OnDraw.
        /// Each copy is updated with a slightly different time step.
        /// </summary>
        private CAnimation[] aniExpUp;
        internal static CAnimation aniNewLevelWord;
        internal static CAnimation aniAdventureing;
        private C3Panel m_panel;
        private CButtonZoom m_btnBag;
        private CButtonZoom btnAdvTypeSwitch;
        private CButtonZoom btnRiftReset;
        private CButtonZoom m_btnSpeedAdventure;
        private CButtonMenuLock m_btnPub;
        private Color m_colTitle;
        private Color m_colContent;
        internal static Color m_colLevelName;
        internal static Color m_colLevelHp;
        internal static Color m_colLevelLessHp;
        /// <summary>
        /// The player's server record for the current adventure level. OnUpdate re-reads it from
        /// the model every frame, and it is null when the model has no record with that id.
        /// </summary>
        private GameLevel currentServerLevel;
        /// <summary>
        /// Template of the player's current adventure level, set in OnShowing and re-read every
        /// OnUpdate. It is null when the id is not a key of levelTemplates.
        /// </summary>
        internal static GameLevelTemplate currentLevelTemplate;
        private FImage[] imgFlushStar;
        private FImage imgStarPanelLeft;
        private FImage imgStarPanelRight;
        private FImage imgStarLight;
        internal static FImage imgBoxNumber;
        internal FImage imgBoxNumber2;
        private FImage imgLetsgo;
        private FImage imgStartadv;
        private FImage imgVitnote;
        private FImage imgPowerote;
        /// <summary>
        /// One icon per adventure level, in the same order as Templates.GameLevels. Both the list
        /// callbacks and ChangeGameLevelsIcon index into it.
        /// </summary>
        private CButtonAdvIcon[] advIcons;
        /// <summary>
        /// One icon per rift level, in the same order as Templates.GameRiftLevels.
        /// </summary>
        private CButtonRiftIcon[] riftIcons;
        private FImage curRiftDeepForeground;
        private FImage imgNew;
        private FImage imgHint;
        private FImage imgNotice;
        private CAnimation aniBlink;
        private CButtonZoom btnSignin;
        private FImage imgHintSignin;
        private CButtonZoom btnGameActive;
        private FImage imgHintGameActive;
        private CButtonZoom btnEveryday;
        private FImage imgHintEveryday;
        private CButtonZoom btnNotice;
        private FImage imgHintNotice;
        private CButtonZoom btnGift;
        private CButtonZoom btnFirstRecharge;
        private CButtonZoom btnVipGiftBag;
        private bool isShowHintVipGiftBag;
        private CButtonZoom btnTalk;
        /// <summary>
        /// One-shot flag. The next OnUpdate clears it and starts the adventure intro with the
        /// current level's income figures.
        /// </summary>
        private bool m_doFightStartAnimation;
        private RichTextBlock m_eventRichText;
        private RichTextBlock m_boxRichText;
        private RichTextBlock m_riftResetRichText;
        private RichTextBlock m_CoinAndExpRichText;
        private RichTextBlock m_foodRichText;
        private RichTextBlock2 m_speedRichText;
        private Color hitColor;
        private CHitArea m_hitArea;
        private CAnimation m_aniFoodNotEnco;
        /// <summary>
        /// Counter that feeds the sound index of click-reward sounds. Its value modulo 10, skipping
        /// 0 and 1, makes the indexes cycle 2..9.
        /// </summary>
        private int canneclId;
        private CStartAdv startAdv;
        private CStartRift startRift;
        /// <summary>
        /// Set in the constructor from the logical aspect ratio. It chooses an alternate, tighter
        /// layout for the side buttons, both at construction and in OnUpdate.
        /// </summary>
        public static bool isIphoneScreen;
        /// <summary>
        /// True from the moment a batched level-up display starts until the next Game.Invoke tick
        /// clears the pending list. While it is true, other queued level-up callbacks return
        /// without playing anything.
        /// </summary>
        private bool isAppendheroLevelUps;
        /// <summary>
        /// Horizontal scroll of the banner content, decreased 5 px per drawn frame while a banner
        /// is shown.
        /// </summary>
        private float m_tips_x;
        internal static Vector2 dataListSize;
        /// <summary>
        /// Cached GameActive.IsHasBusinessActive result, refreshed every 10th frame and used to
        /// show btnGameActive.
        /// </summary>
        private bool isHasBusinessActive;
        /// <summary>
        /// True once the last rift level's events are all finished. SwitchRiftLevel and the end of
        /// a rift effect set it.
        /// </summary>
        internal static bool isPassAllRiftLevels;
        /// <summary>
        /// Level-up events waiting to be shown as one combined HP display.
        /// </summary>
        private List<Adventure.Client.Logic.Controller.Player.HeroLevelUpEventArgs> heroLevelUps;
        /// <summary>
        /// Sound index for the jump sounds. It cycles 10..16, a range that does not overlap the
        /// 2..9 used by click-reward sounds.
        /// </summary>
        private int jumpEffectIndex;
        /// <summary>
        /// Which mode the screen is in. SwitchAdvType assigns it and sets the matching widget
        /// visibility.
        /// </summary>
        public static AdvType curAdvType = AdvType.Adv;

        /// <summary>
        /// Builds every widget and loads every image once, wires widget clicks and controller
        /// events to this form, and finishes in adventure mode without playing the intro. Widgets
        /// are positioned in logical screen coordinates derived from Game.LOGIC_WIDTH and
        /// LOGIC_HEIGHT.
        /// </summary>
        public FrmAdv(Game game) : base(game)
        {
            this.allSkipRewards = new List<SkipReward>();
            this.hitColor = new Color(1f, 0.6470588f, 0f, 1f);
            this.canneclId = 2;
            this.heroLevelUps = new List<Adventure.Client.Logic.Controller.Player.HeroLevelUpEventArgs>();
            this.jumpEffectIndex = 10;
            // These controller events are raised elsewhere. Each handler updates this form's state
            // and, where it needs the screen to be free first, defers its visual work through
            // Game.Invoke or Game.WaitWindowsClose.
            GameCenter.Controller.Adventure.SyncGameLevelEvent += new EventHandler<SyncGameLevelEventArgs>(this.Adventure_SyncGameLevelEvent);
            GameCenter.Controller.Adventure.ChangeGameLevelRet += new EventHandler<ChangeGameLevelResultEventArgs>(this.Adventure_ChangeGameLevelRet);
            GameCenter.Controller.Adventure.OpenGameLevelEvent += new EventHandler<OpenGameLevelEventArgs>(this.Adventure_OpenGameLevelEvent);
            GameCenter.Controller.Adventure.AdventureEventResultEvent += new EventHandler<AdventureEventResultEventArgs>(this.Adventure_AdventureEventResultEvent);
            GameCenter.Controller.GameRift.RiftResultEvent += new EventHandler<RiftEventResultEventArgs>(this.GameRift_RiftResultEvent);
            GameCenter.Controller.GameRift.ResetRiftResultEvent += new EventHandler<ResetRiftResultEventArgs>(this.GameRift_ResetRiftResultEvent);
            GameCenter.Controller.GameRift.SwitchRiftLevelEvent += new EventHandler<SwitchRiftLevelEventArgs>(this.GameRift_SwitchRiftLevelEvent);
            GameCenter.Controller.Player.HeroLevelUpEvnet += new EventHandler<Adventure.Client.Logic.Controller.Player.HeroLevelUpEventArgs>(this.OnHeroLevelUpEvnet);
            GameCenter.Controller.Hero.HeroAddHp += new EventHandler<HeroAddHpEventArgs>(this.OnHeroAddHp);
            GameCenter.Controller.TradeTroop.RefreshRandomTroops += new EventHandler<RefreshRandomTroops>(this.TradeTroop_RefreshRandomTroops);
            GameCenter.Controller.Player.GetClickReward += new EventHandler<GetClickRewardEventArgs>(this.Player_GetClickReward);
            // Tooltip texts shown while m_show_timer is set, all on the same background image. The
            // food and coin/exp texts get their Y, and the box and rift-reset texts their final X,
            // in OnUpdate, because their sizes change with the text.
            this.m_eventRichText = new RichTextBlock(this, FContent.LoadImage(FContent.PATH_UI + "冒险合并/按下提示文字底.png"));
            this.m_eventRichText.X = 132f;
            this.m_eventRichText.Y = 380f;
            this.m_boxRichText = new RichTextBlock(this, FContent.LoadImage(FContent.PATH_UI + "冒险合并/按下提示文字底.png"));
            this.m_boxRichText.X = 406f;
            this.m_boxRichText.Y = 480f;
            this.m_riftResetRichText = new RichTextBlock(this, FContent.LoadImage(FContent.PATH_UI + "冒险合并/按下提示文字底.png"));
            this.m_riftResetRichText.X = 406f;
            this.m_riftResetRichText.Y = 480f;
            // The speed tooltip is the only one with fixed text, so it is set once here; it is
            // drawn only in adventure mode.
            this.m_speedRichText = new RichTextBlock2(this, FContent.LoadImage(FContent.PATH_UI + "冒险合并/按下提示文字底.png"), 300);
            this.m_speedRichText.X = 440f;
            this.m_speedRichText.Y = 376f;
            this.m_speedRichText.Text = Lang.Trans("主界面加速冒险tips");
            this.m_foodRichText = new RichTextBlock(this, FContent.LoadImage(FContent.PATH_UI + "冒险合并/按下提示文字底.png"));
            this.m_foodRichText.X = 120f;
            this.m_CoinAndExpRichText = new RichTextBlock(this, FContent.LoadImage(FContent.PATH_UI + "冒险合并/按下提示文字底.png"));
            this.m_CoinAndExpRichText.X = 120f;
            this.m_colTitle = new Color(1.086275f, 0.6862745f, 0.3294118f, 1f);
            this.m_colContent = Color.white;
            m_colLevelName = new Color(0.8431373f, 0.8078431f, 0.6196079f, 1f);
            m_colLevelHp = Color.white;
            m_colLevelLessHp = new Color(1f, 0.5803922f, 0.5803922f, 1f);
            // Static shared images that other code can read as FrmAdv members.
            imgStar = FContent.LoadImage(FContent.PATH_UI + "冒险合并/星星.png");
            imgRiftPass = FContent.LoadImage(FContent.PATH_UI + "冒险合并/过关.png");
            imgRiftShadow = FContent.LoadImage(FContent.PATH_UI + "冒险合并/未开启_秘境.png");
            this.imgZhuangShi1 = FContent.LoadImage(FContent.PATH_UI + "冒险合并/3005.png");
            this.imgZhuangShi2 = FContent.LoadImage(FContent.PATH_UI + "冒险合并/3006.png");
            this.imgZhuangShi3 = FContent.LoadImage(FContent.PATH_UI + "冒险合并/3007.png");
            this.imgZhuangShi4 = FContent.LoadImage(FContent.PATH_UI + "冒险合并/3008.png");
            // Gives the decoration fields images before any level sync arrives. This needs
            // Templates.GameLevels to hold at least one template.
            this.AfterChangeLevel(Templates.GameLevels[0]);
            imgMaoXian1 = FContent.LoadImage(FContent.PATH_UI + "冒险合并/冒险中1_02.png");
            imgMaoXian2 = FContent.LoadImage(FContent.PATH_UI + "冒险合并/冒险中2_02.png");
            // Three-part panel that starts at y=160 and ends 150 above the bottom of the logical
            // screen. The scene and the banner rectangle are sized from its middle part.
            this.m_panel = new C3Panel(this, FContent.LoadImage(FContent.PATH_UI + "冒险合并/冒险-1280_02.png"), FContent.LoadImage(FContent.PATH_UI + "冒险合并/冒险-1280_03.png"), FContent.LoadImage(FContent.PATH_UI + "冒险合并/冒险-1280_04.png"));
            this.m_panel.Y = 160f;
            this.m_panel.Height = Game.LOGIC_HEIGHT - this.m_panel.Y - 150f;
            this.m_acfunPanel = new AcfunBulltePanel(this);
            this.m_acfunPanel.X = 15f;
            this.m_acfunPanel.Y = 540f;
            // The panel's height leaves 365 at the bottom of the screen, measured from its own Y
            // of 540.
            this.m_acfunPanel.Height = (int) ((Game.LOGIC_HEIGHT - 365f) - this.m_acfunPanel.Y);
            this.scene = new CAdvScene(this);
            this.scene.X = 12f;
            this.scene.Y = Game.LOGIC_HEIGHT - 298f;
            this.scene.Scene.Width = Game.LOGIC_WIDTH - 24f;
            // Makes the scene as tall as the panel's middle part plus 200.
            this.scene.Scene.Height = ((this.m_panel.Height - this.m_panel.Top.Height) - this.m_panel.Bottom.Height) + 200f;
            // Invisible input area whose bottom sits on the scene's top line at LOGIC_HEIGHT -
            // 298, with the scene's X and width. A short click makes the scene's heroes skip; a
            // repeated long click raises m_show_timer for the tooltips.
            this.m_hitArea = new CHitArea(this, 0xc9);
            this.m_hitArea.X = 12f;
            this.m_hitArea.Width = (int) this.scene.Scene.Width;
            this.m_hitArea.Height = (int) this.scene.Scene.Height;
            this.m_hitArea.Y = (Game.LOGIC_HEIGHT - 298f) - this.m_hitArea.Height;
            this.m_hitArea.LongClickInterval = 8;
            this.m_hitArea.LongClickMuti += (s, e) => this.m_show_timer = true;
            this.m_hitArea.Click += (s, e) => this.scene.HeroSkip();
            this.m_btnBag = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "冒险合并/背包.png")) {
                GuidName = "背包"
            };
            this.m_btnBag.Y = Game.LOGIC_HEIGHT - 222f;
            CButtonZoom zoom1 = this.m_btnBag;
            float x = Game.LOGIC_WIDTH - 10f;
            // Right-aligns the bag button 10 px from the right edge of the logical screen.
            zoom1.X = x - this.m_btnBag.Bounds.width;
            this.m_btnBag.Click += (s, e) => this.Game.FrmBag2.Show();
            this.m_btnPub = new CButtonMenuLock(this, FContent.LoadImage(FContent.PATH_UI + "冒险合并/招募.png"), FContent.LoadImage(FContent.PATH_UI + "冒险合并/ButtonShadow.png"), MenuTypes.Recruit) {
                GuidName = "招募"
            };
            this.m_btnPub.Y = Game.LOGIC_HEIGHT - 225f;
            this.m_btnPub.X = 5f;
            this.m_btnPub.Click += (s, e) => this.Game.FrmEmploy.Show(true, true);
            this.btnAdvTypeSwitch = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "冒险合并/冒险模式.png"));
            // Centers the mode-switch button horizontally. Its Y is copied from the bag button
            // every frame in OnUpdate.
            this.btnAdvTypeSwitch.X = (Game.LOGIC_WIDTH - this.btnAdvTypeSwitch.Width) / 2f;
            this.btnAdvTypeSwitch.Click += new EventHandler(this.btnAdvTypeSwitch_Click);
            this.btnRiftReset = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "冒险合并/刷新按钮.png"));
            this.btnRiftReset.X = (Game.LOGIC_WIDTH - this.btnRiftReset.Width) - 30f;
            this.btnRiftReset.Y = 395f;
            this.btnRiftReset.Click += (s, e) => {
                // A reset is allowed while the number already used today is below the global daily
                // allowance plus the VIP level's extra resets. For example, with an allowance of 2
                // and 1 extra, the third reset still opens the reset window and a fourth shows the
                // float message.
                int alreadyResetRiftNum = GameCenter.Controller.Model.PlayerGameRift.AlreadyResetRiftNum;
                int maxResetRiftNum = Adventure.Client.Entity.Template.Global.GlobalTemplate.Rift.CanResetTimeEveryDay + GameCenter.Controller.Model.Player.VipLevelTemplate.ExtraResetRiftNum;
                if (alreadyResetRiftNum < maxResetRiftNum)
                {
                    this.Game.FrmRiftReset.ShowWin();
                }
                else
                {
                    FrmMessage.Float(Lang.Trans("秘境.重置.剩余次数不足提示"), 0x7d0, null, null, null, 380f, true);
                }
            };
            // Enumerable.ToDictionary throws an ArgumentException if two templates share an Id, so
            // template ids must be unique.
            this.levelTemplates = Templates.GameLevels.ToDictionary<GameLevelTemplate, int>(X => X.Id);
            // Fallback image handed to every icon and used by ChangeGameLevelsIcon and
            // SwitchRiftLevel for levels that are not yet reached.
            FImage image = FContent.LoadImage(FContent.PATH_UI + "冒险合并/未开启.png");
            this.advIcons = new CButtonAdvIcon[Templates.GameLevels.Count];
            for (int j = 0; j < this.advIcons.Length; j++)
            {
                GameLevelTemplate template = Templates.GameLevels[j];
                // A missing icon file only logs an error; the icon is still built, with a null
                // image.
                FImage img = FContent.LoadImage(FContent.PATH_UI + "冒险合并/" + template.IconId + ".png");
                if (img == null)
                {
                    Debug.LogError("加载GameLevels关卡icon失败 template.IconId=" + template.IconId);
                }
                this.advIcons[j] = new CButtonAdvIcon(this, img, image, j);
                // Clicking an unlocked level other than the current one asks the server to select
                // it, unless the team's MaxHP is below the level's MinHP. Clicking the current
                // level does nothing.
                this.advIcons[j].Click += (s, e) =>
                    {
                        CButtonAdvIcon icon2 = s as CButtonAdvIcon;
                        if (icon2.Index < Templates.GameLevels.Count)
                        {
                            GameLevelTemplate template2 = Templates.GameLevels[icon2.Index];
                            int targetId = template2.Id;
                            GameLevel level = GameCenter.Controller.Model.PlayerGameLevel.GameLevels.FirstOrDefault<GameLevel>(X => X.GameLevelId == targetId);
                            if ((level != null) && level.IsUnlock)
                            {
                                if ((this.currentServerLevel == null) || (this.currentServerLevel.GameLevelId != targetId))
                                {
                                    if (template2.MinHP > GameCenter.Controller.Model.HeroTeam.MaxHP)
                                    {
                                        FrmMessage.Float(Lang.Trans("战力不足，无法进入关卡。"), 0x7d0, null, null, null, 380f, true);
                                    }
                                    else
                                    {
                                        GameCenter.Controller.Adventure.SelectGameLevel(targetId);
                                    }
                                }
                            }
                            // This check is separate from the unlock check above. Any icon that
                            // reports itself not opened shows the not-unlocked message, whether or
                            // not a select request was sent.
                            if (!icon2.isOpened)
                            {
                                FrmMessage.Float(Lang.Trans("所选关卡未解锁"), 0x7d0, null, null, null, 380f, true);
                            }
                        }
                    };
            }
            this.riftIcons = new CButtonRiftIcon[Templates.GameRiftLevels.Count];
            for (int k = 0; k < this.riftIcons.Length; k++)
            {
                // Looks each rift template up again by the id of the list entry, then builds the
                // icon from the returned template's IconId.
                RiftTemplate template3 = Templates.GetGameRiftLevelTemplate(Templates.GameRiftLevels[k].Id);
                FImage img2 = FContent.LoadImage(FContent.PATH_UI + "冒险合并/" + template3.IconId + ".png");
                if (img2 == null)
                {
                    Debug.LogError("加载GameRiftLevels关卡icon失败 template.IconId=" + template3.IconId);
                }
                this.riftIcons[k] = new CButtonRiftIcon(this, img2, image, k);
                this.riftIcons[k].Click += (s, e) =>
                    {
                        CButtonRiftIcon icon2 = s as CButtonRiftIcon;
                        if (icon2.Index < Templates.GameRiftLevels.Count)
                        {
                            // Treats a rift level id as one more than its icon index. Icons before
                            // the current one show the already-passed message, icons after it show
                            // the not-activated message, and the current icon does nothing.
                            int targetId = GameCenter.Controller.Model.PlayerGameRift.CurrentRiftGameLevel.Id;
                            if (icon2.Index < (targetId - 1))
                            {
                                FrmMessage.Float(Lang.Trans("秘境.提示.已通关"), 0x7d0, null, null, null, 380f, true);
                            }
                            else if (icon2.Index > (targetId - 1))
                            {
                                FrmMessage.Float(Lang.Trans("秘境.提示.未激活"), 0x7d0, null, null, null, 380f, true);
                            }
                        }
                    };
            }
            FImage image3 = FContent.LoadImage(FContent.PATH_UI + "冒险合并/星星.png");
            FImage image4 = FContent.LoadImage(FContent.PATH_UI + "冒险合并/StarPanel_Left.png");
            FImage image5 = FContent.LoadImage(FContent.PATH_UI + "冒险合并/StarPanel_Right.png");
            // Offsets that put the star image inside the left star panel: centered, then 1 px
            // right and 3 px up.
            int x0 = ((image4.Width - image3.Width) / 2) + 1;
            int y0 = ((image4.Height - image3.Height) / 2) + -3;
            // The three event buttons carry Tag 0..2. The third uses the right-hand panel image,
            // and OnDraw's jump phase picks the same panel image by event index.
            this.btnEvent1 = new CButtonZoomTwoImage(this, image4, image3, x0, y0, null, 0) {
                GuidName = "事件1"
            };
            this.btnEvent1.X = 60f;
            this.btnEvent1.Y = 446f;
            this.btnEvent1.Tag = 0;
            this.btnEvent1.Click += new EventHandler(this.OnEventButtonClicked);
            this.btnEvent2 = new CButtonZoomTwoImage(this, image4, image3, x0, y0, null, 0) {
                GuidName = "事件2"
            };
            this.btnEvent2.X = 162f;
            this.btnEvent2.Y = 446f;
            this.btnEvent2.Tag = 1;
            this.btnEvent2.Click += new EventHandler(this.OnEventButtonClicked);
            this.btnEvent3 = new CButtonZoomTwoImage(this, image5, image3, x0, y0, null, 0) {
                GuidName = "事件3"
            };
            this.btnEvent3.X = 288f;
            this.btnEvent3.Y = 446f;
            this.btnEvent3.Tag = 2;
            this.btnEvent3.Click += new EventHandler(this.OnEventButtonClicked);
            // The rift event buttons sit exactly on the adventure buttons; only one set is visible
            // at a time.
            this.btnRiftEvent1 = new CButtonZoomTwoImage(this, image4, image3, x0, y0, null, 0);
            this.btnRiftEvent1.X = 60f;
            this.btnRiftEvent1.Y = 446f;
            this.btnRiftEvent1.Tag = 0;
            this.btnRiftEvent1.Click += new EventHandler(this.OnEventRiftButtonClicked);
            this.btnRiftEvent2 = new CButtonZoomTwoImage(this, image4, image3, x0, y0, null, 0);
            this.btnRiftEvent2.X = 162f;
            this.btnRiftEvent2.Y = 446f;
            this.btnRiftEvent2.Tag = 1;
            this.btnRiftEvent2.Click += new EventHandler(this.OnEventRiftButtonClicked);
            this.btnRiftEvent3 = new CButtonZoomTwoImage(this, image5, image3, x0, y0, null, 0);
            this.btnRiftEvent3.X = 288f;
            this.btnRiftEvent3.Y = 446f;
            this.btnRiftEvent3.Tag = 2;
            this.btnRiftEvent3.Click += new EventHandler(this.OnEventRiftButtonClicked);
            // Mode intro widgets, hidden until StartPlay is called.
            this.startAdv = new CStartAdv(this);
            this.startAdv.IsVisval = false;
            this.startRift = new CStartRift(this);
            this.startRift.IsVisval = false;
            this.btnBx = new CAdvRewardBoxIcon(this) {
                GuidName = "宝箱"
            };
            this.btnBx.X = 572f;
            this.btnBx.Y = 380f;
            // Opens every stored box at once by passing the current level's BoxCount. The click
            // does nothing before a level record exists.
            this.btnBx.Click += (s, e) => {
                if (this.currentServerLevel != null)
                {
                    GameCenter.Controller.Adventure.OpenGameBox(this.currentServerLevel.BoxCount);
                }
            };
            // Closing either reward prompt stops the box button's opening animation.
            this.Game.FrmPromptRewardDesciption.Closed += (s, e) => this.btnBx.PlayOpen = false;
            this.Game.FrmPromptRewardProperty.Closed += (s, e) => this.btnBx.PlayOpen = false;
            // Only a successful open passes the rewards and the opened count to the box window;
            // other results are ignored here.
            GameCenter.Controller.Adventure.OpenGameBoxEvent += delegate (object s, OpenGameBoxResultEventArgs e) {
                if (e.Result == OpenBoxResult.Success)
                {
                    this.Game.FrmBox.SetData(e.Rewards, e.OpenCount);
                }
            };
            this.progMaoxian = new CProgressBarMask(this, FContent.LoadImage(FContent.PATH_UI + "冒险合并/Progress.png"), null);
            this.progMaoxian.X = 43f;
            this.progMaoxian.Y = 435f;
            FImage image6 = FContent.LoadImage(FContent.PATH_UI + "冒险合并/Progress-di.png");
            // Background frame drawn 6 px up and left of the bar.
            this.progMaoxian.SetBackground(image6, -6f, -6f);
            this.m_btnSpeedAdventure = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "冒险合并/加速button.png"), null, 110, 0, 0) {
                GuidName = "加速"
            };
            this.m_btnSpeedAdventure.Y = 414f;
            // Places the speed button 30 px right of the progress bar's full width.
            this.m_btnSpeedAdventure.X = this.progMaoxian.MaxWidth + this.progMaoxian.X + 30f;
            this.m_btnSpeedAdventure.Click += (s, e) => this.Game.FrmCheckSpeedAdventure.ShowDialog();
            this.imgFood = ProgressBarExtend.CreateImage(this, FContent.LoadImage(FContent.PATH_UI + "冒险合并/饱足度.png"), 110f, Game.LOGIC_HEIGHT - 282f, 0);
            this.progFood = new CProgressBarMask(this, FContent.LoadImage(FContent.PATH_UI + "冒险合并/Progress-饱足度.png"), null) {
                GuidName = "饱足度进度条"
            };
            this.progFood.X = 201f;
            this.progFood.Y = Game.LOGIC_HEIGHT - 282f;
            this.btnFood = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "冒险合并/鸡腿.png")) {
                GuidName = "吃食物"
            };
            this.btnFood.X = 516f;
            this.btnFood.Y = Game.LOGIC_HEIGHT - 342f;
            this.btnFood.Click += (s, e) => this.Game.FrmFood.Show();
            // Each cell is 225×220, and the draw and input area is 675 wide, so three columns are
            // visible at a time. The list scrolls only horizontally.
            this.dataListGameLevel = new CDataListView(this) {
                GuidName = "关卡"
            };
            this.dataListGameLevel.EnableYScroll = false;
            this.dataListGameLevel.EnableXScroll = true;
            CDataListView view1 = this.dataListGameLevel;
            Vector2 vector1 = new Vector2(225f, 220f);
            // dataListSize is written again with the same value when the rift list is built.
            Vector2 vector4 = view1.DataSize = vector1;
            dataListSize = vector1;
            this.dataListGameLevel.X = 22f;
            this.dataListGameLevel.EnableMoveFixedX = true;
            this.dataListGameLevel.MAX_OVER_X = 100;
            this.dataListGameLevel.EnableAnimation = true;
            this.dataListGameLevel.Y = 153f;
            CDataListView view3 = this.dataListGameLevel;
            CDataListView view4 = this.dataListGameLevel;
            vector1 = new Vector2(675f, 260f);
            Vector2 vector5 = view4.InputSize = vector1;
            view3.DrawSize = vector5;
            // The list pulls its content through these callbacks. GameLevelLength reports one
            // column more than there are levels, so the last column is empty.
            this.dataListGameLevel.DrawData = new Action<FGraphics, float, float, int>(this.DrawGameLevel);
            this.dataListGameLevel.UpdataData = new Action<int, int, float, float>(this.UpdateGameLevelItem);
            this.dataListGameLevel.GetDataLength = new Func<int>(this.GameLevelLength);
            // Any scroll movement clears the pressed look of every icon, so a drag does not leave
            // an icon pressed.
            this.dataListGameLevel.Moved += delegate (object s, EventArgs e) {
                foreach (CButtonAdvIcon icon2 in this.advIcons)
                {
                    icon2.LeavePressedState();
                }
            };
            this.dataListGameLevel.ScrollTriggerDistance = 5f;
            this.dataListGameLevel.SpeedTimes = -10;
            this.dataListGameLevel.ScrollSpeed = 2.5f;
            this.dataListGameLevel.ScrollSpeedx2 = 6f;
            // A list click is forwarded to the matching icon only while the user guide window is
            // visible; otherwise the icons handle clicks themselves.
            this.dataListGameLevel.Click += delegate (object s, DataListViewEventArgs e) {
                if (e.ElementIndex < Templates.GameLevels.Count)
                {
                    if (this.Game.FrmUserGuid.IsVisable)
                    {
                        this.advIcons[e.ElementIndex].FireClick();
                    }
                }
            };
            // Same geometry and scroll tuning as the adventure list, fed by the rift callbacks.
            this.dataListRiftLevel = new CDataListView(this);
            this.dataListRiftLevel.EnableYScroll = false;
            this.dataListRiftLevel.EnableXScroll = true;
            CDataListView view5 = this.dataListRiftLevel;
            Vector2 vector2 = new Vector2(225f, 220f);
            Vector2 vector7 = view5.DataSize = vector2;
            dataListSize = vector2;
            this.dataListRiftLevel.X = 22f;
            this.dataListRiftLevel.EnableMoveFixedX = true;
            this.dataListRiftLevel.MAX_OVER_X = 100;
            this.dataListRiftLevel.EnableAnimation = true;
            this.dataListRiftLevel.Y = 153f;
            CDataListView view7 = this.dataListRiftLevel;
            CDataListView view8 = this.dataListRiftLevel;
            vector2 = new Vector2(675f, 260f);
            Vector2 vector8 = view8.InputSize = vector2;
            view7.DrawSize = vector8;
            this.dataListRiftLevel.DrawData = new Action<FGraphics, float, float, int>(this.DrawRiftLevel);
            this.dataListRiftLevel.UpdataData = new Action<int, int, float, float>(this.UpdateRiftLevelItem);
            this.dataListRiftLevel.GetDataLength = new Func<int>(this.RiftLevelLength);
            this.dataListRiftLevel.Moved += delegate (object s, EventArgs e) {
                foreach (CButtonRiftIcon icon2 in this.riftIcons)
                {
                    icon2.LeavePressedState();
                }
            };
            this.dataListRiftLevel.ScrollTriggerDistance = 5f;
            this.dataListRiftLevel.SpeedTimes = -10;
            this.dataListRiftLevel.ScrollSpeed = 2.5f;
            this.dataListRiftLevel.ScrollSpeedx2 = 6f;
            // Clicks on the rift list only write a log warning.
            this.dataListRiftLevel.Click += delegate (object s, DataListViewEventArgs e) {
                Debug.LogWarning("这里触发了新手引导么？");
            };
            // Frame loading pattern used below: the array only sets the frame count (0x22 = 34
            // here), and the shared aniIndex counter produces padded names such as BirdFly0001 to
            // BirdFly0034. ToArray runs the Select at once, which is why aniIndex can be reset
            // before the next animation is built.
            int[] array = new int[0x22];
            int aniIndex = 1;
            // Loops but starts stopped; CheckCanPlayBird and PlayOpenLevelEffect start it.
            // UpdateGameLevelItem and PlayOpenLevelEffect move it onto a level icon.
            this.aniNewLevelBird = new CAnimation(this, 600, 0, array.Select<int, FImage>(X => FContent.LoadImage(string.Format(FContent.PATH_UI + "冒险合并/BirdFly{0}.png", (aniIndex++).ToString().PadLeft(4, '0')))).ToArray<FImage>()) {
                IsLoop = true,
                IsStop = true,
                FrameSkip = false,
                PreDelay = 0x3e8
            };
            // Parks the bird off screen until it is placed on a level.
            ProgressBarExtend.SetXY(this.aniNewLevelBird, -1000f, -1000f);
            this.aniNewLevelBird.InsertNullFrameToFirst();
            array = new int[0x24];
            aniIndex = 1;
            aniNewLevelWord = new CAnimation(this, 0x4b0, 0, array.Select<int, FImage>(X => FContent.LoadImage(string.Format(FContent.PATH_UI + "冒险合并/NEW{0}.png", (aniIndex++).ToString().PadLeft(4, '0')))).ToArray<FImage>());
            array = new int[0x18];
            aniIndex = 1;
            aniAdventureing = new CAnimation(this, 0x4b0, 0, array.Select<int, FImage>(X => FContent.LoadImage(string.Format(FContent.PATH_UI + "冒险合并/Adventure{0}.png", (aniIndex++).ToString().PadLeft(4, '0')))).ToArray<FImage>());
            array = new int[14];
            int starIndex = 1;
            // The 14 star frames used by the event-effect light phase, Star0001 to Star0014.
            this.imgFlushStar = array.Select<int, FImage>(X => FContent.LoadImage(FContent.PATH_UI + string.Format(@"冒险合并/Star{0}.png", (starIndex++).ToString().PadLeft(4, '0')))).ToArray<FImage>();
            this.imgStarPanelLeft = FContent.LoadImage(FContent.PATH_UI + "冒险合并/StarPanel_Left.png");
            this.imgStarPanelRight = FContent.LoadImage(FContent.PATH_UI + "冒险合并/StarPanel_Right.png");
            this.imgStarLight = FContent.LoadImage(FContent.PATH_UI + "冒险合并/StarLight.png");
            imgBoxNumber = FContent.LoadImage(FContent.PATH_UI + "冒险合并/ChestNumberPanel.png");
            this.imgBoxNumber2 = FContent.LoadImage(FContent.PATH_UI + "冒险合并/ChestNumberPanel2.png");
            this.imgLetsgo = FContent.LoadImage(FContent.PATH_UI + "冒险合并/LET'S GO.png");
            this.imgStartadv = FContent.LoadImage(FContent.PATH_UI + "冒险合并/开始冒险.png");
            this.imgVitnote = FContent.LoadImage(FContent.PATH_UI + "冒险合并/体力不足_03.png");
            this.imgPowerote = FContent.LoadImage(FContent.PATH_UI + "冒险合并/战力不足_03.png");
            array = new int[11];
            aniIndex = 1;
            // Looping but stopped. OnUpdate starts it only while a current template exists and no
            // banner is shown, and OnDraw puts it at the filled end of the food bar.
            this.aniFoodChane = new CAnimation(this, 360, 0, array.Select<int, FImage>(X => FContent.LoadImage(string.Format(FContent.PATH_UI + "冒险合并/hungry{0}.png", (aniIndex++).ToString().PadLeft(4, '0')))).ToArray<FImage>()) {
                IsLoop = true,
                IsStop = true,
                FrameSkip = false
            };
            array = new int[0x10];
            aniIndex = 1;
            // Runs from the start at 0.6 scale. OnUpdate keeps it centered on the food button, and
            // OnDraw draws it only when the isShow condition holds.
            this.m_aniFoodNotEnco = new CAnimation(this, 600, 0, array.Select<int, FImage>(X => FContent.LoadImage(string.Format(FContent.PATH_UI + "冒险合并/clilk effect{0}.png", (aniIndex++).ToString().PadLeft(4, '0')))).ToArray<FImage>()) {
                IsLoop = true,
                IsStop = false,
                Scale = Vector2.one * 0.6f
            };
            // Four copies, each with 15 frames (EXP0001 to EXP0015), so up to four fight heroes
            // can show the effect at once.
            this.aniExpUp = new CAnimation[4];
            for (int i = 0; i < this.aniExpUp.Length; i++)
            {
                array = new int[15];
                aniIndex = 1;
                this.aniExpUp[i] = new CAnimation(this, 0x1f4, 0, array.Select<int, FImage>(X => FContent.LoadImage(string.Format(FContent.PATH_UI + "冒险合并/EXP{0}.png", (aniIndex++).ToString().PadLeft(4, '0')))).ToArray<FImage>()) {
                    IsLoop = true,
                    IsStop = true,
                    FrameSkip = false
                };
            }
            this.imgNew = FContent.LoadImage(FContent.PATH_UI + "冒险合并/new.png");
            this.imgHint = FContent.LoadImage(FContent.PATH_UI + "冒险合并/hint.png");
            this.imgNotice = FContent.LoadImage(FContent.PATH_UI + "冒险合并/notice.png");
            this.aniBlink = new CAnimation(this, "blink", 0x17, 0x47e, FContent.PATH_UI + "冒险合并/", 120, 4);
            this.btnSignin = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "冒险合并/签到.png"), null, 0x79, 0, 0);
            ProgressBarExtend.SetXY(this.btnSignin, 613f, 540f);
            this.btnSignin.Click += (s, e) => this.Game.FrmSignin.ShowDialog();
            this.imgHintSignin = FContent.LoadImage(FContent.PATH_UI + "冒险合并/hint.png");
            this.btnGameActive = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "冒险合并/首冲奖励入口.png"), null, 0x79, 0, 0);
            ProgressBarExtend.SetXY(this.btnGameActive, 584f, (this.btnSignin.Y + this.btnSignin.Height) + 46f);
            this.btnGameActive.IsVisval = false;
            this.btnGameActive.Click += (s, e) => this.Game.FrmNewActivity.ShowDialog();
            this.imgHintGameActive = FContent.LoadImage(FContent.PATH_UI + "冒险合并/hint.png");
            this.btnEveryday = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "冒险合并/日常.png"), null, 0x79, 0, 0);
            // Picks the alternate layout when the logical width divided by the logical height is
            // at least 0.6081081; the buttons below are then placed closer together.
            isIphoneScreen = (Game.LOGIC_WIDTH / Game.LOGIC_HEIGHT) >= 0.6081081f;
            if (isIphoneScreen)
            {
                ProgressBarExtend.SetXY(this.btnSignin, 613f, 520f);
                ProgressBarExtend.SetXY(this.btnGameActive, 584f, (this.btnSignin.Y + this.btnSignin.Height) + 26f);
                ProgressBarExtend.SetXY(this.btnEveryday, 500f, this.btnSignin.Y + this.btnSignin.Height);
            }
            else
            {
                // In the other layout, the everyday button goes under the activity button.
                // OnUpdate moves it again each frame depending on whether the activity button is
                // visible.
                ProgressBarExtend.SetXY(this.btnEveryday, 610f, (this.btnGameActive.Y + this.btnGameActive.Height) + 40f);
            }
            this.btnEveryday.Click += delegate (object s, EventArgs e) {
                // Tells the quest window to return to this screen when it closes.
                this.Game.FrmQuest.ReturnToWhere = ReturnWhere.Adv;
                this.Game.FrmQuest.ShowDialog();
            };
            this.imgHintEveryday = FContent.LoadImage(FContent.PATH_UI + "冒险合并/hint.png");
            this.btnNotice = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "冒险合并/公告.png"), null, 0x79, 0, 0);
            ProgressBarExtend.SetXY(this.btnNotice, 30f, 559f);
            this.btnNotice.Click += (s, e) => this.Game.FrmNewsList.ShowDialog();
            this.imgHintNotice = FContent.LoadImage(FContent.PATH_UI + "冒险合并/hint.png");
            this.btnFirstRecharge = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "冒险合并/首充.png"), null, 0x79, 0, 0);
            ProgressBarExtend.SetXY(this.btnFirstRecharge, 30f, (this.btnNotice.Y + this.btnNotice.Height) + 45f);
            // Stays hidden until OnUpdate finds that the first-recharge reward can be shown.
            this.btnFirstRecharge.IsVisval = false;
            this.btnFirstRecharge.Click += (s, e) => this.Game.FrmFirstRecharge.ShowDialog();
            this.btnGift = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "冒险合并/礼包.png"), null, 0x79, 0, 0);
            if (isIphoneScreen)
            {
                ProgressBarExtend.SetXY(this.btnNotice, 30f, 539f);
                ProgressBarExtend.SetXY(this.btnFirstRecharge, 30f, (this.btnNotice.Y + this.btnNotice.Height) + 22f);
                ProgressBarExtend.SetXY(this.btnGift, 150f, (this.btnNotice.Y + this.btnNotice.Height) + 14f);
            }
            else
            {
                ProgressBarExtend.SetXY(this.btnGift, 30f, (this.btnFirstRecharge.Y + this.btnFirstRecharge.Height) + 30f);
            }
            // The gift button stays hidden and disabled until a SyncGeneralReward event reports
            // more than zero rewards.
            this.btnGift.IsVisval = this.btnGift.IsEnable = false;
            this.btnGift.Click += (s, e) => GameCenter.Controller.Rewards.GetGeneralReward();
            this.btnVipGiftBag = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "冒险合并/vip礼包.png"), null, 0x79, 0, 0);
            this.btnVipGiftBag.Click += (s, e) => this.Game.FrmVipReward.Show();
            GameCenter.Controller.Rewards.SyncGeneralReward += delegate (object s, SyncGeneralRewardEventArgs e) {
                this.btnGift.IsVisval = this.btnGift.IsEnable = e.Count > 0;
            };
            this.btnTalk = new CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "冒险合并/talk enter.png"));
            this.btnTalk.X = 22f;
            this.btnTalk.Y = Game.LOGIC_HEIGHT - 340f;
            // Uses the constructor's game argument rather than this.Game.
            this.btnTalk.Click += (s, e) => game.FrmAcfun.ShowDialog();
            // Must run after every widget it toggles exists. Passing false skips the intro on
            // first build.
            this.SwitchAdvType(AdvType.Adv, false);
            this.lastUpdateSkipCoin = 0;
        }

        /// <summary>
        /// Turns one click reward from the server into a flying icon. It picks a start point above
        /// the hero slot from hero_skip_index, a two-hop path with random spread, and an image from
        /// the reward template. After a 400 ms delay it adds the reward to allSkipRewards for
        /// OnUpdate to animate, and after 50 ms it plays a coin or item sound.
        /// </summary>
        private void Player_GetClickReward(object sender, GetClickRewardEventArgs e)
        {
            SkipReward sr = new SkipReward();
            int heroNum = GameCenter.Controller.Model.HeroTeam.Heros.Count((Adventure.Client.Entity.Hero.Hero o) => o.IsOutFight);
            // Counts heroes marked IsOutFight, capped at 4, to shift the row origin.
            heroNum = (heroNum > 4) ? 4 : heroNum;
            // Each slot sits 70 px further left, and each missing hero (below 4) shifts the origin
            // 40 px further left. For example, with 4 heroes, slot 0 starts at LOGIC_WIDTH/2 - 140
            // and slot 2 at LOGIC_WIDTH/2 - 280; with 2 heroes, slot 0 starts at LOGIC_WIDTH/2 -
            // 220.
            sr.ox = Game.LOGIC_WIDTH / 2f - this.hero_skip_index * 70 - 140f - (4 - heroNum) * 40;
            sr.oy = Game.LOGIC_HEIGHT - 600f;
            // Random.Range with int bounds excludes the upper bound, so this yields 0 or 1 and
            // maps 0 to left (-1). For slot 4 the lower bound is 1, so that slot always flies
            // right.
            int mulx = UnityEngine.Random.Range((this.hero_skip_index == 4) ? 1 : 0, 2) == 0 ? -1 : 1;
            // The first landing point is 40..149 px to the side, and the second hop goes another
            // 20..59 px the same way.
            sr.tx1 = sr.ox + mulx * UnityEngine.Random.Range(40, 150);
            sr.tx2 = sr.tx1 + mulx * UnityEngine.Random.Range(20, 60);
            int h = UnityEngine.Random.Range(0, 5);
            // h is 0..4. A value of 4 lands 80 px below the origin, 3 lands 120 px below, and 0..2
            // land 100 px below, so the middle height is three times as likely.
            sr.ty1 = sr.oy + ((h == 4) ? 80 : ((h == 3) ? 120 : 100));
            sr.ty2 = sr.ty1;
            // Arc heights of the two hops: 150..169 for the first and 30..49 for the second.
            sr.th1 = UnityEngine.Random.Range(150, 170);
            sr.th2 = UnityEngine.Random.Range(30, 50);
            // Only the template named for coins uses the fixed coin image; stage 2 in OnUpdate
            // compares against that same image to shorten the coin's final wait.
            if (e.Template.Name == "金币")
            {
                sr.img = FContent.LoadImage(FContent.PATH_UI + "冒险合并/金币icon.png");
            }
            else
            {
                sr.img = FContent.LoadIcon(e.Template.IconId, IconType.Normal);
            }
            // The tween's progress callback is empty, so it only works as a 400 ms timer before
            // the reward joins the flight list.
            TweenLite.To(0f, 1f, 400f, new TweeningFunction(Linear.EaseIn), delegate (float xSpan) {
            }, delegate {
                this.allSkipRewards.Add(sr);
            });
            TweenLite.To(0f, 1f, 50f, new TweeningFunction(Linear.EaseIn), delegate (float xSpan) {
            }, delegate {
                int randt;
                // Starting from 2, canneclId modulo 10 gives 2, 3, … 9. Then 10 and 11 give 0 and
                // 1 and are skipped, and 12 gives 2 again, so consecutive sounds use the indexes
                // 2..9 in turn.
                do
                {
                    randt = this.canneclId++ % 10;
                }
                while (randt == 0 || randt == 1);
                if (e.Template.Name == "金币")
                {
                    AudioManager.PlayEffectContinuous("resources/audios/ClickHeroGetCoin", randt, true);
                }
                else
                {
                    AudioManager.PlayEffectContinuous("resources/audios/ClickHeroGetItem", randt, true);
                }
            });
        }

        /// <summary>
        /// Repairs the rift progress when the screen is shown. If every event of the current rift
        /// level is already finished and that level is not the last one, it asks the controller to
        /// switch to the next level id. A level with an empty event list counts as finished.
        /// </summary>
        private void CheckRiftCorrectIndex()
        {
            bool isFinished = true;
            RiftGameLevel level = GameCenter.Controller.Model.PlayerGameRift.CurrentRiftGameLevel;
            if (level == null)
            {
                return;
            }
            foreach (Adventure.Client.Entity.Rift.RiftEvent evt in level.EventList)
            {
                if (!evt.IsFinished)
                {
                    isFinished = false;
                }
            }
            // Level.Id is compared with the template count as if ids run 1..Count, so the last
            // level (Id == Count) never requests a switch.
            if (isFinished && (level.Id < Templates.GameRiftLevels.Count))
            {
                Debug.LogWarning("之前秘境切换关卡未成功，本次初始化时切换。目标关卡ID " + (level.Id + 1));
                GameCenter.Controller.GameRift.SwitchCurrentRiftLevel(level.Id + 1);
            }
        }

        /// <summary>
        /// Handles the server's answer to an adventure event. On success it records which level and
        /// event to animate, reports the matching guide step for events 0..2, and waits until
        /// Workflow allows event animations before playing the star effect.
        /// </summary>
        private void Adventure_AdventureEventResultEvent(object sender, AdventureEventResultEventArgs e)
        {
            Debug.Log("show event window");
            if (e.Result == EventResultType.Success)
            {
                // Held while the effect runs; PlayEventEffect decrements it when its timeline
                // finishes.
                Workflow.DoMessageQueue++;
                if (e.EventId == 0)
                {
                    GameCenter.Controller.Player.UpdateUserGuidStatus(UserGuidTypes.AdventureEvent);
                }
                else if (e.EventId == 1)
                {
                    GameCenter.Controller.Player.UpdateUserGuidStatus(UserGuidTypes.AdventureEvent2);
                }
                else if (e.EventId == 2)
                {
                    GameCenter.Controller.Player.UpdateUserGuidStatus(UserGuidTypes.AdventureEvent3);
                }
                // Set before the deferred effect starts, so OnDraw already hides that event's
                // button and OnUpdate claims input.
                m_event_animation_level = e.GameLevelId;
                m_event_animation_index = e.EventId;
                Game.Invoke(timer => {
                    if (Workflow.CanShowEventAnimation)
                    {
                        GameLevelTemplate template = Templates.GetGameLevelTemplate(e.GameLevelId);
                        if (template != null)
                        {
                            // Converts the level id into its position in Templates.GameLevels;
                            // PlayEventEffect needs that position for scrolling and to locate the
                            // icon cell.
                            int level = Templates.GameLevels.IndexOf(template);
                            this.PlayEventEffect(level, e.EventId);
                        }
                        return true;
                    }
                    return false;
                });
            }
        }

        /// <summary>
        /// Handles a newly opened level. It records the opening level id, refreshes every icon
        /// image at once, and defers the bird effect until no windows are queued and the loading
        /// screen is hidden.
        /// </summary>
        private void Adventure_OpenGameLevelEvent(object sender, OpenGameLevelEventArgs e)
        {
            m_event_openningLevel = e.Result.GameLevelId;
            this.ChangeGameLevelsIcon();
            Game.Invoke(timer => {
                if ((Workflow.WindowQueueCount == 0) && !this.Game.FrmLoading.IsVisable)
                {
                    this.PlayOpenLevelEffect(Templates.GameLevels.IndexOf(Templates.GetGameLevelTemplate(e.Result.GameLevelId)));
                    return true;
                }
                return false;
            });
        }

        /// <summary>
        /// Applies the level sync received after login. It finds the player's record for the
        /// current level id, loads that level's decorations and scrolls the list to it without
        /// animation. Nothing changes when the model, its level list or the matching record is
        /// missing.
        /// </summary>
        private void Adventure_SyncGameLevelEvent(object sender, SyncGameLevelEventArgs e)
        {
            if (GameCenter.Controller.Model.PlayerGameLevel != null)
            {
                int levelId = GameCenter.Controller.Model.PlayerGameLevel.CurrentGameLevelId;
                Debug.Log("after logined game level id " + levelId);
                if (GameCenter.Controller.Model.PlayerGameLevel.GameLevels != null)
                {
                    this.currentServerLevel = GameCenter.Controller.Model.PlayerGameLevel.GameLevels.FirstOrDefault<GameLevel>(x => x.GameLevelId == levelId);
                    if (this.currentServerLevel != null)
                    {
                        // The levelTemplates indexer throws if the server sends an id that no
                        // template has.
                        this.AfterChangeLevel(this.levelTemplates[this.currentServerLevel.GameLevelId]);
                        this.GotoLevel(Templates.GameLevels.IndexOf(Templates.GetGameLevelTemplate(GameCenter.Controller.Model.PlayerGameLevel.CurrentGameLevelId)), false, null);
                    }
                }
            }
        }

        /// <summary>
        /// Handles the server confirming a level change. It reports guide progress for levels 1..3,
        /// loads the new decorations, queues the adventure intro, and scrolls the list to the level
        /// with animation while blocking input.
        /// </summary>
        private void Adventure_ChangeGameLevelRet(object sender, ChangeGameLevelResultEventArgs e)
        {
            if (e.GameLevel.GameLevelId == 1)
            {
                GameCenter.Controller.Player.UpdateUserGuidStatus(UserGuidTypes.FinishGameLevel1);
            }
            else if (e.GameLevel.GameLevelId == 2)
            {
                GameCenter.Controller.Player.UpdateUserGuidStatus(UserGuidTypes.FinishGameLevel2);
            }
            else if (e.GameLevel.GameLevelId == 3)
            {
                GameCenter.Controller.Player.UpdateUserGuidStatus(UserGuidTypes.FinishGameLevel3);
            }
            this.AfterChangeLevel(this.levelTemplates[e.GameLevel.GameLevelId]);
            this.m_doFightStartAnimation = true;
            // Input on the list is cancelled while it scrolls; the GotoLevel callback re-enables
            // it once WillMoveX reaches 0.
            this.dataListGameLevel.CanneclInputWhenMoving = true;
            this.GotoLevel(Templates.GameLevels.IndexOf(this.levelTemplates[e.GameLevel.GameLevelId]), true, delegate {
                this.dataListGameLevel.CanneclInputWhenMoving = false;
            });
            this.CheckCanPlayBird();
        }

        /// <summary>
        /// Defers the trade-troop popup until none of the blocking windows are visible, the window
        /// queue is empty and the loading screen is hidden. The callback returns false to be tried
        /// again on a later tick.
        /// </summary>
        private void TradeTroop_RefreshRandomTroops(object sender, RefreshRandomTroops e)
        {
            Game.Invoke(timer => {
                if (this.Game.FrmEmployManyHero.IsVisable)
                {
                    return false;
                }
                if (this.Game.FrmBox.IsVisable)
                {
                    return false;
                }
                if ((Workflow.WindowQueueCount == 0) && !this.Game.FrmLoading.IsVisable)
                {
                    if (this.Game.FrmQuest.IsVisable)
                    {
                        return false;
                    }
                    if (this.Game.FrmFight.IsVisable)
                    {
                        return false;
                    }
                    if (this.Game.FrmQuestDone.IsVisable)
                    {
                        return false;
                    }
                    this.Game.FrmQuestDone.OpenWin = AdvGame.View.Forms.Quest.Wins.FrmTradeTroop;
                    this.Game.FrmQuestDone.troopType = e.TroopType;
                    // Troop types other than Advanced and Royal leave the text key empty.
                    string reward = "";
                    if (e.TroopType == Adventure.Client.Entity.TradeTroop.TroopType.Advanced)
                    {
                        reward = "贸易队.开启宝箱触发了高级贸易队";
                    }
                    else if (e.TroopType == Adventure.Client.Entity.TradeTroop.TroopType.Royal)
                    {
                        reward = "贸易队.开启宝箱触发了皇家贸易队";
                    }
                    this.Game.FrmQuestDone.ShowWin(reward);
                    return true;
                }
                return false;
            });
        }

        /// <summary>
        /// A successful rift level switch refreshes the rift icons, decorations and scroll; any
        /// other result shows the enum's description as a float message.
        /// </summary>
        private void GameRift_SwitchRiftLevelEvent(object sender, SwitchRiftLevelEventArgs e)
        {
            if (e.Result == SwitchRiftLevelResultType.Success)
            {
                this.SwitchRiftLevel();
            }
            else
            {
                FrmMessage.Float(Adventure.Client.Utils.UIUtils.GetEnumDescription(e.Result), 0x7d0, null, null, null, 380f, true);
            }
        }

        /// <summary>
        /// The rift counterpart of Adventure_AdventureEventResultEvent. Success queues the rift
        /// star effect, WaitingFight is ignored, and every other result shows its description.
        /// </summary>
        private void GameRift_RiftResultEvent(object sender, RiftEventResultEventArgs e)
        {
            if (e.Result == RiftEventResultType.Success)
            {
                Workflow.DoMessageQueue++;
                m_event_animation_level = e.RiftLevelId;
                m_event_animation_index = e.EventId;
                Game.Invoke(timer => {
                    if (Workflow.CanShowEventAnimation)
                    {
                        RiftTemplate template = Templates.GetGameRiftLevelTemplate(e.RiftLevelId);
                        if (template != null)
                        {
                            int i = Templates.GameRiftLevels.IndexOf(template);
                            this.PlayRiftEventEffect(i, e.EventId);
                        }
                        return true;
                    }
                    return false;
                });
            }
            else if (e.Result != RiftEventResultType.WaitingFight)
            {
                FrmMessage.Float(Adventure.Client.Utils.UIUtils.GetEnumDescription(e.Result), 0x7d0, null, null, null, 380f, true);
            }
        }

        /// <summary>
        /// On a successful reset, the rift intro plays and the view re-reads the rift level from
        /// the model.
        /// </summary>
        private void GameRift_ResetRiftResultEvent(object sender, ResetRiftResultEventArgs e)
        {
            Debug.LogWarning("重置秘境事件返回" + e.Result);
            if (e.Result == ResetRiftResultType.Success)
            {
                this.startRift.StartPlay();
                this.SwitchRiftLevel();
            }
            else
            {
                FrmMessage.Float(Adventure.Client.Utils.UIUtils.GetEnumDescription(e.Result), 0x7d0, null, null, null, 380f, true);
            }
        }

        /// <summary>
        /// Toggles between the two modes, but only when the rift menu is open for the player. Both
        /// lists are scrolled back to the start first, then SwitchAdvType replays the intro of the
        /// new mode, and the bird is re-checked because it shows only in adventure mode.
        /// </summary>
        private void btnAdvTypeSwitch_Click(object sender, EventArgs e)
        {
            if (!GameCenter.Controller.Player.IsOpenMenu(MenuTypes.Rift))
            {
                FrmMessage.Float(Lang.Trans("秘境.提示.功能未开启"), 0x7d0, null, null, null, 380f, true);
            }
            else
            {
                this.ScrollGameLevel();
                if (curAdvType == AdvType.Adv)
                {
                    this.SwitchAdvType(AdvType.Rift, true);
                }
                else if (curAdvType == AdvType.Rift)
                {
                    this.SwitchAdvType(AdvType.Adv, true);
                }
                this.CheckCanPlayBird();
            }
        }

        /// <summary>
        /// Makes type the current mode and switches each pair of widgets so that only that mode's
        /// list, buttons and intro are visible and enabled. Adventure mode re-centres on the
        /// current server level and, if requested, queues the adventure intro for the next
        /// OnUpdate; rift mode reloads the rift level and plays the rift intro directly.
        /// </summary>
        private void SwitchAdvType(AdvType type, bool isPlayStartAdv = true)
        {
            curAdvType = type;
            if (curAdvType == AdvType.Adv)
            {
                this.btnAdvTypeSwitch.SetImage(FContent.LoadImage(FContent.PATH_UI + "冒险合并/秘境模式.png"), null);
                this.dataListGameLevel.IsEnable = this.dataListGameLevel.IsVisval = true;
                this.dataListRiftLevel.IsEnable = this.dataListRiftLevel.IsVisval = false;
                this.btnBx.IsEnable = this.btnBx.IsVisval = true;
                this.btnRiftReset.IsEnable = this.btnRiftReset.IsVisval = false;
                this.m_btnSpeedAdventure.IsEnable = this.m_btnSpeedAdventure.IsVisval = true;
                this.btnEvent1.IsEnable = this.btnEvent1.IsVisval = true;
                this.btnEvent2.IsEnable = this.btnEvent2.IsVisval = true;
                this.btnEvent3.IsEnable = this.btnEvent3.IsVisval = true;
                this.btnRiftEvent1.IsEnable = this.btnRiftEvent1.IsVisval = false;
                this.btnRiftEvent2.IsEnable = this.btnRiftEvent2.IsVisval = false;
                this.btnRiftEvent3.IsEnable = this.btnRiftEvent3.IsVisval = false;
                if (this.currentServerLevel != null)
                {
                    // Skipped while no level record has been read yet, for example on the first
                    // build, since the level's template cannot be found then.
                    this.AfterChangeLevel(this.levelTemplates[this.currentServerLevel.GameLevelId]);
                    this.GotoLevel(Templates.GameLevels.IndexOf(Templates.GetGameLevelTemplate(this.currentServerLevel.GameLevelId)), true, null);
                }
                this.startRift.EndPlay();
                if (isPlayStartAdv)
                {
                    this.m_doFightStartAnimation = true;
                }
            }
            else if (curAdvType == AdvType.Rift)
            {
                this.btnAdvTypeSwitch.SetImage(FContent.LoadImage(FContent.PATH_UI + "冒险合并/冒险模式.png"), null);
                this.dataListGameLevel.IsEnable = this.dataListGameLevel.IsVisval = false;
                this.dataListRiftLevel.IsEnable = this.dataListRiftLevel.IsVisval = true;
                this.btnBx.IsEnable = this.btnBx.IsVisval = false;
                this.btnRiftReset.IsEnable = this.btnRiftReset.IsVisval = true;
                this.m_btnSpeedAdventure.IsEnable = this.m_btnSpeedAdventure.IsVisval = false;
                this.btnEvent1.IsEnable = this.btnEvent1.IsVisval = false;
                this.btnEvent2.IsEnable = this.btnEvent2.IsVisval = false;
                this.btnEvent3.IsEnable = this.btnEvent3.IsVisval = false;
                this.btnRiftEvent1.IsEnable = this.btnRiftEvent1.IsVisval = true;
                this.btnRiftEvent2.IsEnable = this.btnRiftEvent2.IsVisval = true;
                this.btnRiftEvent3.IsEnable = this.btnRiftEvent3.IsVisval = true;
                this.SwitchRiftLevel();
                this.startAdv.EndPlay();
                if (isPlayStartAdv)
                {
                    this.startRift.StartPlay();
                }
            }
        }

        /// <summary>
        /// Rebuilds the rift row from the model's current rift level id. Levels up to and including
        /// the current id get their own icon, later ones get the fallback image. It then loads the
        /// level's decorations and foreground, scrolls to it with input blocked, and recomputes
        /// isPassAllRiftLevels.
        /// </summary>
        private void SwitchRiftLevel()
        {
            int level = GameCenter.Controller.Model.PlayerGameRift.CurrentRiftGameLevel.Id;
            // With current id 3, icons 0..2 get their real images and icons 3 onward get the
            // fallback image.
            for (int i = 0; i < level; i++)
            {
                RiftTemplate template2 = Templates.GetGameRiftLevelTemplate(Templates.GameRiftLevels[i].Id);
                this.riftIcons[i].SetImage(FContent.LoadImage(FContent.PATH_UI + "冒险合并/" + template2.IconId + ".png"), null);
            }
            for (int j = level; j < Templates.GameRiftLevels.Count; j++)
            {
                this.riftIcons[j].SetImage(FContent.LoadImage(FContent.PATH_UI + "冒险合并/未开启.png"), null);
            }
            this.AfterChangeLevel(Templates.GetGameRiftLevelTemplate(level));
            this.dataListRiftLevel.CanneclInputWhenMoving = true;
            RiftTemplate riftLevelTemplate = Templates.GetGameRiftLevelTemplate(level);
            if (riftLevelTemplate != null)
            {
                int index = Templates.GameRiftLevels.IndexOf(riftLevelTemplate);
                this.GotoRiftLevel(index, true, delegate {
                    this.dataListRiftLevel.CanneclInputWhenMoving = false;
                });
            }
            // The foreground image path is built from the current rift level's RiftColorId;
            // OnUpdate passes this image to the scene in rift mode.
            string riftDeepForegroundImage = FContent.PATH_UI + "冒险1280point/" + GameCenter.Controller.Model.PlayerGameRift.CurrentRiftGameLevel.RiftColorId + ".png";
            this.curRiftDeepForeground = FContent.LoadImage(riftDeepForegroundImage);
            // Only when the id has reached the last level does finishing every one of its events
            // mean all rift levels are passed.
            if (level >= Templates.GameRiftLevels.Count)
            {
                Adventure.Client.Entity.Rift.RiftGameLevel currentRiftGameLevel = GameCenter.Controller.Model.PlayerGameRift.CurrentRiftGameLevel;
                bool isFinished = true;
                foreach (Adventure.Client.Entity.Rift.RiftEvent evt in currentRiftGameLevel.EventList)
                {
                    if (!evt.IsFinished)
                    {
                        isFinished = false;
                        break;
                    }
                }
                isPassAllRiftLevels = isFinished;
            }
            else
            {
                isPassAllRiftLevels = false;
            }
        }

        /// <summary>
        /// Only HP gains that come from events are shown here, and only after open windows close.
        /// </summary>
        private void OnHeroAddHp(object sender, HeroAddHpEventArgs e)
        {
            if (e.Type == AddHpType.Event)
            {
                this.Game.WaitWindowsClose(() => this.Game.FrmFullScreenAni.PlayHPUpdate(this, e.AddHP, UpdateHPType.Event, e.Hero.IconId, 0));
            }
        }

        /// <summary>
        /// Collects level-up HP gains while the screen is visible and shows them as one combined
        /// display. The first queued callback to run sums every pending event, keeps one icon per
        /// distinct hero id, plays the display and sets isAppendheroLevelUps; a Game.Invoke then
        /// clears the flag and the list on its next tick. For example, pending gains A+10, B+5 and
        /// A+7 show +22 with icons A and B.
        /// </summary>
        private void OnHeroLevelUpEvnet(object sender, Adventure.Client.Logic.Controller.Player.HeroLevelUpEventArgs e)
        {
            if (this.IsVisable && (e.AddHP > 0))
            {
                this.heroLevelUps.Add(e);
                this.Game.WaitWindowsClose(() => {
                    if (this.heroLevelUps.Count > 0)
                    {
                        // Another callback already showed this batch, so this one returns until
                        // the list is cleared.
                        if (this.isAppendheroLevelUps)
                        {
                            return;
                        }
                        AudioManager.Play("resources/audios/LevelUp", Vector3.zero, false, 1, null);
                        int addHp = 0;
                        List<int> heroIds = new List<int>();
                        List<int> heroIcons = new List<int>();
                        foreach (Adventure.Client.Logic.Controller.Player.HeroLevelUpEventArgs evts in this.heroLevelUps)
                        {
                            addHp += evts.AddHP;
                            if (!heroIds.Contains(evts.Hero.HeroId))
                            {
                                heroIds.Add(evts.Hero.HeroId);
                                heroIcons.Add(evts.Hero.IconId);
                            }
                        }
                        this.Game.FrmFullScreenAni.PlayHPUpdate2(this, addHp, UpdateHPType.LevelUp, heroIcons.ToArray());
                        this.isAppendheroLevelUps = true;
                        Game.Invoke(t => {
                            this.isAppendheroLevelUps = false;
                            this.heroLevelUps.Clear();
                            return true;
                        });
                    }
                    else
                    {
                        // A callback that runs after the batch was cleared plays its own event
                        // alone.
                        AudioManager.Play("resources/audios/LevelUp", Vector3.zero, false, 1, null);
                        this.Game.FrmFullScreenAni.PlayHPUpdate(this, e.AddHP, UpdateHPType.LevelUp, e.Hero.IconId, 0);
                    }
                });
            }
        }

        /// <summary>
        /// Puts the bird on the list cell of the given level index, converted to form-relative
        /// coordinates, and restarts it from its first frame. It then clears m_event_openningLevel.
        /// </summary>
        private void PlayOpenLevelEffect(int index)
        {
            this.dataListGameLevel.CanneclInputWhenMoving = true;
            Vector2 loc = this.dataListGameLevel.GetDataLocation(index);
            this.aniNewLevelBird.X = loc.x - this.X;
            this.aniNewLevelBird.Y = loc.y - this.Y;
            this.aniNewLevelBird.CurrentFrame = 0;
            this.aniNewLevelBird.IsStop = false;
            this.dataListGameLevel.CanneclInputWhenMoving = false;
            m_event_openningLevel = -1;
        }

        /// <summary>
        /// Plays the star effect for one adventure event. It first scrolls the list to the level,
        /// then runs a Game.Invoke timeline: a jump from the event button (0–600 ms), a flash
        /// (600–2400), a straight flight to the level icon (2400–2700) and a small landing pulse
        /// (2700–3060). Each tick writes position, scale, rotation and alpha fields for OnDraw; at
        /// 3060 it resets those fields and releases the message queue slot taken by the result
        /// handler.
        /// </summary>
        private void PlayEventEffect(int levelIndex, int eventIndex)
        {
            this.dataListGameLevel.CanneclInputWhenMoving = true;
            this.GotoLevel(levelIndex, true, delegate {
                m_event_animation_index = eventIndex;
                InvokeTask task = null;
                task = Game.Invoke(timer => {
                    // Pressing down before 2400 ms moves the task's timer straight to 2400,
                    // skipping the rest of the jump and flash.
                    if ((task.Timer < EVENT_ANIMATION_STAR_LIGHT_TIME) && (FInput.MouseType == FMouseType.Down))
                    {
                        task.Timer = EVENT_ANIMATION_STAR_LIGHT_TIME;
                    }
                    if (timer < EVENT_ANIMATION_STAR_END_TIME)
                    {
                        float pixValue = 0f;
                        if (timer < EVENT_ANIMATION_STAR_JUMP_TIME)
                        {
                            this.m_event_animation_step = 0;
                            // The jump phase's progress runs 0..1 over its 600 ms.
                            pixValue = ((float) timer) / 600f;
                            CButtonZoom button = (eventIndex == 0) ? this.btnEvent1 : ((eventIndex == 1) ? this.btnEvent2 : this.btnEvent3);
                            int buttonX = (int) (button.X + this.X);
                            int buttonY = (int) (button.Y + this.Y);
                            int jumpHeightParent = 100;
                            int width = 100;
                            int longSide = jumpHeightParent / 2;
                            // mext moves the star 0..100 px right. offsetW first forms a triangle
                            // that peaks at mext 50 and then becomes offsetW×(1−offsetW), giving
                            // two hops. For example, at 150 ms: p=0.25, mext=25, offsetW 0.5 →
                            // 0.25, so the star is lifted 25 px; at 300 ms: mext=50, offsetW 1 →
                            // 0, so the star is back down.
                            int mext = (int) (jumpHeightParent * pixValue);
                            float offsetW = 1f - (((float) ((mext < longSide) ? (longSide - mext) : (mext - longSide))) / ((float) longSide));
                            offsetW *= 1f - offsetW;
                            // The star grows from 0.06 to 0.86 scale. Subtracting half the size
                            // change of the first star frame keeps the scaled image centered where
                            // the unscaled one would be, and the fixed -176/-150 then shifts it
                            // onto the star panel. At 300 ms the scale is 0.46.
                            float scaleValueMove = (float) ((0.8 * pixValue) + 0.06);
                            this.m_event_animation_s = new Vector2(scaleValueMove, scaleValueMove);
                            int moveX = (int) ((buttonX + mext) - (((float) this.imgFlushStar[0].Width) * (scaleValueMove - 1f) / 2f));
                            moveX -= 176;
                            int moveY = (int) (buttonY - (offsetW * width) - (((float) this.imgFlushStar[0].Height) * (scaleValueMove - 1f) / 2f));
                            moveY -= 150;
                            this.m_event_animation_x = moveX;
                            this.m_event_animation_y = moveY;
                            // Remembers this position as the anchor for the flash and as the start
                            // of the flight.
                            this.m_event_animation_fixed_x = moveX;
                            this.m_event_animation_fixed_y = moveY;
                            // The star panel fades out and slides 60 px right over the jump phase.
                            this.m_event_animation_o = 1f - pixValue;
                            this.m_event_animation_x2 = (int) ((button.X + (60f * pixValue)) + this.X);
                            this.m_event_animation_y2 = (int) (button.Y + this.Y);
                        }
                        else if (timer < EVENT_ANIMATION_STAR_LIGHT_TIME)
                        {
                            this.m_event_animation_step = 2;
                            // The flash phase's progress runs 0..1 over its 1800 ms. In the first
                            // 20% (up to 960 ms), alpha, frame and scale ramp up together; for
                            // example, at 780 ms: p=0.1, alpha 0.5, frame 7 of 14, scale 0.375.
                            pixValue = ((float) (timer - EVENT_ANIMATION_STAR_JUMP_TIME)) / 1800f;
                            if (((double) pixValue) < 0.2)
                            {
                                this.m_event_animation_r = 0;
                                this.m_event_animation_o = pixValue / 0.2f;
                                this.m_event_animation_star_index = (int) (this.m_event_animation_o * this.imgFlushStar.Length);
                                this.m_event_animation_s = new Vector2(this.m_event_animation_o * 0.75f, this.m_event_animation_o * 0.75f);
                            }
                            else
                            {
                                // After the ramp, the last star frame stays and the light turns
                                // toward -180 while its scale grows from 0.75 to 0.95. Past 70% it
                                // fades: at p=0.85 the alpha is 0.5.
                                this.m_event_animation_star_index = this.imgFlushStar.Length - 1;
                                this.m_event_animation_r = -(int) (pixValue * 180f);
                                float scaleValueRotete = 0.75f + (((pixValue - 0.2f) / 0.8f) * 0.2f);
                                this.m_event_animation_s = new Vector2(scaleValueRotete, scaleValueRotete);
                                if (((double) pixValue) > 0.7)
                                {
                                    this.m_event_animation_o = (1f - pixValue) / 0.3f;
                                }
                            }
                        }
                        else if (timer < EVENT_ANIMATION_STAR_FLY_TIME)
                        {
                            this.m_event_animation_step = 3;
                            // The flight lasts 300 ms. The target is the level cell converted to
                            // form coordinates, plus 48, 97 or 144 px (minus 10) for events 0, 1
                            // and 2, and 16 px down.
                            pixValue = ((float) (timer - EVENT_ANIMATION_STAR_LIGHT_TIME)) / 300f;
                            Vector2 locl = this.dataListGameLevel.GetDataLocation(levelIndex);
                            int x = 0;
                            int y = (int) ((locl.y - this.Y) + 0x10);
                            switch (eventIndex)
                            {
                                case 0:
                                    x = (int) (((locl.x - this.X) + 0x30) - 10);
                                    break;

                                case 1:
                                    x = (int) (((locl.x - this.X) + 0x61) - 10);
                                    break;

                                case 2:
                                    x = (int) (((locl.x - this.X) + 0x90) - 10);
                                    break;
                            }
                            if (pixValue < 1f)
                            {
                                Vector2 pointStart = new Vector2((float) this.m_event_animation_fixed_x, (float) this.m_event_animation_fixed_y);
                                Vector2 pointEnd = new Vector2((float) (x - 13), (float) (y - 3));
                                float distance = (float) AdvGame.FScene.FMathHepler.GetDistance(pointStart, pointEnd);
                                double angle = AdvGame.FScene.FMathHepler.CalculateRotateAngle(pointStart, pointEnd);
                                // Rotating a point directly below the anchor by the angle between
                                // anchor and target moves the star along the straight line toward
                                // the target, covering distance×p. Its scale shrinks from 0.86
                                // toward 0.15.
                                Vector2 moveTo = AdvGame.FScene.FMathHepler.PointRotate(pointStart, new Vector2(pointStart.x, pointStart.y + (distance * pixValue)), angle);
                                float scaleValueMinSmall = 0.15f;
                                float scaleValueMove = (1f - pixValue) * (0.86f - scaleValueMinSmall);
                                this.m_event_animation_s = new Vector2(scaleValueMove + scaleValueMinSmall, scaleValueMove + scaleValueMinSmall);
                                this.m_event_animation_x = (int) moveTo.x;
                                this.m_event_animation_y = (int) moveTo.y;
                            }
                            else
                            {
                                float scaleValueMinSmall = 0.12f;
                                this.m_event_animation_s = new Vector2(scaleValueMinSmall, scaleValueMinSmall);
                                this.m_event_animation_x = x;
                                this.m_event_animation_y = y;
                            }
                        }
                        else if (timer < EVENT_ANIMATION_STAR_END_TIME)
                        {
                            // The landing point is the cell plus 65, 117 or 165 px and 42 px down,
                            // depending on the event index.
                            Vector2 locl = this.dataListGameLevel.GetDataLocation(levelIndex);
                            int x = 0;
                            int y = (int) ((locl.y - this.Y) + 0x2a);
                            switch (eventIndex)
                            {
                                case 0:
                                    x = (int) (((locl.x - this.X) + 50f) + 15f);
                                    break;

                                case 1:
                                    x = (int) (((locl.x - this.X) + 102f) + 15f);
                                    break;

                                case 2:
                                    x = (int) (((locl.x - this.X) + 150f) + 15f);
                                    break;
                            }
                            this.m_event_animation_step = 4;
                            pixValue = ((float) (timer - EVENT_ANIMATION_STAR_FLY_TIME)) / 360f;
                            // The scale factor rises linearly to a peak at 80% of the 360 ms and
                            // falls to the end, then maps to 0.12..0.285. For example, at p=0.4
                            // the factor is 0.5, giving a scale of 0.2025; the star stays centered
                            // on the landing point as it scales.
                            float scaleValueMove = (pixValue > 0.8f) ? ((1f - pixValue) / 0.19999999f) : (pixValue / 0.8f);
                            scaleValueMove = (scaleValueMove * 0.165f) + 0.12f;
                            this.m_event_animation_s = new Vector2(scaleValueMove, scaleValueMove);
                            this.m_event_animation_x = (int) (x - ((this.imgFlushStar[0].Width * scaleValueMove) / 2f));
                            this.m_event_animation_y = (int) (y - ((this.imgFlushStar[0].Height * scaleValueMove) / 2f));
                            if (((double) pixValue) > 0.8)
                            {
                                this.m_event_animation_star_index = (int) ((((double) (pixValue - 0.8)) / 0.2) * this.imgFlushStar.Length);
                            }
                        }
                        // Every tick before the end returns false, so Game.Invoke keeps calling
                        // this timeline.
                        this.m_event_animation_fixed_value = pixValue;
                        return false;
                    }
                    // Cleanup runs once, on the first tick at or past 3060 ms. It must reset the
                    // static indexes so that OnDraw shows the event buttons again and OnUpdate
                    // stops claiming input.
                    this.dataListGameLevel.CanneclInputWhenMoving = false;
                    m_event_animation_level = -1;
                    m_event_animation_index = -1;
                    this.m_event_animation_step = -1;
                    Workflow.DoMessageQueue--;
                    return true;
                });
            });
        }

        /// <summary>
        /// Rift version of PlayEventEffect with the same first four phases, drawn from the rift
        /// list and rift buttons. The third event (index 2) adds a pass phase (3060–3860) in which
        /// the pass image swoops onto the level cell. Events 0 and 1 jump the timer to 3860
        /// instead. When the timeline ends after the third event, the next rift level is requested,
        /// or isPassAllRiftLevels is set if this was the last one.
        /// </summary>
        private void PlayRiftEventEffect(int levelIndex, int eventIndex)
        {
            this.dataListRiftLevel.CanneclInputWhenMoving = true;
            this.GotoRiftLevel(levelIndex, true, () => {
                m_event_animation_index = eventIndex;
                InvokeTask task = null;
                task = Game.Invoke(timer => {
                    if ((task.Timer < EVENT_ANIMATION_STAR_LIGHT_TIME) && (FInput.MouseType == FMouseType.Down))
                    {
                        task.Timer = EVENT_ANIMATION_STAR_LIGHT_TIME;
                    }
                    // Cleared on every tick, so the flag is true only during ticks that reach the
                    // pass phase below.
                    isDrawingRiftPass = false;
                    if (timer < EVENT_ANIMATION_RIFT_LEVEL_PASS_TIME)
                    {
                        float pixValue = 0f;
                        if (timer < EVENT_ANIMATION_STAR_JUMP_TIME)
                        {
                            this.m_event_animation_step = 0;
                            pixValue = ((float) timer) / 600f;
                            CButtonZoom button = (eventIndex == 0) ? this.btnRiftEvent1 : ((eventIndex == 1) ? this.btnRiftEvent2 : this.btnRiftEvent3);
                            int buttonX = (int) (button.X + this.X);
                            int buttonY = (int) (button.Y + this.Y);
                            int jumpHeightParent = 100;
                            int width = 100;
                            int longSide = jumpHeightParent / 2;
                            int mext = (int) (jumpHeightParent * pixValue);
                            float offsetW = 1f - (((float) ((mext < longSide) ? (longSide - mext) : (mext - longSide))) / ((float) longSide));
                            offsetW *= 1f - offsetW;
                            float scaleValueMove = (float) ((0.8 * pixValue) + 0.06);
                            this.m_event_animation_s = new Vector2(scaleValueMove, scaleValueMove);
                            int moveX = (int) ((buttonX + mext) - (((float) this.imgFlushStar[0].Width) * (scaleValueMove - 1f) / 2f));
                            moveX -= 176;
                            int moveY = (int) (buttonY - (offsetW * width) - (((float) this.imgFlushStar[0].Height) * (scaleValueMove - 1f) / 2f));
                            moveY -= 150;
                            this.m_event_animation_x = moveX;
                            this.m_event_animation_y = moveY;
                            this.m_event_animation_fixed_x = moveX;
                            this.m_event_animation_fixed_y = moveY;
                            this.m_event_animation_o = 1f - pixValue;
                            this.m_event_animation_x2 = (int) ((button.X + (60f * pixValue)) + this.X);
                            this.m_event_animation_y2 = (int) (button.Y + this.Y);
                        }
                        else if (timer < EVENT_ANIMATION_STAR_LIGHT_TIME)
                        {
                            this.m_event_animation_step = 2;
                            pixValue = ((float) (timer - EVENT_ANIMATION_STAR_JUMP_TIME)) / 1800f;
                            if (((double) pixValue) < 0.2)
                            {
                                this.m_event_animation_r = 0;
                                this.m_event_animation_o = pixValue / 0.2f;
                                this.m_event_animation_star_index = (int) (this.m_event_animation_o * this.imgFlushStar.Length);
                                this.m_event_animation_s = new Vector2(this.m_event_animation_o * 0.75f, this.m_event_animation_o * 0.75f);
                            }
                            else
                            {
                                this.m_event_animation_star_index = this.imgFlushStar.Length - 1;
                                this.m_event_animation_r = -(int) (pixValue * 180f);
                                float scaleValueRotete = 0.75f + (((pixValue - 0.2f) / 0.8f) * 0.2f);
                                this.m_event_animation_s = new Vector2(scaleValueRotete, scaleValueRotete);
                                if (((double) pixValue) > 0.7)
                                {
                                    this.m_event_animation_o = (1f - pixValue) / 0.3f;
                                }
                            }
                        }
                        else if (timer < EVENT_ANIMATION_STAR_FLY_TIME)
                        {
                            this.m_event_animation_step = 3;
                            pixValue = ((float) (timer - EVENT_ANIMATION_STAR_LIGHT_TIME)) / 300f;
                            Vector2 locl = this.dataListRiftLevel.GetDataLocation(levelIndex);
                            int x = 0;
                            int y = (int) ((locl.y - this.Y) + 0x10);
                            switch (eventIndex)
                            {
                                case 0:
                                    x = (int) (((locl.x - this.X) + 0x30) - 10);
                                    break;

                                case 1:
                                    x = (int) (((locl.x - this.X) + 0x61) - 10);
                                    break;

                                case 2:
                                    x = (int) (((locl.x - this.X) + 0x90) - 10);
                                    break;
                            }
                            if (pixValue < 1f)
                            {
                                Vector2 pointStart = new Vector2((float) this.m_event_animation_fixed_x, (float) this.m_event_animation_fixed_y);
                                Vector2 pointEnd = new Vector2((float) (x - 13), (float) (y - 3));
                                float distance = (float) AdvGame.FScene.FMathHepler.GetDistance(pointStart, pointEnd);
                                double angle = AdvGame.FScene.FMathHepler.CalculateRotateAngle(pointStart, pointEnd);
                                Vector2 moveTo = AdvGame.FScene.FMathHepler.PointRotate(pointStart, new Vector2(pointStart.x, pointStart.y + (distance * pixValue)), angle);
                                float scaleValueMinSmall = 0.15f;
                                float scaleValueMove = (1f - pixValue) * (0.86f - scaleValueMinSmall);
                                this.m_event_animation_s = new Vector2(scaleValueMove + scaleValueMinSmall, scaleValueMove + scaleValueMinSmall);
                                this.m_event_animation_x = (int) moveTo.x;
                                this.m_event_animation_y = (int) moveTo.y;
                            }
                            else
                            {
                                float scaleValueMinSmall = 0.12f;
                                this.m_event_animation_s = new Vector2(scaleValueMinSmall, scaleValueMinSmall);
                                this.m_event_animation_x = x;
                                this.m_event_animation_y = y;
                            }
                        }
                        else if (timer < EVENT_ANIMATION_STAR_END_TIME)
                        {
                            Vector2 locl = this.dataListRiftLevel.GetDataLocation(levelIndex);
                            int x = 0;
                            int y = (int) ((locl.y - this.Y) + 0x2a);
                            switch (eventIndex)
                            {
                                case 0:
                                    x = (int) (((locl.x - this.X) + 50f) + 15f);
                                    break;

                                case 1:
                                    x = (int) (((locl.x - this.X) + 102f) + 15f);
                                    break;

                                case 2:
                                    x = (int) (((locl.x - this.X) + 150f) + 15f);
                                    break;
                            }
                            this.m_event_animation_step = 4;
                            pixValue = ((float) (timer - EVENT_ANIMATION_STAR_FLY_TIME)) / 360f;
                            float scaleValueMove = (pixValue > 0.8f) ? ((1f - pixValue) / 0.19999999f) : (pixValue / 0.8f);
                            scaleValueMove = (scaleValueMove * 0.165f) + 0.12f;
                            this.m_event_animation_s = new Vector2(scaleValueMove, scaleValueMove);
                            this.m_event_animation_x = (int) (x - ((this.imgFlushStar[0].Width * scaleValueMove) / 2f));
                            this.m_event_animation_y = (int) (y - ((this.imgFlushStar[0].Height * scaleValueMove) / 2f));
                            if (((double) pixValue) > 0.8)
                            {
                                this.m_event_animation_star_index = (int) ((((double) (pixValue - 0.8)) / 0.2) * this.imgFlushStar.Length);
                            }
                        }
                        else if (timer < EVENT_ANIMATION_RIFT_LEVEL_PASS_TIME)
                        {
                            if (eventIndex >= 2)
                            {
                                this.m_event_animation_step = 5;
                                isDrawingRiftPass = true;
                                Vector2 locl = this.dataListRiftLevel.GetDataLocation(levelIndex);
                                int x = (int) (((locl.x - this.X) + 50f) + 15f);
                                int y = (int) ((locl.y - this.Y) + 0x2a);
                                // The pass image starts 300 px left of and 150 px above the
                                // landing point at 4x scale, and reaches the point at 1x by 3360
                                // ms. For example, at 3210 ms it is 150 px left and 75 px up at
                                // 2.5x. It then holds there until 3860.
                                int time = 3360;
                                if (timer < time)
                                {
                                    this.m_event_animation_fixed_x = x - (time - timer);
                                    this.m_event_animation_fixed_y = (int) (y - ((time - timer) / 2f));
                                    this.m_event_animation_o = ((time - timer) / 100f) + 1f;
                                }
                                else
                                {
                                    this.m_event_animation_fixed_x = x;
                                    this.m_event_animation_fixed_y = y;
                                    this.m_event_animation_o = 1f;
                                }
                            }
                            else
                            {
                                Debug.LogWarning("我直接跳过了");
                                // Events other than the third have no pass phase; moving the timer
                                // to the end makes the next tick run the cleanup.
                                task.Timer = EVENT_ANIMATION_RIFT_LEVEL_PASS_TIME;
                            }
                        }
                        this.m_event_animation_fixed_value = pixValue;
                        return false;
                    }
                    this.dataListRiftLevel.CanneclInputWhenMoving = false;
                    m_event_animation_level = -1;
                    m_event_animation_index = -1;
                    this.m_event_animation_step = -1;
                    // Finishing the third event finishes the rift level. Ids below the template
                    // count move on to id + 1, and the last id marks every rift level as passed.
                    if (eventIndex >= 2)
                    {
                        isDrawingRiftPass = false;
                        int currentLevel = GameCenter.Controller.Model.PlayerGameRift.CurrentRiftGameLevel.Id;
                        if (currentLevel < Templates.GameRiftLevels.Count)
                        {
                            GameCenter.Controller.GameRift.SwitchCurrentRiftLevel(currentLevel + 1);
                        }
                        else
                        {
                            isPassAllRiftLevels = true;
                        }
                    }
                    // Releases the slot taken by GameRift_RiftResultEvent.
                    Workflow.DoMessageQueue--;
                    return true;
                });
            });
        }

        /// <summary>
        /// Loads the four corner decorations named by the level template's Style1..Style4. A
        /// missing image is only logged; OnDraw still draws the fields as they are.
        /// </summary>
        private void AfterChangeLevel(GameLevelTemplate template)
        {
            this.imgZhuangShi1 = FContent.LoadImage(FContent.PATH_UI + string.Format("冒险合并/{0}.png", template.Style1));
            this.imgZhuangShi2 = FContent.LoadImage(FContent.PATH_UI + string.Format("冒险合并/{0}.png", template.Style2));
            this.imgZhuangShi3 = FContent.LoadImage(FContent.PATH_UI + string.Format("冒险合并/{0}.png", template.Style3));
            this.imgZhuangShi4 = FContent.LoadImage(FContent.PATH_UI + string.Format("冒险合并/{0}.png", template.Style4));
            if ((((this.imgZhuangShi1 == null) || (this.imgZhuangShi2 == null)) || (this.imgZhuangShi3 == null)) || (this.imgZhuangShi4 == null))
            {
                Debug.LogError("修改AfterChangeLevel 未找到 " + template.Style1 + "," + template.Style2 + "," + template.Style3 + "," + template.Style4);
            }
        }

        /// <summary>
        /// Same as the adventure overload, but takes the styles from a rift template.
        /// </summary>
        private void AfterChangeLevel(RiftTemplate template)
        {
            this.imgZhuangShi1 = FContent.LoadImage(FContent.PATH_UI + string.Format("冒险合并/{0}.png", template.Style1));
            this.imgZhuangShi2 = FContent.LoadImage(FContent.PATH_UI + string.Format("冒险合并/{0}.png", template.Style2));
            this.imgZhuangShi3 = FContent.LoadImage(FContent.PATH_UI + string.Format("冒险合并/{0}.png", template.Style3));
            this.imgZhuangShi4 = FContent.LoadImage(FContent.PATH_UI + string.Format("冒险合并/{0}.png", template.Style4));
            if ((((this.imgZhuangShi1 == null) || (this.imgZhuangShi2 == null)) || (this.imgZhuangShi3 == null)) || (this.imgZhuangShi4 == null))
            {
                Debug.LogError("修改AfterChangeLevel 未找到 " + template.Style1 + "," + template.Style2 + "," + template.Style3 + "," + template.Style4);
            }
        }

        public void StartAudio()
        {
            AudioManager.PlayBackground("resources/audios/BGM", true, null);
        }

        /// <summary>
        /// One column more than there are levels. The update and draw callbacks skip the extra
        /// index, so the row ends with an empty cell.
        /// </summary>
        private int GameLevelLength()
        {
            return (Templates.GameLevels.Count + 1);
        }

        /// <summary>
        /// Advances the icon at this index. If the player's record for that level is flagged new,
        /// the bird follows the icon's current cell, so it moves with scrolling; when several
        /// levels are new, the last one updated wins.
        /// </summary>
        private void UpdateGameLevelItem(int index, int milliseconds, float px, float py)
        {
            if (index < Templates.GameLevels.Count)
            {
                this.advIcons[index].Update(milliseconds);
                GameLevel level = GameCenter.Controller.Model.PlayerGameLevel.GameLevels.FirstOrDefault<GameLevel>(T => T.GameLevelId == Templates.GameLevels[index].Id);
                if ((level != null) && level.IsNew)
                {
                    Vector2 loc = this.dataListGameLevel.GetDataLocation(index);
                    this.aniNewLevelBird.X = loc.x - this.X;
                    this.aniNewLevelBird.Y = loc.y - this.Y;
                }
            }
        }

        /// <summary>
        /// Positions the icon at the list cell converted to form-relative coordinates, 15 px lower,
        /// then draws it; the extra column gets nothing.
        /// </summary>
        private void DrawGameLevel(FGraphics g, float x, float y, int index)
        {
            if (index < Templates.GameLevels.Count)
            {
                CButtonAdvIcon icon = this.advIcons[index];
                icon.X = x - this.X;
                icon.Y = (y - this.Y) + 15f;
                icon.Draw(g);
            }
        }

        private int RiftLevelLength()
        {
            return (Templates.GameRiftLevels.Count + 1);
        }

        private void UpdateRiftLevelItem(int index, int milliseconds, float px, float py)
        {
            if (index < Templates.GameRiftLevels.Count)
            {
                this.riftIcons[index].Update(milliseconds);
            }
        }

        private void DrawRiftLevel(FGraphics g, float x, float y, int index)
        {
            if (index < Templates.GameRiftLevels.Count)
            {
                CButtonRiftIcon icon = this.riftIcons[index];
                icon.X = x - this.X;
                icon.Y = (y - this.Y) + 15f;
                icon.Draw(g);
            }
        }

        /// <summary>
        /// Before the screen appears, stores the current level template and jumps the list to that
        /// level without animation, then decides whether the bird plays. Skipped when there is no
        /// level model or the current id is 0 or less.
        /// </summary>
        protected override bool OnShowing()
        {
            if ((GameCenter.Controller.Model.PlayerGameLevel != null) && (GameCenter.Controller.Model.PlayerGameLevel.CurrentGameLevelId > 0))
            {
                currentLevelTemplate = Templates.GetGameLevelTemplate(GameCenter.Controller.Model.PlayerGameLevel.CurrentGameLevelId);
                this.GotoLevel(Templates.GameLevels.IndexOf(currentLevelTemplate), false, null);
                this.CheckCanPlayBird();
            }
            return base.OnShowing();
        }

        /// <summary>
        /// The bird runs only in adventure mode and only while at least one of the player's levels
        /// is flagged new.
        /// </summary>
        private void CheckCanPlayBird()
        {
            if (curAdvType == AdvType.Adv)
            {
                if (GameCenter.Controller.Model.PlayerGameLevel.GameLevels.FirstOrDefault<GameLevel>(o => o.IsNew) != null)
                {
                    this.aniNewLevelBird.IsStop = false;
                }
                else
                {
                    this.aniNewLevelBird.IsStop = true;
                }
            }
            else if (curAdvType == AdvType.Rift)
            {
                this.aniNewLevelBird.IsStop = true;
            }
        }

        protected override bool OnClosing()
        {
            return base.OnClosing();
        }

        /// <summary>
        /// Sets every adventure icon to the fallback image, then restores the real image for each
        /// level in the player's list. The icon slot is GameLevelId - 1, so ids must run 1..N in
        /// the same order as Templates.GameLevels.
        /// </summary>
        private void ChangeGameLevelsIcon()
        {
            int count = GameCenter.Controller.Model.PlayerGameLevel.GameLevels.Count;
            for (int i = 0; i < this.advIcons.Length; i++)
            {
                this.advIcons[i].SetImage(FContent.LoadImage(FContent.PATH_UI + "冒险合并/未开启.png"), null);
            }
            for (int j = 0; j < count; j++)
            {
                int index = GameCenter.Controller.Model.PlayerGameLevel.GameLevels[j].GameLevelId - 1;
                GameLevelTemplate template2 = Templates.GameLevels[index];
                this.advIcons[index].SetImage(FContent.LoadImage(FContent.PATH_UI + "冒险合并/" + template2.IconId + ".png"), null);
            }
        }

        /// <summary>
        /// After the screen appears, resets the bottom menu, refreshes the icons and repairs the
        /// rift level. Only on later showings (Game.IsAdvWindowShowed already set) does it scroll
        /// both lists to the start and replay the current mode with its intro; the first showing
        /// skips that and then sets the flag.
        /// </summary>
        protected override void OnShowed()
        {
            this.Game.FrmBottomMenu.RestToMain();
            this.ChangeGameLevelsIcon();
            this.CheckRiftCorrectIndex();
            if (Game.IsAdvWindowShowed)
            {
                this.ScrollGameLevel();
                this.SwitchAdvType(curAdvType, true);
            }
            base.OnShowed();
            Game.IsAdvWindowShowed = true;
        }

        /// <summary>
        /// Scrolls the level list so that the level at index sits in the second of the three
        /// visible columns. targetIndex is index - 1, clamped to 0..Count-2; Count-2 is the last
        /// start column at which three columns still fit, because the list has Count+1 columns.
        /// Without showProgress the offset jumps and onDone runs at once. Otherwise WillMoveX
        /// receives the difference between the current and the target offset, and onDone runs once
        /// the list has consumed it.
        /// </summary>
        private void GotoLevel(int index, bool showProgress, Action onDone = null)
        {
            int targetIndex = index - 1;
            if (targetIndex < 1)
            {
                targetIndex = 0;
            }
            // With 10 levels, index 4 gives target 3 and an offset of 3×225 = 675; any index of 10
            // or more is clamped to 8.
            if (targetIndex >= (this.levelTemplates.Count - 1))
            {
                targetIndex = this.levelTemplates.Count - 2;
            }
            if (!showProgress)
            {
                this.dataListGameLevel.OffsetX = (int) (targetIndex * this.dataListGameLevel.DataSize.x);
                if (onDone != null)
                {
                    onDone();
                }
            }
            else
            {
                this.dataListGameLevel.WillMoveX = (-((int) (targetIndex * this.dataListGameLevel.DataSize.x)) + this.dataListGameLevel.OffsetX);
                Game.Invoke(timer =>
                {
                    if (this.dataListGameLevel.WillMoveX == 0)
                    {
                        if (onDone != null)
                        {
                            onDone();
                        }
                        return true;
                    }
                    return false;
                });
            }
        }

        /// <summary>
        /// Same scroll logic as GotoLevel for the rift list, clamped with the rift template count
        /// instead of levelTemplates.
        /// </summary>
        private void GotoRiftLevel(int index, bool showProgress, Action onDone = null)
        {
            int targetIndex = index - 1;
            int totalCount = Templates.GameRiftLevels.Count;
            if (targetIndex < 1)
            {
                targetIndex = 0;
            }
            if (targetIndex >= (totalCount - 1))
            {
                targetIndex = totalCount - 2;
            }
            if (!showProgress)
            {
                this.dataListRiftLevel.OffsetX = (int) (targetIndex * this.dataListRiftLevel.DataSize.x);
                if (onDone != null)
                {
                    onDone();
                }
            }
            else
            {
                this.dataListRiftLevel.WillMoveX = (-((int) (targetIndex * this.dataListRiftLevel.DataSize.x)) + this.dataListRiftLevel.OffsetX);
                Game.Invoke(timer =>
                {
                    if (this.dataListRiftLevel.WillMoveX == 0)
                    {
                        if (onDone != null)
                        {
                            onDone();
                        }
                        return true;
                    }
                    return false;
                });
            }
        }

        /// <summary>
        /// Per-frame logic. It builds the tooltip texts when m_show_timer is set, refreshes the
        /// current level and template from the model, repositions the side buttons for the visible
        /// combination, animates the event-button wobble for the active mode, drives the progress
        /// bars, banner mode and intros, and moves click rewards along their flight stages. The
        /// order matters where later steps read fields refreshed earlier in the same frame.
        /// </summary>
        protected override void OnUpdate(int milliseconds)
        {
            if (!this.m_show_timer)
            {
                this.btnTalk.Update(milliseconds);
            }
            // Keeps the mode-switch button level with the bag button.
            this.btnAdvTypeSwitch.Y = this.m_btnBag.Y;
            // Centers the scaled not-enough-food effect on the food button: button X plus half the
            // button width, minus half the effect width times its 0.6 scale.
            this.m_aniFoodNotEnco.X = (this.btnFood.X - ((this.m_aniFoodNotEnco.Width / 2) * this.m_aniFoodNotEnco.Scale.x)) + (this.btnFood.Bounds.width / 2f);
            this.m_aniFoodNotEnco.Y = (this.btnFood.Y - ((this.m_aniFoodNotEnco.Height / 2) * this.m_aniFoodNotEnco.Scale.y)) + (this.btnFood.Bounds.height / 2f);
            this.m_aniFoodNotEnco.Update(milliseconds);
            if ((this.currentServerLevel != null) && this.m_show_timer)
            {
                bool isFinish = false;
                for (int i = 0; i < this.currentServerLevel.CompleteEvent.Length; i++)
                {
                    if (this.currentServerLevel.CompleteEvent[i] == AdventureEventStatus.UnActive)
                    {
                        // Counts down to the first event not yet active, as its ActiveEventSec
                        // minus EventProgress. For example, 3600 - 1200 = 2400 s prints 00:40:00.
                        // A DateTime keeps only the time of day, so a span of 25 hours prints as
                        // 01:00:00.
                        TimeSpan span = TimeSpan.FromSeconds((double) (currentLevelTemplate.Events[i].ActiveEventSec - this.currentServerLevel.EventProgress));
                        DateTime time = new DateTime(span.Ticks);
                        this.m_eventRichText.Clear().AddString(Lang.Trans("事件"), new Color?(this.hitColor)).AddString(Lang.Trans("倒计时"), null).AddString(" " + time.ToString("HH:mm:ss"), new Color?(new Color(1f, 1f, 0f, 1f))).End();
                        isFinish = true;
                        break;
                    }
                }
                // In rift mode, or when no event is waiting to activate, the event text is
                // replaced by the all-done text.
                if ((!isFinish) || (curAdvType == AdvType.Rift))
                {
                    this.m_eventRichText.Clear().AddString(Lang.Trans("所有事件已完成"), new Color?(this.hitColor)).End();
                }
                // When the stored boxes have reached the player's maximum, the box text invites a
                // click; otherwise it counts down ActiveGameBoxSec minus GameBoxProgress.
                if (this.currentServerLevel.BoxCount >= GameCenter.Controller.Player.GetPlayerGameBoxMaxCount())
                {
                    this.m_boxRichText.Clear().AddString(Lang.Trans("快来点击领奖吧"), new Color?(this.hitColor)).End();
                }
                else
                {
                    TimeSpan span2 = TimeSpan.FromSeconds((double) (currentLevelTemplate.ActiveGameBoxSec - this.currentServerLevel.GameBoxProgress));
                    DateTime time2 = new DateTime(span2.Ticks);
                    this.m_boxRichText.Clear().AddString(Lang.Trans("宝箱"), new Color?(this.hitColor)).AddString(Lang.Trans("倒计时"), null).AddString(" " + time2.ToString("HH:mm:ss"), new Color?(new Color(1f, 1f, 0f, 1f))).End();
                }
                // Right-aligns the box and rift-reset texts at x = 666 after their sizes are
                // known.
                this.m_boxRichText.X = 666f - this.m_boxRichText.Size.x;
                this.m_riftResetRichText.Clear().AddString(Lang.Trans("点击可重置秘境"), new Color?(this.hitColor)).End();
                this.m_riftResetRichText.X = 666f - this.m_riftResetRichText.Size.x;
                // Strength is read as seconds. For example, 5400 shows 1 hour and 30 minutes,
                // since the hours are floored from TotalHours and the minutes are the remainder.
                TimeSpan span3 = TimeSpan.FromSeconds((double) GameCenter.Controller.Model.Res.Strength);
                this.m_foodRichText.Clear().AddString(Lang.Trans("饱足度"), new Color?(this.hitColor)).AddString(Lang.Trans("还可以冒险"), new Color?(new Color(1f, 1f, 1f, 1f))).AddString(Lang.TransFormat("{0}小时{1}分钟", new object[] { Math.Floor(span3.TotalHours), span3.Minutes }), new Color?(new Color(1f, 1f, 0f, 1f))).AddString("," + Lang.Trans("要不要补充一些呢?"), new Color?(new Color(1f, 1f, 1f, 1f))).End();
                Vector2 size = this.m_foodRichText.Size;
                this.m_foodRichText.X = (Game.LOGIC_WIDTH - size.x) / 2f;
                this.m_foodRichText.Y = Game.LOGIC_HEIGHT - 350f;
                if (curAdvType == AdvType.Adv)
                {
                    // Shows the level's MoneyPer and ExpPer each multiplied by 60.
                    this.m_CoinAndExpRichText.Clear().AddString(Lang.Trans("每秒金钱"), new Color?(this.m_colTitle)).AddString("+" + (currentLevelTemplate.MoneyPer * 60), new Color?(this.m_colContent)).AddString("    ", null).AddString(Lang.Trans("每秒Exp"), new Color?(this.m_colTitle)).AddString("+" + (currentLevelTemplate.ExpPer * 60), new Color?(this.m_colContent)).End();
                }
                else if (curAdvType == AdvType.Rift)
                {
                    this.m_CoinAndExpRichText.Clear().AddString(Lang.Trans("冒险模式正在收益中"), new Color?(this.hitColor)).End();
                }
                this.m_CoinAndExpRichText.X = (Game.LOGIC_WIDTH - this.m_CoinAndExpRichText.Size.x) / 2f;
                // Stacks the coin/exp text 20 px above the food text, both centered horizontally.
                this.m_CoinAndExpRichText.Y = (this.m_foodRichText.Y - this.m_CoinAndExpRichText.Size.y) - 20f;
            }
            // The recruit button appears locked until the Recruit menu is open for the player.
            this.m_btnPub.IsLocked = !GameCenter.Controller.Player.IsOpenMenu(MenuTypes.Recruit);
            if (m_event_animation_index != -1)
            {
                FInput.handleObject = this;
            }
            // Sparkles on the box button whenever at least one box is stored.
            this.btnBx.PlayStars = (this.currentServerLevel != null) && (this.currentServerLevel.BoxCount > 0);
            this.m_btnBag.Update(milliseconds);
            this.m_btnPub.Update(milliseconds);
            this.btnAdvTypeSwitch.Update(milliseconds);
            this.btnRiftReset.Update(milliseconds);
            // Tells each list how many columns it has, including the empty extra column.
            this.dataListGameLevel.ColumnShowCount = this.GameLevelLength();
            this.dataListGameLevel.Update(milliseconds);
            this.dataListRiftLevel.ColumnShowCount = this.RiftLevelLength();
            this.dataListRiftLevel.Update(milliseconds);
            // Cleared before m_hitArea.Update below, which may raise it again, so a held long
            // click keeps the tooltips from frame to frame.
            this.m_show_timer = false;
            if (curAdvType == AdvType.Adv)
            {
                // Adventure mode falls back to the first level's template when there is no current
                // template. Rift mode uses the current rift level's template and the foreground
                // loaded by SwitchRiftLevel.
                this.scene.SetData(currentLevelTemplate ?? Templates.GameLevels[0], null);
            }
            if (curAdvType == AdvType.Rift)
            {
                int level = GameCenter.Controller.Model.PlayerGameRift.CurrentRiftGameLevel.Id;
                this.scene.SetData(Templates.GetGameRiftLevelTemplate(level), this.curRiftDeepForeground);
            }
            this.scene.Update(milliseconds);
            // Queries the controller only on every 10th frame and keeps the cached answer in
            // between.
            this.isHasBusinessActive = (Time.frameCount % 10) == 0 ? GameCenter.Controller.GameActive.IsHasBusinessActive() : this.isHasBusinessActive;
            this.btnGameActive.IsVisval = this.isHasBusinessActive;
            if (this.btnGameActive.IsVisval)
            {
                this.btnGameActive.Update(milliseconds);
            }
            this.btnSignin.Update(milliseconds);
            // The everyday button moves under the activity button while that one is visible, and
            // otherwise closes up under the sign-in button (10 or 24 px depending on the layout).
            if (this.btnGameActive.IsVisval)
            {
                if (isIphoneScreen)
                {
                    ProgressBarExtend.SetXY(this.btnEveryday, 500f, (this.btnSignin.Y + this.btnSignin.Height) + 7f);
                }
                else
                {
                    ProgressBarExtend.SetXY(this.btnEveryday, 610f, (this.btnGameActive.Y + this.btnGameActive.Height) + 36f);
                }
            }
            else
            {
                int everydayOffsetY = isIphoneScreen ? 10 : 0x18;
                ProgressBarExtend.SetXY(this.btnEveryday, 610f, (this.btnSignin.Y + this.btnSignin.Height) + everydayOffsetY);
            }
            this.btnEveryday.Update(milliseconds);
            this.btnNotice.Update(milliseconds);
            // While the first-recharge button shows, it and its blink animation update. Otherwise
            // it is hidden and the gift button moves up under the notice button.
            if (GameCenter.Controller.Recharge.CanShowFirstReward())
            {
                this.btnFirstRecharge.IsVisval = true;
                this.btnFirstRecharge.Update(milliseconds);
                this.aniBlink.Update(milliseconds);
            }
            else
            {
                this.btnFirstRecharge.IsVisval = false;
                this.btnGift.X = 30f;
                int giftOffsetY = isIphoneScreen ? 14 : 0x20;
                this.btnGift.Y = (this.btnNotice.Y + this.btnNotice.Height) + giftOffsetY;
            }
            // The VIP bag takes one of three spots next to the notice button, depending on whether
            // the first-recharge and gift buttons are both visible, both hidden or only one is
            // visible; each layout has its own offsets.
            if (isIphoneScreen)
            {
                if (this.btnFirstRecharge.IsVisval && this.btnGift.IsVisval)
                {
                    ProgressBarExtend.SetXY(this.btnVipGiftBag, this.btnNotice.X + 97f, this.btnNotice.Y - 27f);
                }
                else if (!this.btnFirstRecharge.IsVisval && !this.btnGift.IsVisval)
                {
                    ProgressBarExtend.SetXY(this.btnVipGiftBag, this.btnNotice.X - 20f, this.btnNotice.Y + 80f);
                }
                else
                {
                    ProgressBarExtend.SetXY(this.btnVipGiftBag, this.btnNotice.X + 105f, this.btnNotice.Y - 27f);
                }
            }
            else
            {
                if (this.btnFirstRecharge.IsVisval && this.btnGift.IsVisval)
                {
                    ProgressBarExtend.SetXY(this.btnVipGiftBag, this.btnNotice.X + 105f, this.btnNotice.Y - 27f);
                }
                else if (!this.btnFirstRecharge.IsVisval && !this.btnGift.IsVisval)
                {
                    ProgressBarExtend.SetXY(this.btnVipGiftBag, this.btnNotice.X - 20f, this.btnNotice.Y + 97f);
                }
                else
                {
                    ProgressBarExtend.SetXY(this.btnVipGiftBag, this.btnNotice.X - 18f, this.btnNotice.Y + 225f);
                }
            }
            // The hint shows while any VIP reward at or below the player's VIP level is unclaimed.
            // The button shows below the top VIP level, and also at the top level while a reward
            // is still unclaimed.
            VipLevelReward reward = GameCenter.Controller.Model.Player.RechargeRecords.VipLevelRewards.FirstOrDefault<VipLevelReward>(o => (o.Level <= GameCenter.Controller.Model.Player.VipLevel) && !o.IsGet);
            this.isShowHintVipGiftBag = reward != null;
            this.btnVipGiftBag.IsEnable = this.btnVipGiftBag.IsVisval = (GameCenter.Controller.Model.Player.VipLevel < (Templates.VipLevelTemplate.Count - 1)) || this.isShowHintVipGiftBag;
            this.btnVipGiftBag.Update(milliseconds);
            this.btnGift.Update(milliseconds);
            this.btnBx.Update(milliseconds);
            this.btnFood.Update(milliseconds);
            this.m_btnSpeedAdventure.Update(milliseconds);
            this.imgFood.Update(milliseconds);
            // Fills the food bar as Strength over the global maximum, so 1800 of 7200 fills a
            // quarter.
            this.progFood.Value = ((float) GameCenter.Controller.Model.Res.Strength) / ((float) Adventure.Client.Entity.Template.Global.GlobalTemplate.Player.MaxStrength);
            this.progFood.Update(milliseconds);
            int levelId = GameCenter.Controller.Model.PlayerGameLevel.CurrentGameLevelId;
            // Re-reads the current level record every frame, so the value set by the sync handler
            // is refreshed here.
            this.currentServerLevel = GameCenter.Controller.Model.PlayerGameLevel.GameLevels.FirstOrDefault<GameLevel>(x => x.GameLevelId == levelId);
            // The box button takes clicks only in adventure mode and only when a level record
            // exists.
            this.btnBx.IsEnable = (this.currentServerLevel != null) && (curAdvType == AdvType.Adv);
            // Looks the template up without throwing; an unknown id leaves it null, and the block
            // below is then skipped.
            currentLevelTemplate = this.levelTemplates.ContainsKey(levelId) ? this.levelTemplates[levelId] : null;
            if (((this.currentServerLevel != null) && (currentLevelTemplate != null)) && (this.currentServerLevel.CompleteEvent != null))
            {
                // Picks the first event still inactive; if there is none, the loop leaves the last
                // index.
                int completeIndex = 0;
                for (int i = 0; i < this.currentServerLevel.CompleteEvent.Length; i++)
                {
                    completeIndex = i;
                    if (this.currentServerLevel.CompleteEvent[i] == AdventureEventStatus.UnActive)
                    {
                        break;
                    }
                }
                if (curAdvType == AdvType.Adv)
                {
                    // Progress toward that event. For example, EventProgress 150 against
                    // ActiveEventSec 600 fills a quarter of the bar. In rift mode the bar is
                    // simply full.
                    this.progMaoxian.Value = ((float) this.currentServerLevel.EventProgress) / ((float) currentLevelTemplate.Events[completeIndex].ActiveEventSec);
                }
                else if (curAdvType == AdvType.Rift)
                {
                    this.progMaoxian.Value = 1f;
                }
                this.progMaoxian.Update(milliseconds);
                if (curAdvType == AdvType.Adv)
                {
                    // Wobble of each active event button. The offset moves one step per frame (not
                    // per millisecond) from 0 down to -3, up to +3 and back. Every fourth return
                    // to -3 pauses the button for 1000..1499 ms (Random.Range excludes 1500),
                    // after which it climbs again from -3.
                    if ((this.currentServerLevel.CompleteEvent.Length > 0) && (this.currentServerLevel.CompleteEvent[0] == AdventureEventStatus.Active))
                    {
                        if (this.m_event_button_wait_time_1 <= 0)
                        {
                            if (this.m_event_button_resves_1)
                            {
                                this.m_event_button_add_value_1++;
                                if (this.m_event_button_add_value_1 > 2)
                                {
                                    this.m_event_button_resves_1 = false;
                                }
                            }
                            else
                            {
                                this.m_event_button_add_value_1--;
                                if (this.m_event_button_add_value_1 < -2)
                                {
                                    this.m_event_button_resves_1 = true;
                                    this.m_event_button_do_count_1++;
                                    if (this.m_event_button_do_count_1 > 3)
                                    {
                                        this.m_event_button_wait_time_1 = UnityEngine.Random.Range(0x3e8, 0x5dc);
                                        this.m_event_button_do_count_1 = 0;
                                    }
                                }
                            }
                        }
                        else
                        {
                            this.m_event_button_wait_time_1 -= milliseconds;
                        }
                        // Base X 60 plus the offset, so the button stays within 57..63.
                        this.btnEvent1.X = 60 + this.m_event_button_add_value_1;
                        this.btnEvent1.Update(milliseconds);
                    }
                    if ((this.currentServerLevel.CompleteEvent.Length > 1) && (this.currentServerLevel.CompleteEvent[1] == AdventureEventStatus.Active))
                    {
                        if (this.m_event_button_wait_time_2 <= 0)
                        {
                            if (this.m_event_button_resves_2)
                            {
                                this.m_event_button_add_value_2++;
                                if (this.m_event_button_add_value_2 > 2)
                                {
                                    this.m_event_button_resves_2 = false;
                                }
                            }
                            else
                            {
                                this.m_event_button_add_value_2--;
                                if (this.m_event_button_add_value_2 < -2)
                                {
                                    this.m_event_button_resves_2 = true;
                                    this.m_event_button_do_count_2++;
                                    if (this.m_event_button_do_count_2 > 3)
                                    {
                                        this.m_event_button_wait_time_2 = UnityEngine.Random.Range(0x3e8, 0x5dc);
                                        this.m_event_button_do_count_2 = 0;
                                    }
                                }
                            }
                        }
                        else
                        {
                            this.m_event_button_wait_time_2 -= milliseconds;
                        }
                        this.btnEvent2.X = 0xa2 + this.m_event_button_add_value_2;
                        this.btnEvent2.Update(milliseconds);
                    }
                    if ((this.currentServerLevel.CompleteEvent.Length > 2) && (this.currentServerLevel.CompleteEvent[2] == AdventureEventStatus.Active))
                    {
                        if (this.m_event_button_wait_time_3 <= 0)
                        {
                            if (this.m_event_button_resves_3)
                            {
                                this.m_event_button_add_value_3++;
                                if (this.m_event_button_add_value_3 > 2)
                                {
                                    this.m_event_button_resves_3 = false;
                                }
                            }
                            else
                            {
                                this.m_event_button_add_value_3--;
                                if (this.m_event_button_add_value_3 < -2)
                                {
                                    this.m_event_button_resves_3 = true;
                                    this.m_event_button_do_count_3++;
                                    if (this.m_event_button_do_count_3 > 3)
                                    {
                                        this.m_event_button_wait_time_3 = UnityEngine.Random.Range(0x3e8, 0x5dc);
                                        this.m_event_button_do_count_3 = 0;
                                    }
                                }
                            }
                        }
                        else
                        {
                            this.m_event_button_wait_time_3 -= milliseconds;
                        }
                        this.btnEvent3.X = 0x120 + this.m_event_button_add_value_3;
                        this.btnEvent3.Update(milliseconds);
                    }
                }
                // Switches the banner to mode 1 while the team's MaxHP is below the level's MinHP,
                // loading the banner image only when the mode changes. Otherwise it clears the
                // image and the mode.
                if (GameCenter.Controller.Model.HeroTeam.MaxHP < currentLevelTemplate.MinHP)
                {
                    if (tipsMode != 1)
                    {
                        tipsMode = 1;
                        string imgPath = FContent.PATH_UI + "冒险合并/战力不足_03.png";
                        this.imgTips = FContent.LoadImage(imgPath);
                    }
                }
                else
                {
                    this.imgTips = null;
                    tipsMode = 0;
                }
            }
            if (curAdvType == AdvType.Rift)
            {
                // Wobbles each unfinished rift event button with the same shared fields. The
                // current rift level must have at least three events, since indexes 0..2 are read
                // directly.
                List<Adventure.Client.Entity.Rift.RiftEvent> riftEventList = GameCenter.Controller.Model.PlayerGameRift.CurrentRiftGameLevel.EventList;
                if (!riftEventList[0].IsFinished)
                {
                    if (this.m_event_button_wait_time_1 <= 0)
                    {
                        if (this.m_event_button_resves_1)
                        {
                            this.m_event_button_add_value_1++;
                            if (this.m_event_button_add_value_1 > 2)
                            {
                                this.m_event_button_resves_1 = false;
                            }
                        }
                        else
                        {
                            this.m_event_button_add_value_1--;
                            if (this.m_event_button_add_value_1 < -2)
                            {
                                this.m_event_button_resves_1 = true;
                                this.m_event_button_do_count_1++;
                                if (this.m_event_button_do_count_1 > 3)
                                {
                                    this.m_event_button_wait_time_1 = UnityEngine.Random.Range(0x3e8, 0x5dc);
                                    this.m_event_button_do_count_1 = 0;
                                }
                            }
                        }
                    }
                    else
                    {
                        this.m_event_button_wait_time_1 -= milliseconds;
                    }
                    this.btnRiftEvent1.X = 60 + this.m_event_button_add_value_1;
                    this.btnRiftEvent1.Update(milliseconds);
                }
                if (!riftEventList[1].IsFinished)
                {
                    if (this.m_event_button_wait_time_2 <= 0)
                    {
                        if (this.m_event_button_resves_2)
                        {
                            this.m_event_button_add_value_2++;
                            if (this.m_event_button_add_value_2 > 2)
                            {
                                this.m_event_button_resves_2 = false;
                            }
                        }
                        else
                        {
                            this.m_event_button_add_value_2--;
                            if (this.m_event_button_add_value_2 < -2)
                            {
                                this.m_event_button_resves_2 = true;
                                this.m_event_button_do_count_2++;
                                if (this.m_event_button_do_count_2 > 3)
                                {
                                    this.m_event_button_wait_time_2 = UnityEngine.Random.Range(0x3e8, 0x5dc);
                                    this.m_event_button_do_count_2 = 0;
                                }
                            }
                        }
                    }
                    else
                    {
                        this.m_event_button_wait_time_2 -= milliseconds;
                    }
                    this.btnRiftEvent2.X = 0xa2 + this.m_event_button_add_value_2;
                    this.btnRiftEvent2.Update(milliseconds);
                }
                if (!riftEventList[2].IsFinished)
                {
                    if (this.m_event_button_wait_time_3 <= 0)
                    {
                        if (this.m_event_button_resves_3)
                        {
                            this.m_event_button_add_value_3++;
                            if (this.m_event_button_add_value_3 > 2)
                            {
                                this.m_event_button_resves_3 = false;
                            }
                        }
                        else
                        {
                            this.m_event_button_add_value_3--;
                            if (this.m_event_button_add_value_3 < -2)
                            {
                                this.m_event_button_resves_3 = true;
                                this.m_event_button_do_count_3++;
                                if (this.m_event_button_do_count_3 > 3)
                                {
                                    this.m_event_button_wait_time_3 = UnityEngine.Random.Range(0x3e8, 0x5dc);
                                    this.m_event_button_do_count_3 = 0;
                                }
                            }
                        }
                    }
                    else
                    {
                        this.m_event_button_wait_time_3 -= milliseconds;
                    }
                    this.btnRiftEvent3.X = 0x120 + this.m_event_button_add_value_3;
                    this.btnRiftEvent3.Update(milliseconds);
                }
            }
            // Both intros are updated every frame; SwitchAdvType decides which one is playing.
            this.startAdv.Update(milliseconds);
            this.startRift.Update(milliseconds);
            // Consumes the one-shot flag set by level changes and by SwitchAdvType. It reads
            // currentLevelTemplate, which must not be null at that moment.
            if (this.m_doFightStartAnimation)
            {
                this.m_doFightStartAnimation = false;
                this.startAdv.StartPlay(currentLevelTemplate.MoneyPer * 60, currentLevelTemplate.ExpPer * 60);
            }
            this.aniNewLevelBird.Update(milliseconds);
            aniNewLevelWord.Update(milliseconds);
            aniAdventureing.Update(milliseconds);
            // The floating effects run only while a current template exists and no banner is
            // shown. Each copy gets the frame time plus or minus up to 10 ms, so the copies drift
            // apart.
            for (int j = 0; j < this.aniExpUp.Length; j++)
            {
                this.aniExpUp[j].IsStop = (currentLevelTemplate == null) || (tipsMode != 0);
                this.aniExpUp[j].Update(milliseconds + UnityEngine.Random.Range(-10, 10));
            }
            this.aniFoodChane.IsStop = (currentLevelTemplate == null) || (tipsMode != 0);
            this.aniFoodChane.Update(milliseconds);
            this.m_acfunPanel.Update(milliseconds);
            this.m_hitArea.Update(milliseconds);
            // Moves each flying reward through three stages. Stage 0 arcs from the origin to the
            // first point over 800 ms, stage 1 hops to the second point over 400 ms, and stage 2
            // leaves the reward where it is for 500 ms if it is a coin or 1000 ms otherwise before
            // removing it. The time resets to 0 at each stage change.
            for (int k = 0; k < this.allSkipRewards.Count; k++)
            {
                SkipReward skipReward = this.allSkipRewards[k];
                skipReward.time += milliseconds;
                if (skipReward.stage == 0)
                {
                    Vector2 pos = GloFunc.Parabola(skipReward.ox, skipReward.oy, skipReward.tx1, skipReward.ty1, skipReward.th1, 800f, skipReward.time);
                    skipReward.x = pos.x;
                    skipReward.y = pos.y;
                    if (skipReward.time >= 800f)
                    {
                        skipReward.stage = 1;
                        skipReward.time = 0f;
                    }
                }
                else if (skipReward.stage == 1)
                {
                    Vector2 pos = GloFunc.Parabola(skipReward.tx1, skipReward.ty1, skipReward.tx2, skipReward.ty2, skipReward.th2, 400f, skipReward.time);
                    skipReward.x = pos.x;
                    skipReward.y = pos.y;
                    if (skipReward.time >= 400f)
                    {
                        skipReward.stage = 2;
                        skipReward.time = 0f;
                    }
                }
                else if (skipReward.stage == 2)
                {
                    // The coin check compares image references, so the shorter wait depends on
                    // LoadImage returning the same object it gave Player_GetClickReward.
                    int hideTime = (skipReward.img == FContent.LoadImage(FContent.PATH_UI + "冒险合并/金币icon.png")) ? 0x1f4 : 0x3e8;
                    if (skipReward.time >= hideTime)
                    {
                        this.allSkipRewards.Remove(skipReward);
                        // Steps the index back after removal, so the element that moved into this
                        // slot is not skipped.
                        k--;
                    }
                }
            }
            // Calls UpdateClick once more than 1800 frames have passed since the last call.
            if ((Time.frameCount - this.lastUpdateSkipCoin) > 0x708)
            {
                this.lastUpdateSkipCoin = Time.frameCount;
                GameCenter.Controller.Player.UpdateClick();
            }
        }

        /// <summary>
        /// Paints the screen back to front. The scene and hero effects come first, then the banner,
        /// intros, panel, level rows, progress bar and event buttons, the panel decorations, the
        /// fixed buttons with their hint badges, the tooltips, the bird, the event-effect star for
        /// the current phase, and finally the side buttons and flying rewards. Several draws pass
        /// explicit depth values such as 130 and 360.
        /// </summary>
        protected override void OnDraw(FGraphics g)
        {
            bool isShow = false;
            this.scene.Draw(g);
            // The four effects share one stop state, so checking the first is enough. One copy is
            // drawn per fight hero location, in the order the scene returns them.
            if (!this.aniExpUp[0].IsStop)
            {
                int i = 0;
                foreach (UnityEngine.Vector2 pos in scene.Scene.GetFightHeroLocation())
                {
                    this.aniExpUp[i].X = pos.x + 12;
                    this.aniExpUp[i].Y = pos.y - 130;
                    this.aniExpUp[i].Draw(g);
                    i++;
                }
            }
            this.m_acfunPanel.Draw(g);
            // Draws the banner: a translucent band 176 px tall, centered in the panel's middle
            // part. The banner image and text start just past the right edge and scroll left 5 px
            // per frame, clipped 3 px inside each side; once they are 1.5 screen widths left of
            // their start, they wrap back.
            if (tipsMode != 0)
            {
                this.m_tips_x -= 5f;
                if (this.m_tips_x < -(Game.LOGIC_WIDTH * 1.5))
                {
                    this.m_tips_x = 0f;
                }
                Rect rect2 = new Rect(3f, (this.m_panel.Y + this.m_panel.Top.Height) + (((this.m_panel.Height - this.m_panel.Top.Height) - this.m_panel.Bottom.Height) / 2f) - 88f, Game.LOGIC_WIDTH - 6f, 176f);
                Primitives2D.FillRectangle(g, rect2, new Color(0f, 0f, 0f, 0.6f), null, 360);
                g.Clip(3, 0, (int) Game.LOGIC_WIDTH - 6, (int) Game.LOGIC_HEIGHT);
                g.Draw(this.imgTips, X + Game.LOGIC_WIDTH + m_tips_x, Y + rect2.y + 40, new Color?(Color.white), new Vector2?(Vector2.zero), 0f, new Vector2?(Vector2.one), 360, null, null, true, true);
                string tips = string.Empty;
                if (tipsMode == 1)
                {
                    tips = Lang.Trans("主界面战斗力不足提示");
                }
                else
                {
                    tips = Lang.Trans("主界面体力不足提示");
                    // The second banner text also shows the not-enough-food effect while the
                    // AdventureFood guide step is not done. With no banner, the same effect shows
                    // when the player's ActiveType is NoHP.
                    if (!GameCenter.Controller.Player.CheckUserGuid(UserGuidTypes.AdventureFood))
                    {
                        isShow = true;
                    }
                }
                g.Text(tips, X + Game.LOGIC_WIDTH + 75f + m_tips_x, Y + rect2.y + 120, new Color?(Color.yellow), new Vector2?(Vector2.zero), 0f, new Vector2?(Vector2.one), 360, null);
                g.EndClip();
            }
            else if ((GameCenter.Controller.Model.Player.ActiveType == ActiveType.NoHP) && !GameCenter.Controller.Player.CheckUserGuid(UserGuidTypes.AdventureFood))
            {
                isShow = true;
            }
            this.startAdv.Draw(g);
            this.startRift.Draw(g);
            this.m_panel.Draw(g);
            this.dataListGameLevel.Draw(g);
            this.dataListRiftLevel.Draw(g);
            if (curAdvType == AdvType.Adv)
            {
                if (this.currentServerLevel != null)
                {
                    // In adventure mode the progress bar is hidden once every event of the level
                    // is finished; in rift mode it is always drawn.
                    if (Adventure.Client.Utils.UIUtils.Count2<AdventureEventStatus>(this.currentServerLevel.CompleteEvent, o => o == AdventureEventStatus.Finish) != this.currentServerLevel.CompleteEvent.Length)
                    {
                        this.progMaoxian.Draw(g);
                    }
                }
            }
            else if (curAdvType == AdvType.Rift)
            {
                this.progMaoxian.Draw(g);
            }
            if (curAdvType == AdvType.Adv)
            {
                if ((this.currentServerLevel != null) && (this.currentServerLevel.CompleteEvent != null))
                {
                    // An event button is drawn only while its event is active and no effect is
                    // currently playing for that index.
                    if (((m_event_animation_index != 0) && (this.currentServerLevel.CompleteEvent.Length > 0)) && (this.currentServerLevel.CompleteEvent[0] == AdventureEventStatus.Active))
                    {
                        this.btnEvent1.Draw(g);
                    }
                    if (((m_event_animation_index != 1) && (this.currentServerLevel.CompleteEvent.Length > 1)) && (this.currentServerLevel.CompleteEvent[1] == AdventureEventStatus.Active))
                    {
                        this.btnEvent2.Draw(g);
                    }
                    if (((m_event_animation_index != 2) && (this.currentServerLevel.CompleteEvent.Length > 2)) && (this.currentServerLevel.CompleteEvent[2] == AdventureEventStatus.Active))
                    {
                        this.btnEvent3.Draw(g);
                    }
                }
            }
            else if (curAdvType == AdvType.Rift)
            {
                List<Adventure.Client.Entity.Rift.RiftEvent> event2 = GameCenter.Controller.Model.PlayerGameRift.CurrentRiftGameLevel.EventList;
                // Rift buttons show while their event is unfinished; unlike the adventure buttons,
                // they are not hidden during their own effect.
                if (!event2[0].IsFinished)
                {
                    this.btnRiftEvent1.Draw(g);
                }
                if (!event2[1].IsFinished)
                {
                    this.btnRiftEvent2.Draw(g);
                }
                if (!event2[2].IsFinished)
                {
                    this.btnRiftEvent3.Draw(g);
                }
            }
            // The four decorations are pinned to the panel corners. The bottom pair is raised by
            // its own height plus 88 px.
            g.Draw(this.imgZhuangShi1, this.X + this.m_panel.X, this.Y + this.m_panel.Y, null, null, 0f, null, 0, null, null, true, true);
            g.Draw(this.imgZhuangShi2, (this.X + this.m_panel.X) + this.m_panel.Top.Width - this.imgZhuangShi2.Width, this.Y + this.m_panel.Y, null, null, 0f, null, 0, null, null, true, true);
            g.Draw(this.imgZhuangShi3, this.X + this.m_panel.X, (this.Y + this.m_panel.Y) + this.m_panel.Height - this.imgZhuangShi3.Height - 68f - 20f, null, null, 0f, null, 0, null, null, true, true);
            g.Draw(this.imgZhuangShi4, (this.X + this.m_panel.X) + this.m_panel.Bottom.Width - this.imgZhuangShi4.Width, (this.Y + this.m_panel.Y) + this.m_panel.Height - this.imgZhuangShi4.Height - 68f - 20f, null, null, 0f, null, 0, null, null, true, true);
            this.btnRiftReset.Draw(g);
            Adventure.Client.Entity.Character.Bag bag2 = GameCenter.Controller.Model.Bag;
            this.m_btnBag.Draw(g);
            // Marks the bag button while the bag holds a new item.
            if (bag2.HasNewItem)
            {
                g.Draw(this.imgNew, this.m_btnBag.X + 92f, this.m_btnBag.Y - 14f, null, null, 0f, null, 0, null, null, true, true);
            }
            this.btnAdvTypeSwitch.Draw(g);
            this.m_btnPub.Draw(g);
            // Badges the recruit button while a free ingot recruit is available; it reuses the
            // activity hint image.
            if (GameCenter.Controller.Hero.CanFreeIngotEmploy())
            {
                g.Draw(this.imgHintGameActive, (this.m_btnPub.X + 160f) - 20f, this.m_btnPub.Y + 2f, this.m_btnPub.LayerDepth);
            }
            this.imgFood.Draw(g);
            this.progFood.Draw(g);
            // The hunger effect follows the filled end of the food bar: bar X plus Value ×
            // MaxWidth, minus 16.
            if (!this.aniFoodChane.IsStop)
            {
                this.aniFoodChane.X = (this.progFood.X + (this.progFood.Value * this.progFood.MaxWidth)) - 16f;
                this.aniFoodChane.Y = this.progFood.Y - 50f;
                this.aniFoodChane.Draw(g);
            }
            this.btnFood.Draw(g);
            // Badges the food button when strength is exactly 0.
            if (GameCenter.Controller.Model.Res.Strength == 0)
            {
                g.Draw(this.imgNotice, this.btnFood.X + 50f, (this.btnFood.Y + 32f) - 6f, null, null, 0f, null, 0, null, null, true, true);
            }
            if (this.currentServerLevel != null)
            {
                // Fills the box button with GameBoxProgress over ActiveGameBoxSec. The stored-box
                // count is drawn as "count/max" in adventure mode only.
                this.btnBx.Value = ((float) this.currentServerLevel.GameBoxProgress) / ((float) currentLevelTemplate.ActiveGameBoxSec);
                this.btnBx.Draw(g);
                if (curAdvType == AdvType.Adv)
                {
                    g.Draw(this.imgBoxNumber2, ((this.X + 585f) + 0x4c) - 20f - 36f, (this.Y + 384f) + 68f + 8f, null, null, 0f, null, 0, null, null, true, true);
                    g.CenterText(string.Format("{0}/{1}", this.currentServerLevel.BoxCount, GameCenter.Controller.Player.GetPlayerGameBoxMaxCount()), ((this.X + 685f) - 36f), this.Y + 470f + 2f, null, null, 0f, null, 110, null);
                }
            }
            // Tooltips appear only while m_show_timer is set. The rift mode shows the reset hint
            // instead of the box and speed tips.
            if ((this.currentServerLevel != null) && this.m_show_timer)
            {
                if (curAdvType == AdvType.Adv)
                {
                    this.m_eventRichText.Draw(g);
                    this.m_boxRichText.Draw(g);
                    this.m_foodRichText.Draw(g);
                    this.m_CoinAndExpRichText.Draw(g);
                    this.m_speedRichText.Draw(g);
                }
                else if (curAdvType == AdvType.Rift)
                {
                    this.m_eventRichText.Draw(g);
                    this.m_riftResetRichText.Draw(g);
                    this.m_foodRichText.Draw(g);
                    this.m_CoinAndExpRichText.Draw(g);
                }
            }
            if (!this.aniNewLevelBird.IsStop)
            {
                this.aniNewLevelBird.Draw(g);
            }
            if (isShow)
            {
                this.m_aniFoodNotEnco.Draw(g);
            }
            // Draws the effect star for the current phase. Step 0 draws the fading panel plus the
            // growing star, step 2 draws the turning light behind the star frame fixed at 0.86
            // scale, steps 3 and 4 draw the first star frame at the moving position, and step 5
            // draws the rift pass image at the scale held in m_event_animation_o.
            switch (this.m_event_animation_step)
            {
                case 0:
                    g.Draw((m_event_animation_index == 2) ? this.imgStarPanelRight : this.imgStarPanelLeft, this.m_event_animation_x2, this.m_event_animation_y2, new Color?(new Color(1f, 1f, 1f, this.m_event_animation_o)), null, 0f, null, 0, null, null, true, true);
                    g.Draw(this.imgFlushStar[0], this.m_event_animation_x, this.m_event_animation_y, null, new Vector2?(Vector2.zero), 0f, new Vector2?(this.m_event_animation_s), 130, null, null, true, true);
                    break;

                case 2:
                {
                    FImage fImage = this.imgFlushStar[this.m_event_animation_star_index];
                    g.Draw(this.imgStarLight, (((float) this.m_event_animation_fixed_x) + ((fImage.Width * 0.86f) - (this.imgStarLight.Width * this.m_event_animation_s.x)) / 2f), (((float) this.m_event_animation_fixed_y) + ((fImage.Height * 0.86f) - (this.imgStarLight.Height * this.m_event_animation_s.y)) / 2f), new Color?(new Color(1f, 1f, 1f, this.m_event_animation_o)), new Vector2?(new Vector2((this.imgStarLight.Width * this.m_event_animation_s.x) / 2f, (this.imgStarLight.Height * this.m_event_animation_s.y) / 2f)), (float) this.m_event_animation_r, new Vector2?(this.m_event_animation_s), 130, null, null, true, true);
                    g.Draw(fImage, (float) this.m_event_animation_fixed_x, (float) this.m_event_animation_fixed_y, new Color?(Color.white), new Vector2?(Vector2.zero), 0f, new Vector2?(new Vector2(0.86f, 0.86f)), 130, null, null, true, true);
                    break;
                }
                case 3:
                case 4:
                    g.Draw(this.imgFlushStar[0], this.m_event_animation_x, this.m_event_animation_y, null, new Vector2?(Vector2.zero), 0f, new Vector2?(this.m_event_animation_s), 130, null, null, true, true);
                    break;

                case 5:
                    g.Draw(imgRiftPass, (float) this.m_event_animation_fixed_x, (float) this.m_event_animation_fixed_y, null, null, 0f, new Vector2?(new Vector2(this.m_event_animation_o, this.m_event_animation_o)), 130, null, null, true, true);
                    break;
            }

            if (this.btnGameActive.IsVisval)
            {
                this.btnGameActive.Draw(g);
                if (this.Game.FrmNewActivity.SthActivityCanGetReward())
                {
                    g.Draw(this.imgHintGameActive, this.btnGameActive.X + 90f, this.btnGameActive.Y, this.btnGameActive.LayerDepth);
                }
            }
            this.btnSignin.Draw(g);
            if (GameCenter.Controller.GameActive.CanSignInToday())
            {
                g.Draw(this.imgHintSignin, this.btnSignin.X + 62f, this.btnSignin.Y, this.btnSignin.LayerDepth);
            }
            this.btnEveryday.Draw(g);
            if (this.Game.FrmQuest.CanGet())
            {
                g.Draw(this.imgHintEveryday, this.btnEveryday.X + 62f, this.Y + this.btnEveryday.Y, this.btnEveryday.LayerDepth);
            }
            this.btnNotice.Draw(g);
            List<PlayerServerNews> news = GameCenter.Controller.Model.ServerNews;
            bool isAllRead = true;
            // Badges the notice button if at least one news entry is unread; an empty list shows
            // no badge.
            foreach (PlayerServerNews content in news)
            {
                if (!content.IsRead)
                {
                    isAllRead = false;
                    break;
                }
            }
            if (!isAllRead)
            {
                g.Draw(this.imgHintNotice, this.btnNotice.X + 62f, this.Y + this.btnNotice.Y, this.btnNotice.LayerDepth);
            }
            if (this.btnFirstRecharge.IsVisval)
            {
                this.btnFirstRecharge.Draw(g);
                // The blink animation is moved to the first-recharge button on every draw, 16 px
                // left and 12 px up.
                ProgressBarExtend.SetXY(this.aniBlink, this.btnFirstRecharge.X - 16f, this.btnFirstRecharge.Y - 12f);
                this.aniBlink.Draw(g);
                if (GameCenter.Controller.Recharge.CanGetFirstReward())
                {
                    g.Draw(this.imgHint, this.btnFirstRecharge.X + 70f, this.btnFirstRecharge.Y, this.btnFirstRecharge.LayerDepth);
                }
            }
            if (this.btnGift.IsVisval)
            {
                this.btnGift.Draw(g);
            }
            if (this.btnVipGiftBag.IsVisval)
            {
                this.btnVipGiftBag.Draw(g);
                if (this.isShowHintVipGiftBag)
                {
                    g.Draw(this.imgHint, this.btnVipGiftBag.X + 90f, this.btnVipGiftBag.Y + 25f, this.btnVipGiftBag.LayerDepth);
                }
            }
            this.btnTalk.Draw(g);
            // The speed button is drawn only once a level record exists.
            if (this.currentServerLevel != null)
            {
                this.m_btnSpeedAdventure.Draw(g);
            }
            foreach (SkipReward v in this.allSkipRewards)
            {
                g.Draw(v.img, v.x, v.y, 0x79);
            }
        }

        /// <summary>
        /// Opens the prompt for the next event of the current level. The button's Tag is read but
        /// then replaced by the number of finished events, so whichever button is clicked, the
        /// event shown is the first unfinished one, by position. The event type picks the prompt
        /// window, and Item and Res share one window with a flag for Res.
        /// </summary>
        private void OnEventButtonClicked(object sender, EventArgs e)
        {
            int eventIndex = (int) (sender as CButton).Tag;
            int completeCount = 0;
            for (int i = 0; i < this.currentServerLevel.CompleteEvent.Length; i++)
            {
                if (this.currentServerLevel.CompleteEvent[i] == AdventureEventStatus.Finish)
                {
                    completeCount++;
                }
            }
            // For example, with events [Finish, Finish, Active], eventIndex becomes 2, whichever
            // button was clicked.
            eventIndex = completeCount;
            GameLevelEvent evt = Templates.GetGameLevelTemplate(this.currentServerLevel.GameLevelId).Events[eventIndex];
            switch (evt.Type)
            {
                case GameLevelEventType.Fight:
                    this.Game.FrmPromptPreFight.ShowDialog(evt, eventIndex, curAdvType);
                    break;

                case GameLevelEventType.Item:
                case GameLevelEventType.Res:
                    this.Game.FrmPromptGiveItem.ShowDialog(evt, eventIndex, evt.Type == GameLevelEventType.Res, curAdvType);
                    break;

                case GameLevelEventType.None:
                    this.Game.FrmPromptEventDescription.ShowDialog(evt, eventIndex, curAdvType);
                    break;

                case GameLevelEventType.HeroDescription:
                    this.Game.FrmPromptEventHeroDescription.ShowDialog(evt, eventIndex, curAdvType);
                    break;
            }
        }

        /// <summary>
        /// Rift counterpart of OnEventButtonClicked. The next event is the first after the finished
        /// count in the current rift level's list, its template is looked up by EventId to choose
        /// the prompt, and the prompts receive the rift event object itself.
        /// </summary>
        private void OnEventRiftButtonClicked(object sender, EventArgs e)
        {
            Debug.LogWarning("当秘境事件按钮点击时");
            int eventIndex = (int)(sender as CButton).Tag;
            int completeCount = 0;
            foreach (Adventure.Client.Entity.Rift.RiftEvent evt2 in GameCenter.Controller.Model.PlayerGameRift.CurrentRiftGameLevel.EventList)
            {
                if (evt2.IsFinished)
                {
                    completeCount++;
                }
            }
            eventIndex = completeCount;
            Adventure.Client.Entity.Rift.RiftEvent evt = GameCenter.Controller.Model.PlayerGameRift.CurrentRiftGameLevel.EventList[eventIndex];
            RiftEventTemplate template = Templates.GetGameRiftEventTemplate(evt.EventId);
            switch (template.Type)
            {
                case GameLevelEventType.Fight:
                    this.Game.FrmPromptPreFight.ShowDialog(evt, eventIndex, curAdvType);
                    break;

                case GameLevelEventType.Item:
                case GameLevelEventType.Res:
                    this.Game.FrmPromptGiveItem.ShowDialog(evt, eventIndex, template.Type == GameLevelEventType.Res, curAdvType);
                    break;

                case GameLevelEventType.None:
                    this.Game.FrmPromptEventDescription.ShowDialog(evt, eventIndex, curAdvType);
                    break;

                case GameLevelEventType.HeroDescription:
                    this.Game.FrmPromptEventHeroDescription.ShowDialog(evt, eventIndex, curAdvType);
                    break;
            }
        }

        /// <summary>
        /// Bottom edge of the box button in form coordinates.
        /// </summary>
        public float GetGameBoxBtnMaxY()
        {
            return (this.btnBx.Y + this.btnBx.Bounds.height);
        }

        /// <summary>
        /// Scrolls both level rows back to their first column without animation.
        /// </summary>
        public void ScrollGameLevel()
        {
            this.dataListGameLevel.OffsetX = 0;
            this.dataListRiftLevel.OffsetX = 0;
        }

        /// <summary>
        /// The image folders this form draws from.
        /// </summary>
        public override string[] UsingImageRoot
        {
            get
            {
                return new string[] { FContent.PATH_UI + "冒险合并", FContent.PATH_UI + "冒险1280point", FContent.PATH_UI + "成员动画", FContent.PATH_UI + "全屏动画1" };
            }
        }

        public override FrmType Type
        {
            get
            {
                return FrmType.Center;
            }
        }

        public override WimdowsType WimdowsType
        {
            get
            {
                return default(WimdowsType);
            }
        }

        /// <summary>
        /// Exposes the banner mode: 0 for none, 1 when team power is below the level's minimum.
        /// </summary>
        public int State
        {
            get
            {
                return tipsMode;
            }
        }

        /// <summary>
        /// Records which hero slot was clicked and reports the click to the player controller. It
        /// then plays one of two jump sounds at random, using the next index in the 10..16 cycle.
        /// </summary>
        public void AddSkipReward(int hero_skip_index)
        {
            this.hero_skip_index = hero_skip_index;
            GameCenter.Controller.Player.Click();
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                AudioManager.PlayEffectContinuous("resources/audios/jump1", this.jumpEffectIndex, true);
            }
            else
            {
                AudioManager.PlayEffectContinuous("resources/audios/jump2", this.jumpEffectIndex, true);
            }
            // The pre-increment moves 16 to 17, which wraps back to 10, so the index cycles 10,
            // 11, … 16.
            if (++this.jumpEffectIndex > 0x10)
            {
                this.jumpEffectIndex = 10;
            }
        }
    }
}
