/*
 * Shows one activity row: a background image, an info text, a horizontally scrolling strip of
 * reward icons with side arrows, and either a get button, a link button or a claimed image. The
 * ids, LinkUrl, txtInfo and rewardIcons are read here but never filled in this class. The get
 * button sends both ids to the controller; the link button opens LinkUrl with #uid# replaced by
 * the player id. SetRewardState stores the state and sets visibility, and OnDraw uses that stored
 * state to pick which control to draw.
 */
using System;
using System.Collections.Generic;
using Adventure.Client.Entity.Character;
using AdvGame.FScene.Content;
using AdvGame.RichText;
using AdvGame.View.Components;
using DogSE.Library.Util;
using UnityEngine;
using AdvGame.Utils;
using AdvGame.FScene.Graphics;
using System.Linq;
namespace AdvGame.View.Forms.GameActive.Components
{
	/// <summary>
	/// 精彩活动某个活动
	/// </summary>
	class CNewActivityItem : CImage
	{
		protected int BusinessActiveId = 0;
		protected int BusinessActiveItemId = 0;
		protected string LinkUrl = string.Empty;
		protected CImage imgGotReward = null;
		protected List<CNewActivityRewardItem> rewardIcons = null;
		protected RichTextBlock2 txtInfo = null;
		protected CButtonZoom btnGet = null;
		protected CButtonZoom btnLink = null;
		protected CDataListView titleDataList;
		protected CImage imgItemLeftArrows;
		protected CImage imgItemRightArrows;
		public CNewActivityItem(FrmBase parent)
		: base(parent)
		{
			// The class itself is an image, so the base draw renders this panel background.
			Image = FContent.LoadImage(FContent.PATH_UI + "精彩活动/panel.png");

			btnGet = new CButtonZoom(parent, FContent.LoadImage(FContent.PATH_UI + "精彩活动/get.png"), FContent.LoadImage(FContent.PATH_UI + "精彩活动/got.png"));
			// The link button uses the same image as the get button but has no second image.
			btnLink = new CButtonZoom(parent, FContent.LoadImage(FContent.PATH_UI + "精彩活动/get.png"));
			btnGet.Click += new EventHandler(btnGet_Click);
			btnLink.Click += new EventHandler(btnLink_Click);

			txtInfo = new RichTextBlock2(parent);
			txtInfo.MaxWidth = 500;

			imgGotReward = ProgressBarExtend.CreateImage2(Parent, FContent.PATH_UI + "精彩活动/已获得.png", 0, 0);
			imgGotReward.Scale = new Vector2(0.7f, 0.7f);
			rewardIcons = new List<CNewActivityRewardItem>();
			imgItemLeftArrows = ProgressBarExtend.CreateImage(Parent, FContent.LoadImage(FContent.PATH_UI + "精彩活动/arrow_small_left.png"), 10, 100);
			imgItemRightArrows = ProgressBarExtend.CreateImage(Parent, FContent.LoadImage(FContent.PATH_UI + "精彩活动/arrow_small_right.png"), 408, 100);
			titleDataList = new CDataListView(parent);
			titleDataList.X = 44;
			titleDataList.Y = 48;
			titleDataList.DataSize = new Vector2(125, 150);
			// Cells are 125 wide in a 360-wide view, so about three icons are visible at once.
			titleDataList.DrawSize = titleDataList.InputSize = new Vector2(360, 150);
			titleDataList.DrawData = (g, px, py, i) =>
			{
				if (i < 0 || i >= rewardIcons.Count)
				{
					return;
				}
				var u = rewardIcons[i];
				u.X = (px - Parent.X);
				u.Y = (py - Parent.Y);
				u.Draw(g);
			};
			titleDataList.UpdataData = (i, timer, px, py) =>
			{
				if (i < 0 || i >= rewardIcons.Count)
				{
					return;
				}
				var u = rewardIcons[i];
				u.X = (px - Parent.X);
				u.Y = (py - Parent.Y);
				u.Update(timer);
			};
			// Also sets ColumnShowCount to the icon count on every call, which keeps all icons in
			// a single row.
			titleDataList.GetDataLength = () =>
			{
				titleDataList.ColumnShowCount = rewardIcons.Count;
				return rewardIcons.Count;
			};
			titleDataList.EnableAnimation = true;
			titleDataList.EnableYScroll = false;
			titleDataList.EnableXScroll = true;
		}

		/// <summary>
		/// 跳转连接业务处理
		/// </summary>
		void btnLink_Click(object sender, EventArgs e)
		{
			Debug.LogWarning("打开连接123");
			// Puts the current player's Id in place of each #uid# in LinkUrl before opening it.
			PlatformUtils.OpenUrl(LinkUrl.Replace("#uid#", GameCenter.Controller.Model.Player.Id.ToString()));
		}

