/*
 * Shows one row of the invite-friends reward list, for the reward kind held in the public Type
 * field. InitForm builds the child widgets on the parent form. SetData reads the invite counters
 * from the game model and the invite reward templates, then fills the heading, the next-reward
 * text, the reward icon, the unclaimed count and the get button state. A click on the get button
 * sends a claim request carrying the received counter for this row's kind. OnUpdate and OnDraw
 * pass each frame to the children, placing them relative to the row's current X and Y.
 */
using System;
using System.Linq;
using Adventure.Client;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.GameActive;
using AdvGame.FScene.Content;
using AdvGame.RichText;
using AdvGame.View.Components;
using DogSE.Library.Util;
using UnityEngine;
using Adventure.Client.Entity.Character;
using Adventure.Client.Logic.Controller.GameActive;
using AdvGame.FScene.Graphics;

namespace AdvGame.View.Forms.GameActive.Components
{
	public class CNewActivityInviteFriendsItem : ComponentBase
	{
		/// <summary>
		/// Must be set before SetData and before any click, because both methods switch on it to
		/// pick which counters to use.
		/// </summary>
		public IntiveFriendRewardType Type;
		private CImage m_background;
		private CButtonZoom btnJoinActivity;
		private CDataListView rewardDataList;
		private CButtonZoom btnGet;
		private CImage imgGotReward;
		private RichTextBlock2 txtInfo;
		private CNewActivityRewardItem rewardIcons;
		private CCenterTextArea txtUngetCount;
		private RichTextBlock2 txtNextReward;
		string baseFolder = FContent.PATH_UI + "精彩活动/";
		public CNewActivityInviteFriendsItem(FrmBase parent)
		: base(parent)
		{
			InitForm();
			// Subscribed after InitForm because btnGet only exists once InitForm has created it.
			btnGet.Click += new EventHandler(BtnGet_Click);
		}
		void BtnGet_Click(object sender, EventArgs e)
		{
			var info = GameCenter.Controller.Model.InviteOutGameFriend;
			// Stays -1 when Type matches none of the three cases, and -1 is then sent to the
			// controller unchanged.
			int needInviteNum = -1;
			switch (Type)
			{
				case IntiveFriendRewardType.Direct:
					// Sends the same received counter that SetData compares with InviteNumB when
					// it decides whether this row can be claimed.
					needInviteNum = info.ReceiveNumB;
					break;
				case IntiveFriendRewardType.Extra:
					needInviteNum = info.ReceiveExtraNumB;
					break;
				case IntiveFriendRewardType.Indirect:
					needInviteNum = info.ReceiveNumC;
					break;
			}
			// The row does not refresh itself here; the panel refreshes every row when the
			// controller raises its claim result event.
			GameCenter.Controller.GameActive.ReceiveIntiveOutGameFriendReward(needInviteNum, Type);
		}
		void InitForm()
		{
			//底板
			var img = FContent.LoadImage(baseFolder + "panel.png");
			// The row takes its size from the panel image, so the list cell matches the
			// background.
			Width = img.Width;
			Height = img.Height;
			// Coordinates given at creation are placeholders; OnDraw sets the real position on
			// every frame.
			m_background = ProgressBarExtend.CreateImage(Parent, img, 0, 0);
			btnGet = new CButtonZoom(Parent, FContent.LoadImage(baseFolder + "get.png"), FContent.LoadImage(baseFolder + "got.png"));
			txtInfo = new RichTextBlock2(Parent);
			imgGotReward = ProgressBarExtend.CreateImage2(Parent, baseFolder + "已获得.png", 448, 136);
			imgGotReward.Scale = new Vector2(0.7f, 0.7f);
			// Stays hidden until SetRewardState receives IsGet.
			imgGotReward.IsVisval = false;
			rewardIcons = new CNewActivityRewardItem(Parent);
			txtUngetCount = new CCenterTextArea(Parent, 110);
			txtNextReward = new RichTextBlock2(Parent);
			txtNextReward.MaxWidth = 420;
			txtNextReward.Leading = 6;
		}
		/// <summary>
		/// Values of Type outside the three handled kinds leave every widget as it was.
		/// </summary>
		public void SetData()
		{
			var info = GameCenter.Controller.Model.InviteOutGameFriend;
			var temps = Templates.InviteOutGameFriendTemplates;
			// Logs all five counters on each call.
			GloFunc.Warning("{0} {1} {2} {3} {4}", info.InviteNumB, info.InviteNumC, info.ReceiveNumB, info.ReceiveNumC, info.ReceiveExtraNumB);
			switch (Type)
			{
				case IntiveFriendRewardType.Direct:
					{
						// The heading shows the next invite number, one past the claimed count, so
						// 3 claimed shows 4.
						txtInfo.Text = Lang.TransFormat("运营活动.直接邀请人数{0}", info.ReceiveNumB + 1);
						// FirstOrDefault returns the first match in template order. With tiers 1,
						// 5 and 10 and ReceiveNumB 3, nextTemplate is 5 and nextTemplate2 is 10.
						// Once ReceiveNumB reaches 10, both fall back to the last template.
						var nextTemplate = temps.FirstOrDefault(o => o.PlayerNum > info.ReceiveNumB);
						nextTemplate = nextTemplate == null ? temps.Last() : nextTemplate;
						var nextTemplate2 = temps.FirstOrDefault(o => o.PlayerNum > nextTemplate.PlayerNum);
						nextTemplate2 = nextTemplate2 == null ? temps.Last() : nextTemplate2;
						txtNextReward.Text = Lang.TransFormat("运营活动.直接邀请奖励{0}{1}", nextTemplate.AddIngot, nextTemplate2.AddIngot);
						// Builds a Property reward with Param1 2 and the tier's ingot amount as
						// Param2, so the icon shows that amount.
						var reward = new Reward() { Type = RewardEventType.Property, Param1 = 2, Param2 = nextTemplate.AddIngot };
						rewardIcons.SetRewrd(reward);
						// Unclaimed direct invites: InviteNumB 7 with ReceiveNumB 4 shows 3. A
						// result of zero or less shows an empty string.
						var t = info.InviteNumB - info.ReceiveNumB;
						txtUngetCount.Text = t > 0 ? t.ToString() : "";
						// The row can be claimed only while direct invites outnumber direct
						// claims.
						SetRewardState(info.InviteNumB > info.ReceiveNumB ? RewardGetState.CanGet : RewardGetState.NotCanGet);
						break;
					}
				case IntiveFriendRewardType.Indirect:
					{
						// The indirect heading always passes the literal 1.
						txtInfo.Text = Lang.TransFormat("运营活动.间接邀请人数{0}", 1);
						// Every indirect invite pays the same global amount, so that one value
						// fills both slots of the text.
						var IndirectInviteOutfirendAddIngot = Adventure.Client.Entity.Template.Global.GlobalTemplate.GameActive.IndirectInviteOutfirendAddIngot;
						txtNextReward.Text = Lang.TransFormat("运营活动.间接邀请奖励{0}{1}", IndirectInviteOutfirendAddIngot, IndirectInviteOutfirendAddIngot);
						var reward = new Reward() { Type = RewardEventType.Property, Param1 = 2, Param2 = IndirectInviteOutfirendAddIngot };
						rewardIcons.SetRewrd(reward);
						var t = info.InviteNumC - info.ReceiveNumC;
						txtUngetCount.Text = t > 0 ? t.ToString() : "";
						SetRewardState(info.InviteNumC > info.ReceiveNumC ? RewardGetState.CanGet : RewardGetState.NotCanGet);
						break;
					}
				case IntiveFriendRewardType.Extra:
					{
						// Finds the next tier above the claimed extra count that pays a positive
						// extra ingot amount.
						var nextTemplate = temps.FirstOrDefault(o => o.PlayerNum > info.ReceiveExtraNumB && o.AddExtraIngot > 0);
						if (nextTemplate == null)
						{
							GloFunc.Error("{0}", "理论上说这里永远不会为null的");
						}
						// Reads nextTemplate.PlayerNum only when nextTemplate is set; otherwise no
						// template matches.
						var nextTemplate2 = temps.FirstOrDefault(o => nextTemplate != null && o.PlayerNum > nextTemplate.PlayerNum && o.AddExtraIngot > 0);
						// When no tier is found, the heading, text and icon keep whatever they
						// showed before.
						if (nextTemplate != null)
						{
							txtInfo.Text = Lang.TransFormat("运营活动.直接邀请额外人数{0}", nextTemplate.PlayerNum);
							// A null nextTemplate2 means this is the last extra tier, so a
							// different text key is used that shows only the current amount.
							if (nextTemplate2 != null)
							{
								txtNextReward.Text = Lang.TransFormat("运营活动.直接邀请额外奖励{0}{1}{2}", nextTemplate.AddExtraIngot, nextTemplate2.PlayerNum, nextTemplate2.AddExtraIngot);
							}
							else
							{
								txtNextReward.Text = Lang.TransFormat("运营活动.直接邀请额外奖励完毕{0}", nextTemplate.AddExtraIngot);
							}
							var reward = new Reward() { Type = RewardEventType.Property, Param1 = 2, Param2 = nextTemplate.AddExtraIngot };
							rewardIcons.SetRewrd(reward);
						}
						// The extra row never shows an unclaimed count.
						txtUngetCount.Text = "";
						// The tier must also be within InviteNumB. With tiers 5 and 10 and
						// ReceiveExtraNumB 0, InviteNumB 6 matches tier 5 and gives CanGet, while
						// InviteNumB 4 matches nothing and gives NotCanGet.
						nextTemplate = temps.FirstOrDefault(o => o.PlayerNum > info.ReceiveExtraNumB && info.InviteNumB >= o.PlayerNum && o.AddExtraIngot > 0);
						SetRewardState(nextTemplate == null ? RewardGetState.NotCanGet : RewardGetState.CanGet);
					}
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// Everything is hidden first, then only the controls for the given state are shown.
		/// NotCanGet shows a disabled button; any state not listed here leaves everything hidden.
		/// </summary>
		public void SetRewardState(RewardGetState state)
		{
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
				default:
					break;
			}
		}
		#region 隐藏所有按钮状态
		private void SetVisualFalse()
		{
			imgGotReward.IsVisval = false;
			btnGet.IsVisval = false;
			btnGet.IsEnable = false;
		}
		#endregion
		protected override void OnUpdate(int milliseconds)
		{
			base.OnUpdate(milliseconds);
			m_background.Update(milliseconds);
			btnGet.Update(milliseconds);
			txtInfo.Update(milliseconds);
			imgGotReward.Update(milliseconds);
			rewardIcons.Update(milliseconds);
			txtUngetCount.Update(milliseconds);
			txtNextReward.Update(milliseconds);
		}
		/// <summary>
		/// Positions are set again on every frame, because the list view moves the row by changing
		/// its X and Y.
		/// </summary>
		protected override void OnDraw(FGraphics g)
		{
			base.OnDraw(g);
			ProgressBarExtend.SetXY(m_background, X + 0, Y + 0);
			m_background.Draw(g);
			ProgressBarExtend.SetXY(btnGet, X + 428, Y + 121);
			btnGet.Draw(g);

			ProgressBarExtend.SetXY(txtInfo, X + 24, Y + 12);
			txtInfo.Draw(g);

			// The claimed image sits 20 and 15 pixels from the button's position.
			ProgressBarExtend.SetXY(imgGotReward, X + 428 + 20, Y + 121 + 15);
			imgGotReward.Draw(g);

			ProgressBarExtend.SetXY(rewardIcons, X + 30, Y + 50);
			rewardIcons.Draw(g);

			ProgressBarExtend.SetXY(txtUngetCount, X + 130, Y + 50);

			ProgressBarExtend.SetXY(txtNextReward, X + 150, Y + 55);
			txtNextReward.Draw(g);
		}
	}
}
