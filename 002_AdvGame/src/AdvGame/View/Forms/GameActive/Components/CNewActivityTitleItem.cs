/*
 * A selectable title tab in an activity list, built from one IBusinessActive. SetData creates the
 * child images, title text, hint badge and click area, and clicking the tab asks FrmNewActivity to
 * select it. The hint badge is visible when CanGet finds something claimable for the item's
 * activity type. For specific-time-online activities, SetData records every start and end
 * boundary. OnUpdate rechecks these boundaries every tenth frame and triggers a forced reselect
 * once a boundary has passed. SetData must run before the first OnUpdate, because OnUpdate reads
 * imgIcon, imgHint and hitActivityTitle, which only SetData creates.
 */
using System;
using System.Collections.Generic;
namespace AdvGame.View.Forms.GameActive.Components
{
	using AdvGame.FScene.Content;
	using AdvGame.FScene.Graphics;
	using AdvGame.FScene.Input;
	using AdvGame.FScene.TweenLite;
	using AdvGame.View.Components;
	using AdvGame.View.Forms.HeroView.Components;
	using Adventure.Client.Entity.GameActive;
	using DogSE.Library.Time;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	public class CNewActivityTitleItem : ComponentBase
	{
		/// <summary>
		/// Holds every child added through AddChild; OnUpdate and OnDraw pass their calls on to it.
		/// </summary>
		private SubComponentManager components;
		private CImage imgIcon;
		private CImage imgSelect;
		private CCenterTextArea txtTitle;
		private CHitArea hitActivityTitle;
		private string baseFolder = FContent.PATH_UI + "精彩活动/";
		private CImage imgHint;
		/// <summary>
		/// Parallel to allSpecificTime: each entry is true while its boundary was still ahead of
		/// GloFunc.Ins.TimeToInt(OneServer.NowTime) when SetData ran, and OnUpdate sets it false
		/// once the boundary is passed.
		/// </summary>
		private List<bool> allSpecificTimeStatus = new List<bool>();
		/// <summary>
		/// Holds a StartTimeSec, EndTimeSec pair for each item. For example, an item with window
		/// 3600..7200 adds [3600, 7200], and at a time value of 5000 the status list gets [false,
		/// true].
		/// </summary>
		private List<int> allSpecificTime = new List<int>();
		public IBusinessActive BusinessActiveItem
		{
			get;
			set;
		}
		public CNewActivityTitleItem(FrmBase parent) : base(parent)
		{
			this.components = new SubComponentManager(this);
		}
		public void SetData(IBusinessActive item)
		{
			this.BusinessActiveItem = item;
			this.imgSelect = ProgressBarExtend.CreateImage2(this.Parent, this.baseFolder + "grow.png", 7f, -10f, 0);
			this.imgSelect.IsVisval = false;
			this.AddChild(this.imgSelect);
			this.imgIcon = new CImage(this.Parent);
			ProgressBarExtend.SetXY(this.imgIcon, 25f, 0f);
			this.AddChild(this.imgIcon);
			// If TryLoadImage returns null, the icon is left with no image.
			FImage fImage = FContent.TryLoadImage(this.baseFolder + item.IconName + ".png");
			if (fImage != null)
			{
				this.imgIcon.Image = fImage;
			}
			this.txtTitle = ProgressBarExtend.CreateCenterTextArea(this.Parent, 76f, 120f, 110);
			this.txtTitle.Text = item.Title;
			this.AddChild(this.txtTitle);
			// The badge is placed relative to the icon, 80 to the right and 10 down, which gives
			// (105, 10) for the icon at (25, 0).
			this.imgHint = ProgressBarExtend.CreateImage(this.Parent, FContent.LoadImage(this.baseFolder + "hint.png"), this.imgIcon.X + 80f, this.imgIcon.Y + 10f, 0);
			this.imgHint.Scale = new Vector2(0.6f, 0.6f);
			this.AddChild(this.imgHint);
			// This must come after imgHint is created, because CheckTitleHint sets that image's
			// visibility.
			this.CheckTitleHint();
			this.hitActivityTitle = new CHitArea(this.Parent, 201);
			this.hitActivityTitle.X = this.imgIcon.X;
			this.hitActivityTitle.Y = this.imgIcon.Y;
			this.hitActivityTitle.Width = 130f;
			this.hitActivityTitle.Height = 150f;
			this.hitActivityTitle.Tag = item;
			this.AddChild(this.hitActivityTitle);
			this.hitActivityTitle.Click += new EventHandler(this.hitActivityTitle_Click);
			if (this.BusinessActiveItem is SpecificTimeOnlineBusinessActive)
			{
				// Both lists are cleared together so that index i in each still refers to the same
				// boundary.
				this.allSpecificTime.Clear();
				this.allSpecificTimeStatus.Clear();
				foreach (SpecificTimeOnlineItem current in (this.BusinessActiveItem as SpecificTimeOnlineBusinessActive).Items)
				{
					this.allSpecificTime.Add(current.StartTimeSec);
					this.allSpecificTime.Add(current.EndTimeSec);
					this.allSpecificTimeStatus.Add(GloFunc.Ins.TimeToInt(OneServer.NowTime) < current.StartTimeSec);
					this.allSpecificTimeStatus.Add(GloFunc.Ins.TimeToInt(OneServer.NowTime) < current.EndTimeSec);
					Debug.LogWarning("开关时间 " + GloFunc.Ins.IntToTime(current.StartTimeSec) + " " + GloFunc.Ins.IntToTime(current.EndTimeSec));
				}
				// This count of boundaries still ahead is used only for the log line.
				int notReachedCount = this.allSpecificTimeStatus.Count((bool o) => o);
				Debug.LogWarning(string.Format("未到/总数 {0}/{1}", notReachedCount, this.allSpecificTimeStatus.Count));
			}
		}
		private void hitActivityTitle_Click(object sender, EventArgs e)
		{
			base.Parent.Game.FrmNewActivity.OnSelectActiveItem(this, false);
		}
		/// <summary>
		/// The selected state is simply the visibility of the glow image.
		/// </summary>
		public bool IsSelect
		{
			get
			{
				return this.imgSelect.IsVisval;
			}
			set
			{
				this.imgSelect.IsVisval = value;
			}
		}
		protected override void OnUpdate(int milliseconds)
		{
			// The click area follows the icon each frame, so it stays aligned if the icon moves.
			this.hitActivityTitle.X = this.imgIcon.X;
			this.hitActivityTitle.Y = this.imgIcon.Y;
			if (this.BusinessActiveItem is SpecificTimeOnlineBusinessActive)
			{
				// The clock check is throttled to once every ten rendered frames.
				if (Time.frameCount % 10 == 0)
				{
					this.CheckTitleHint();
					// Only the first boundary that has passed and is still flagged is handled on
					// each tick. Setting its flag false makes it fire once, and any further passed
					// boundaries are handled on later ticks.
					for (int i = 0; i < this.allSpecificTime.Count; i++)
					{
						if (GloFunc.Ins.TimeToInt(OneServer.NowTime) > this.allSpecificTime[i] && this.allSpecificTimeStatus[i])
						{
							this.allSpecificTimeStatus[i] = false;
							Debug.LogWarning("定时在线调用强制刷新---时间到");
							// The tween has an empty step callback and only delays the reselect.
							// When the 0-to-1 tween over 500 completes, OnSelectActiveItem is
							// called with true instead of the click's false.
							TweenLite.To(0f, 1f, 500f, new TweeningFunction(Linear.EaseIn), delegate(float xSpan)
							{
							}, delegate
							{
								this.Parent.Game.FrmNewActivity.OnSelectActiveItem(this, true);
							});
							break;
						}
					}
				}
			}
			base.OnUpdate(milliseconds);
			this.components.Update(milliseconds);
		}
		protected override void OnDraw(FGraphics g)
		{
			base.OnDraw(g);
			this.components.Draw(g);
		}
		private void AddChild(ComponentBase c)
		{
			this.components.Add(c);
		}
		public void CheckTitleHint()
		{
			bool canGet = this.CanGet();
			this.imgHint.IsVisval = canGet;
		}
		/// <summary>
		/// CanGet checks the item's concrete activity type in order and returns on the first
		/// claimable reward it finds.
		/// </summary>
		private bool CanGet()
		{
			if (this.BusinessActiveItem is TotalRechargeBusinessActive)
			{
				TotalRechargeBusinessActive totalRechargeBusinessActive = this.BusinessActiveItem as TotalRechargeBusinessActive;
				BusinessActiveItem[] items = totalRechargeBusinessActive.Items;
				for (int i = 0; i < items.Length; i++)
				{
					BusinessActiveItem bs = items[i];
					// This matches the player's status entry by ItemId equal to the reward Id, and
					// gets null when the player has no entry for that reward.
					PlayerBusinessActiveItemStatus playerBusinessActiveItemStatus = totalRechargeBusinessActive.Status.Items.FirstOrDefault((PlayerBusinessActiveItemStatus o) => o.ItemId == bs.Id);
					// With a status entry, the reward counts only if it has not been received.
					// Without one, it counts once Progress reaches Num, for example Progress 500
					// against Num 300 gives true.
					if (playerBusinessActiveItemStatus != null)
					{
						if (!playerBusinessActiveItemStatus.IsReciveReawrd)
						{
							return true;
						}
					}
					else if (totalRechargeBusinessActive.Status.Progress >= bs.Num)
					{
						return true;
					}
				}
			}
			// Consumption totals follow the same rule as recharge totals.
			if (this.BusinessActiveItem is TotalConsumeBusinessActive)
			{
				TotalConsumeBusinessActive totalConsumeBusinessActive = this.BusinessActiveItem as TotalConsumeBusinessActive;
				BusinessActiveItem[] items = totalConsumeBusinessActive.Items;
				for (int i = 0; i < items.Length; i++)
				{
					BusinessActiveItem bs = items[i];
					PlayerBusinessActiveItemStatus playerBusinessActiveItemStatus = totalConsumeBusinessActive.Status.Items.FirstOrDefault((PlayerBusinessActiveItemStatus o) => o.ItemId == bs.Id);
					if (playerBusinessActiveItemStatus != null)
					{
						if (!playerBusinessActiveItemStatus.IsReciveReawrd)
						{
							return true;
						}
					}
					else if (totalConsumeBusinessActive.Status.Progress >= bs.Num)
					{
						return true;
					}
				}
			}
			// Daily login follows the same status-or-progress rule.
			if (this.BusinessActiveItem is DailyLoginBusinessActive)
			{
				DailyLoginBusinessActive dailyLoginBusinessActive = this.BusinessActiveItem as DailyLoginBusinessActive;
				BusinessActiveItem[] items = dailyLoginBusinessActive.Items;
				for (int i = 0; i < items.Length; i++)
				{
					BusinessActiveItem bs = items[i];
					PlayerBusinessActiveItemStatus playerBusinessActiveItemStatus = dailyLoginBusinessActive.Status.Items.FirstOrDefault((PlayerBusinessActiveItemStatus o) => o.ItemId == bs.Id);
					if (playerBusinessActiveItemStatus != null)
					{
						if (!playerBusinessActiveItemStatus.IsReciveReawrd)
						{
							return true;
						}
					}
					else if (dailyLoginBusinessActive.Status.Progress >= bs.Num)
					{
						return true;
					}
				}
			}
			// For this type there is no progress check; an item counts when it has no received
			// status and the current time falls inside its window.
			if (this.BusinessActiveItem is SpecificTimeOnlineBusinessActive)
			{
				SpecificTimeOnlineBusinessActive specificTimeOnlineBusinessActive = this.BusinessActiveItem as SpecificTimeOnlineBusinessActive;
				SpecificTimeOnlineItem[] items = specificTimeOnlineBusinessActive.Items;
				for (int i = 0; i < items.Length; i++)
				{
					SpecificTimeOnlineItem bs = items[i];
					PlayerBusinessActiveItemStatus playerBusinessActiveItemStatus = specificTimeOnlineBusinessActive.Status.Items.FirstOrDefault((PlayerBusinessActiveItemStatus o) => o.ItemId == bs.Id);
					if (playerBusinessActiveItemStatus != null)
					{
						if (!playerBusinessActiveItemStatus.IsReciveReawrd)
						{
							DateTime now = OneServer.NowTime;
							// This is the number of seconds since midnight. For example, 10:30:00
							// gives 37800, which is inside a 36000..39600 window because both ends
							// are inclusive.
							int num = (int)((now - now.Date).TotalSeconds);
							if (num >= bs.StartTimeSec && num <= bs.EndTimeSec)
							{
								return true;
							}
						}
					}
					else
					{
						DateTime now = OneServer.NowTime;
						int num = (int)((now - now.Date).TotalSeconds);
						if (num >= bs.StartTimeSec && num <= bs.EndTimeSec)
						{
							return true;
						}
					}
				}
			}
			// One-time recharge uses the same status-or-progress rule.
			if (this.BusinessActiveItem is OnceRechargeBusinessActive)
			{
				OnceRechargeBusinessActive onceRechargeBusinessActive = this.BusinessActiveItem as OnceRechargeBusinessActive;
				BusinessActiveItem[] items = onceRechargeBusinessActive.Items;
				for (int i = 0; i < items.Length; i++)
				{
					BusinessActiveItem bs = items[i];
					PlayerBusinessActiveItemStatus playerBusinessActiveItemStatus = onceRechargeBusinessActive.Status.Items.FirstOrDefault((PlayerBusinessActiveItemStatus o) => o.ItemId == bs.Id);
					if (playerBusinessActiveItemStatus != null)
					{
						if (!playerBusinessActiveItemStatus.IsReciveReawrd)
						{
							return true;
						}
					}
					else if (onceRechargeBusinessActive.Status.Progress >= bs.Num)
					{
						return true;
					}
				}
			}
			// Invite friends has no per-item check; it is claimable whenever now lies between
			// StartTime and EndTime inclusive.
			if (this.BusinessActiveItem is InviteFriendsBusinessActive)
			{
				InviteFriendsBusinessActive inviteFriendsBusinessActive = this.BusinessActiveItem as InviteFriendsBusinessActive;
				if (OneServer.NowTime >= inviteFriendsBusinessActive.StartTime && OneServer.NowTime <= inviteFriendsBusinessActive.EndTime)
				{
					return true;
				}
			}
			// The result is false for any other type, or when no item qualified.
			return false;
		}
	}
}
