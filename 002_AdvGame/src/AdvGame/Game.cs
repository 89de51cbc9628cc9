/*
 * Runs the game's main loop and window manager. Unity calls Start to set up graphics and load
 * content, then calls Update each frame to draw and update the registered forms, run deferred
 * tasks, play click and fly-icon effects and tweens, and poll new-player guides. m_formList is the
 * single layer stack: its order is the draw order, and the reverse is the update order. Show and
 * Close send every form change through ChangeView, which picks a transition and records the last
 * non-Top forms so Close can return to the previous view. Invoke queues per-frame callbacks that
 * run inside Update, and several loader and announcement callbacks hand their work to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;
using AdvGame.FScene.Content;
using AdvGame.View;
using AdvGame.FScene.TweenLite;
using AdvGame.View.Forms;
using AdvGame.View.Components;
using AdvGame.Utils;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.UserGuids;
using Adventure.Client.Entity.Template;
using AdvGame.View.Forms.GM;
using AdvGame.View.Forms.Adv;
using AdvGame.View.Forms.News;
using AdvGame.View.Forms.Bag;
using AdvGame.View.Forms.HeroView;
using AdvGame.View.Forms.Box;
using AdvGame.View.Forms.GameActive;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Logic.Controller;
using Adventure.Client.Entity.Template.Global;
using AdvGame.View.Forms.Recharges;
using AdvGame.View.Forms.Vips;
using AdvGame.View.Forms.Temple;
using AdvGame.View.Forms.Friend;
using Adventure.Client.Entity.Login;
using AdvGame.View.Forms.Quest;
using Adventure.Client.Utils;
using System.IO;
using DogSE.Client.Core;
using Assets.Script.LoginProxy;
using AdvGame.View.Forms.Food;
using System.Threading;
using DogSE.Library.Log;
using DogSE.Library.Time;
using DogSE.Library.Util;
using Adventure.Client.Logic.Controller.Announcement;
using Adventure.Client.Logic.Controller.Login;
using Forms = AdvGame.View.Forms;
using HeroView = AdvGame.View.Forms.HeroView;
using GameActive = AdvGame.View.Forms.GameActive;
using FengShen = AdvGame.View.Forms.FengShen;
using News = AdvGame.View.Forms.News;
using Bag = AdvGame.View.Forms.Bag;
using Box = AdvGame.View.Forms.Box;
using TradeTroop = AdvGame.View.Forms.TradeTroop;
using MoneyCheats = AdvGame.View.Forms.MoneyCheats;
using Temple = AdvGame.View.Forms.Temple;
using Common = AdvGame.View.Forms.Common;
using PlayerRename = AdvGame.View.Forms.PlayerRename;
using Rift = AdvGame.View.Forms.Rift;
using Mining = AdvGame.View.Forms.Mining;
using UserGuids = AdvGame.View.Forms.UserGuids;
using Prompt = AdvGame.View.Forms.Prompt;
using GM = AdvGame.View.Forms.GM;
using Trade = AdvGame.View.Forms.Trade;
using PlayerOrders = AdvGame.View.Forms.PlayerOrders;
using Adv = AdvGame.View.Forms.Adv;
using Recharges = AdvGame.View.Forms.Recharges;
using Vips = AdvGame.View.Forms.Vips;
using Acfun = AdvGame.View.Forms.Acfun;
using Friend = AdvGame.View.Forms.Friend;
using Quest = AdvGame.View.Forms.Quest;
namespace AdvGame
{
	/// <summary>
	/// One MonoBehaviour drives everything. Awake adds the log appender, the Start coroutine builds
	/// graphics and the startup forms, Update runs the frame, OnPostRender flushes graphics and
	/// OnDisable stops the network world. Static members let other code reach the instance through
	/// INS and share login and guide state.
	/// </summary>
	public class Game : MonoBehaviour
	{
		/// <summary>
		/// Reference logical height. LOGIC_WIDTH and LOGIC_HEIGHT below start at 720 by 1280 and,
		/// unlike this constant, are mutable statics.
		/// </summary>
		public const float LOGIC_DEFAULT_HEIGHT = 1280;

        /// <summary>
        /// Set by code rather than read from the device, and defaults to Android. Start uses it to
        /// choose the resource server and to decide whether the extra Android texture files are
        /// copied.
        /// </summary>
        public static RuntimePlatform RuntimePlatform = RuntimePlatform.Android;
        /// <summary>
        /// Time stamp for the window-opening debounce. Until StartShowWindows is first called it
        /// holds DateTime.MinValue, so CanShowNewWindows returns true.
        /// </summary>
        public static DateTime lastStartShowWinTime;
        /// <summary>
        /// Base address that FContent is initialised with. Start fills it from RuntimePlatform when
        /// no loader drives the game, and GOGO passes it to LoadResources.
        /// </summary>
        public static string RESOURCE_ADDRESS;
        public const string SERVER_ADDRESS = "192.168.2.83";
        
		/// <summary>
		/// Assigned in the constructor, so it points to the most recently constructed Game.
		/// </summary>
		public static Game INS;
        /// <summary>
        /// Captured in Start as the thread Unity runs Start and Update on.
        /// </summary>
        public static Thread UIThread;
		/// <summary>
		/// When true and templates are loaded, Update draws the guide component marks over the
		/// frame.
		/// </summary>
		public static bool EnableGuidSwitchTrigger = false;
		/// <summary>
		/// Gate tested first by CheckUserGuid. That method overwrites it with the result of
		/// IsAllUserGuidFinish after each full check of a FrmRecordClient window.
		/// </summary>
		public static bool EnableCheckUserGuid = true;
		/// <summary>
		/// When true, CheckUserGuid skips waiting for the offline-reward window's first display.
		/// </summary>
		public static bool IsNewPlayer = false;
		public static bool IsAdvWindowShowed = false;
		public static bool IsEnableEvent = true;
		public static bool IsSuccessLogined = false;

		public Game()
		{
			INS = this;
		}

		/// <summary>
		/// Marks the start of a window-opening sequence for the 500 ms debounce in
		/// CanShowNewWindows.
		/// </summary>
		public static void StartShowWindows()
		{
			Game.lastStartShowWinTime = DateTime.Now;
		}
		
		/// <summary>
		/// True only when more than 500 ms have passed since StartShowWindows. For example, a call
		/// 300 ms after it returns false and a call 600 ms after it returns true. It uses
		/// wall-clock time, so a system clock change shifts the window.
		/// </summary>
		public static bool CanShowNewWindows()
		{
			return (DateTime.Now - Game.lastStartShowWinTime).TotalMilliseconds > 500;
		}
		
		/// <summary>
		/// Set by InitForms, so the full in-game form set is built once per Game.
		/// </summary>
		private bool m_inited;
		/// <summary>
		/// Enables form drawing and updating, click effects, fly icons and the marquee in Update.
		/// It is set once the startup forms are shown or a loader login succeeds.
		/// </summary>
		private bool m_start;
		/// <summary>
		/// Created in Start. Update does nothing while it is still null, which covers any frame
		/// before Start has created it.
		/// </summary>
		private FGraphics m_graphics;
		
		/// <summary>
		/// Last non-Top form shown or swapped in by ChangeView. Show uses it as the form to
		/// replace, and CheckUserGuid reads it to find the active window.
		/// </summary>
		private FrmBase m_lastInForm;
		/// <summary>
		/// Last non-Top form hidden by ChangeView. Closing a non-Top form brings this one back.
		/// </summary>
		private FrmBase m_lastOutForm;
		
		/// <summary>
		/// Layer stack of every managed form. Update draws from index 0 upwards, so later entries
		/// appear on top, and updates in reverse, so the topmost form is updated first. It is
		/// created in Start, so the Init methods must not run before Start has reached that point.
		/// </summary>
		private List<FrmBase> m_formList;
		
		private DateTime m_lastUpdateTime;

		/// <summary>
		/// True when the last visible form drawn in the latest Update, ignoring the menus and
		/// FrmInfo, was FrmAdv.
		/// </summary>
		private bool m_lastUpdateIsAdvForm;

        #region 游戏过程值

		public static float LOGIC_WIDTH = 720;
		public static float LOGIC_HEIGHT = 1280;

		#endregion
		
		/// <summary>
		/// Created in RequestNetResouce once contents are loaded. SetLoginCallback and LogOut
		/// dereference it, so they need that load to have finished.
		/// </summary>
		private Workflow m_workflow;
		
		/// <summary>
		/// Tasks run each frame by Update.
		/// </summary>
		private static List<InvokeTask> m_invokeActions = new List<InvokeTask>();
		/// <summary>
		/// Tasks queued by Invoke wait here until Update moves them into m_invokeActions before
		/// running the list. A task queued while tasks run, even by a task itself, therefore starts
		/// on the following frame and never changes the list being iterated.
		/// </summary>
		private static List<InvokeTask> m_willAddInvokeActions = new List<InvokeTask>();

		/// <summary>
		/// Live click ripples; each lasts 500 ms of frame time.
		/// </summary>
		private static List<ClickEffect> m_clickEffects = new List<ClickEffect>();
		/// <summary>
		/// The 18 click animation frames loaded in RequestNetResouce. Until they are loaded, Update
		/// draws no click effect.
		/// </summary>
		private FImage[] clickEffectImage;

		/// <summary>
		/// Queues a per-frame callback. Update adds each frame's milliseconds to the task's Timer
		/// and passes Timer to the callback, calling it every frame until it returns true. The
		/// returned task also exposes its Frame count for callers that time by frames. Tag is only
		/// stored on the task.
		/// </summary>
		public static InvokeTask Invoke(Func<int, bool> action, object tag = null)
		{
			InvokeTask task = new InvokeTask();
			task.Func = action;
			task.Tag = tag;
			
			m_willAddInvokeActions.Add(task);
			
			return task;
		}
		
		/// <summary>
		/// Runs acton once no loading screen or speed-adventure reward is visible and the Workflow
		/// window queue is empty, re-checking every frame; a null action is ignored.
		/// </summary>
		public void WaitWindowsClose(Action acton)
		{
			if (acton == null)
			{
				return;
			}
			
			Invoke((o) =>
			{
				if (FrmLoading.IsVisable || FrmSpeedAdventureReward.IsVisable)
					return false;
				if (Workflow.WindowQueueCount > 0)
					return false;
					
				acton();
				
				return true;
			});
		}
		
		public FGraphics Graphics
		{
			get
			{
				return m_graphics;
			}
		}
		
		internal FrmLogin FrmLogin { get; private set; }
		
		internal FrmNotice FrmNotice { get; private set; }
		internal FrmCreateCharacher FrmCreateCharacher { get; private set; }
		
		internal Forms.Login.FrmLoginSelectHero FrmLoginSelectHero { get; private set; }
		
		internal FrmLoading FrmLoading { get; private set; }
		internal FrmMessage FrmMessage { get; private set; }
		
		internal FrmTopMenu FrmTopMenu { get; private set; }
		internal FrmBottomMenu FrmBottomMenu { get; private set; }
		internal FrmAdv FrmAdv { get; private set; }
		internal FrmFight FrmFight { get; private set; }

		internal HeroView.FrmEmploy FrmEmploy { get; private set; }
		
		internal GameActive.FrmOfflineReward FrmOfflineReward { get; private set; }

        internal GameActive.FrmSignin FrmSignin { get; private set; }

		internal FrmEmployManyHero FrmEmployManyHero { get; private set; }
        internal Forms.Arena.FrmArena FrmArean { get; private set; }
        internal Forms.Food.FrmFood FrmFood { get; private set; }
		internal FrmFoodPrompt FrmFoodPrompt { get; private set; }
		internal FrmInfo FrmInfo { get; private set; }
        internal Forms.Mining.FrmMining FrmMining { get; private set; }
		
		internal HeroView.FrmRechargeHeroView FrmRechargeHeroView { get; private set; }
		internal FengShen.FrmFengShen FrmFengShen { get; private set; }
		internal FengShen.FrmHighestRank FrmHighestRank { get; private set; }
		
		internal FengShen.FrmDefendRecord FrmDefendRecord { get; private set; }
		internal FengShen.FrmFSRule FrmFSRule { get; private set; }
		
		internal GameActive.FrmNewActivity FrmNewActivity { get; private set; }
		internal FrmNewsList FrmNewsList { get; private set; }
		
		internal FrmNewsDetail FrmNewsDetail { get; private set; }

		internal Bag.FrmBag2 FrmBag2 { get; private set; }
		
		internal Bag.FrmBag2BatchUse FrmBag2BatchUse { get; private set; }
		internal Bag.FrmBagLevelUp FrmBagLevelUp { get; private set; }

        internal FrmBox FrmBox { get; private set; }

        #region 商队相关
		
        internal TradeTroop.FrmTradeTroop FrmTradeTroop { get; private set; }

        internal TradeTroop.FrmItemView FrmItemView { get; private set; }

        internal TradeTroop.FrmTradeTroopRefreshNotice FrmTradeTroopRefreshNotice { get; private set; }
        
        internal TradeTroop.FrmTradeTroopHeroView FrmTradeTroopHeroView { get; private set; }

		#endregion
		
		internal MoneyCheats.FrmMoneyCheats FrmMoneyCheats { get; private set; }
		internal MoneyCheats.FrmCrit FrmCrit { get; private set; }
		
		internal Temple.FrmTempleRefreshNotice FrmTempleRefreshNotice { get; private set; }
		
		internal Common.FrmRewardItemView FrmRewardItemView { get; private set; }
        internal PlayerRename.FrmPlayerRename FrmPlayerRename { get; private set; }
        internal Rift.FrmRiftReset FrmRiftReset { get; private set; }

		internal FrmStampAnim FrmStampAnim { get; private set; }

        internal Bag.FrmMiningUseDetonator FrmMiningUseDetonator { get; private set; }

        internal Mining.FrmMiningWorkShop FrmMiningWorkShop { get; private set; }

        internal UserGuids.FrmGuidBase FrmUserGuid { get; private set; }

        #region 弹出窗相关

		internal Common.FrmFullScreenAni FrmFullScreenAni { get; private set; }
		internal Prompt.FrmPromptEventDescription FrmPromptEventDescription { get; private set; }
        internal Prompt.FrmPromptEventHeroDescription FrmPromptEventHeroDescription { get; private set; }

		internal Prompt.FrmPromptGiveItem FrmPromptGiveItem { get; private set; }

		internal Prompt.FrmPromptPreFight FrmPromptPreFight { get; private set; }

        internal Prompt.FrmMiningPreFight FrmMiningPreFight { get; private set; }

        internal Mining.FrmMiningBuyPrompt FrmMiningBuyPrompt { get; private set; }

        internal Mining.FrmMiningChooseDigAgent FrmMiningChooseDigAgent { get; private set; }
		
		internal Prompt.FrmPromptRewardDesciption FrmPromptRewardDesciption { get; private set; }
		internal Prompt.FrmPromptRewardProperty FrmPromptRewardProperty { get; private set; }
		internal Prompt.FrmPromptRewardUnlock FrmPromptRewardUnlock { get; private set; }

        internal Prompt.FrmReConnectServer FrmReConnectServer { get; private set; }
		
		#endregion

        internal GM.FrmGMMain FrmGMMain { get; private set; }
		
		#region 大队长
		
		internal HeroView.FrmHeroList FrmHeroList { get; private set; }
        internal HeroView.FrmRebuildHeroIndex FrmRebuildHeroIndex { get; private set; }

        internal HeroView.FrmReSetIndex FrmReSetIndex { get; private set; }

		internal HeroView.FrmHeroInfo FrmHeroInfo { get; private set; }
		internal HeroView.FrmAwake FrmAwake { get; private set; }
		internal Common.FrmResouceView FrmResouceView { get; private set; }
		internal HeroView.FrmWeapon FrmWeapon { get; private set; }
		internal HeroView.FrmArtifact FrmArtifact { get; private set; }
		
		internal HeroView.FrmUnManyEmploy FrmUnManyEmploy { get; private set; }
		internal FrmMyBase FrmMyBase { get; private set; }
		internal Forms.Arena.FrmArenaViewArtifact FrmArenaViewArtifact { get; private set; }

        #region 大神殿相关
        internal HeroView.FrmTemple FrmTemple { get; private set; }
        internal HeroView.FrmUnlockTemple FrmUnlockTemple { get; private set; }

        internal HeroView.FrmTempleHeroView FrmTempleHeroView { get; private set; }
        #endregion

        #endregion
		
		#region 提示窗
		
        internal FrmFloatingPrompt FrmFloatingPrompt { get; private set; }
        internal FrmPopupPrompt FrmPopupPrompt { get; private set; }
		
		internal FrmFightLeave FrmFightLeave { get; private set; }
		internal Prompt.FrmPromptMiningRefresh FrmPromptMiningRefresh { get; private set; }
		
		#endregion
        internal FrmShop FrmShop { get; private set; }


        #region 商队相关

        internal Trade.FrmTrade FrmTrade { get; private set; }
        internal Trade.FrmUnlockTrade FrmUnlockTrade { get; private set; }
        internal Prompt.FrmPromptTradeRefresh FrmPromptTradeRefresh { get; private set; }

        #endregion

        #region 下单相关
        internal PlayerOrders.FrmPlayerOrder FrmPlayerOrder { get; private set; }

        internal PlayerOrders.FrmPlayerHerosView FrmPlayerHerosView { get; private set; }

        #endregion



        internal FrmSettings2 FrmSettings2 { get; private set; }

        #region 推图相关

        internal Adv.FrmCheckSpeedAdventure FrmCheckSpeedAdventure { get; private set; }
		
		internal Adv.FrmSpeedAdventureReward FrmSpeedAdventureReward { get; private set; }
		
		internal AdvGame.View.Components.CMarqueeText CMarqueeText { get; private set; }
		
		#endregion
		
		#region 充值相关
		
		internal Recharges.FrmRechargeRecords FrmRechargeRecords { get; private set; }
		
		internal Recharges.FrmFirstRecharge FrmFirstRecharge { get; private set; }
		
		internal Recharges.FrmVipReward FrmVipReward { get; private set; }

		internal Prompt.FrmHelpTips FrmHelpTips { get; private set; }
		
		internal Vips.FrmVip FrmVip { get; private set; }

		internal Acfun.FrmAcfun FrmAcfun { get; private set; }
		
		#endregion

		#region 好友相关

		internal FrmFriends FrmFriends { get; private set; }
		internal FrmNewFriendList FrmNewFriendList { get; private set; }
		internal FrmRemoveFriend FrmRemoveFriend { get; private set; }
		
		#endregion

		internal GameActive.FrmActiveCode FrmActiveCode { get; private set; }
        #region 我的好友相关
		internal Friend.FrmFriendManager FrmFriendManager { get; private set; }
		#endregion

        #region 任务系统相关

        internal Quest.FrmQuest FrmQuest { get; private set; }
        
        internal Quest.FrmNewQuest FrmNewQuest { get; private set; }
        
        internal Quest.FrmQuestDone FrmQuestDone { get; private set; }
		
		#endregion
		/// <summary>
		/// Builds the minimal login-stage stack. FrmLogin is kept if it exists. The loading, notice
		/// and both prompt forms are taken out of the list and replaced by new instances, then
		/// appended with notice lowest and floating prompt highest, so messages draw over the login
		/// screen.
		/// </summary>
		private void InitStartupForms()
		{
			if (FrmLogin == null)
			{
				FrmLogin = new FrmLogin(this);
				m_formList.Add(FrmLogin);
			}
			
			if (FrmLoading != null)
			{
				FrmLoading.Hide();
				m_formList.Remove(FrmLoading);
			}
			if (FrmNotice != null)
			{
				m_formList.Remove(FrmNotice);
			}
				
			if (FrmFloatingPrompt != null)
			{
				m_formList.Remove(FrmFloatingPrompt);
			}
			
			if (FrmPopupPrompt != null)
			{
			    m_formList.Remove(FrmPopupPrompt);
			}

			FrmNotice = new FrmNotice(this);
			FrmLoading = new FrmLoading(this);
		    FrmFloatingPrompt = new FrmFloatingPrompt(this);
		    FrmPopupPrompt = new FrmPopupPrompt(this);

            m_formList.Add(FrmNotice);
			m_formList.Add(FrmPopupPrompt);
			m_formList.Add(FrmLoading);
			m_formList.Add(FrmFloatingPrompt);
		}
		
		/// <summary>
		/// Scans the live list rather than checking the FrmCreateCharacher property, so it turns
		/// false again after InitForms clears the list.
		/// </summary>
		public bool IsFrmCreateCharLoaded()
		{
			foreach (FrmBase formBase in m_formList)
			{
				if (formBase is FrmCreateCharacher)
				    return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Adds the hero-select form for the login stage. Loading and floating prompt are created
		/// only if missing. Existing ones keep their list position, so the new form is appended
		/// after them and drawn above them.
		/// </summary>
		internal void Init3Forms()
		{
			FrmLoginSelectHero = new Forms.Login.FrmLoginSelectHero(this);
			m_formList.Add(FrmLoginSelectHero);
			
			if (FrmLoading == null)
			{
				FrmLoading = new FrmLoading(this);
				m_formList.Add(FrmLoading);
			}
			
			if (FrmFloatingPrompt == null)
			{
				FrmFloatingPrompt = new FrmFloatingPrompt(this);
				m_formList.Add(FrmFloatingPrompt);
			}
		}
		
		/// <summary>
		/// Adds the character-creation form, then moves the loading form (hidden) and the floating
		/// prompt to the end of the list, so both draw over it and are updated before it.
		/// </summary>
		internal void Init2Forms()
		{
			FrmCreateCharacher = new FrmCreateCharacher(this);
			m_formList.Add(FrmCreateCharacher);
			
			if (FrmLoading == null)
			{
				FrmLoading = new FrmLoading(this);
				m_formList.Add(FrmLoading);
			}
			else
			{
				//如果FrmLoading存在，则要把他放到最底层
				FrmLoading.Hide();
				m_formList.Remove(FrmLoading);
				m_formList.Add(FrmLoading);
			}
			
			if (FrmFloatingPrompt != null)
			{
				m_formList.Remove(FrmFloatingPrompt);
				m_formList.Add(FrmFloatingPrompt);
			}
			else
			{
				FrmFloatingPrompt = new FrmFloatingPrompt(this);
				m_formList.Add(FrmFloatingPrompt);
			}
		}
		
		/// <summary>
		/// Builds every in-game form once and rebuilds m_formList in its final layer order. When a
		/// loader drives the game, the shared startup forms are taken out of the list and created
		/// if missing; otherwise those from InitStartupForms are reused as they are. FrmLogin is
		/// reused when it exists.
		/// </summary>
		internal void InitForms()
		{
			if (m_inited)
				return;

			m_inited = true;
			
			if (FromLoader)
			{
				if (FrmLoading != null)
				{
					FrmLoading.Hide();
				}
				// List.Remove just returns false for an entry that is absent, so these removals
				// are harmless when a form was never added.
				m_formList.Remove(FrmPopupPrompt);
				m_formList.Remove(FrmFloatingPrompt);
				m_formList.Remove(FrmLoading);
				m_formList.Remove(FrmNotice);
				
				if (FrmNotice == null)
				{
					FrmNotice = new FrmNotice(this);
				}
				if (FrmFloatingPrompt == null)
				{
					FrmFloatingPrompt = new FrmFloatingPrompt(this);
				}
				if (FrmPopupPrompt == null)
				{
					FrmPopupPrompt = new FrmPopupPrompt(this);
				}
				if (FrmLoading == null)
				{
					FrmLoading = new FrmLoading(this);
				}
			}
			
			FrmTopMenu = new FrmTopMenu(this);
			FrmBottomMenu = new FrmBottomMenu(this);
			
			if  (FrmLogin == null)
			{
				FrmLogin = new FrmLogin(this);
			}

            FrmFullScreenAni = new Common.FrmFullScreenAni(this);
            FrmPromptEventDescription = new Prompt.FrmPromptEventDescription(this);
            FrmPromptEventHeroDescription = new Prompt.FrmPromptEventHeroDescription(this);
            
			FrmPromptGiveItem = new Prompt.FrmPromptGiveItem(this);
			FrmPromptPreFight = new Prompt.FrmPromptPreFight(this);
            FrmPromptRewardDesciption = new Prompt.FrmPromptRewardDesciption(this);
			FrmPromptRewardProperty = new Prompt.FrmPromptRewardProperty(this);
			FrmPromptRewardUnlock = new Prompt.FrmPromptRewardUnlock(this);
            FrmReConnectServer = new Prompt.FrmReConnectServer(this);
			
			FrmFoodPrompt = new FrmFoodPrompt(this);
			
			FrmFight = new FrmFight(this);
			FrmFightLeave = new FrmFightLeave(this);
			
            FrmAwake = new HeroView.FrmAwake(this);
            FrmResouceView = new Common.FrmResouceView(this);
            FrmWeapon = new HeroView.FrmWeapon(this);
            FrmArtifact = new HeroView.FrmArtifact(this);
            FrmUnManyEmploy = new HeroView.FrmUnManyEmploy(this);
			
			#region 大神殿
			FrmTempleHeroView = new HeroView.FrmTempleHeroView(this);
			FrmTemple = new HeroView.FrmTemple(this);
			FrmUnlockTemple = new HeroView.FrmUnlockTemple(this);
			#endregion
			
			FrmArenaViewArtifact = new Forms.Arena.FrmArenaViewArtifact(this);
			
			FrmMiningPreFight = new Prompt.FrmMiningPreFight(this);
            FrmMiningBuyPrompt = new Mining.FrmMiningBuyPrompt(this);
            FrmMiningUseDetonator = new Bag.FrmMiningUseDetonator(this);

			FrmFood = new FrmFood(this);

			FrmAdv = new FrmAdv(this);

			FrmEmploy = new HeroView.FrmEmploy(this);

            FrmOfflineReward = new GameActive.FrmOfflineReward(this);
            FrmSignin = new GameActive.FrmSignin(this);
			
			FrmEmployManyHero = new HeroView.FrmEmployManyHero(this);
			
			FrmGMMain = new GM.FrmGMMain(this);
			
			FrmHeroList = new HeroView.FrmHeroList(this);
			FrmRebuildHeroIndex = new HeroView.FrmRebuildHeroIndex(this);
			FrmReSetIndex = new HeroView.FrmReSetIndex(this);
			FrmHeroInfo = new HeroView.FrmHeroInfo(this);
			
			FrmArean = new Forms.Arena.FrmArena(this);
			
			FrmMyBase = new FrmMyBase(this);
			FrmMining = new Forms.Mining.FrmMining(this);

            FrmRechargeHeroView = new HeroView.FrmRechargeHeroView(this);
            FrmFengShen = new FengShen.FrmFengShen(this);

            FrmHighestRank = new FengShen.FrmHighestRank(this);
            FrmDefendRecord = new FengShen.FrmDefendRecord(this);
            FrmFSRule = new FengShen.FrmFSRule(this);

            FrmNewActivity = new GameActive.FrmNewActivity(this);
            FrmNewsList = new News.FrmNewsList(this);
            FrmNewsDetail = new News.FrmNewsDetail(this);

            FrmBag2 = new Bag.FrmBag2(this);
            FrmBag2BatchUse = new Bag.FrmBag2BatchUse(this);
            FrmBagLevelUp = new Bag.FrmBagLevelUp(this);

            FrmBox = new Box.FrmBox(this);
			
            #region 商队相关

            FrmTradeTroop = new TradeTroop.FrmTradeTroop(this);
            FrmItemView = new TradeTroop.FrmItemView(this);
            FrmTradeTroopRefreshNotice = new TradeTroop.FrmTradeTroopRefreshNotice(this);
            FrmTradeTroopHeroView = new TradeTroop.FrmTradeTroopHeroView(this);


            #endregion
			
			FrmMoneyCheats = new MoneyCheats.FrmMoneyCheats(this);
			FrmCrit = new MoneyCheats.FrmCrit(this);
			
			FrmTempleRefreshNotice = new Temple.FrmTempleRefreshNotice(this);
			FrmRewardItemView = new Common.FrmRewardItemView(this);

            FrmPlayerRename = new PlayerRename.FrmPlayerRename(this);
            FrmRiftReset = new Rift.FrmRiftReset(this);

			FrmStampAnim = new FrmStampAnim(this);

            FrmMiningWorkShop = new Mining.FrmMiningWorkShop(this);
            FrmMiningChooseDigAgent = new Mining.FrmMiningChooseDigAgent(this);

            FrmRechargeRecords = new Recharges.FrmRechargeRecords(this);
            FrmFirstRecharge = new Recharges.FrmFirstRecharge(this);
            FrmVipReward = new Recharges.FrmVipReward(this);

            FrmVip = new Vips.FrmVip(this);
			FrmAcfun = new Acfun.FrmAcfun(this);
			
			FrmInfo = new FrmInfo(this);
			
			FrmUserGuid = new UserGuids.FrmGuidBase(this);
			
			FrmPromptMiningRefresh = new Prompt.FrmPromptMiningRefresh(this);
			
			FrmShop = new FrmShop(this);

            #region 商队相关

            FrmTrade = new Trade.FrmTrade(this);
            FrmPromptTradeRefresh = new Prompt.FrmPromptTradeRefresh(this);
            FrmUnlockTrade = new Trade.FrmUnlockTrade(this);

            #endregion

            #region 下单相关

            FrmPlayerOrder = new PlayerOrders.FrmPlayerOrder(this);
            FrmPlayerHerosView = new PlayerOrders.FrmPlayerHerosView(this);

            #endregion

            FrmSettings2 = new FrmSettings2(this);
			
            #region 推图相关

            FrmCheckSpeedAdventure = new Adv.FrmCheckSpeedAdventure(this);
			
			FrmSpeedAdventureReward = new Adv.FrmSpeedAdventureReward(this);
			
			#endregion

			#region 好友相关

			FrmFriends = new FrmFriends(this);
			FrmNewFriendList = new FrmNewFriendList(this);
            FrmRemoveFriend = new FrmRemoveFriend(this);
			
			#endregion

            FrmHelpTips = new Prompt.FrmHelpTips(this);

            FrmActiveCode = new GameActive.FrmActiveCode(this);

            FrmFriendManager = new FrmFriendManager(this);

            FrmQuest = new Quest.FrmQuest(this);
            
            FrmNewQuest = new Quest.FrmNewQuest(this);
            
            FrmQuestDone = new Quest.FrmQuestDone(this);

			// The list is cleared and refilled. Login-stage forms such as the hero-select and
			// character-creation forms are not re-added, so Update stops drawing and updating
			// them.
			m_formList.Clear();
			
			
			// Order sets layering. Full-screen views and menus come first, then feature windows,
			// then prompts, fight, guide and reward overlays. Notice, reconnect, popup, loading
			// and floating prompt come last, with FrmInfo at the very end so it is drawn above
			// everything.
			m_formList.Add(FrmMyBase);
			m_formList.Add(FrmFood);	
			m_formList.Add(FrmAdv);
			m_formList.Add(FrmTopMenu);
			m_formList.Add(FrmBottomMenu);
			
			m_formList.Add(FrmAcfun);
			
			m_formList.Add(FrmGMMain);
			
			m_formList.Add(FrmMining);
			
			
			m_formList.Add(FrmTrade);
			
			m_formList.Add(FrmQuest);
			
			m_formList.Add(FrmTemple);
			m_formList.Add(FrmUnlockTemple);
			m_formList.Add(FrmTempleHeroView);
			
			m_formList.Add(FrmHeroList);
			m_formList.Add(FrmEmploy);
			m_formList.Add(FrmEmployManyHero);
			m_formList.Add(FrmHeroInfo);
			m_formList.Add(FrmAwake);
			m_formList.Add(FrmWeapon);
			m_formList.Add(FrmArtifact);
			m_formList.Add(FrmUnManyEmploy);
			m_formList.Add(FrmRebuildHeroIndex);
			m_formList.Add(FrmReSetIndex);

			
			m_formList.Add(FrmArean);
			
			m_formList.Add(FrmShop);

			m_formList.Add(FrmMiningWorkShop);
			m_formList.Add(FrmMiningPreFight);
			m_formList.Add(FrmMiningUseDetonator);
			m_formList.Add(FrmMiningBuyPrompt);
			m_formList.Add(FrmMiningChooseDigAgent);
			
			m_formList.Add(FrmRechargeRecords);
			m_formList.Add(FrmVipReward);
			m_formList.Add(FrmVip);
			
			m_formList.Add(FrmNewActivity);
			
			m_formList.Add(FrmPromptTradeRefresh);
			
			m_formList.Add(FrmSettings2);
			
			m_formList.Add(FrmFriends);
			m_formList.Add(FrmNewFriendList);
			
			m_formList.Add(FrmFriendManager);

		
			m_formList.Add(FrmFengShen);
			m_formList.Add(FrmHighestRank);
			m_formList.Add(FrmDefendRecord);
			m_formList.Add(FrmFSRule);
			
			m_formList.Add(FrmNewsList);
			m_formList.Add(FrmNewsDetail);
			
			m_formList.Add(FrmBag2);
			m_formList.Add(FrmBag2BatchUse);
			m_formList.Add(FrmBagLevelUp);
			
			m_formList.Add(FrmBox);

            m_formList.Add(FrmTradeTroop);
            m_formList.Add(FrmItemView);
            m_formList.Add(FrmTradeTroopRefreshNotice);
            m_formList.Add(FrmTradeTroopHeroView);
            
            m_formList.Add(FrmMoneyCheats);
            m_formList.Add(FrmCrit);
            
            m_formList.Add(FrmTempleRefreshNotice);
			m_formList.Add(FrmRewardItemView);
			
			m_formList.Add(FrmPlayerRename);
            m_formList.Add(FrmRiftReset);
            m_formList.Add(FrmPlayerOrder);
			m_formList.Add(FrmPlayerHerosView);

            m_formList.Add(FrmRemoveFriend);

			m_formList.Add(FrmArenaViewArtifact);

            m_formList.Add(FrmUnlockTrade);

            m_formList.Add(FrmQuestDone);
            
            m_formList.Add(FrmNewQuest);

            m_formList.Add(FrmHelpTips);

            m_formList.Add(FrmSignin);
            m_formList.Add(FrmActiveCode);

            m_formList.Add(FrmFirstRecharge);
			m_formList.Add(FrmRechargeHeroView);
			
            m_formList.Add(FrmResouceView);
            m_formList.Add(FrmStampAnim);
            m_formList.Add(FrmLogin);
			m_formList.Add(FrmCheckSpeedAdventure);
			m_formList.Add(FrmSpeedAdventureReward);
			
			m_formList.Add(FrmFullScreenAni);
            m_formList.Add(FrmPromptEventDescription);
            m_formList.Add(FrmPromptEventHeroDescription);
			m_formList.Add(FrmPromptGiveItem);
			m_formList.Add(FrmPromptPreFight);
            m_formList.Add(FrmPromptRewardDesciption);
			m_formList.Add(FrmPromptRewardProperty);
			m_formList.Add(FrmPromptRewardUnlock);
			m_formList.Add(FrmFoodPrompt);
			m_formList.Add(FrmPromptMiningRefresh);
			// The fight and its leave dialog sit above the prompt windows, and the guide overlay
			// sits above the fight.
			m_formList.Add(FrmFight);
			m_formList.Add(FrmFightLeave);
            m_formList.Add(FrmUserGuid);
			m_formList.Add(FrmOfflineReward);

			m_formList.Add(FrmNotice);
			m_formList.Add(FrmReConnectServer);

			m_formList.Add(FrmPopupPrompt);
			m_formList.Add(FrmLoading);
			m_formList.Add(FrmFloatingPrompt);

			m_formList.Add(FrmInfo);
		}

		/// <summary>
		/// Creates the scrolling announcement text once, inside FrmAdv at the bottom of its
		/// game-box button, and subscribes to both announcement events. Each event queues an Invoke
		/// task that waits, frame by frame, until neither the loading screen nor the fight is
		/// visible before adding the text. Announcements that arrive mid-fight are therefore held
		/// until the fight view closes.
		/// </summary>
		internal void InitSpecialComponents()
		{
			if (CMarqueeText != null)
				return;
			CMarqueeText = new CMarqueeText(FrmAdv);
			ProgressBarExtend.SetXY(CMarqueeText, 0, FrmAdv.GetGameBoxBtnMaxY());
			GameCenter.Controller.Announcement.PushAnnouncementEvent += new EventHandler<PushAnnouncementEventArgs>(delegate(object s, PushAnnouncementEventArgs e)
			{
				Invoke((o) =>
				{
					if (FrmLoading.IsVisable || FrmFight.IsVisable)
						return false;
					List<Color> color = new List<Color>();
					// Each colour arrives as an "r,g,b" string of 0–255 values; "255,128,0"
					// becomes (1, 0.502, 0). Null entries and entries with fewer than three parts
					// are skipped, so the colour array can be shorter than the texts. A
					// non-numeric part makes Int32.Parse throw, which Update counts as a task
					// failure.
					for (int i = 0; i < e.Colors.Length; i++)
					{
						String colorstr = e.Colors[i];
						if (colorstr != null)
						{
							String[] c = colorstr.Split(',');
							if (c.Length >= 3)
							{
								int r = Int32.Parse(c[0]);
								int g = Int32.Parse(c[1]);
								int b = Int32.Parse(c[2]);
								color.Add(new Color(r / 255f, g / 255f, b / 255f));
							}
							
						}
					}
					CMarqueeText.AddMarqee(e.Texts, color.ToArray(), 4, e.LoopNumber, e.IsLeftDirection);
					
					return true;
				});
				
			});

            GameCenter.Controller.Announcement.PushAnnouncementRichEvent += new EventHandler<PushAnnouncementRichEventArgs>(delegate(object s, PushAnnouncementRichEventArgs e)
            {
                Invoke((o) =>
                {
                    if (FrmLoading.IsVisable || FrmFight.IsVisable)
                        return false;
                    // The plain text is wrapped in the marquee's own markup before queuing; the
                    // remaining arguments match the coloured event.
                    String richText = "<s x=1.5 y=1.5>" + e.Text + "</s>";
                    CMarqueeText.AddMarqee(richText, 4, e.LoopNumber, e.IsLeftDirection);

                    return true;
                });

            });

		}
		
		/// <summary>
		/// Walks down from the top of the stack and returns the first visible form that is not a
		/// Top popup, or null if there is none.
		/// </summary>
		public FrmBase GetTopUseForm()
		{
			for (int i = m_formList.Count - 1; i >= 0; i--)
			{
				var item = m_formList[i];
				if (item.IsVisable && item.Type != FrmType.Top)
				{
					return item;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Lazily yields each resource include that no visible form references through its image
		/// roots, as resolved by FContent.GetRealResourceLinks. Because it is an iterator,
		/// visibility is checked when the result is enumerated, not when the method is called. The
		/// cost grows with includes times visible forms times links.
		/// </summary>
		internal IEnumerable<string> GetOtherDoNotUsing(string[] inculdes)
		{
			foreach (var include in inculdes)
			{
				bool isUsing = false;
				foreach (var item in m_formList)
				{
					if (item.IsVisable)
					{
						if (item.UsingImageRoot.SelectMany(o => FContent.GetRealResourceLinks(o)).Contains(include))
						{
							isUsing = true;
							break;
						}
					}
				}
				
				if (!isUsing)
				{
					yield return include;
				}
			}
		}
		
		/// <summary>
		/// Opens a form unless it is already visible or is FrmNotice. A Top popup is shown over the
		/// current view. Any other form replaces m_lastInForm, so opening a second full view hides
		/// the first.
		/// </summary>
		internal void Show(FrmBase frm)
		{
			if (frm.IsVisable || frm is FrmNotice)
				return;

			if (frm.Type == FrmType.Top)
			{
				ChangeView(null, frm);
			}
			else
			{
				ChangeView(m_lastInForm, frm);
			}
		}

        /// <summary>
        /// Reflects the previous Update's drawing, not the current state.
        /// </summary>
        public bool IsOnlyShowMainView()
        {
            return m_lastUpdateIsAdvForm;
        }
		
		/// <summary>
		/// Closes a visible form, FrmNotice excepted. A non-Top form is swapped back for
		/// m_lastOutForm; if there is none, ChangeView only hides it. After a Top popup closes over
		/// the adventure or food view, new-player guides are re-checked on that view.
		/// </summary>
		internal void Close(FrmBase frm)
		{
			if (!frm.IsVisable || frm is FrmNotice)
				return;
			
			if (frm.Type == FrmType.Top)
			{
				ChangeView(frm, null);
				if (m_lastInForm is FrmAdv && frm is FrmRecordClient)
				{
					if (FrmUserGuid != null)
					{
						// Checks guides on FrmAdv. For the two reward prompts, every fly-icon
						// queue not yet flying is started with the returned templates, so the
						// reward icons fly as soon as the prompt closes.
						var templates = FrmUserGuid.CheckUserGuid(FrmAdv, FrmAdv.GetGuidComponentMarks(), false);
						
						if (frm is Forms.Prompt.FrmPromptRewardProperty || frm is Forms.Prompt.FrmPromptRewardDesciption)
						{
							//v1.15立即飞
							for (int i = 0; i < m_flyIcons.Count; ++i)
							{
								var item = m_flyIcons[i];
								if (item != null)
								{
									if (!item.IsFlying)
									{
										m_flyIcons[i].DoFlyIconQueue(templates);
									}
								}
							}
						}
					}
				}
				else if (m_lastInForm is FrmFood && frm is FrmFoodPrompt)
				{
					if (FrmUserGuid != null)
					{
						FrmUserGuid.CheckUserGuid(FrmFood, FrmFood.GetGuidComponentMarks(), true);
					}
				}
			}
			else
			{
				ChangeView(frm, m_lastOutForm);
			}
		}
		
		/// <summary>
		/// Hides forms directly through IsVisable, with no transition and without touching
		/// m_lastInForm or m_lastOutForm. The login and loading forms are left as they are.
		/// </summary>
		public void HideAllForm()
		{
			foreach (var form in m_formList)
			{
				if (form is FrmLogin || form is FrmLoading)
				{
					continue;
				}
				form.IsVisable = false;
			}
		}
		
		private void ChangeView(FrmBase @out, FrmBase @in)
		{
			if (@in != null && !@in.UseDefaultAnimation && @in.Type == FrmType.Top)
			{
				return;
			}
			
			if (@out != null && !@out.UseDefaultAnimation && @out.Type == FrmType.Top)
			{
				return;
			}
			
			if (@out != null && @out.Type != FrmType.Top)
			{
				m_lastOutForm = @out;
			}
			
			if (@in != null && @in.Type != FrmType.Top)
			{
				m_lastInForm = @in;
			}
			
			if (@in == null && @out != null)
			{
				if (@out.Type == FrmType.Top)
				{
					// Top popups leave through TopOut's short slide-and-fade.
					TopOut(8, @out);
				}
				else
				{
					Debug.Log("mode 1");
					
					List<FrmBase> outForms = new List<FrmBase>();
					
					// The menus follow the form's type. Center hides both FrmTopMenu and
					// FrmBottomMenu together with the form, IngoreTop hides only the top menu and
					// IngoreBottom only the bottom one; any other type hides just the form.
					bool isOutTop = @out.Type == FrmType.Center || @out.Type == FrmType.IngoreTop ? true : false;
					bool isOutBottom = @out.Type == FrmType.Center || @out.Type == FrmType.IngoreBottom ? true : false;
										
					if (isOutTop)
					{
						outForms.Add(FrmTopMenu);
					}
					
					if (isOutBottom)
					{
						outForms.Add(FrmBottomMenu);
					}
					
					outForms.Add(@out);
					
					// Non-Top forms vanish at once; the switch below only resets the offsets left
					// by earlier animations.
					foreach (var form in outForms)
					{
						if (form.Type != FrmType.Top)
						{
							form.IsVisable = false;
						}
					}
					
					switch (@out.Type)
					{
						case FrmType.Top:
						{
							Invoke((o) =>
							{
								if (o < 395)
								{
									float rate = ((float)o / 395f);
									float recRate = rate * 100;
									float revRate = 1 - rate;
									
									foreach (var form in outForms)
									{
										form.OffsetY = (int)-recRate;
										form.Opacity = revRate;
									}
									
									return false;
								}
								else
								{
									foreach (var form in outForms)
									{
										form.IsVisable = false;
										form.OffsetY = 0;
										form.Opacity = 1;
									}
									
									return true;
								}
							});
							break;
						}
						case FrmType.FillScreen:
						{
							foreach (var form in outForms)
							{
								form.OffsetY = 0;
							}
							
							break;
						}
						default:
						{
							foreach (var form in outForms)
							{
								form.OffsetX = 0;
							}
							
							break;
						}
					}
				}
			}
			else if (@out == null && @in != null)
			{
				// Top popups normally scale in through TopIn. The fight, fight-leave and floating
				// prompt forms take the list path below instead.
				if (@in.Type == FrmType.Top && !(@in is FrmFight || @in is FrmFightLeave || @in is FrmFloatingPrompt))
				{
					TopIn(8, @in);
				}
				else
				{
					Debug.Log("mode 2");
					
					List<FrmBase> inForms = new List<FrmBase>();
					
					bool isInTop = @in.Type == FrmType.Center || @in.Type == FrmType.IngoreTop ? true : false;
					bool isInBottom = @in.Type == FrmType.Center || @in.Type == FrmType.IngoreBottom ? true : false;
					
					if (isInTop)
					{
						inForms.Add(FrmTopMenu);
					}
					
					if (isInBottom)
					{
						inForms.Add(FrmBottomMenu);
					}
					
					inForms.Add(@in);
					
					// A Top form that comes this way starts transparent so the timed fade below
					// can raise it.
					foreach (var form in inForms)
					{
						if (form.Type == FrmType.Top)
						{
							form.Opacity = 0;
						}
						
						form.IsVisable = true;
					}
					
					switch (@in.Type)
					{
						case FrmType.Top:
						{
							// o is the task's accumulated milliseconds. Over 395 ms the form rises
							// from 100 px below into place while fading in. At o = 100, rate is
							// 0.253, OffsetY becomes 74 and Opacity 0.253. When the time is up,
							// the offsets and opacity are set to their final values and OnLoaded
							// runs.
							Invoke((o) =>
							{
								if (o < 395)
								{
									float rate = (float)(o) / 395f;
									float revRate = (1 - rate) * 100;
									
									foreach (var form in inForms)
									{
										form.OffsetY = (int)revRate;
										form.Opacity = rate;
									}
									
									return false;
								}
								else
								{
									foreach (var form in inForms)
									{
										form.OffsetY = 0;
										form.Opacity = 1;
										form.OnLoaded();
									}
									
									return true;
								}
							});
							
							break;
						}
						case FrmType.FillScreen:
						{
							foreach (var form in inForms)
							{
								form.OffsetY = 0;
							}
							
							break;
						}
						// Other types appear at once, and every form in inForms, including any
						// menu added above, gets OnLoaded on the same call.
						default:
						{
							foreach (var form in inForms)
							{
								form.OffsetX = 0;
								form.OnLoaded();
							}
							
							break;
						}
					}
				}
			}
			else
			{
				Debug.Log("mode 3");
				
				One2One(22, @in, @out);
			}
		}
		
		/// <summary>
		/// Pops a Top form in. It is made visible at scale and opacity 0, and when the task runs,
		/// if the form is still visible, a 400 ms Back.EaseOut tween grows it from its centre. The
		/// offsets keep it centred: with Width 600 at rate 0.5, OffsetX is 150. If the form was
		/// hidden meanwhile, the task keeps waiting until it is visible again. OnLoaded runs when
		/// the tween completes.
		/// </summary>
		private void TopIn(int frame, FrmBase @in)
		{
            @in.Scale = 0;
            @in.Opacity = 0;
			@in.IsVisable = true;
			
			Invoke((timer) =>
			{
				if (@in.IsVisable)
				{
					TweenLite.To(0, 1, 400f, Back.EaseOut, (rate) =>
					{
                        @in.Scale = rate;
                        @in.Opacity = rate;
                        @in.OffsetX = (int)(@in.Width * (1 - rate) / 2);
                        @in.OffsetY = (int)(@in.Height * (1 - rate) / 2);
                    }, () =>
					{
                        @in.OffsetX = 0;
                        @in.OffsetY = 0;
                        @in.Scale = 1f;
                        @in.Opacity = 1f;
						@in.OnLoaded();
					}).Start();
					
					return true;
				}
				else
				{
					return false;
				}
			});
		}
		
        /// <summary>
        /// Slides a Top form upward and fades it out over frame Update ticks, counted by the task's
        /// Frame. With frame 8, at Frame 4 the rate is 0.5, giving OffsetY -50 and Opacity 0.5.
        /// Once Frame reaches frame, the form is hidden and its opacity restored.
        /// </summary>
        private void TopOut(int frame, FrmBase @out)
        {
            InvokeTask task = null;
            // task is declared first so the lambda can read its Frame. The lambda only runs from
            // Update, after Invoke has returned and the assignment is done.
            task = Invoke((value) =>
            {
                if (task.Frame < frame)
                {
                    float rate = (float)task.Frame / frame;
                    float recRate = rate * 100;
                    float revRate = 1 - rate;
                    
                    @out.OffsetY = (int)-recRate;
                    @out.Opacity = revRate;

                    return false;
                }
                @out.IsVisable = false;
                @out.Opacity = 1f;

                return true;
            });
        }
		
        /// <summary>
        /// Swaps one view for another. Menus change only where the two types disagree. Going from
        /// Center to FillScreen hides both menus, going from FillScreen to IngoreTop shows only
        /// FrmTopMenu, and between two Center forms the menus stay visible.
        /// </summary>
        private void One2One(int frame, FrmBase @in, FrmBase @out)
        {
            List<FrmBase> inForms = new List<FrmBase>();
            List<FrmBase> outForms = new List<FrmBase>();

            bool isInTop = @in.Type == FrmType.Center || @in.Type == FrmType.IngoreTop ? true : false;
            bool isOutTop = @out.Type == FrmType.Center || @out.Type == FrmType.IngoreTop ? true : false;

            bool isInBottom = @in.Type == FrmType.Center || @in.Type == FrmType.IngoreBottom ? true : false;
            bool isOutBottom = @out.Type == FrmType.Center || @out.Type == FrmType.IngoreBottom ? true : false;

            if (isOutTop != isInTop)
            {
                if (isOutTop)
                {
                    outForms.Add(FrmTopMenu);
                }
                else
                {
                    inForms.Add(FrmTopMenu);
                }
            }
            if (isOutBottom != isInBottom)
            {
                if (isOutBottom)
                {
                    outForms.Add(FrmBottomMenu);
                }
                else
                {
                    inForms.Add(FrmBottomMenu);
                }
            }

            inForms.Add(@in);
            outForms.Add(@out);

            // @in is made visible immediately. The deferred task then shows the incoming group
            // with OnLoaded and hides the outgoing group, but only while @in is still visible.
            // Otherwise it retries the next frame and the outgoing forms stay up.
            @in.IsVisable = true;

            Invoke((timer) =>
            {
                if (@in.IsVisable)
                {
                    foreach (var item in inForms)
                    {
                        item.IsVisable = true;
                        item.OnLoaded();
                    }
                    foreach (var item in outForms)
                    {
                        item.IsVisable = false;
                    }
                    return true;
                }
                return false;
            });
        }
		
		private void Two2Two(int frame, FrmBase @in, FrmBase @out)
		{
			InvokeTask task = null;
			
			if (IsAdvWindowShowed)
			{
				IsEnableEvent = false;
			}
			
			task = Invoke((timer) =>
			{
				if (task.Frame < frame)
				{
					float rate = 0;
					int queue = frame / 2;
					int belong = task.Frame / queue;
					if (belong == 1)
					{
						if (!task.IsInited)
						{
							@out.IsVisable = false;
							@in.IsVisable = true;
							task.IsInited = true;
						}
						
						rate = 1 - (float)(task.Frame - queue) / (float)(frame - queue);
						
						if (!@in.IsVisable)
						{
							rate = 1;
							task.Frame--;
						}
					}
					else if (belong == 0)
					{
						rate = (float)(task.Frame) / (float)queue;
					}
					m_graphics.FillScreen(new Color(0, 0, 0, rate));
					return false;
				}
				
				@in.OnLoaded();
				IsEnableEvent = true;
				
				return true;
			});
		}
		
		private void One2Two(int frame, FrmBase @in, FrmBase @out)
		{
			bool isInTop = @in.Type == FrmType.Center || @in.Type == FrmType.IngoreTop ? true : false;
			bool isOutTop = @out.Type == FrmType.Center || @out.Type == FrmType.IngoreTop ? true : false;
			
			bool isInBottom = @in.Type == FrmType.Center || @in.Type == FrmType.IngoreBottom ? true : false;
			bool isOutBottom = @out.Type == FrmType.Center || @out.Type == FrmType.IngoreBottom ? true : false;
			
			bool doTop = false;
			bool doBottom = false;
			
			if (isOutTop != isInTop)
			{
				if (isOutTop)
				{
					doTop = true;
				}
			}
			if (isOutBottom != isInBottom)
			{
				if (isOutBottom)
				{
					doBottom = true;
				}
			}
			
			TweenLite.To(0, 1, 500f, Back.EaseOut, (rate) =>
			{
				if (doTop)
				{
                    FrmTopMenu.OffsetY = (int)(rate * -200);
				}
				if (doBottom)
				{
                    FrmBottomMenu.OffsetY = (int)(rate * 200);
				}
			});
			
			if (IsAdvWindowShowed)
			{
				IsEnableEvent = false;
			}
			
			InvokeTask task = null;
			
			task = Invoke((timer) =>
			{
				if (task.Frame < frame)
				{
					float rate = 0;
					
					if (task.Frame >= frame / 6 && task.Frame <= frame / 2)
					{
						rate = (float)(task.Frame - frame / 6) / (float)(frame / 2 - frame / 6);
					}
					
					if (task.Frame >= frame / 2 && task.Frame <= frame)
					{
						if (!task.IsInited)
						{
							rate = 1;
							if (doTop)
							{
								FrmTopMenu.IsVisable = false;
							}
							if (doBottom)
							{
								FrmBottomMenu.IsVisable = false;
							}
							@out.IsVisable = false;
							@in.IsVisable = true;
							task.IsInited = true;
						}
						else
						{
							float i = (float)(task.Frame - frame / 2) / (float)(frame / 2);
							rate = 1 - i;
						}
						if (!@in.IsVisable)
						{
							rate = 1;
							task.Frame--;
						}
					}
					m_graphics.FillScreen(new Color(0, 0, 0, rate));
					
					return false;
				}
				
				@in.OnLoaded();
				FrmTopMenu.OffsetY = 0;
				FrmBottomMenu.OffsetY = 0;
				IsEnableEvent = true;
				
				return true;
			});
		}
		
		private void Two2One(int frame, FrmBase @in, FrmBase @out)
		{
			bool isInTop = @in.Type == FrmType.Center || @in.Type == FrmType.IngoreTop ? true : false;
			bool isOutTop = @out.Type == FrmType.Center || @out.Type == FrmType.IngoreTop ? true : false;
			
			bool isInBottom = @in.Type == FrmType.Center || @in.Type == FrmType.IngoreBottom ? true : false;
			bool isOutBottom = @out.Type == FrmType.Center || @out.Type == FrmType.IngoreBottom ? true : false;
			
			bool doTop = false;
			bool doBottom = false;
			bool initCtrl = false;

			if (isOutTop != isInTop)
			{
				if (!isOutTop)
				{
					doTop = true;
				}
			}
			if (isOutBottom != isInBottom)
			{
				if (!isOutBottom)
				{
					doBottom = true;
				}
			}
			
			if (IsAdvWindowShowed)
			{
				IsEnableEvent = false;
			}
			
			InvokeTask task = null;
			
			task = Invoke((timer) =>
			{
				if (task.Frame < frame)
				{
					float rate = 0;
					
					if (task.Frame >= frame / 6 * 4 && task.Frame <= frame && !initCtrl)
					{
						if (doTop)
						{
							FrmTopMenu.IsVisable = true;
						}
						if (doBottom)
						{
							FrmBottomMenu.IsVisable = true;
						}
						
						TweenLite.To(0, 1, 500f, Back.EaseOut, (rate2) =>
						{
							float recRate = 1 - rate2;
							if (doTop)
							{
                                FrmTopMenu.OffsetY = (int)(recRate * -120);
							}
							if (doBottom)
							{
                                FrmBottomMenu.OffsetY = (int)(recRate * 120);
							}
						});
						
						initCtrl = true;
					}
					
					if (task.Frame >= 0 && task.Frame <= frame / 2)
					{
						rate = (float)(task.Frame) / (float)(frame / 2);
					}
					
					if (task.Frame > frame / 2 && task.Frame <= frame)
					{
						if (!task.IsInited)
						{
							rate = 1;
							@out.IsVisable = false;
							@in.IsVisable = true;
							task.IsInited = true;
						}
						else
						{
							float i = (float)(task.Frame - frame / 2) / (float)(frame / 2);
							rate = 1 - i;
						}
						
						if (!@in.IsVisable)
						{
							rate = 1;
							task.Frame--;
						}
					}
					m_graphics.FillScreen(new Color(0, 0, 0, rate));
					
					return false;
				}
				
				@in.OnLoaded();
				FrmTopMenu.OffsetY = 0;
				FrmBottomMenu.OffsetY = 0;
				
				IsEnableEvent = true;
				
				return true;
			});
		}
		
		/// <summary>
		/// Fly-icon queues created by FlyIconToPlayer. Update advances and draws them, and each
		/// queue is removed by its own end event.
		/// </summary>
		private List<FlyIconQueue> m_flyIcons = new List<FlyIconQueue>();
		
		/// <summary>
		/// Read by Start, InitForms and RequestNetResouce. When true, Start wires the loader's
		/// login events instead of loading content itself.
		/// </summary>
		public bool FromLoader { get; set; }
		/// <summary>
		/// Maps a platform string to an ILoginProxy implementation using exact, case-sensitive
		/// matches; each string selects at most one proxy. An unmatched string leaves LoginProxy
		/// unchanged. If the chosen proxy reports an SDK callback type, that type is added to this
		/// GameObject as a component.
		/// </summary>
		public void SetPlatformProxy(string platform)
		{
            #region 移动应用SDK

            if (platform == "dalvatra")
				LoginProxy = new Dalvatra();
			if (platform == "lj")
				LoginProxy = new Assets.Script.LoginProxy.LJLoginProxy();

			#endregion
			
			#region 第三方联运

			if (platform == "baidu")
                LoginProxy = new Assets.Script.LoginProxy.BaiduGame();
			if (platform == "uc")
                LoginProxy = new Assets.Script.LoginProxy.UCGame();
			if (platform == "fentevan")
                LoginProxy = new Assets.Script.LoginProxy.FentevanGame();
			if (platform == "anysdk")
				LoginProxy = new Assets.Script.LoginProxy.AnySdkGame();

			if (platform == "qihu360")
                LoginProxy = new Assets.Script.LoginProxy.QiHu360Game();
		
			if (platform == "loveplay")
                LoginProxy = new Assets.Script.LoginProxy.LovePlayGame();

			if (platform == "tencent")
                LoginProxy = new Assets.Script.LoginProxy.TencentGame();

			if (platform == "letv")
                LoginProxy = new Assets.Script.LoginProxy.LeTVGame();

			if (platform == "paojiao")
                LoginProxy = new Assets.Script.LoginProxy.PaojiaoGame();

			if (platform == "renrengame")
                LoginProxy = new Assets.Script.LoginProxy.FentevanGameGame();

			#endregion
			
			if (platform == "185sy")
			{
				LoginProxy = new LoginPlugin.SY185Game();
			}

            Type t = LoginProxy.GetSDKCallBackType();
            if (t != null)
            {
                gameObject.AddComponent(t);
            }
		}
		
		/// <summary>
		/// The channel is stored before the proxy is chosen. LoginPlatfromServer2 later sends
		/// Game.ChannelId with the login.
		/// </summary>
		public void SetPlatformProxy2(string platform, string channelId)
		{
			ChannelId = channelId;
			SetPlatformProxy(platform);
		}
		
		/// <summary>
		/// Handles a login reported by the loader as JSON with userid and token keys; a missing key
		/// throws from the dictionary indexer. The values are stored on the loader login plugin
		/// even when no proxy is set. A task then downloads the verification response, polling each
		/// frame until it is done, and reports success or failure to FrmLogin.OnLoginResult.
		/// </summary>
		public void LoginSuccessFromLoader(string msg)
		{
			var jsonObject = MiniJSON.Json.Decode(msg) as Dictionary<string, object>;
			
			string userid = jsonObject["userid"].ToString();
			string token = jsonObject["token"].ToString();
			LoginPlugin.SY185Game.UserId = userid;
			LoginPlugin.SY185Game.Token = token;

			if (LoginProxy == null)
				return;
			
			string phoneId = SystemInfo.deviceUniqueIdentifier;
			
			// Each value is escaped with Uri.EscapeDataString, so characters such as & or = inside
			// a token cannot break the query string.
			string loginCheck = string.Format("http://login.example:8000/loginweb/Api/SY185.aspx?uid={0}&phoneid={1}&token={2}",
				Uri.EscapeDataString(userid),
				Uri.EscapeDataString(phoneId),
				Uri.EscapeDataString(token));
			FDownloadTask progDownloadTask = null;
			Invoke((t) =>
			{
				// The download is created on the task's first run inside Update. The same task
				// keeps checking it on later frames.
				if (progDownloadTask == null)
				{
					// Only the part before '?' is logged, which keeps the user id, phone id and
					// token out of the message.
					Game.ShowAndroidToast("服务器访问地址 " + loginCheck.Substring(0, loginCheck.IndexOf('?')));
					progDownloadTask = new FDownloadTask(loginCheck, 0);
				}

				if (progDownloadTask.IsDone)
				{
					if (String.IsNullOrEmpty(progDownloadTask.ErrorMessage))
					{
						// A finished download is decoded as UTF-8 XML into GameServerStatus, and
						// an empty Error means success. Transport errors and server errors both
						// reach FrmLogin with IsSucess false. The task returns true only once the
						// download is done, which ends the polling.
						GameServerStatus result = GameServerStatus.FromXmlString(System.Text.Encoding.UTF8.GetString((progDownloadTask.Bytes)));
						
						if (String.IsNullOrEmpty(result.Error))
						{
							FrmLogin.OnLoginResult(this, new Assets.Script.LoginProxy.LoginSuccessEventArgs() { IsSucess = true, Status = result });
						}
						else
						{
							FrmLogin.OnLoginResult(this, new Assets.Script.LoginProxy.LoginSuccessEventArgs() { ErrorMsg = result.Error, IsSucess = false });
						}
					}
					else
					{
						Debug.LogError(progDownloadTask.ErrorMessage);
						FrmLogin.OnLoginResult(this, new Assets.Script.LoginProxy.LoginSuccessEventArgs() { ErrorMsg = progDownloadTask.ErrorMessage, IsSucess = false });
					}

					return true;
				}
				return false;
			});
		}

		/// <summary>
		/// Chosen by SetPlatformProxy. Update calls its Exit when Escape is pressed, which on
		/// Android is the back key.
		/// </summary>
		internal static ILoginProxy LoginProxy { get; set; }
		
		/// <summary>
		/// Empty until SetPlatformProxy2 sets it.
		/// </summary>
		private static string _channelId = string.Empty;
		public static string ChannelId
		{
			get { return _channelId; }
			set { _channelId = value; }
		}
		
		/// <summary>
		/// Copies the files listed in the streaming content list to local storage. With no list or
		/// no links, nothing is copied and callback is queued at once. Otherwise the copy reports
		/// progress through s_server_update; when it finishes, it queues callback, writes an empty
		/// marker file into the local resource path and reports the elapsed time. In both paths
		/// callback goes through Invoke, so it runs inside Update.
		/// </summary>
		public static void CopyDefaultResource(Action callback)
		{
			var startCopyTime = DateTime.Now;
			FContent.GetStreamingContentList((data) =>
			{
				string[] incs = new string[0];
				// Each link's Inculde value becomes one file to copy.
				if (data != null && data.Links.Count > 0)
					incs = data.Links.Values.ToArray().Select((o) => o.Inculde).ToArray();

				Debug.Log("copy pre item. count=" + incs.Length);
				
				if (incs.Length == 0)
				{
					if (callback != null)
					{
						Invoke((timer) =>
						{
							callback();
							return true;
						});
					}
					return;
				}

				FContent.CopyStreamFilesToSDCard(incs, 0, s_server_update, () =>
				{
					if (callback != null)
					{
						Invoke((timer) =>
						{
							callback();
							return true;
						});
					}
					var endCopyTime = DateTime.Now;
					string doingFileName = "copycontentlist.txt";
					// The marker is written empty, and the copy time is reported in whole seconds,
					// so 12.8 s becomes 12.
					File.WriteAllText(FContent.LOCAL_RESOURCE_PATH + doingFileName, "",System.Text.Encoding.UTF8);
					Utils.Unity3DDebugAppender.Report(string.Format("type=copyfiletime&time={0}", (int)(endCopyTime - startCopyTime).TotalSeconds));

				}, (index, inculde) =>
				{

				}, Lang.Trans("首次初始化资源不消耗流量,请稍等片刻"), false);
			});
		}
		
		public string GetVersion()
		{
			return GameController.Version.ToString();
		}
		
		/// <summary>
		/// Loading chain used by GOGO and by a loader. FContent.Init runs first, then
		/// CopyDefaultResource. When the copy ends, a vSync change to 2 is queued for Update and
		/// RequestNetResouce starts at once with callback. update is kept in s_server_update so
		/// every stage reports progress through it. Only exceptions thrown synchronously by
		/// FContent.Init are caught here; the later callbacks run outside this try.
		/// </summary>
		public void LoadResources(string resourceAddress, Action<float,string> update, Action callback)
		{
		    Debug.Log("enter LoadResources");
            s_server_update = update;

            try
            {
				FContent.Init(resourceAddress,() =>
				{
					//先复制预加载资源
					CopyDefaultResource(
						() =>
						{
							Invoke((timer) =>
							{
								// Runs from Update after the default copy; Start had set vSync to
								// 0.
								QualitySettings.vSyncCount = 2;
								return true;
							});

							#region 请求更新资源
							RequestNetResouce(callback);
							#endregion
						}
					);
				});
            }
            catch (Exception ex)
            {
                Logs.Error("LoadResouces fail.", ex);
            }
		}
		
		public void SetLoginCallback()
		{
			m_workflow.SetLoginCallback();
		}
		
		/// <summary>
		/// Downloads updated contents, then queues the login music when the SoundMusic preference
		/// is 1 (it defaults to 0, so music is off unless set). It then runs the Preloader and
		/// loads all contents. After loading, it initialises templates and the language table,
		/// tells FrmLogin the download finished unless a loader drives the UI, creates Workflow and
		/// loads the click frames, and only then runs callback. A LoadContents error is only
		/// logged.
		/// </summary>
		private void RequestNetResouce(Action callback)
		{
			FContent.RequestContents(s_server_update, () =>
			{
				#region 播放登录背景音乐
				Invoke((timer) =>
				{
					if (PlayerPrefs.GetInt("SoundMusic", 0) == 1)
					{
						AudioManager.PlayBackground("resources/audios/Login", true);
					}
					
					return true;
				});
				#endregion
				
                Preloader.Do(() =>
                {
                    FContent.LoadContents(() =>
					{
						Templates.InitTemplate(new Utils.TemplateResourceReader());
						Lang.InitLangString(FContent.LoadText("resources/data/Lang.xml"));

						if (!FromLoader)
						{
							FrmLogin.DownloadFinish();
						}
						
						m_workflow = new Workflow(this);
						int frame = 18;
						List<FImage> list = new List<FImage>();
						// Frames are named with four-digit numbers, so i = 7 loads click0007.png.
						// 18 frames over the effect's 500 ms life give about 28 ms per frame.
						for (int i = 1; i <= frame; i++)
						{
							list.Add(FContent.LoadImage(string.Format("{0}点击动画/click{1:D4}.png", FContent.PATH_UI, i)));
						}
						clickEffectImage = list.ToArray();
						
						if (callback != null)
						{
							callback();
						}
					}, s_server_update, (error) =>
					{
						Logs.Error(error);
					});
				}, s_server_update);
			});
		}
		
		/// <summary>
		/// Needs m_workflow, so it is only valid after RequestNetResouce has loaded contents.
		/// </summary>
		public void LogOut()
		{
			m_workflow.IsFirstLoaded = false;
		}
		
		/// <summary>
		/// Progress callback shared by the content loading stages.
		/// </summary>
		private static Action<float, string> s_server_update;
		
		/// <summary>
		/// Stops a second login from starting while one is in progress. Only the NetStateConnect
		/// handler that Start installs in loader mode clears it.
		/// </summary>
		private static bool s_server_connecting = false;
		/// <summary>
		/// Success callback for the pending login. The loader-mode result handlers call it and then
		/// clear it.
		/// </summary>
		internal static Action s_server_onLogin = null;
		
		private static Action<string> s_server_onLoginFailed = null;
		
		/// <summary>
		/// Token login on game zone 0.
		/// </summary>
		public string LoginPlatfromServer(string serverHost, int port, string token, Action onLogin, Action<string> onLoginFailed)
		{
			return LoginPlatfromServer2(serverHost, port, token, onLogin, onLoginFailed, 0);
		}
		
		/// <summary>
		/// Stores the callbacks even when a login is already running. A repeated call therefore
		/// replaces the pending attempt's callbacks without sending anything. Returns an empty
		/// string when a login starts, or a translated busy message otherwise. The network world is
		/// started before Login2, which also sends the channel id.
		/// </summary>
		public string LoginPlatfromServer2(string serverHost, int port, string token, Action onLogin, Action<string> onLoginFailed, int gameZoneId)
		{
			s_server_onLogin = onLogin;
			s_server_onLoginFailed = onLoginFailed;
			
			if (!s_server_connecting)
			{
				s_server_connecting = true;
				s_account = token;
				GameCenter.Controller.Net.StartWorld();
				GameCenter.Controller.Login.Login2(serverHost, port, token, gameZoneId, Game.ChannelId);
			}
			else
			{
				return Lang.Trans("服务器正在连接");
			}
			
			return string.Empty;
		}
		
		private static string s_account;
		private static string s_password;
		
		/// <summary>
		/// Account and password login with the same guard and return convention as
		/// LoginPlatfromServer2, passing 0 as the last argument.
		/// </summary>
		public string LoginServer(string serverHost, int port, string account, string password, Action onLogin, Action<string> onLoginFailed)
		{
			s_server_onLogin = onLogin;
			s_server_onLoginFailed = onLoginFailed;
			
			if (!s_server_connecting)
			{
				s_server_connecting = true;
				s_account = account;
				s_password = password;
				
				GameCenter.Controller.Net.StartWorld();
				GameCenter.Controller.Login.Login(serverHost, port, account, password, 0);
			}
			else
			{
				return Lang.Trans("服务器正在连接");
			}
			
			return string.Empty;
		}

		/// <summary>
		/// Stops the network world and closes the network thread when Unity disables this
		/// component.
		/// </summary>
		void OnDisable()
		{
			Logs.Info("OnDisable");
			GameCenter.Controller.Net.StopWorld();
			NetController.CloseThread();
		}

		/// <summary>
		/// Runs before Start, so log output from Start onward reaches the Unity appender at every
		/// level.
		/// </summary>
		private void Awake()
		{
			Logs.AddAppender(new Utils.Unity3DDebugAppender() { Level = LogMessageType.All });
		}
		
		/// <summary>
		/// Coroutine run by Unity. It finds the font shader, loading a cached or downloaded asset
		/// bundle if the build lacks it. It turns off anti-aliasing, shadows and vSync, keeps the
		/// screen awake, records the UI thread and creates the form list and graphics. Without a
		/// loader it then loads the startup content itself; with one it installs the login and
		/// connection handlers instead. DCAgent's SDK is initialised last in both cases.
		/// </summary>
		public IEnumerator Start()
		{
            //load shader
            Shader shader = Shader.Find("FontShader");
            if (shader == null)
            {
                using (WWW www = WWW.LoadFromCacheOrDownload("http://cdn.example/android_hd/resources/assetbundle/android/Assets.Resources.FontShader.zip", 11))
                {
                    // The coroutine pauses here until the bundle is available.
                    yield return www;
                    if (www.error != null)
                    {
                        Logs.Error(www.error);
                    }
                    shader = (Shader)Instantiate(www.assetBundle.mainAsset);
                }
            }
            QualitySettings.antiAliasing = 0;
            QualitySettings.shadowCascades = 0;
            QualitySettings.shadowDistance = 0;
            QualitySettings.shadowProjection = ShadowProjection.CloseFit;
            QualitySettings.vSyncCount = 0;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

			m_lastUpdateTime = DateTime.Now;
			
            UIThread = Thread.CurrentThread;

			m_formList = new List<FrmBase>();
			
			m_graphics = new FGraphics(shader);
            FGraphics.MIN_DPI = 1f;
			
			if (!FromLoader)
			{
                // The address comes from the RuntimePlatform static, not from the device. A
                // platform not listed here leaves RESOURCE_ADDRESS as it was.
                if (RuntimePlatform == RuntimePlatform.Android)
				{
					RESOURCE_ADDRESS = "http://192.168.2.48/Adv/android";
				}
                else if (RuntimePlatform == RuntimePlatform.IPhonePlayer)
				{
					RESOURCE_ADDRESS = "http://192.168.2.83:81/ios";
				}
                else if (RuntimePlatform == RuntimePlatform.WP8Player)
				{
					RESOURCE_ADDRESS = "http://192.168.2.83:81/wp/wp";
				}

                Debug.Log("RESOURCE: " + RESOURCE_ADDRESS);

				FContent.Init(RESOURCE_ADDRESS,() =>
				{
                    // The startup file copy runs from Update through Invoke, once FContent has
                    // initialised.
                    Invoke((tt2) => {
                        List<string> streamingAssetsInculde = new List<string>() { 
							"resources/data/Lang.xml",
							"resources/images/font/config_0.bin",
							"resources/images/ui/login/config_0.bin",
							"resources/images/ui/版本公告/config_0.bin",
							"resources/images/ui/floatmessage/config_0.bin",
							"resources/images/font/texture_0.pvr", //纹理
							"resources/images/ui/login/texture_0.pvr",
							"resources/images/ui/版本公告/texture_0.pvr",
							"resources/images/ui/floatmessage/texture_0.pvr",
						};

                        // Android also copies the .apvr variants of the four texture files.
                        if (RuntimePlatform == RuntimePlatform.Android)
                        {
                            streamingAssetsInculde.Add("resources/images/font/texture_0.apvr");
                            streamingAssetsInculde.Add("resources/images/ui/login/texture_0.apvr");
                            streamingAssetsInculde.Add("resources/images/ui/版本公告/texture_0.apvr");
                            streamingAssetsInculde.Add("resources/images/ui/floatmessage/texture_0.apvr");
                        }

                        // Copies the startup font and UI files without a progress callback.
                        // Loading starts at index 1, skipping Lang.xml, which RequestNetResouce
                        // reads later. The startup forms are then built, FrmLogin shown and
                        // drawing enabled. The full resource load starts now through GOGO, unless
                        // a GameSplash is assigned, in which case only flagGOGO is set.
                        FContent.CopyStreamFilesToSDCard(streamingAssetsInculde.ToArray(), 0, null, () =>
                        {
                            for (int i = 1; i < streamingAssetsInculde.Count; ++i)
                            {
                                FContent.LoadContent(streamingAssetsInculde[i]);
                            }

                            InitStartupForms();
                            FrmLogin.Show();

                            m_start = true;

                            #region study
                            if (GameSplash != null)
                            {
                                flagGOGO = true;
                            }
                            else
                            {
                                GOGO();
                            }


#endregion
                        });

                        return true;
                    });
				});
			}
			else
			{
				// Loader-mode result handler. On success, the stored login callback runs, drawing
				// is enabled and both callbacks are cleared. On a version mismatch, the failure
				// callback receives versioncheckfail; any other result passes the enum's
				// description. The callbacks are kept after a failure.
				GameCenter.Controller.Login.LoginServerRet += (s, e) =>
				{
					Logs.Info("login result:" + e.Result.ToString());
					if (e.Result == LoginServerResult.Success)
					{
						if (s_server_onLogin != null)
							s_server_onLogin();

						m_start = true;

						s_server_onLoginFailed = null;
						s_server_onLogin = null;

					}
					else if (e.Result == LoginServerResult.Version)
					{
						if (s_server_onLoginFailed != null)
							s_server_onLoginFailed("versioncheckfail");
					}
					else
					{
						string reason = UIUtils.GetEnumDescription(e.Result);
						if (s_server_onLoginFailed != null)
							s_server_onLoginFailed(reason);
					}
				};
				
				// Same handling for the second login result event.
				GameCenter.Controller.Login.LoginServerRet2 += (s, e) =>
				{
					Logs.Info("login result:" + e.Result.ToString());
					if (e.Result == LoginServerResult.Success)
					{
						if (s_server_onLogin != null)
							s_server_onLogin();

						m_start = true;

						s_server_onLoginFailed = null;
						s_server_onLogin = null;
					}
					else if (e.Result == LoginServerResult.Version)
					{
						if (s_server_onLoginFailed != null)
							s_server_onLoginFailed("versioncheckfail");
					}
					else
					{
						string reason = UIUtils.GetEnumDescription(e.Result);
						if (s_server_onLoginFailed != null)
							s_server_onLoginFailed(reason);
					}
				};
				
				// Connection events during a relogin or after a successful login are ignored.
				// Otherwise the connecting flag is cleared so a new login can start, and a failed
				// connection reports a translated timeout through the failure callback.
				GameCenter.Controller.Net.NetStateConnect += (s, e) =>
				{
					Logs.Info("connect event result:{0}", e.IsConnected);
					if (GameCenter.Controller.Login.IsReLogining || GameCenter.Controller.Login.IsLoginSuccess)
					{
						return;
					}
					s_server_connecting = false;
					if (!e.IsConnected)
					{
						if (s_server_onLoginFailed != null)
						{
							s_server_onLoginFailed(Lang.Trans("登录超时"));
						}
					}
				};
			}

            DCAgent.getInstance().initSdk();
		}

		/// <summary>
		/// Starts the full resource load with FrmLogin.SetData as the progress callback. Once the
		/// load finishes, the network world is started from Update.
		/// </summary>
		public void GOGO()
		{
			LoadResources(RESOURCE_ADDRESS, FrmLogin.SetData, () =>
			{
				Invoke((time) => { GameCenter.Controller.Net.StartWorld(); return true;});
			});
		}
		
		public void OnEnable()
		{
		    
		}
		
		/// <summary>
		/// Losing focus reports a pause and regaining it reports a resume, both stamped with the
		/// current server time.
		/// </summary>
		public void OnApplicationFocus(bool isfocus)
		{
			GameCenter.Controller.System.ClinetPauseStatus(!isfocus, OneServer.NowTime);
		}
		
		/// <summary>
		/// Time from which CheckUserGuid measures its 600 ms settle delay.
		/// </summary>
		private DateTime lastCheckTime = DateTime.Now;
		
		private int temp = 3;
		
		
		/// <summary>
		/// Per-frame loop, and its order matters. Player and task refresh, the back key, the guide
		/// check and input come first. Between Begin and End, forms are drawn bottom to top, click
		/// effects drawn, forms updated top to bottom, Invoke tasks run, then fly icons, tweens,
		/// guide marks and the marquee. Any exception is logged once per distinct message and
		/// rethrown.
		/// </summary>
		public void Update()
		{
			if (m_graphics == null)
				return;

			try
			{
				int cell = (int)(DateTime.Now - m_lastUpdateTime).TotalMilliseconds;
				m_lastUpdateTime = DateTime.Now;

                // Frame time in milliseconds from Unity's smoothed delta; for example 0.0167 s
                // gives 16, the fraction being dropped.
                cell = (int)(UnityEngine.Time.smoothDeltaTime * 1000);

				GameCenter.Controller.Player.RefreshPlayer();

				GameCenter.TaskManager.RunAllTask();
				
				if (UnityEngine.Input.GetKeyDown(KeyCode.Escape))
				{
					LoginProxy.Exit();
				}
				
				CheckUserGuid();
				
				FInput.Update();

				m_graphics.Begin();
				if (m_start)
				{
					for (int i = 0; i < m_formList.Count; i++)
					{
						FrmBase frm = m_formList[i];
						
						if (frm.IsVisable)
						{
							frm.Draw(m_graphics);
							
							// Later entries overwrite the flag, so it ends up describing the
							// topmost visible form other than the menus and FrmInfo.
							if (!(frm is FrmTopMenu || frm is FrmBottomMenu || frm is FrmInfo))
							{
								if (frm is FrmAdv)
									m_lastUpdateIsAdvForm = true;
								else
									m_lastUpdateIsAdvForm = false;
							}
						}
					}

					if (AdvGame.FScene.Input.FInput.MouseType == FMouseType.Down)
					{
						// A press adds a 500 ms effect at the pointer position.
						ClickEffect clickEffect = new ClickEffect(FInput.MouseX, FInput.MouseY, 500);
						m_clickEffects.Add(clickEffect);
					}

					if (clickEffectImage != null)
					{
						// Each effect loses the frame's milliseconds and is removed at zero, with
						// i stepped back so the next item is not skipped. The image index grows
						// with elapsed life: with 250 ms left of 500 and 18 frames it is (1 - 0.5)
						// * 18 = 9. The image is drawn with its origin shifted by (-102, -78) from
						// the press point.
						for (int i = 0; i < m_clickEffects.Count; i++)
						{
							ClickEffect e = m_clickEffects[i];
							e.LeftTime -= cell;
							if (e.LeftTime <= 0)
							{
								m_clickEffects.Remove(e);
								i--;
							}
							else
							{
								m_graphics.Opacity = 1;
								m_graphics.Scale = 1;
								m_graphics.Draw(clickEffectImage[(int)((1 - (float)e.LeftTime / 500) * clickEffectImage.Length)], (e.X - 102), (e.Y - 78), 100000000);
							}
						}
					}
					
					// Updating in reverse gives the topmost form the frame first.
					for (int i = m_formList.Count - 1; i >= 0; i--)
					{
						FrmBase frm = m_formList[i];
						if (frm.IsVisable)
						{
							frm.Update(cell);
						}
					}
				}

				// Tasks queued since the last pass join the run list here, after the forms have
				// drawn and updated.
				if (m_willAddInvokeActions.Count > 0)
				{
					m_invokeActions.AddRange(m_willAddInvokeActions);
					
					m_willAddInvokeActions.Clear();
				}

				if (m_invokeActions.Count > 0)
				{
					// Each task gets the frame's milliseconds added to Timer and one added to
					// Frame, and runs once Frame reaches DelayFrame. A true result removes it. A
					// throw is logged and counted, and the task is dropped on a failure where the
					// count read before incrementing is already above 3. With a count starting at
					// 0, the task survives four failures and is dropped on the fifth.
					for (int i = 0; i < m_invokeActions.Count; i++)
					{
						m_invokeActions[i].Timer += cell;
						m_invokeActions[i].Frame++;
						
						if (m_invokeActions[i].Frame >= m_invokeActions[i].DelayFrame)
						{
							try
							{
								m_invokeActions[i].IsDone = m_invokeActions[i].Func(m_invokeActions[i].Timer);
								if (m_invokeActions[i].IsDone)
								{
									m_invokeActions.RemoveAt(i);
									i--;
								}
							}
							catch (Exception ex)
							{
								Logs.Error("run game.invoke fail.", ex);
								
								if (m_invokeActions[i].ErrorCount++ > 3)
								{
									m_invokeActions.RemoveAt(i);
									i--;
								}
							}
						}
					}
				}

                // Each fly-icon queue advances by the frame time and draws itself. A queue that
                // finishes removes itself through flyIcon_EndFlyIconEvent.
                if (m_start && m_flyIcons != null)
                {
                    for (int i = 0; i < m_flyIcons.Count; ++i)
                    {
                        var item = m_flyIcons[i];
                        if (item != null)
                        {
                            item.Update(cell);
                            item.Draw(m_graphics);
                        }
                    }
                }
				
				TweenLite.Update(cell);
				
				
				
				// Guide component marks are drawn only once templates are loaded and
				// EnableGuidSwitchTrigger is on.
				if (Templates.IsDataLoaded && EnableGuidSwitchTrigger && FrmUserGuid != null)
				{
					FrmUserGuid.DrawComponentsMark(m_graphics);
				}
				if (m_start && CMarqueeText != null)
				{
					CMarqueeText.Update(cell);
					CMarqueeText.Draw(m_graphics);
				}
				
				m_graphics.End();
			}
			catch (Exception ex)
			{
				// Repeats of the same message are logged only once, until a different message
				// appears; the exception is still rethrown every time.
				if (ex.Message != lastLogMessage)
				{
					Logs.Error(ex.ToString());
				}
				lastLogMessage = ex.Message;
				throw;
			}
			

		}
		
		private string lastLogMessage;
		
        /// <summary>
        /// Starts reward icons flying from the given components, but only while both FrmAdv and
        /// FrmTopMenu are visible; otherwise the request is dropped. The queue stays in m_flyIcons
        /// until its end event fires.
        /// </summary>
        public void FlyIconToPlayer(ComponentBase[] anis, TempGoodsBelongTypes[] types)
		{
            if (!FrmAdv.IsVisable || !FrmTopMenu.IsVisable)
			{
				return ;
			}
			else
			{
				FlyIconQueue flyIcon = new FlyIconQueue(FrmAdv);

			    flyIcon.CreateFlyIconQueue(anis, types);
                flyIcon.EndFlyIconEvent += flyIcon_EndFlyIconEvent;

				m_flyIcons.Add(flyIcon);
			}
		}
		
        /// <summary>
        /// Removes the finished queue and unsubscribes, so the queue no longer holds a reference to
        /// this handler.
        /// </summary>
        void flyIcon_EndFlyIconEvent(object sender, EndFlyIconEventArgs e)
        {
            if (e.EndFlyIcons != null)
            {
                m_flyIcons.Remove(e.EndFlyIcons);
                e.EndFlyIcons.EndFlyIconEvent -= flyIcon_EndFlyIconEvent;
            }
        }
		
		private void DoFlyIconToPlayer(Dictionary<string, ComponentBase> clist)
		{
		}
        
		/// <summary>
		/// Unity calls this after the camera renders; m_graphics.Flush runs here once per frame
		/// while graphics exist.
		/// </summary>
		void OnPostRender()
		{
			if (m_graphics != null)
		        m_graphics.Flush();
		}
		
		/// <summary>
		/// True only if the player has the level with levelId and its CompleteEvent entry at
		/// eventId is Finish; an unknown level gives false.
		/// </summary>
		private bool CheckGameLevelEvent(int levelId, int eventId)
		{
			var gameLevel = GameCenter.Controller.Model.PlayerGameLevel.GameLevels.FirstOrDefault(o => o.GameLevelId == levelId);
			if (gameLevel == null)
				return false;
			return gameLevel.CompleteEvent[eventId] == AdventureEventStatus.Finish;
		}
		
		/// <summary>
		/// Decides whether to start a new-player guide. Every gate that resets lastCheckTime
		/// restarts a 600 ms wait. A guide therefore appears only after the adventure or mining
		/// view has been open, idle and free of the guide, sign-in and pending offline-reward
		/// windows for 600 ms in a row. Only a FrmRecordClient as the last shown view is checked,
		/// and a guide is shown only when no Workflow windows are queued.
		/// </summary>
		private void CheckUserGuid()
		{
			if (!EnableCheckUserGuid)
				return;
			
			// An input object being handled counts as activity, so the wait restarts.
			if (FInput.handleObject != null)
			{
				lastCheckTime = DateTime.Now;
				return;
			}
			
			if (FrmAdv == null || FrmUserGuid == null || FrmOfflineReward == null)
			{
				lastCheckTime = DateTime.Now;
				return;
			}
            
			// A returning player with a current level waits until the offline-reward window has
			// first appeared. With no current level, that wait is marked as done.
			if (FrmOfflineReward != null && !Game.IsNewPlayer)
			{
				if (GameCenter.Controller.Model.PlayerGameLevel.CurrentGameLevelId > 0)
				{
					if (!FrmOfflineReward.IsFirstShowed)
					{
						lastCheckTime = DateTime.Now;
						return;
					}
				}
				else
				{
					FrmOfflineReward.IsFirstShowed = true;
				}
			}
			
			if ((!FrmAdv.IsVisable && !FrmMining.IsVisable) || FrmUserGuid.IsVisable)
			{
				lastCheckTime = DateTime.Now;
				return;
			}
			
			
			// Example: after the last reset at time t, every check returns here until t + 600 ms.
			if ((DateTime.Now - lastCheckTime).TotalMilliseconds < 600)
				return;
            
			if (FrmSignin.IsVisable)
			{
				lastCheckTime = DateTime.Now;
				return;
			}
			
			bool isUseForm = false;
			FrmRecordClient userWindow = null;
			
			// Only a FrmRecordClient carries a window type; any other last-shown form ends the
			// check.
			if (m_lastInForm is FrmRecordClient)
			{
				isUseForm = true;
				userWindow = m_lastInForm as FrmRecordClient;
			}
			else
			{
				return;
			}
			
			if (isUseForm)
			{
				UserGuidTemplate userGuide = null;
				
				//一些特殊的窗口判断新手引导值
                if (userWindow.WimdowsType == WimdowsType.Adventure)
				{
					// The adventure condition list is built once and kept. Each entry pairs a
					// guide type with a condition, and some entries add a callback that marks the
					// guide done through UpdateUserGuidStatus; Check returns the template it
					// selects.
					if (advFrmUserCheckManager == null)
					{
						advFrmUserCheckManager = new UserGuidCheckManager();
						advFrmUserCheckManager.Append(UserGuidTypes.AdvWindowClickPlayer, () =>
						{
							if (GameCenter.Controller.Model.PlayerGameLevel.CurrentGameLevelId < 1)
								return true;
							return false;
						}, null);
						// Example: with heroes at indices 0–2, hero 1 not out fighting and fewer
						// heroes out than MaxWorker, this guide applies. The first test only makes
						// sure that some hero is not out fighting.
						advFrmUserCheckManager.Append(UserGuidTypes.AdvWindowClickHero, () =>
						{
							if (GameCenter.Controller.Model.HeroTeam.Heros.FirstOrDefault(o=>!o.IsOutFight) != null)
							{
								return GameCenter.Controller.Model.HeroTeam.CurrentOutHeroCount < GameCenter.Controller.Model.HeroTeam.MaxWorker
									&& GameCenter.Controller.Model.HeroTeam.Heros.Count > 1 && !GameCenter.Controller.Model.HeroTeam.Heros[1].IsOutFight;
							}
							return false;
						}, null);
						advFrmUserCheckManager.Append(UserGuidTypes.AdvWindowClickGameBoxBtn, () =>
						{
							return GameCenter.Controller.Player.IsGameLevelGameBoxOk;
						}, null);
						advFrmUserCheckManager.Append(UserGuidTypes.AdvWindowClickEvent, () =>
						{
							return GameCenter.Controller.Player.IsFirstGameLevelEventOk;
						}, null);
						// Guides tied to level events become true once that level's event is
						// finished; for instance, level 5 events 0, 1 and 2 drive the reward,
						// battle and result guides.
						advFrmUserCheckManager.Append(UserGuidTypes.AfterAdvWindowClickEvent, () =>
						{
							return CheckGameLevelEvent(1, 0);
						}, () =>
						{
							GameCenter.Controller.Player.UpdateUserGuidStatus(UserGuidTypes.AfterAdvWindowClickEvent);
						});
						advFrmUserCheckManager.Append(UserGuidTypes.AdvWindowClickEventLeftBtn, () =>
						{
							return GameCenter.Controller.Player.IsSecondGameLevelEventOk;
						}, null);
						advFrmUserCheckManager.Append(UserGuidTypes.AdvWindowClickEventRightBtn, () =>
						{
							return GameCenter.Controller.Player.IsThreeGameLevelEventOk;
						}, null);
						// The eat guide applies while strength is below the most that can be eaten
						// and CheckUserGuid for AdventureFood is true.
						advFrmUserCheckManager.Append(UserGuidTypes.AdvWindowClickEat, () =>
						{
							return GlobalTemplate.Player.CanEatMaxStrength > GameCenter.Controller.Model.Res.Strength && GameCenter.Controller.Player.CheckUserGuid(UserGuidTypes.AdventureFood);
						}, null);
						// The first arrow guide needs more than one known level while on level 1;
						// the second needs more than two levels while below level 3.
						advFrmUserCheckManager.Append(UserGuidTypes.ArrowGoToPassCheck1, () =>
						{
							return GameCenter.Controller.Model.PlayerGameLevel.GameLevels.Count > 1 && GameCenter.Controller.Model.PlayerGameLevel.CurrentGameLevelId == 1;
						}, null);
						advFrmUserCheckManager.Append(UserGuidTypes.ArrowGoToPassCheck2, () =>
						{
							return GameCenter.Controller.Model.PlayerGameLevel.GameLevels.Count > 2 && GameCenter.Controller.Model.PlayerGameLevel.CurrentGameLevelId < 3;
						}, null);
                        
						advFrmUserCheckManager.Append(UserGuidTypes.HeroWindowClickEmpty, () =>
						{
							if (GameCenter.Controller.Player.IsOpenMenu(MenuTypes.Recruit))
							{
								return FrmEmploy.HasEmployGoods() && GameCenter.Controller.Player.CheckUserGuid(UserGuidTypes.HeroRecruit);
							}
							return false;
						}, null);
						advFrmUserCheckManager.Append(UserGuidTypes.HeroWindowClickWeapon, () =>
						{
							if (GameCenter.Controller.Player.IsOpenMenu(MenuTypes.WeaponUpgrade))
                                return GameCenter.Controller.Bag.HasUpgradeWeaponGoods(0) && GameCenter.Controller.Player.CheckUserGuid(UserGuidTypes.HeroWeaponForging);
							return false;
						}, null);
						advFrmUserCheckManager.Append(UserGuidTypes.AdvWindowClickPlayer2, () =>
						{
							if (GameCenter.Controller.Model.HeroTeam.Heros.FirstOrDefault(o=>!o.IsOutFight) != null)
							{
                                return GameCenter.Controller.Model.HeroTeam.CurrentOutHeroCount < GameCenter.Controller.Model.HeroTeam.MaxWorker
								&& GameCenter.Controller.Model.HeroTeam.Heros.Count > 2 && !GameCenter.Controller.Model.HeroTeam.Heros[2].IsOutFight;
							}
							return false;
						}, null);
						advFrmUserCheckManager.Append(UserGuidTypes.HeroWindowClickWeaponLeftBtn, () =>
						{
							if (GameCenter.Controller.Model.HeroTeam.Heros.FirstOrDefault(o=>!o.IsOutFight) != null)
							{
                                return GameCenter.Controller.Model.HeroTeam.CurrentOutHeroCount < GameCenter.Controller.Model.HeroTeam.MaxWorker
								&& GameCenter.Controller.Model.HeroTeam.Heros.Count > 3 && !GameCenter.Controller.Model.HeroTeam.Heros[3].IsOutFight;
							}
							return false;
						}, null);

						advFrmUserCheckManager.Append(UserGuidTypes.AdvWindowClickAhead, () =>
						{
							return CheckGameLevelEvent(3, 0);
						}, () =>
						{
							GameCenter.Controller.Player.UpdateUserGuidStatus(UserGuidTypes.AdvWindowClickAhead);
						});
						advFrmUserCheckManager.Append(UserGuidTypes.AdvWindowClickRush, () =>
						{
							return CheckGameLevelEvent(4, 0);
						}, () =>
						{
							GameCenter.Controller.Player.UpdateUserGuidStatus(UserGuidTypes.AdvWindowClickRush);
						});
						advFrmUserCheckManager.Append(UserGuidTypes.AdvWindowClickReward, () =>
						{
							return CheckGameLevelEvent(5, 0);
						}, () =>
						{
							GameCenter.Controller.Player.UpdateUserGuidStatus(UserGuidTypes.AdvWindowClickReward);
						});
						advFrmUserCheckManager.Append(UserGuidTypes.AdvWindowClickBattle, () =>
						{

							return CheckGameLevelEvent(5, 1);
						}, () =>
						{
							GameCenter.Controller.Player.UpdateUserGuidStatus(UserGuidTypes.AdvWindowClickBattle);
						});
						advFrmUserCheckManager.Append(UserGuidTypes.AdvWindowClickResult, () =>
						{
							return CheckGameLevelEvent(5, 2);
						}, () =>
						{
							GameCenter.Controller.Player.UpdateUserGuidStatus(UserGuidTypes.AdvWindowClickResult);
						});
						advFrmUserCheckManager.Append(UserGuidTypes.AdvWindowClickBoxOpen, () =>
						{
							return CheckGameLevelEvent(6, 1);
						}, () =>
						{
							GameCenter.Controller.Player.UpdateUserGuidStatus(UserGuidTypes.AdvWindowClickBoxOpen);
						});
						// Sign-in guide, checked after level 7 event 1 is finished. A non-zero
						// SignIn.Month, or an existing sign-in at index 1, marks the guide done
						// without showing it. When index 0 is signed, today can no longer be
						// signed and index 1 is not signed, the guide applies. In any other case
						// it opens FrmSignin if hidden and keeps waiting.
						advFrmUserCheckManager.Append(UserGuidTypes.Qiandao, () =>
						{
							if (CheckGameLevelEvent(7, 1))
							{
								//活动中没有签到等待下一次
								if (GameCenter.Controller.Model.SignIn.Month != 0)
								{
									GameCenter.Controller.Player.UpdateUserGuidStatus(UserGuidTypes.Qiandao);
									return false;
								}
								//如果当天已经签了不引导
								if (GameCenter.Controller.Model.SignIn.SignStatus[1].IsSignIn)
								{
									GameCenter.Controller.Player.UpdateUserGuidStatus(UserGuidTypes.Qiandao);
									return false;
								}
								else
								{
									if (GameCenter.Controller.Model.SignIn.SignStatus[0].IsSignIn && !GameCenter.Controller.GameActive.CanSignInToday() && !GameCenter.Controller.Model.SignIn.SignStatus[1].IsSignIn)
									{
										return true;
									}
								}
								
								//如果当前 签到窗口没有出来 弹出签到窗口让玩家前往签到
								if (!FrmSignin.IsVisable)
								{
									FrmSignin.Show();
								}
							}
							return false;
						}, () =>
						{
							GameCenter.Controller.Player.UpdateUserGuidStatus(UserGuidTypes.Qiandao);
						});
					}
					
					userGuide = advFrmUserCheckManager.Check();
					
					// With no adventure guide and the mining map menu open, mining and artifact
					// guides are tried in turn: first hidden mining, then waiting ore, then a new
					// artifact. For waiting ore, IsNeedGotoDigging chooses between the mining
					// window guide and the new ore guide.
					if (userGuide == null && GameCenter.Controller.Player.IsOpenMenu(MenuTypes.MiningMap))
					{
						if (GameCenter.Controller.Player.CheckUserGuid(UserGuidTypes.AdvWindowHideMining) && GameCenter.Controller.Player.CheckUserGuid(UserGuidTypes.MiningDig))
						{
							userGuide = Templates.UserGuidTemplate.FirstOrDefault(o => o.Type == UserGuidTypes.AdvWindowHideMining);
						}
						else if (FrmMining.HasWaitPickOre())
						{
							if (FrmMining.IsNeedGotoDigging())
							{
								if (GameCenter.Controller.Player.CheckUserGuid(UserGuidTypes.ShowMiningWindow) && GameCenter.Controller.Player.CheckUserGuid(UserGuidTypes.MiningPickOre1))
								{
									userGuide = Templates.UserGuidTemplate.FirstOrDefault(o => o.Type == UserGuidTypes.ShowMiningWindow);
								}
							}
							else
							{
								if (GameCenter.Controller.Player.CheckUserGuid(UserGuidTypes.ShowMiningWindow) && GameCenter.Controller.Player.CheckUserGuid(UserGuidTypes.MiningPickOre1))
								{
									userGuide = Templates.UserGuidTemplate.FirstOrDefault(o => o.Type == UserGuidTypes.MiningWindowClickNewOre);
								}
							}
						}
						else if (GameCenter.Controller.Player.CheckUserGuid(UserGuidTypes.AdvBattleWindowClickArtifact))
						{
							if (GameCenter.Controller.Player.CheckNewArtifact())
							{
								userGuide = Templates.UserGuidTemplate.FirstOrDefault(o => o.Type == UserGuidTypes.AdvBattleWindowClickArtifact);
							}
						}
					}
					
				}
				else if (userWindow.WimdowsType == WimdowsType.MiningMap)
				{
					// On the mining map itself, waiting ore picks one of the two left-button
					// guides according to IsNeedGotoDigging.
					if (FrmMining.HasWaitPickOre() && GameCenter.Controller.Player.CheckUserGuid(UserGuidTypes.ShowMiningWindow) && GameCenter.Controller.Player.CheckUserGuid(UserGuidTypes.MiningPickOre1))
					{
						if (FrmMining.IsNeedGotoDigging())
						{
							userGuide = Templates.UserGuidTemplate.FirstOrDefault(o => o.Type == UserGuidTypes.MiningWindowLeftBtn2);
						}
						else
						{
							userGuide = Templates.UserGuidTemplate.FirstOrDefault(o => o.Type == UserGuidTypes.MiningWindowLeftBtn);
						}
					}
				}
				
				// Guides wait while Workflow has queued windows, and IsNeedSwitchWindow is cleared
				// before the guide is shown.
				if (userGuide != null && Workflow.WindowQueueCount == 0)
				{
					FrmUserGuid.IsNeedSwitchWindow = false;
					FrmUserGuid.ShowGuid(userGuide.Id, false);
				}
				
				// Refreshes the gate tested at the top on every check that reaches a
				// FrmRecordClient window.
				EnableCheckUserGuid = GameCenter.Controller.Player.IsAllUserGuidFinish();
			}
		}

		/// <summary>
		/// Built lazily on the first adventure check.
		/// </summary>
		private UserGuidCheckManager advFrmUserCheckManager;

        /// <summary>
        /// Only writes to the Unity console.
        /// </summary>
        public static void ShowAndroidToast(string info)
        {
            Debug.Log(info);
        }

		/// <summary>
		/// When assigned, Start sets flagGOGO instead of calling GOGO.
		/// </summary>
		public GameSplash GameSplash;
		public bool flagGOGO = false;
    }
}
