/*
 * Builds and drives a full-screen window that lists the game's current business activities as
 * scrollable tabs across the top and shows the selected one's details below. The window pulls the
 * activities from the game-active controller, sorts them and makes one tab per activity. Selecting
 * a tab fills either a limited-time purchase panel, an invite-friends panel or a scrolling list of
 * reward rows, depending on the activity's type. Controller events push reward results, remaining
 * stock and status changes back into the window. A polled check runs every few frames to tell
 * whether any activity has a reward that can be claimed now.
 */
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.GameActive;
using Adventure.Client.Entity.Template;
using Adventure.Client.Logic.Controller.GameActive;
using Adventure.Client.Logic.Entity.Template.Fight;
using Adventure.Client.Utils;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.GameActive.Components;
using AdvGame.View.Forms.HeroView.Components;
using DogSE.Library.Time;
using DogSE.Library.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace AdvGame.View.Forms.GameActive
{
	internal class FrmNewActivity : FrmRecordClient
	{
		/// <summary>
		/// The reward shown in the limited-buy panel. It is set from the first reward of the
		/// selected limited-buy item and read when the reward border is clicked.
		/// </summary>
		private Reward m_LBReward;
		/// <summary>
		/// Set to true only when the selected limited-buy item has not reached its start time yet.
		/// It is reset to false on every reload and every selection.
		/// </summary>
		private bool isLBunstart;
		/// <summary>
		/// Records whether the player's status entry for the limited-buy item says the reward was
		/// already received. It is left unchanged when no status entry exists.
		/// </summary>
		private bool isReciveLBReawrd;
		private C3Panel2 m_background;
		private CButtonZoom btnClose;
		private CImage imgWinTitleBG;
		private CImage imgWinTitleFont;
		private CImage imgAllActivityBG;
		private CImage imgLeftArrows;
		private CImage imgRightArrows;
		/// <summary>
		/// Horizontal tab strip. Its draw and update callbacks index into titleItems, so the list
		/// and the strip always show the same count.
		/// </summary>
		private CDataListView titleDataList;
		/// <summary>
		/// Brown panel under the tab strip. The title bar, description text, reward list and
		/// limited-buy controls are all placed relative to it.
		/// </summary>
		private C3Panel2 pnlLimitActivity;
		private CImage imgLimitBG;
		private CCenterTextArea txtActityTitle;
		private CTextArea txtActityContext;
		/// <summary>
		/// Vertical list of reward rows for the selected activity. It reads activityItems through
		/// callbacks, and its top edge and height are recomputed on each selection so it starts
		/// below the description text.
		/// </summary>
		private CDataListView rewardDataList;
		private CImage imgLB_background;
		private CImage imgLB_paper;
		private CImage imgLB_RewardBorder;
		private CImage imgLB_RewardItem;
		private CHitArea hitViewReward;
		private CImage imgHeroColor;
		private FSprite spriteHero;
		private CImage imgLB_Shadow;
		private CTextArea lblLB_RewardNum;
		private CTextArea lblLB_SurplusGoodsNum;
		private CImage imgLB_OriPrice;
		private CTextArea lblLB_OriPrice;
		private CImage imgLB_LimitedPrice;
		private CCenterTextArea lblLB_LimitedPrice;
		private CButtonZoom btnLB_RushBuy;
		private CImage btnLB_Bought;
		private CCenterTextArea lblLB_TimeNotice;
		private CTextCountdown tcdLB_Time;
		private CCenterTextArea lblAttentionNext;
		/// <summary>
		/// Panel shown instead of the reward list when an invite-friends activity is selected. It
		/// takes over the reward list's rectangle.
		/// </summary>
		private CNewActivityInviteFriendsPanel pnlInviteFriends;
		/// <summary>
		/// Bottom tip strip made of a background, a caption and a number. It shows the player's
		/// progress for recharge, consume, daily-login and once-recharge activities.
		/// </summary>
		private CImage imgDownTipsBG;
		private CTextArea txtDownTipsFont;
		private CTextArea txtDownTipsNum;

		public override FrmType Type
		{
			get
			{
				return FrmType.FillScreen;
			}
		}
		public override WimdowsType WimdowsType
		{
			get
			{
				return WimdowsType.FrmNewActivity;
			}
		}

		/// <summary>
		/// Index into both businessActiveItems and titleItems. A value of -1 means nothing is
		/// selected, which is what InitData sets when there are no activities.
		/// </summary>
		private int curActivityIndex = -1;
		/// <summary>
		/// Activities from every category, merged and sorted by descending Id. Index i here matches
		/// tab i in titleItems.
		/// </summary>
		private List<IBusinessActive> businessActiveItems = new List<IBusinessActive>();
		private FormComponentManager components = new FormComponentManager();
		private string baseFolder = FContent.PATH_UI + "精彩活动/";
		private Color brownColor = new Color(0.23137255f, 0.14117648f, 0.050980393f);
		private Color creamColor = new Color(1f, 1f, 0.85882354f);
		/// <summary>
		/// One tab per entry of businessActiveItems, in the same order. It is rebuilt from scratch
		/// on every InitData.
		/// </summary>
		private List<CNewActivityTitleItem> titleItems = new List<CNewActivityTitleItem>();
		/// <summary>
		/// Reward-row views for the selected activity only. It is cleared and refilled on each
		/// selection, and the reward list draws from it.
		/// </summary>
		private List<CNewActivityItem> activityItems = new List<CNewActivityItem>();
		/// <summary>
		/// Every control that belongs to the limited-buy panel. ShowOrHideLimitBuy toggles them
		/// together, so a new limited-buy control must be added here or it stays visible on other
		/// activities.
		/// </summary>
		private List<ComponentBase> hideLimitBuy = new List<ComponentBase>();

		/// <summary>
		/// The controls must exist before anything touches them, so InitForm runs first. The
		/// limited-buy panel and the "next time" notice then start hidden until an activity is
		/// selected.
		/// </summary>
		public FrmNewActivity(Game game) : base(game)
		{
			this.InitForm();
			this.ShowOrHideLimitBuy(false);
			this.lblAttentionNext.IsVisval = false;
			// These three controller events let server replies refresh the window: reward results,
			// stock updates and activity status changes.
			GameCenter.Controller.GameActive.GetBusinessActiveRewardReturn += new EventHandler<GetBusinessActiveRewardResultEventArgs>(this.GameActive_GetBusinessActiveRewardReturn);
			GameCenter.Controller.GameActive.RefreshSurplusGoodsNum += new EventHandler<RefreshLimitedSurplusGoodsNumEventArgs>(this.GameActive_RefreshSurplusGoodsNum);
			GameCenter.Controller.GameActive.BusinessActiveStatusUpdate += new EventHandler<EventArgs>(this.GameActive_BusinessActiveStatusUpdate);
			this.btnLB_RushBuy.Click += new EventHandler(this.btnLB_RushBuy_Click);
			this.hitViewReward.Click += new EventHandler(this.hitViewReward_Click);
		}

		/// <summary>
		/// A status change from the controller triggers a full reload. The reload keeps the current
		/// tab when its index is still in range.
		/// </summary>
		private void GameActive_BusinessActiveStatusUpdate(object sender, EventArgs e)
		{
			this.InitData();
		}

		/// <summary>
		/// Opens a detail view for the limited-buy reward. Property and Item rewards go to the item
		/// view. Hero rewards look up the hero template by Param1 and go to the hero view. Any
		/// other reward type does nothing. The hit area is enabled only while a limited-buy
		/// activity is selected, and that selection is what sets m_LBReward.
		/// </summary>
		private void hitViewReward_Click(object sender, EventArgs e)
		{
			RewardEventType type = this.m_LBReward.Type;
			switch (type)
            {
                case RewardEventType.Property:
                case RewardEventType.Item:
                    this.Game.FrmRewardItemView.Show(this.m_LBReward);
                    break;
                case RewardEventType.Hero:
                    Hero heroTemplate = Templates.GetHeroTemplate(this.m_LBReward.Param1);
                    this.Game.FrmRechargeHeroView.Show(heroTemplate);
                    break;
                default: break;
            }
        }

		/// <summary>
		/// The cast assumes the current activity is a limited-buy one. The buy button is enabled
		/// only on that branch of OnSelectActiveItem, which is what keeps this cast valid.
		/// </summary>
		private void btnLB_RushBuy_Click(object sender, EventArgs e)
		{
			LimiteBuyActive limiteBuyActive = (LimiteBuyActive)this.businessActiveItems[this.curActivityIndex];
			int limitedPrice = limiteBuyActive.Item.LimitedPrice;
			// The purchase request goes out only when the player's Ingot balance covers the
			// limited price. For example, a balance of 80 against a price of 100 shows the popup
			// instead.
			if (GameCenter.Controller.Model.Res.Ingot >= limitedPrice)
            {
                GameCenter.Controller.GameActive.GetBusinessActiveReward(limiteBuyActive.Id, limiteBuyActive.Item.Id);
            }
            else
            {
                // The popup has OK and Cancel buttons. The callback opens the recharge-records
                // window only when the player confirms.
                FrmMessage.Popup(Lang.Trans("运营活动.限时抢购.元宝不足"), PopupStyle.OKCannecl, delegate (bool result)
                {
                    if (result)
                    {
                        this.Game.FrmRechargeRecords.Show();
                    }
                }
                );
            }
        }

		/// <summary>
		/// Updates the remaining-stock label from the server count. Any count of zero or below
		/// replaces the number with a fixed text and disables the buy button. A later positive
		/// count changes the label again but does not re-enable the button.
		/// </summary>
		private void GameActive_RefreshSurplusGoodsNum(object sender, RefreshLimitedSurplusGoodsNumEventArgs e)
		{
			if (e.Result > 0)
			{
				this.lblLB_SurplusGoodsNum.Text = e.Result + "";
				return;
			}
			this.lblLB_SurplusGoodsNum.Text = "售罄";
			this.btnLB_RushBuy.IsEnable = false;
		}

		/// <summary>
		/// On success, the current tab is re-selected with a forced refresh so its rows and buy
		/// state show the new status. Every tab then rechecks its hint marker, because claiming one
		/// reward can change the hints.
		/// </summary>
		private void GameActive_GetBusinessActiveRewardReturn(object sender, GetBusinessActiveRewardResultEventArgs e)
		{
			if (e.Result == GetBusinessActiveRewardResults.Success)
			{
                this.OnSelectActiveItem(this.curActivityIndex, true);
                foreach (CNewActivityTitleItem current in this.titleItems)
                {
                    current.CheckTitleHint();
                }
            }
			else
			{
				// On failure, the error is shown as a floating message whose text comes from the
				// result enum's description.
				FrmMessage.Float(UIUtils.GetEnumDescription(e.Result), 2000, null, null, null, 380f, true);
			}
		}
		/// <summary>
		/// Shows or hides the scroll arrows for the tab strip, and re-selects the limited-buy tab
		/// once its countdown runs out.
		/// </summary>
		protected override void OnUpdate(int milliseconds)
		{
			// The strip shows four 130-wide tabs, 520 in total, so arrows are needed only when
			// there are more than four.
			if (this.titleItems.Count > 4)
			{
				// num is the full strip width, num3 is the offset at the far end less a 60 margin,
				// and num4 is the 60 margin at the start. For example, 6 tabs give num = 780 and
				// num3 = 200. An OffsetX of 250 shows only the left arrow, 30 shows only the right
				// arrow and 100 shows both.
				int num = this.titleItems.Count * 130;
				int num2 = 60;
				int num3 = num - 520 - num2;
				int num4 = num2;
				this.imgRightArrows.IsVisval = false;
				this.imgLeftArrows.IsVisval = false;
				if (this.titleDataList.OffsetX >= num3)
				{
					this.imgLeftArrows.IsVisval = true;
				}
				else if (this.titleDataList.OffsetX <= num4)
				{
					this.imgRightArrows.IsVisval = true;
				}
				else
				{
					this.imgLeftArrows.IsVisval = true;
					this.imgRightArrows.IsVisval = true;
				}
			}
			else
			{
				this.imgRightArrows.IsVisval = false;
				this.imgLeftArrows.IsVisval = false;
			}
			// When the visible countdown reaches zero, the current tab is re-selected every 30th
			// frame so the limited-buy phase moves on, for example from "not started" to
			// "running". Once the end phase shows lblAttentionNext, this condition fails and the
			// polling stops.
			if (this.tcdLB_Time.IsVisval && this.tcdLB_Time.GetLeftTime() <= 0 && !this.lblAttentionNext.IsVisval && Time.frameCount % 30 == 0)
			{
                Debug.LogWarning("update");
                this.OnSelectActiveItem(this.curActivityIndex, true);
            }
			// All child controls, including the tab strip and reward list, update through the
			// component manager. Anything not added via AddChild gets no updates or draws.
			this.components.Update(milliseconds);
		}
		protected override void OnDraw(FGraphics g)
		{
			this.components.Draw(g);
		}
		/// <summary>
		/// The activity list is reloaded every time the window is shown, so it reflects the
		/// controller's current state.
		/// </summary>
		protected override bool OnShowing()
		{
			base.OnShowing();
			this.InitData();
			return true;
		}
		/// <summary>
		/// Clears the selection flag on every tab. OnSelectActiveItem then marks exactly one tab.
		/// </summary>
		public void TitleSelectClear()
		{
			foreach (CNewActivityTitleItem current in this.titleItems)
			{
				current.IsSelect = false;
			}
		}
		/// <summary>
		/// Rebuilds the activity list and the tabs from the controller, then re-selects a tab.
		/// </summary>
		private void InitData()
		{
			this.businessActiveItems.Clear();
			// Eight categories are merged into one list. The order of these calls does not matter
			// because the list is re-sorted by Id next.
			this.businessActiveItems.AddRange(GameCenter.Controller.GameActive.GetOnceRechargeBusinessActive());
			this.businessActiveItems.AddRange(GameCenter.Controller.GameActive.GetTotalRechargeBusinessActive());
			this.businessActiveItems.AddRange(GameCenter.Controller.GameActive.GetSpecificTimeOnlineBusinessActive());
			this.businessActiveItems.AddRange(GameCenter.Controller.GameActive.GetDailyLoginBusinessActive());
			this.businessActiveItems.AddRange(GameCenter.Controller.GameActive.GetTotalConsumeBusinessActive());
			this.businessActiveItems.AddRange(GameCenter.Controller.GameActive.GetLimitedBuyActive());
			this.businessActiveItems.AddRange(GameCenter.Controller.GameActive.GetLinkCallbackBusinessActive());
			this.businessActiveItems.AddRange(GameCenter.Controller.GameActive.GetInviteFriendsBusinessActive());
			// Higher Ids come first. Ties keep their merged order, because OrderByDescending is a
			// stable sort.
			this.businessActiveItems = this.businessActiveItems.OrderByDescending((IBusinessActive o) => o.Id).ToList<IBusinessActive>();
			// The tabs are recreated here, so existing tab objects and their selection state are
			// dropped. The selection is restored by index below.
			this.titleItems.Clear();
			foreach (IBusinessActive current in this.businessActiveItems)
			{
				CNewActivityTitleItem cNewActivityTitleItem = new CNewActivityTitleItem(this);
				cNewActivityTitleItem.SetData(current);
				this.titleItems.Add(cNewActivityTitleItem);
            }
            // Resets the limited-buy state before the re-selection below, so nothing from the
            // previous activity carries over.
            this.lblAttentionNext.IsVisval = false;
            this.isLBunstart = false;
            this.imgHeroColor.IsVisval = false;
            this.hitViewReward.IsEnable = false;
            this.btnLB_Bought.IsVisval = false;
            if (this.titleItems.Count > 0)
            {
				// Keeps the previous tab when its index is still valid, otherwise falls back to
				// the first tab. For example, index 5 with only 3 tabs left selects tab 0. The
				// forced refresh rebuilds the details even when the index is unchanged.
				this.OnSelectActiveItem((this.curActivityIndex >= 0 && this.curActivityIndex < this.titleItems.Count) ? this.curActivityIndex : 0, true);
			}
			else
			{
				// With no activities, the title shows a fixed text, the selection is cleared to
				// -1, and the reward rows and limited-buy panel are emptied.
				this.txtActityTitle.Text = Lang.Trans("当前没有任何活动");
				this.curActivityIndex = -1;
				this.activityItems.Clear();
				this.ShowOrHideLimitBuy(false);
			}
		}
		/// <summary>
		/// Maps a clicked tab object to its index by reference. If the object is not in the current
		/// list, for example a tab from before a reload, only a warning is logged.
		/// </summary>
		public void OnSelectActiveItem(CNewActivityTitleItem itemParam, bool isMustRefresh = false)
		{
			for (int i = 0; i < this.titleItems.Count; i++)
			{
				if (object.ReferenceEquals(this.titleItems[i], itemParam))
				{
					this.OnSelectActiveItem(i, isMustRefresh);
					return;
				}
			}
			Debug.LogWarning("没有找到CNewActivityTitleItem ");
		}
		/// <summary>
		/// Shows or hides all limited-buy controls at once and enables the buy button to match.
		/// Callers can then narrow the button state further, as the time-phase checks do.
		/// </summary>
		private void ShowOrHideLimitBuy(bool isLimitBuy)
		{
			foreach (ComponentBase current in this.hideLimitBuy)
			{
				current.IsVisval = isLimitBuy;
			}
			this.btnLB_RushBuy.IsEnable = isLimitBuy;
		}
		/// <summary>
		/// Toggles the three parts of the bottom progress strip together.
		/// </summary>
		private void ShowOrHideDownTips(bool isShow)
		{
			this.imgDownTipsBG.IsVisval = isShow;
			this.txtDownTipsFont.IsVisval = isShow;
			this.txtDownTipsNum.IsVisval = isShow;
		}
		/// <summary>
		/// Fills the detail area for the activity at index. This is the single place where the
		/// layout, limited-buy panel, invite panel and reward rows are switched between activity
		/// types.
		/// </summary>
		public void OnSelectActiveItem(int index, bool isMustRefresh = false)
		{
			// Indexes outside the activity list are ignored without changing the selection.
			if (index < 0 || index >= this.businessActiveItems.Count)
			{
				return;
			}
			// Re-selecting the same tab does nothing unless isMustRefresh is set. Refresh callers
			// such as reward results and countdown expiry pass true.
			if (this.curActivityIndex == index && !isMustRefresh)
			{
				return;
			}
			this.TitleSelectClear();
			this.curActivityIndex = index;
			this.titleItems[index].IsSelect = true;
			IBusinessActive businessActive = this.businessActiveItems[index];
			this.txtActityTitle.Text = businessActive.Title;
			this.txtActityContext.Text = businessActive.Content;
			// The reward list starts directly below the description text. Its height fills the
			// space up to 860 plus 30. For example, context Y 300 with text height 100 gives list
			// Y 400 and height 860 - 400 + 30 = 490.
			Vector2 textSize = this.txtActityContext.GetTextSize();
			this.rewardDataList.Y = (int)(this.txtActityContext.Y + textSize.y);
			this.rewardDataList.DrawSize = new Vector2(560f, 860f - this.rewardDataList.Y + 30f);
			// The input area is set to the draw area so clicks and scrolling match the visible
			// region.
			this.rewardDataList.InputSize = this.rewardDataList.DrawSize;
			// The invite panel is moved to the reward list's new origin, so it takes the same
			// place when it is shown.
			ProgressBarExtend.SetXY(this.pnlInviteFriends, this.rewardDataList.X, this.rewardDataList.Y);
			this.lblAttentionNext.IsVisval = false;
            this.isLBunstart = false;
            this.imgHeroColor.IsVisval = false;
            this.hitViewReward.IsEnable = false;
            this.btnLB_Bought.IsVisval = false;
            // Old rows and any hero sprite from the previous selection are removed before the new
            // activity builds its own.
            this.activityItems.Clear();
            // Removes hero sprites added by a previous limited-buy selection. Without this, each
            // selection would add another sprite to the component list.
            this.components.RemoveByType(typeof(FSprite));
            // Invite-friends activities swap the reward list for the invite panel. The panel
            // receives the list's rectangle as computed above.
            if (businessActive is InviteFriendsBusinessActive)
            {
                this.rewardDataList.IsEnable = false;
                this.rewardDataList.IsVisval = false;
                this.ShowOrHideDownTips(false);
                this.pnlInviteFriends.IsVisval = true;
                this.pnlInviteFriends.IsEnable = true;
                this.pnlInviteFriends.SetData(new Rect(this.rewardDataList.X,
                    this.rewardDataList.Y,
                    this.rewardDataList.DrawSize.x,
                    this.rewardDataList.DrawSize.y));
            }
            else
            {
                this.rewardDataList.IsEnable = true;
                this.rewardDataList.IsVisval = true;
				this.pnlInviteFriends.IsVisval = false;
				this.pnlInviteFriends.IsEnable = false;
			}
			// Limited-buy activities show the purchase panel. The description text is blanked so
			// it does not overlap the panel. All other types tell the server the player left every
			// limited-buy page.
			if (businessActive is LimiteBuyActive)
			{
				this.ShowOrHideLimitBuy(true);
				this.ShowOrHideDownTips(false);
				this.txtActityContext.Text = "";
				LimiteBuyActive limiteBuyActive = (LimiteBuyActive)businessActive;
				// Tells the controller the player is viewing this limited-buy page. The
				// stock-refresh event handled above presumably follows from this.
				GameCenter.Controller.GameActive.EnterLimitedBuyPage(limiteBuyActive.Id, limiteBuyActive.Item.Id);
                this.hitViewReward.IsEnable = true;
                // Only the first reward of the limited-buy item is shown. The item must have at
                // least one reward, or indexing fails.
                Reward reward = limiteBuyActive.Item.Rewards[0];
				this.m_LBReward = reward;
				RewardEventType type = reward.Type;
				switch (type)
                {
                    case RewardEventType.Property:
                        this.imgLB_RewardItem.IsVisval = true;
                        this.imgLB_Shadow.IsVisval = true;
                        this.lblLB_RewardNum.IsVisval = true;
                        IResouceTemplate resouceTemplate = Templates.GetResouceTemplate(reward.Param1);
                        // The reward icon is loaded from the icon folder by the template's IconId
                        // and centred inside the reward border.
                        this.imgLB_RewardItem.Image = FContent.LoadImage(FContent.PATH_ICON + resouceTemplate.IconId + ".png");
                        ProgressBarExtend.SetXY(this.imgLB_RewardItem, GloFunc.Ins.X(this.imgLB_RewardBorder, this.imgLB_RewardItem.Image), GloFunc.Ins.Y(this.imgLB_RewardBorder, this.imgLB_RewardItem.Image));
                        break;
                    case RewardEventType.Item:
						// This is the same as the Property case, with the three flags set in one
						// chained assignment.
						this.imgLB_RewardItem.IsVisval = (this.imgLB_Shadow.IsVisval = (this.lblLB_RewardNum.IsVisval = true));
						ItemTemplate itemTemplate = Templates.GetItemTemplate(reward.Param1);
						this.imgLB_RewardItem.Image = FContent.LoadImage(FContent.PATH_ICON + itemTemplate.IconId + ".png");
                        ProgressBarExtend.SetXY(this.imgLB_RewardItem, GloFunc.Ins.X(this.imgLB_RewardBorder, this.imgLB_RewardItem.Image), GloFunc.Ins.Y(this.imgLB_RewardBorder, this.imgLB_RewardItem.Image));
                        break;
                    case RewardEventType.Hero:
                        this.imgLB_RewardItem.IsVisval = false;
                        this.imgLB_Shadow.IsVisval = false;
                        this.lblLB_RewardNum.IsVisval = false;
                        this.imgHeroColor.IsVisval = true;
                        Hero heroTemplate = Templates.GetHeroTemplate(reward.Param1);
                        switch (heroTemplate.QualityType)
                        {
                            case QualityType.White:
                                this.imgHeroColor.Image = FContent.LoadImage(this.baseFolder + "WhiteLight.png");
                                break;
                            case QualityType.Green:
                                this.imgHeroColor.Image = FContent.LoadImage(this.baseFolder + "GreenLight.png");
                                break;
                            case QualityType.Blue:
                                this.imgHeroColor.Image = FContent.LoadImage(this.baseFolder + "BlueLight.png");
                                break;
                            case QualityType.Purple:
                                this.imgHeroColor.Image = FContent.LoadImage(this.baseFolder + "violetLight.png");
                                break;
                            // SplashGold and Gold share the yellow glow. Gold also gets the gold
                            // splash on the sprite below.
                            case QualityType.SplashGold:
                            case QualityType.Gold:
                                this.imgHeroColor.Image = FContent.LoadImage(this.baseFolder + "YellowLight.png");
                                break;
                        }
                        // The quality glow is centred in the reward border. The hero sprite is
                        // then created from the hero's IconId, offset by 55 and 90 inside the
                        // border, and added as a child so the next selection's RemoveByType can
                        // remove it.
                        ProgressBarExtend.SetXY(this.imgHeroColor, GloFunc.Ins.X(this.imgLB_RewardBorder, this.imgHeroColor.Image), GloFunc.Ins.Y(this.imgLB_RewardBorder, this.imgHeroColor.Image));
                        this.spriteHero = FSprite.CreateSpriteByID(heroTemplate.IconId, this);
                        ProgressBarExtend.SetXY(this.spriteHero, this.imgLB_RewardBorder.X + 55f, this.imgLB_RewardBorder.Y + 90f);
                        this.spriteHero.IsSplashGold = (heroTemplate.QualityType == QualityType.Gold);
                        this.AddChild(this.spriteHero);
                        break;
                }
				// Stock, prices and reward count are copied from the item. The count label is
				// right-aligned: its right edge sits 10 inside the shadow image's width from the
				// border's left.
				this.lblLB_SurplusGoodsNum.Text = limiteBuyActive.Item.SurplusGoodsNum + "";
				this.lblLB_OriPrice.Text = limiteBuyActive.Item.OriPrice + "";
				this.lblLB_LimitedPrice.Text = limiteBuyActive.Item.LimitedPrice + "";
				this.lblLB_RewardNum.Text = "+" + reward.Param2;
				// The label's X is first set to the right edge, then shifted left by the text
				// width. For example, a border X of 100, a shadow width of 120 and text width 30
				// give X = 100 + 120 - 10 - 30 = 180.
				this.lblLB_RewardNum.X = this.imgLB_RewardBorder.X + (float)this.imgLB_Shadow.Image.Width - 10f;
				this.lblLB_RewardNum.X -= this.lblLB_RewardNum.GetTextSize().x;
				// Three phases are compared against server time. Before the start time, buying is
				// disabled and the countdown runs to the start. Between start and end, buying is
				// enabled and the countdown runs to the end. After the end, buying is disabled,
				// the countdown is zero and the "next time" notice is shown.
				if (OneServer.NowTime < limiteBuyActive.Item.LimitedStartTime)
				{
					this.isLBunstart = true;
					this.btnLB_RushBuy.IsEnable = false;
					this.lblLB_TimeNotice.Text = Lang.Trans("运营活动.限时抢购.距离开始时间");
					// The countdown takes whole seconds, so fractions are dropped. For example,
					// 90.7 seconds left becomes 90.
					TimeSpan timeSpan = limiteBuyActive.Item.LimitedStartTime - OneServer.NowTime;
					int sec = (int)timeSpan.TotalSeconds;
					this.tcdLB_Time.SetLessTimeSec(sec);
				}
				else if (OneServer.NowTime < limiteBuyActive.Item.LimitedEndTime)
				{
					// Running phase, with the countdown measured to the end time.
					this.btnLB_RushBuy.IsEnable = true;
					this.lblLB_TimeNotice.Text = Lang.Trans("运营活动.限时抢购.距离结束时间");
					TimeSpan timeSpan = limiteBuyActive.Item.LimitedEndTime - OneServer.NowTime;
					this.tcdLB_Time.SetLessTimeSec((int)timeSpan.TotalSeconds);
				}
				else
				{
					// Ended phase. Showing lblAttentionNext here also stops OnUpdate from
					// re-selecting on the expired countdown.
					this.btnLB_RushBuy.IsEnable = false;
					this.lblLB_TimeNotice.Text = Lang.Trans("运营活动.限时抢购.时间到");
					this.tcdLB_Time.SetLessTimeSec(0);
					this.lblAttentionNext.IsVisval = true;
				}
				// The player's purchase state is looked up through the status entry whose ItemId
				// is 0. If it is marked received, the buy button is hidden and the bought marker
				// is shown in its place, whatever the time phase.
				PlayerBusinessActiveItemStatus playerBusinessActiveItemStatus = limiteBuyActive.Status.Items.FirstOrDefault((PlayerBusinessActiveItemStatus o) => o.ItemId == 0);
				if (playerBusinessActiveItemStatus != null)
				{
					if (playerBusinessActiveItemStatus.IsReciveReawrd)
					{
						this.btnLB_RushBuy.IsEnable = false;
						this.btnLB_RushBuy.IsVisval = false;
						this.btnLB_Bought.IsVisval = true;
						Debug.LogWarning("已抢购");
						this.isReciveLBReawrd = true;
					}
					else
					{
						this.isReciveLBReawrd = false;
					}
				}
				else
				{
					Debug.LogWarning("还未参加抢购活动");
				}
			}
			else
			{
				// Leaving a limited-buy tab notifies the controller for every limited-buy activity
				// in the list, not just the one last viewed.
				foreach (IBusinessActive current in this.businessActiveItems)
				{
					if (current is LimiteBuyActive)
					{
						LimiteBuyActive limiteBuyActive2 = (LimiteBuyActive)current;
						GameCenter.Controller.GameActive.LeaveLimitedBuyPage(limiteBuyActive2.Id, limiteBuyActive2.Item.Id);
					}
				}
				this.ShowOrHideLimitBuy(false);
			}
			// Each of the type checks below is a separate if, not else-if. Each builds one row
			// view per item and then sets the bottom strip's caption and progress value, or hides
			// the strip.
			if (businessActive is TotalRechargeBusinessActive)
			{
				TotalRechargeBusinessActive totalRechargeBusinessActive = (TotalRechargeBusinessActive)businessActive;
				BusinessActiveItem[] items = totalRechargeBusinessActive.Items;
				for (int i = 0; i < items.Length; i++)
				{
					BusinessActiveItem item = items[i];
					CTotalRechargeBusinessActiveItem cTotalRechargeBusinessActiveItem = new CTotalRechargeBusinessActiveItem(this);
					cTotalRechargeBusinessActiveItem.SetData(totalRechargeBusinessActive, item);
					this.activityItems.Add(cTotalRechargeBusinessActiveItem);
				}
				// The bottom strip shows the player's total-recharge progress. The same pattern
				// repeats below for consume, daily-login and once-recharge activities.
				this.ShowOrHideDownTips(true);
				this.txtDownTipsFont.Text = Lang.Trans("当前累计充值:");
				this.txtDownTipsNum.Text = totalRechargeBusinessActive.Status.Progress.ToString();
			}
			if (businessActive is TotalConsumeBusinessActive)
			{
				TotalConsumeBusinessActive totalConsumeBusinessActive = (TotalConsumeBusinessActive)businessActive;
				BusinessActiveItem[] items = totalConsumeBusinessActive.Items;
				for (int i = 0; i < items.Length; i++)
				{
					BusinessActiveItem item = items[i];
					CTotalConsumeBusinessActiveItem cTotalConsumeBusinessActiveItem = new CTotalConsumeBusinessActiveItem(this);
					cTotalConsumeBusinessActiveItem.SetData(totalConsumeBusinessActive, item);
					this.activityItems.Add(cTotalConsumeBusinessActiveItem);
				}
				this.ShowOrHideDownTips(true);
				this.txtDownTipsFont.Text = Lang.Trans("当前累计消费:");
				this.txtDownTipsNum.Text = totalConsumeBusinessActive.Status.Progress.ToString();
			}
			if (businessActive is DailyLoginBusinessActive)
			{
				DailyLoginBusinessActive dailyLoginBusinessActive = (DailyLoginBusinessActive)businessActive;
				BusinessActiveItem[] items = dailyLoginBusinessActive.Items;
				for (int i = 0; i < items.Length; i++)
				{
					BusinessActiveItem item = items[i];
					CDailyLoginBusinessActiveItem cDailyLoginBusinessActiveItem = new CDailyLoginBusinessActiveItem(this);
					cDailyLoginBusinessActiveItem.SetData(dailyLoginBusinessActive, item);
					this.activityItems.Add(cDailyLoginBusinessActiveItem);
				}
				this.ShowOrHideDownTips(true);
				this.txtDownTipsFont.Text = Lang.Trans("连续登陆天数:");
				this.txtDownTipsNum.Text = dailyLoginBusinessActive.Status.Progress.ToString();
			}
			// Timed-online activities use their own item type and show no progress strip.
			if (businessActive is SpecificTimeOnlineBusinessActive)
			{
				SpecificTimeOnlineBusinessActive specificTimeOnlineBusinessActive = (SpecificTimeOnlineBusinessActive)businessActive;
				SpecificTimeOnlineItem[] items2 = specificTimeOnlineBusinessActive.Items;
				for (int i = 0; i < items2.Length; i++)
				{
					SpecificTimeOnlineItem item2 = items2[i];
					CSpecificTimeOnlineBusinessActiveItem cSpecificTimeOnlineBusinessActiveItem = new CSpecificTimeOnlineBusinessActiveItem(this);
					cSpecificTimeOnlineBusinessActiveItem.SetData(specificTimeOnlineBusinessActive, item2);
					this.activityItems.Add(cSpecificTimeOnlineBusinessActiveItem);
				}
				this.ShowOrHideDownTips(false);
			}
			if (businessActive is OnceRechargeBusinessActive)
			{
				OnceRechargeBusinessActive onceRechargeBusinessActive = (OnceRechargeBusinessActive)businessActive;
				BusinessActiveItem[] items = onceRechargeBusinessActive.Items;
				for (int i = 0; i < items.Length; i++)
				{
					BusinessActiveItem item = items[i];
					COnceRechargeBusinessActiveItem cOnceRechargeBusinessActiveItem = new COnceRechargeBusinessActiveItem(this);
					cOnceRechargeBusinessActiveItem.SetData(onceRechargeBusinessActive, item);
					this.activityItems.Add(cOnceRechargeBusinessActiveItem);
				}
				this.ShowOrHideDownTips(true);
				this.txtDownTipsFont.Text = Lang.Trans("单次充值:");
				this.txtDownTipsNum.Text = onceRechargeBusinessActive.Status.Progress.ToString();
			}
			// Link-callback activities build rows from their own item type and hide the progress
			// strip.
			if (businessActive is LinkCallbackBusinessActive)
			{
				LinkCallbackBusinessActive linkCallbackBusinessActive = (LinkCallbackBusinessActive)businessActive;
				LinkCallbackBusinessActiveItem[] items3 = linkCallbackBusinessActive.Items;
				for (int i = 0; i < items3.Length; i++)
				{
					LinkCallbackBusinessActiveItem item3 = items3[i];
					CLinkCallbackBusinessActiveItem cLinkCallbackBusinessActiveItem = new CLinkCallbackBusinessActiveItem(this);
					cLinkCallbackBusinessActiveItem.SetData(linkCallbackBusinessActive, item3);
					this.activityItems.Add(cLinkCallbackBusinessActiveItem);
				}
				this.ShowOrHideDownTips(false);
			}
		}
		/// <summary>
		/// Returns true as soon as any activity in the checked categories has something to claim.
		/// Limited-buy and link-callback activities are not checked.
		/// </summary>
		private bool CanGet()
		{
			// For threshold activities, an item is claimable when its status entry exists and is
			// not marked received. With no status entry, it is claimable when the activity's
			// progress has reached the item's Num. For example, progress 500 against Num 300 with
			// no entry returns true.
			foreach (TotalRechargeBusinessActive current in GameCenter.Controller.GameActive.GetTotalRechargeBusinessActive())
			{
				BusinessActiveItem[] items = current.Items;
				for (int i = 0; i < items.Length; i++)
				{
					BusinessActiveItem item = items[i];
					// The status entry is matched by item Id. The same rule repeats for consume,
					// daily-login and once-recharge activities.
					PlayerBusinessActiveItemStatus playerBusinessActiveItemStatus = current.Status.Items.FirstOrDefault((PlayerBusinessActiveItemStatus o) => o.ItemId == item.Id);
					if (playerBusinessActiveItemStatus != null)
					{
						if (!playerBusinessActiveItemStatus.IsReciveReawrd)
						{
							return true;
						}
					}
					else if (current.Status.Progress >= item.Num)
					{
						return true;
					}
				}
			}
			foreach (TotalConsumeBusinessActive current2 in GameCenter.Controller.GameActive.GetTotalConsumeBusinessActive())
			{
				BusinessActiveItem[] items = current2.Items;
				for (int i = 0; i < items.Length; i++)
				{
					BusinessActiveItem item = items[i];
					PlayerBusinessActiveItemStatus playerBusinessActiveItemStatus2 = current2.Status.Items.FirstOrDefault((PlayerBusinessActiveItemStatus o) => o.ItemId == item.Id);
					if (playerBusinessActiveItemStatus2 != null)
					{
						if (!playerBusinessActiveItemStatus2.IsReciveReawrd)
						{
							return true;
						}
					}
					else if (current2.Status.Progress >= item.Num)
					{
						return true;
					}
				}
			}
			foreach (DailyLoginBusinessActive current3 in GameCenter.Controller.GameActive.GetDailyLoginBusinessActive())
			{
				BusinessActiveItem[] items = current3.Items;
				for (int i = 0; i < items.Length; i++)
				{
					BusinessActiveItem item = items[i];
					PlayerBusinessActiveItemStatus playerBusinessActiveItemStatus3 = current3.Status.Items.FirstOrDefault((PlayerBusinessActiveItemStatus o) => o.ItemId == item.Id);
					if (playerBusinessActiveItemStatus3 != null)
					{
						if (!playerBusinessActiveItemStatus3.IsReciveReawrd)
						{
							return true;
						}
					}
					else if (current3.Status.Progress >= item.Num)
					{
						return true;
					}
				}
			}
			// Timed-online items count as claimable while the current server time of day is inside
			// the item's window, unless the status entry says the reward was received.
			foreach (SpecificTimeOnlineBusinessActive current4 in GameCenter.Controller.GameActive.GetSpecificTimeOnlineBusinessActive())
			{
				SpecificTimeOnlineItem[] items2 = current4.Items;
				for (int i = 0; i < items2.Length; i++)
				{
					SpecificTimeOnlineItem item2 = items2[i];
					PlayerBusinessActiveItemStatus playerBusinessActiveItemStatus4 = current4.Status.Items.FirstOrDefault((PlayerBusinessActiveItemStatus o) => o.ItemId == item2.Id);
					if (playerBusinessActiveItemStatus4 != null)
					{
						if (!playerBusinessActiveItemStatus4.IsReciveReawrd)
						{
							// Time of day is measured in seconds since server midnight, and both
							// ends of the window are inclusive. For example, 12:30:00 gives 45000,
							// which falls inside a window of 43200 to 50400.
							DateTime now = OneServer.NowTime;
							int num = (int)(now - now.Date).TotalSeconds;
							if (num >= item2.StartTimeSec && num <= item2.EndTimeSec)
							{
								return true;
							}
						}
					}
					else
					{
						DateTime now2 = OneServer.NowTime;
						int num2 = (int)(now2 - now2.Date).TotalSeconds;
						if (num2 >= item2.StartTimeSec && num2 <= item2.EndTimeSec)
						{
							return true;
						}
					}
				}
			}
			foreach (OnceRechargeBusinessActive current5 in GameCenter.Controller.GameActive.GetOnceRechargeBusinessActive())
			{
				BusinessActiveItem[] items = current5.Items;
				for (int i = 0; i < items.Length; i++)
				{
					BusinessActiveItem item = items[i];
					PlayerBusinessActiveItemStatus playerBusinessActiveItemStatus5 = current5.Status.Items.FirstOrDefault((PlayerBusinessActiveItemStatus o) => o.ItemId == item.Id);
					if (playerBusinessActiveItemStatus5 != null)
					{
						if (!playerBusinessActiveItemStatus5.IsReciveReawrd)
						{
							return true;
						}
					}
					else if (current5.Status.Progress >= item.Num)
					{
						return true;
					}
				}
			}
			// An invite-friends activity counts as claimable for its whole active period, using an
			// inclusive start and end time.
			foreach (InviteFriendsBusinessActive current6 in GameCenter.Controller.GameActive.GetInviteFriendsBusinessActive())
			{
				if (OneServer.NowTime >= current6.StartTime && OneServer.NowTime <= current6.EndTime)
				{
					return true;
				}
			}
			return false;
		}
	    /// <summary>
	    /// Cached result of CanGet, refreshed by SthActivityCanGetReward.
	    /// </summary>
	    private bool m_canget = false;
		/// <summary>
		/// CanGet scans every activity's items, so its result is recomputed only on every 10th
		/// frame and cached in between. Callers may see a result up to nine frames old.
		/// </summary>
		public bool SthActivityCanGetReward()
		{
            if (Time.frameCount % 10 == 0)
            {
                m_canget = CanGet();
            }
            return m_canget;
		}
		/// <summary>
		/// Registers a control for update and draw. A null control throws at once rather than
		/// failing later inside the component manager.
		/// </summary>
		private void AddChild(ComponentBase c)
		{
			if (c == null)
			{
				throw new Exception("null");
			}
			this.components.Add(c);
		}
		public override string[] UsingImageRoot
		{
			get
			{
				return new string[]
				{
					this.baseFolder
				};
			}
		}
		/// <summary>
		/// Returns the X that centres an image horizontally on a parent image. For example, parent
		/// X 100 and width 200 with a child width of 50 give 100 + 100 - 25 = 175. CalcY does the
		/// same vertically.
		/// </summary>
		public float CalcX(CImage parentImg, FImage img)
		{
			return parentImg.X + (float)parentImg.Image.Width / 2f - (float)img.Width / 2f;
		}
		public float CalcX(CImage parentImg, CImage childImg)
		{
			return parentImg.X + (float)parentImg.Image.Width / 2f - (float)childImg.Image.Width / 2f;
		}
		public float CalcY(CImage parentImg, FImage img)
		{
			return parentImg.Y + (float)parentImg.Image.Height / 2f - (float)img.Height / 2f;
		}
		public float CalcY(CImage parentImg, CImage childImg)
		{
			return parentImg.Y + (float)parentImg.Image.Height / 2f - (float)childImg.Image.Height / 2f;
		}
		/// <summary>
		/// Builds every control once, in a fixed order. Most positions are computed from controls
		/// created earlier, so moving or reordering a step shifts everything placed after it.
		/// </summary>
		private void InitForm()
		{
			// The window takes its width from the background image and a fixed height of 1000,
			// then centres itself in the logical screen.
			FImage fImage = FContent.LoadImage(this.baseFolder + "bg.png");
			this.Width = fImage.Width;
			this.Height = 1000;
			this.X = (AdvGame.Game.LOGIC_WIDTH - this.Width) / 2f;
			this.Y = (AdvGame.Game.LOGIC_HEIGHT - this.Height) / 2f;
			// The background is a three-part panel stretched to a height of 1000. The title plate
			// is anchored to its top-right corner.
			this.m_background = new C3Panel2(this, fImage, 50, 50, 1000, 0);
			this.AddChild(this.m_background);
			fImage = FContent.LoadImage(this.baseFolder + "标题底板.png");
			this.imgWinTitleBG = ProgressBarExtend.CreateImage(this, fImage, this.m_background.X + this.m_background.Width - (float)fImage.Width - 10f, this.m_background.Y - (float)fImage.Height + 10f, 0);
			this.AddChild(this.imgWinTitleBG);
			fImage = FContent.LoadImage(this.baseFolder + "最新活动.png");
			this.imgWinTitleFont = ProgressBarExtend.CreateImage(this, fImage, this.CalcX(this.imgWinTitleBG, fImage) + 30f, this.CalcY(this.imgWinTitleBG, fImage) + 10f, 0);
			this.AddChild(this.imgWinTitleFont);
			fImage = FContent.LoadImage(this.baseFolder + "配图.png");
			this.imgAllActivityBG = ProgressBarExtend.CreateImage(this, fImage, this.m_background.X + (this.m_background.Width - (float)fImage.Width) / 2f, this.m_background.Y + 25f, 0);
			this.AddChild(this.imgAllActivityBG);
			fImage = FContent.LoadImage(this.baseFolder + "arrow_big_left.png");
			this.imgLeftArrows = ProgressBarExtend.CreateImage(this, fImage, this.imgAllActivityBG.X + 10f, this.CalcY(this.imgAllActivityBG, fImage), 0);
			this.AddChild(this.imgLeftArrows);
			fImage = FContent.LoadImage(this.baseFolder + "arrow_big_right.png");
			this.imgRightArrows = ProgressBarExtend.CreateImage(this, fImage, this.imgAllActivityBG.X + this.imgAllActivityBG.Image.Width - (float)fImage.Width - 10f, this.CalcY(this.imgAllActivityBG, fImage), 0);
			this.AddChild(this.imgRightArrows);
			this.titleDataList = new CDataListView(this);
			this.titleDataList.X = this.imgLeftArrows.X + 40f;
			this.titleDataList.Y = this.imgAllActivityBG.Y + 10f;
			this.titleDataList.DataSize = new Vector2(130f, 150f);
			// The tab strip shows four tabs of 130 by 150, giving a visible width of 520.
			// OnUpdate's arrow logic relies on the same 130 and 520 values.
			Vector2 inputSize = new Vector2(this.titleDataList.DataSize.x * 4f, this.titleDataList.DataSize.y * 1f);
			this.titleDataList.InputSize = inputSize;
			this.titleDataList.DrawSize = inputSize;
			// The list passes absolute positions. Subtracting the window's X and Y turns them into
			// the window-relative coordinates the tab items use. Out-of-range indexes are skipped.
			this.titleDataList.DrawData = delegate (FGraphics g, float px, float py, int i)
			{
				if (i < 0 || i >= this.titleItems.Count)
				{
					return;
				}
				CNewActivityTitleItem cNewActivityTitleItem = this.titleItems[i];
				cNewActivityTitleItem.X = px - this.X;
				cNewActivityTitleItem.Y = py - this.Y;
				cNewActivityTitleItem.Draw(g);
			};
			this.titleDataList.UpdataData = delegate (int i, int timer, float px, float py)
			{
				if (i < 0 || i >= this.titleItems.Count)
				{
					return;
				}
				CNewActivityTitleItem cNewActivityTitleItem = this.titleItems[i];
				cNewActivityTitleItem.X = px - this.X;
				cNewActivityTitleItem.Y = py - this.Y;
				cNewActivityTitleItem.Update(timer);
			};
			// Besides reporting the count, this keeps the strip's column count equal to the number
			// of tabs, so all tabs sit in one horizontally scrolling row.
			this.titleDataList.GetDataLength = delegate
			{
				this.titleDataList.ColumnShowCount = this.titleItems.Count;
				return this.titleItems.Count;
			};
			// Horizontal-only scrolling, with up to 100 of overscroll and animated snapping. The
			// reward list below uses the same speed settings vertically.
			this.titleDataList.EnableMoveFixedX = true;
			this.titleDataList.MAX_OVER_X = 100;
			this.titleDataList.EnableAnimation = true;
			this.titleDataList.EnableYScroll = false;
			this.titleDataList.EnableXScroll = true;
			this.titleDataList.ScrollTriggerDistance = 5f;
			this.titleDataList.SpeedTimes = -10;
			this.titleDataList.ScrollSpeed = 2.5f;
			this.titleDataList.ScrollSpeedx2 = 6f;
			this.AddChild(this.titleDataList);
			fImage = FContent.LoadImage(this.baseFolder + "brown_bg.png");
			// The detail panel sits 35 below the activity art. Every limited-buy control is
			// positioned from it or from controls placed off it.
			this.pnlLimitActivity = new C3Panel2(this, fImage, 50, 50, 700, 0);
			ProgressBarExtend.SetXY(this.pnlLimitActivity, this.imgAllActivityBG.X - 5f, this.imgAllActivityBG.Y + this.imgAllActivityBG.Image.Height + 35f);
			this.AddChild(this.pnlLimitActivity);
			fImage = FContent.LoadImage(this.baseFolder + "pic.png");
			this.imgLB_background = ProgressBarExtend.CreateImage(this, fImage, this.pnlLimitActivity.X + 17f, this.pnlLimitActivity.Y + 20f, 0);
			this.imgLB_background.Scale = new Vector2(1f, 0.968f);
			this.AddChild(this.imgLB_background);
			// Each limited-buy control added to hideLimitBuy is shown and hidden with the panel.
			// imgHeroColor is not in the list; it is driven by the reward-type switch instead.
			this.hideLimitBuy.Add(this.imgLB_background);
			fImage = FContent.LoadImage(this.baseFolder + "paper.png");
			this.imgLB_paper = ProgressBarExtend.CreateImage(this, fImage, GloFunc.Ins.X(this.imgLB_background, fImage), this.imgLB_background.Y + 45f, 0);
			this.AddChild(this.imgLB_paper);
			this.hideLimitBuy.Add(this.imgLB_paper);
			fImage = FContent.LoadImage(this.baseFolder + "small panel.png");
			this.imgLB_RewardBorder = ProgressBarExtend.CreateImage(this, fImage, GloFunc.Ins.X(this.imgLB_paper, fImage), this.imgLB_paper.Y + 55f, 0);
			this.AddChild(this.imgLB_RewardBorder);
			this.hideLimitBuy.Add(this.imgLB_RewardBorder);
			fImage = FContent.LoadImage(this.baseFolder + "small panel.png");
			this.imgLB_RewardItem = ProgressBarExtend.CreateImage(this, fImage, GloFunc.Ins.X(this.imgLB_RewardBorder, fImage), GloFunc.Ins.Y(this.imgLB_RewardBorder, fImage), 0);
			this.AddChild(this.imgLB_RewardItem);
			this.hideLimitBuy.Add(this.imgLB_RewardItem);
			fImage = FContent.LoadImage(this.baseFolder + "small panel.png");
			this.imgHeroColor = ProgressBarExtend.CreateImage(this, fImage, GloFunc.Ins.X(this.imgLB_RewardBorder, fImage), GloFunc.Ins.Y(this.imgLB_RewardBorder, fImage), 0);
			this.AddChild(this.imgHeroColor);
			fImage = FContent.LoadImage(this.baseFolder + "shadow_2.png");
			// The shadow sits along the bottom of the reward border, 7 above its lower edge. The
			// reward count label is placed on it.
			this.imgLB_Shadow = ProgressBarExtend.CreateImage(this, fImage, GloFunc.Ins.X(this.imgLB_RewardBorder, fImage), this.imgLB_RewardBorder.Y + (float)this.imgLB_RewardBorder.Image.Height - (float)fImage.Height - 7f, 0);
			this.AddChild(this.imgLB_Shadow);
			this.hideLimitBuy.Add(this.imgLB_Shadow);
			this.lblLB_RewardNum = ProgressBarExtend.CreateTextArea(this, this.imgLB_Shadow.X + 20f, this.imgLB_Shadow.Y - 2f, 110);
			this.AddChild(this.lblLB_RewardNum);
			this.hideLimitBuy.Add(this.lblLB_RewardNum);
			fImage = FContent.LoadImage(this.baseFolder + "剩余.png");
			CImage cImage = ProgressBarExtend.CreateImage(this, fImage, this.imgLB_paper.X + 105f, this.imgLB_RewardBorder.Y + (float)this.imgLB_RewardBorder.Image.Height + 25f, 0);
			this.AddChild(cImage);
			this.hideLimitBuy.Add(cImage);
			this.lblLB_SurplusGoodsNum = ProgressBarExtend.CreateTextArea(this, cImage.X + (float)cImage.Image.Width + 60f, cImage.Y + 1f, 110);
			this.lblLB_SurplusGoodsNum.FontColor = GloFunc.Ins.CreamColor;
			this.lblLB_SurplusGoodsNum.FontScale = new Vector2(1.2f, 1.2f);
			this.AddChild(this.lblLB_SurplusGoodsNum);
			this.hideLimitBuy.Add(this.lblLB_SurplusGoodsNum);
			fImage = FContent.LoadImage(this.baseFolder + "原价.png");
			CImage cImage2 = ProgressBarExtend.CreateImage(this, fImage, cImage.X + 15f, cImage.Y + (float)cImage.Image.Height + 25f, 0);
			this.AddChild(cImage2);
			this.hideLimitBuy.Add(cImage2);
			fImage = FContent.LoadImage(this.baseFolder + "血钻.png");
			this.imgLB_OriPrice = ProgressBarExtend.CreateImage(this, fImage, cImage2.X + (float)cImage2.Image.Width + 10f, cImage2.Y - 5f, 0);
			this.AddChild(this.imgLB_OriPrice);
			this.hideLimitBuy.Add(this.imgLB_OriPrice);
			this.lblLB_OriPrice = ProgressBarExtend.CreateTextArea(this, this.lblLB_SurplusGoodsNum.X, this.imgLB_OriPrice.Y + 3f, 110);
			this.lblLB_OriPrice.FontColor = GloFunc.Ins.CreamColor;
			this.lblLB_OriPrice.FontScale = new Vector2(1.2f, 1.2f);
			this.AddChild(this.lblLB_OriPrice);
			this.hideLimitBuy.Add(this.lblLB_OriPrice);
			fImage = FContent.LoadImage(this.baseFolder + "line.png");
			CImage cImage3 = ProgressBarExtend.CreateImage(this, fImage, cImage2.X - 20f, cImage2.Y + 15f, 0);
			// A higher layer depth draws the line image above the original-price row.
			cImage3.LayerDepth = 121;
			this.AddChild(cImage3);
			this.hideLimitBuy.Add(cImage3);
			fImage = FContent.LoadImage(this.baseFolder + "现价.png");
			CImage cImage4 = ProgressBarExtend.CreateImage(this, fImage, cImage.X, cImage2.Y + (float)cImage2.Image.Height + 60f, 0);
			this.AddChild(cImage4);
			this.hideLimitBuy.Add(cImage4);
			fImage = FContent.LoadImage(this.baseFolder + "star.png");
			CImage cImage5 = ProgressBarExtend.CreateImage(this, fImage, cImage2.X + 83f, cImage2.Y + (float)cImage2.Image.Height, 0);
			this.AddChild(cImage5);
			this.hideLimitBuy.Add(cImage5);
			fImage = FContent.LoadImage(this.baseFolder + "血钻.png");
			this.imgLB_LimitedPrice = ProgressBarExtend.CreateImage(this, fImage, this.imgLB_OriPrice.X, cImage4.Y, 0);
			this.AddChild(this.imgLB_LimitedPrice);
			this.hideLimitBuy.Add(this.imgLB_LimitedPrice);
			this.lblLB_LimitedPrice = new CCenterTextArea(this, 110);
			ProgressBarExtend.SetXY(this.lblLB_LimitedPrice, this.imgLB_LimitedPrice.X + (float)this.imgLB_LimitedPrice.Image.Width + 55f, this.imgLB_LimitedPrice.Y + 5f);
			this.lblLB_LimitedPrice.FontColor = GloFunc.Ins.YellowColor;
			this.lblLB_LimitedPrice.FontScale = new Vector2(1.5f, 1.5f);
			this.AddChild(this.lblLB_LimitedPrice);
			this.hideLimitBuy.Add(this.lblLB_LimitedPrice);
			fImage = FContent.LoadImage(this.baseFolder + "navi_s0004.png");
			CImage cImage6 = ProgressBarExtend.CreateImage(this, fImage, this.imgLB_background.X - 5f, this.imgLB_background.Y + 320f, 0);
			this.AddChild(cImage6);
			this.hideLimitBuy.Add(cImage6);
			this.lblLB_TimeNotice = new CCenterTextArea(this, 110);
			ProgressBarExtend.SetXY(this.lblLB_TimeNotice, this.imgLB_paper.X + (float)this.imgLB_paper.Image.Width / 2f, this.imgLB_paper.Y + (float)this.imgLB_paper.Image.Height + 20f);
			this.lblLB_TimeNotice.FontColor = GloFunc.Ins.CreamColor;
			this.lblLB_TimeNotice.Text = Lang.Trans("距离抢购结束还有:");
			this.AddChild(this.lblLB_TimeNotice);
			this.hideLimitBuy.Add(this.lblLB_TimeNotice);
			this.tcdLB_Time = new CTextCountdown(this);
			ProgressBarExtend.SetXY(this.tcdLB_Time, this.imgLB_background.X + 200f, this.lblLB_TimeNotice.Y + 20f);
			this.tcdLB_Time.FontColor = GloFunc.Ins.YellowColor;
			this.tcdLB_Time.TimeType = TimeType.useChinaTime;
			this.AddChild(this.tcdLB_Time);
			this.hideLimitBuy.Add(this.tcdLB_Time);
			this.lblAttentionNext = new CCenterTextArea(this, 110);
			ProgressBarExtend.SetXY(this.lblAttentionNext, this.imgLB_paper.X + (float)this.imgLB_paper.Image.Width / 2f, this.tcdLB_Time.Y + 10f);
			this.lblAttentionNext.Text = Lang.Trans("请关注下次活动");
			this.lblAttentionNext.FontColor = Color.red;
			this.AddChild(this.lblAttentionNext);
			this.pnlInviteFriends = new CNewActivityInviteFriendsPanel(this);
			this.AddChild(this.pnlInviteFriends);
			fImage = FContent.LoadImage(this.baseFolder + "TitleBar.png");
			// The title bar is centred horizontally over the activity art and straddles the detail
			// panel's top edge by half its height.
			this.imgLimitBG = ProgressBarExtend.CreateImage(this, fImage, this.CalcX(this.imgAllActivityBG, fImage), this.pnlLimitActivity.Y - (float)(fImage.Height / 2), 0);
			this.AddChild(this.imgLimitBG);
			this.txtActityTitle = new CCenterTextArea(this, 110);
			ProgressBarExtend.SetXY(this.txtActityTitle, this.imgLimitBG.X + (float)this.imgLimitBG.Image.Width / 2f, this.imgLimitBG.Y + 20f);
			this.txtActityTitle.Text = Lang.Trans("");
			this.txtActityTitle.FontColor = this.brownColor;
			this.AddChild(this.txtActityTitle);
			this.txtActityContext = ProgressBarExtend.CreateMultiLineTextArea(this, this.pnlLimitActivity.X + 36f, this.pnlLimitActivity.Y + 66f, 550);
			this.txtActityContext.FontColor = this.creamColor;
			this.AddChild(this.txtActityContext);
			this.rewardDataList = new CDataListView(this);
			// These are the reward list's initial position and size only. OnSelectActiveItem moves
			// and resizes it on every selection.
			ProgressBarExtend.SetXY(this.rewardDataList, 40f + this.pnlLimitActivity.X - 6f, this.pnlLimitActivity.Y + 200f);
			this.rewardDataList.DataSize = new Vector2(560f, 220f);
			inputSize = new Vector2(560f, 480f);
			this.rewardDataList.InputSize = inputSize;
			this.rewardDataList.DrawSize = inputSize;
			this.rewardDataList.EnableMoveFixedY = true;
			this.rewardDataList.MAX_OVER_Y = 220;
			this.rewardDataList.EnableAnimation = true;
			this.rewardDataList.EnableYScroll = true;
			this.rewardDataList.EnableXScroll = false;
			this.rewardDataList.ColumnShowCount = 1;
			this.rewardDataList.ScrollTriggerDistance = 5f;
			this.rewardDataList.SpeedTimes = -10;
			this.rewardDataList.ScrollSpeed = 2.5f;
			this.rewardDataList.ScrollSpeedx2 = 6f;
			// The row count comes straight from activityItems. The update and draw callbacks
			// convert absolute positions to window-relative ones, just as the tab strip does.
			this.rewardDataList.GetDataLength = (() => this.activityItems.Count);
			this.rewardDataList.UpdataData = delegate (int i, int timer, float px, float py)
			{
				if (i < 0 || i >= this.activityItems.Count)
				{
					return;
				}
				CNewActivityItem cNewActivityItem = this.activityItems[i];
				cNewActivityItem.X = px - this.X;
				cNewActivityItem.Y = py - this.Y;
				cNewActivityItem.Update(timer);
			};
			this.rewardDataList.DrawData = delegate (FGraphics g, float px, float py, int i)
			{
				if (i < 0 || i >= this.activityItems.Count)
				{
					return;
				}
				CNewActivityItem cNewActivityItem = this.activityItems[i];
				cNewActivityItem.X = px - this.X;
				cNewActivityItem.Y = py - this.Y;
				cNewActivityItem.Draw(g);
			};
			this.AddChild(this.rewardDataList);
			// A clickable area covering the reward border, used to open the reward detail view. It
			// is enabled only while a limited-buy activity is shown.
			this.hitViewReward = new CHitArea(this, 201);
			this.hitViewReward.X = this.imgLB_RewardBorder.X;
			this.hitViewReward.Y = this.imgLB_RewardBorder.Y;
			this.hitViewReward.Width = this.imgLB_RewardBorder.Image.Width;
			this.hitViewReward.Height = this.imgLB_RewardBorder.Image.Height;
			this.AddChild(this.hitViewReward);
			fImage = FContent.LoadImage(this.baseFolder + "抢购button.png");
			this.btnLB_RushBuy = new CButtonZoom(this, fImage, FContent.LoadImage(this.baseFolder + "抢购gray.png"), 0, 0, 0);
			// The buy button is centred on the paper, 120 above its bottom. The gray image is what
			// is shown when the button is disabled.
			ProgressBarExtend.SetXY(this.btnLB_RushBuy, GloFunc.Ins.X(this.imgLB_paper, fImage), this.imgLB_paper.Y + (float)this.imgLB_paper.Image.Height - 120f);
			this.AddChild(this.btnLB_RushBuy);
			this.hideLimitBuy.Add(this.btnLB_RushBuy);
			fImage = FContent.LoadImage(this.baseFolder + "已购.png");
			// The bought marker sits exactly over the buy button, so the two swap in place once
			// the purchase is recorded.
			this.btnLB_Bought = ProgressBarExtend.CreateImage(this, fImage, this.btnLB_RushBuy.X, this.btnLB_RushBuy.Y, 0);
			this.AddChild(this.btnLB_Bought);
			fImage = FContent.LoadImage(this.baseFolder + "00.png");
			// The bottom tip strip starts hidden. OnSelectActiveItem shows it only for activity
			// types that report a progress value.
			this.imgDownTipsBG = ProgressBarExtend.CreateImage(this, fImage, 380f, 930f, 0);
			this.AddChild(this.imgDownTipsBG);
			this.imgDownTipsBG.IsVisval = false;
			this.txtDownTipsFont = ProgressBarExtend.CreateTextArea(this, this.imgDownTipsBG.X + 25f, this.imgDownTipsBG.Y + 8f, 110);
			this.txtDownTipsFont.Text = Lang.Trans("当前累计充值:");
			this.AddChild(this.txtDownTipsFont);
			this.txtDownTipsFont.IsVisval = false;
			this.txtDownTipsNum = ProgressBarExtend.CreateTextArea(this, this.txtDownTipsFont.X + this.txtDownTipsFont.Width + 10f, this.imgDownTipsBG.Y + 8f, 110);
			this.txtDownTipsNum.FontColor = Color.yellow;
			// The number is overwritten with real progress whenever the strip is shown.
			this.txtDownTipsNum.Text = Lang.Trans("8000");
			this.AddChild(this.txtDownTipsNum);
			this.txtDownTipsNum.IsVisval = false;
			fImage = FContent.LoadImage(this.baseFolder + "BackButton.png");
			this.btnClose = new CButtonZoom(this, fImage, null, 0, 0, 0);
			// The back button sits near the bottom-left of the background and closes the window.
			ProgressBarExtend.SetXY(this.btnClose, this.m_background.X + 50f, this.m_background.Y + this.m_background.Height - (float)(fImage.Height / 2) - 20f + 6f);
			this.AddChild(this.btnClose);
			this.btnClose.Click += delegate (object s, EventArgs e)
			{
				this.Close();
			};
		}
	}
}
