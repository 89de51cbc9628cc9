/*
 * Hosts the invite-friends activity: a line of text with the total invites, a participate button
 * that asks the controller for a share link, and a vertically scrolling list of reward rows. The
 * constructor subscribes to the controller's claim result and share link events. SetData(rect)
 * stores the rect, sizes the list, rebuilds the rows and fills each one. A successful claim calls
 * SetData again with the stored rect, so the rows pick up the new counters. When the share link
 * event arrives, its placeholders are replaced and the text goes to the platform share call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AdvGame.View.Components;
using AdvGame.FScene.Content;
using UnityEngine;
using AdvGame.RichText;
using AdvGame.Utils;
using Adventure.Client.Logic.Controller.GameActive;
using AdvGame.FScene.Graphics;
using Adventure.Client.Utils;
using DogSE.Library.Util;

namespace AdvGame.View.Forms.GameActive.Components
{
	/// <summary>
	/// 运营活动-邀请好友面板
	/// </summary>
	public class CNewActivityInviteFriendsPanel : ComponentBase
	{
		/// <summary>
		/// The area last passed to SetData, reused on refresh. It is the zero Rect until SetData
		/// runs.
		/// </summary>
		private Rect rect;
		private RichTextBlock2 rtfProcessStatus;
		private CButtonZoom btnParticipateActivity;
		private CDataListView rewardDataList;
		string baseFolder = FContent.PATH_UI + "精彩活动/";
		public CNewActivityInviteFriendsPanel(FrmBase parent)
		: base(parent)
		{
			InitForm();
			btnParticipateActivity.Interval = 2000;//冷却时间2S
			btnParticipateActivity.Click += new EventHandler(BtnParticipateActivity_Click);
			//监听邀请好友奖励领取事件
			GameCenter.Controller.GameActive.ReceiveIntiveOutGameFrendRewardResult += new EventHandler<ReceiveIntiveOutGameFrendRewardResultEventArgs>(WhyNoMyFunc);
			// The button click only sends a request; the actual sharing happens in this event's
			// handler.
			GameCenter.Controller.GameActive.ShareIntiveOutGameFriendLink += new EventHandler<ShareIntiveOutGameFriendLinkEventArgs>(ShareIntiveOutGameFriendLink_Fire);
		}
		void ShareIntiveOutGameFriendLink_Fire(object sender, ShareIntiveOutGameFriendLinkEventArgs e)
		{
			// Puts Url in place of #regurl# and IconUrl in place of #iconurl# in the share text.
			var newContext = e.Context.Replace("#regurl#", e.Url).Replace("#iconurl#", e.IconUrl);
			PlatformUtils.Share(e.Title, newContext, e.Url, e.IconUrl);
		}
		void WhyNoMyFunc(object sender, ReceiveIntiveOutGameFrendRewardResultEventArgs e)
		{
			if (e.Result == Adventure.Client.Entity.Character.ReceiveIntiveOutGameFrendRewardEesults.Success)
			{
				GloFunc.Warning("ReceiveIntiveOutGameFrendRewardEesults  {0}", e.Result);
				// Rebuilds every row from the updated model, using the stored rect.
				SetData(rect);
			}
			else
			{
				// Any result other than Success shows its enum description as a floating message.
				FrmMessage.Float(e.Result.GetEnumDescription());
			}
		}
		/// <summary>
		/// 参与此活动
		/// </summary>
		void BtnParticipateActivity_Click(object sender, EventArgs e)
		{
			GloFunc.Warning("BtnParticipateActivity_Click");
			// Only sends a request; the result arrives through ShareIntiveOutGameFriendLink.
			GameCenter.Controller.GameActive.GetShareIntiveOutGameFriendLink();
		}
		void InitForm()
		{
			rtfProcessStatus = new RichTextBlock2(Parent);
			ProgressBarExtend.SetXY(rtfProcessStatus, 10, 50);
			// Placeholder text that SetData replaces with the real total.
			rtfProcessStatus.Text = "已成功邀请{0}名好友";

			var btnImage = FContent.LoadImage(baseFolder + "参与活动.png");
			btnParticipateActivity = new CButtonZoom(Parent, btnImage);
			ProgressBarExtend.SetXY(btnParticipateActivity, 369, 10);

			rewardDataList = new CDataListView(Parent);
			ProgressBarExtend.SetXY(rewardDataList, 0, 100);
			rewardDataList.DataSize = new Vector2(560, 220);
			// Each row is 560 by 220, and the visible area is 560 by 480 until SetData resizes it.
			rewardDataList.DrawSize = rewardDataList.InputSize = new Vector2(560, 480);
			rewardDataList.EnableMoveFixedY = true;//开启Y轴永远固定
			rewardDataList.MAX_OVER_Y = 220;//滚动条y轴最大固定位置
			rewardDataList.EnableAnimation = true;
			rewardDataList.EnableYScroll = true;
			rewardDataList.EnableXScroll = false;
			rewardDataList.ColumnShowCount = 1;
			rewardDataList.ScrollTriggerDistance = 5;
			rewardDataList.SpeedTimes = -10;//滚动反方向调整（滚动标准是否是正的）
			rewardDataList.ScrollSpeed = 2.5f;
			rewardDataList.ScrollSpeedx2 = 6;

			// Reads activityItems at call time, so the list picks up rows rebuilt by
			// InitActivityItems.
			rewardDataList.GetDataLength = delegate()
			{
				return activityItems.Count;
			};

			// The list passes screen positions, and the row positions are relative to Parent, so
			// Parent's position is subtracted. Out-of-range indexes are ignored.
			rewardDataList.UpdataData = (i, timer, px, py) =>
			{
				if (i < 0 || i >= activityItems.Count)
				{
					return;
				}
				var u = activityItems[i];
				u.X = (px - Parent.X);
				u.Y = (py - Parent.Y);
				u.Update(timer);
			};
			rewardDataList.DrawData = (g, px, py, i) =>
			{
				if (i < 0 || i >= activityItems.Count)
				{
					return;
				}
				var u = activityItems[i];
				u.X = (px - Parent.X);
				u.Y = (py - Parent.Y);
				u.Draw(g);
			};
		}

		/// <summary>
		/// 显示邀请好奖励
		/// </summary>
		public void SetData(Rect rect)
		{
			this.rect = rect;
			// Height is the rect height minus the list's 100-pixel top offset, so a 560 by 600
			// rect gives a 560 by 500 list.
			rewardDataList.DrawSize = new Vector2(rect.width, rect.height - 100);
			var info = GameCenter.Controller.Model.InviteOutGameFriend;
			rtfProcessStatus.Text = Lang.TransFormat("运营活动.已邀请总人数{0}", info.InviteNumB);
			// Rows are created with their Type first, then filled, because each row's SetData
			// depends on its Type.
			InitActivityItems();
			foreach (var item in activityItems)
			{
				item.SetData();
			}
		}
		List<CNewActivityInviteFriendsItem> activityItems = new List<CNewActivityInviteFriendsItem>();
		void InitActivityItems()
		{
			// Each call discards the old rows and creates new ones.
			activityItems.Clear();
			var activityItem = new CNewActivityInviteFriendsItem(Parent);
			activityItem.Type = Adventure.Client.Entity.Character.IntiveFriendRewardType.Direct;
			activityItems.Add(activityItem);

			var info = GameCenter.Controller.Model.InviteOutGameFriend;

			// Adds the Extra row only while a paying extra tier remains above the claimed count.
			// This is the same query the Extra row's SetData makes, so the rows are Direct, an
			// optional Extra, and Indirect: two or three in all.
			var temp = Adventure.Client.Entity.Template.Templates.InviteOutGameFriendTemplates.FirstOrDefault(o => o.PlayerNum > info.ReceiveExtraNumB && o.AddExtraIngot > 0);
			if (temp != null)
			{
				var activityItem21 = new CNewActivityInviteFriendsItem(Parent);
				activityItem21.Type = Adventure.Client.Entity.Character.IntiveFriendRewardType.Extra;
				activityItems.Add(activityItem21);
			}

			var activityItem2 = new CNewActivityInviteFriendsItem(Parent);
			activityItem2.Type = Adventure.Client.Entity.Character.IntiveFriendRewardType.Indirect;
			activityItems.Add(activityItem2);
		}

		protected override void OnUpdate(int milliseconds)
		{
			base.OnUpdate(milliseconds);
			rtfProcessStatus.Update(milliseconds);
			btnParticipateActivity.Update(milliseconds);
			rewardDataList.Update(milliseconds);
		}
		/// <summary>
		/// Children are repositioned relative to the panel's X and Y on every frame.
		/// </summary>
		protected override void OnDraw(FGraphics g)
		{
			base.OnDraw(g);
			ProgressBarExtend.SetXY(rtfProcessStatus, X + 10, Y + 50);
			rtfProcessStatus.Draw(g);

			ProgressBarExtend.SetXY(btnParticipateActivity, X + 369, Y + 10);
			btnParticipateActivity.Draw(g);

			ProgressBarExtend.SetXY(rewardDataList, X + 0, Y + 100);
			rewardDataList.Draw(g);
		}
	}
}