		/// <summary>
		/// 领取奖励点击
		/// </summary>
		void btnGet_Click(object sender, EventArgs e)
		{
			GameCenter.Controller.GameActive.GetBusinessActiveReward(BusinessActiveId, BusinessActiveItemId);
		}
		protected override void OnUpdate(int milliseconds)
		{
			base.OnUpdate(milliseconds);

			ProgressBarExtend.SetXY(txtInfo, X + 24, Y + 12);
			txtInfo.Update(milliseconds);

			ProgressBarExtend.SetXY(imgItemLeftArrows, X + 10, Y + 100);
			imgItemLeftArrows.Update(milliseconds);

			ProgressBarExtend.SetXY(imgItemRightArrows, X + 408, Y + 100);
			imgItemRightArrows.Update(milliseconds);

			ProgressBarExtend.SetXY(titleDataList, X + 40, Y + 46);
			titleDataList.Update(milliseconds);

			ProgressBarExtend.SetXY(imgGotReward, X + 373 + 20 + 55, Y + 121 + 15);
			imgGotReward.Update(milliseconds);

			// The get and link buttons share one spot; SetRewardState makes only one of them
			// visible.
			ProgressBarExtend.SetXY(btnGet, X + 373 + 55, Y + 121);
			btnGet.Update(milliseconds);

			ProgressBarExtend.SetXY(btnLink, X + 373 + 55, Y + 121);
			btnLink.Update(milliseconds);
		}
		protected override void OnDraw(FGraphics g)
		{
			base.OnDraw(g);


			ProgressBarExtend.SetXY(txtInfo, X + 24, Y + 12);
			txtInfo.Draw(g);

			ProgressBarExtend.SetXY(titleDataList, X + 40, Y + 46);
			titleDataList.Draw(g);

			// Arrows appear only with more than three icons. With 5 icons, w is 600, lOn is 180
			// and rOn is 60. An OffsetX of 180 or more draws only the left arrow, 60 or less draws
			// only the right, and anything between draws both.
			if (rewardIcons.Count > 3)
			{
				int w = rewardIcons.Count * 120;
				int d = 60;
				int lOn = w - 360 - d;
				int rOn = d;//偏移多少显示右箭头
				if (titleDataList.OffsetX >= lOn)
				{
					ProgressBarExtend.SetXY(imgItemLeftArrows, X + 10, Y + 100);
					imgItemLeftArrows.Draw(g);
				}
				else if (titleDataList.OffsetX <= rOn)
				{
					ProgressBarExtend.SetXY(imgItemRightArrows, X + 408, Y + 100);
					imgItemRightArrows.Draw(g);
				}
				else
				{
					ProgressBarExtend.SetXY(imgItemLeftArrows, X + 10, Y + 100);
					imgItemLeftArrows.Draw(g);

					ProgressBarExtend.SetXY(imgItemRightArrows, X + 408, Y + 100);
					imgItemRightArrows.Draw(g);
				}

			}


			// NotCanGet and CanGet both draw btnGet; the enabled flag set in SetRewardState tells
			// them apart. Other values draw no control.
			switch (m_state)
			{
				case RewardGetState.NotCanGet:
					ProgressBarExtend.SetXY(btnGet, X + 373 + 55, Y + 121);
					btnGet.Draw(g);
					break;
				case RewardGetState.CanGet:
					ProgressBarExtend.SetXY(btnGet, X + 373 + 55, Y + 121);
					btnGet.Draw(g);
					break;
				case RewardGetState.IsGet:
					ProgressBarExtend.SetXY(imgGotReward, X + 373 + 20 + 55, Y + 121 + 15);
					imgGotReward.Draw(g);
					break;
				case RewardGetState.Link:
					ProgressBarExtend.SetXY(btnLink, X + 373 + 55, Y + 121);
					btnLink.Draw(g);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// The state last passed to SetRewardState, read by OnDraw on every frame.
		/// </summary>
		private RewardGetState m_state;

		/// <summary>
		/// Unlike the invite row, this also handles Link, which shows an enabled link button.
		/// </summary>
		public void SetRewardState(RewardGetState state)
		{
			m_state = state;
			SetVisualFalse();
			switch (state)
			{
				case RewardGetState.NotCanGet:
					btnGet.IsVisval = true;
					btnGet.IsEnable = false;
					break;
				case RewardGetState.CanGet:
					btnGet.IsVisval = true;
					btnGet.IsEnable = true;
					break;
				case RewardGetState.IsGet:
					imgGotReward.IsVisval = true;
					break;
				case RewardGetState.Link:
					btnLink.IsVisval = true;
					btnLink.IsEnable = true;
					break;
				default:
					break;
			}
		}
		#region 隐藏所有按钮状态
		/// <summary>
		/// Hides and disables both buttons and hides the claimed image, so each state starts from
		/// nothing shown.
		/// </summary>
		private void SetVisualFalse()
		{
			imgGotReward.IsVisval = false;
			btnGet.IsVisval = false;
			btnGet.IsEnable = false;

			btnLink.IsVisval = false;
			btnLink.IsEnable = false;
		}
		#endregion
	}
}
