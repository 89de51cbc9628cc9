/*
 * One day cell in a sign-in reward grid. Init builds the fixed layered children, and the
 * constructor then wires the claim area. SetDate fills the cell from a SignInDay by comparing its
 * Day with today's sign-in day. That comparison chooses the "signed" mark, the single-reward mark
 * and whether the claim area is enabled, and SetDate also adds VIP badges and either a hero
 * preview or an item icon with its amount. A click either offers recharge when only the single
 * reward was taken, or sends a sign-in request.
 */
using System;
namespace AdvGame.View.Forms.GameActive.Components
{
	using AdvGame.FScene;
	using AdvGame.FScene.Content;
	using AdvGame.FScene.Graphics;
	using AdvGame.FScene.Input;
	using AdvGame.View.Components;
	using AdvGame.View.Forms.HeroView.Components;
	using Adventure.Client.Entity.GameActive;
	using Adventure.Client.Entity.Template;
	using Adventure.Client.Logic.Entity.Template.Fight;
	using DogSE.Library.Log;
	using DogSE.Library.Util;
	using System;
	using UnityEngine;
	internal class CSigninReward : ComponentBase
	{
		private static readonly string BaseFolder = FContent.PATH_UI + "签到/";
		private CCenterTextArea txtDay;
		private CCenterTextArea txtName;
		private CTextArea txtNum;
		private CImage imgIcon;
		private CImage imgIsSign;
		private CImage imgNumBG;
		private CHitArea btnClick;
		private CHitArea hitHero;
		private CImage imgGotSingleReward;
		/// <summary>
		/// Holds the status given to the last SetDate call; the click handler reads its VipLevel
		/// for the popup text.
		/// </summary>
		private SignInDay m_status;
		private readonly SubComponentManager components;
		private void AddChild(ComponentBase c)
		{
			this.components.Add(c);
		}
		public CSigninReward(FrmBase parent) : base(parent)
		{
			this.components = new SubComponentManager(this);
			// Init must run first because it creates btnClick, which is subscribed to on the next
			// line.
			this.Init();
			this.btnClick.Click += new EventHandler(this.btnReward_Click);
		}
		private void btnReward_Click(object sender, EventArgs e)
		{
			// This mark means today is signed in, but the player's VIP level is below the day's
			// VIP level, so the popup offers recharge instead of signing in.
			if (this.imgGotSingleReward.IsVisval)
			{
				FrmMessage.Popup(Lang.TransFormat("当日签到已领取。升级至VIP{0}可领取双倍奖励，是否充值？", new object[]
				{
					this.m_status.VipLevel
				}), PopupStyle.OKCannecl, delegate(bool result)
				{
					// On confirmation, the hosting form closes and the recharge records form
					// opens.
					if (result)
					{
						this.Parent.Close();
						this.Parent.Game.FrmRechargeRecords.Show();
					}
				});
				return;
			}
			// This is reached only when the area is enabled and the single-reward mark is hidden,
			// which SetDate decides.
			GameCenter.Controller.GameActive.SignIn();
		}
		protected override void OnUpdate(int milliseconds)
		{
			this.components.Update(milliseconds);
			base.OnUpdate(milliseconds);
		}
		protected override void OnDraw(FGraphics g)
		{
			base.OnDraw(g);
			this.components.Draw(g);
		}
		private void Init()
		{
			// Children draw in the order they are added, and LayerDepth sets the icon, amount,
			// name and marks above the panels.
			this.AddChild(ProgressBarExtend.CreateImage2(this.Parent, CSigninReward.BaseFolder + "small panel2.png", 0f, -39f, 0));
			this.txtDay = ProgressBarExtend.CreateCenterTextArea(this.Parent, 56f, -24f, 110);
			this.txtDay.FontColor = new Color(0.36078432f, 0.30588236f, 0.03137255f);
			this.txtDay.FontScale = new Vector2(0.9f, 0.9f);
			this.AddChild(this.txtDay);
			this.AddChild(ProgressBarExtend.CreateImage2(this.Parent, CSigninReward.BaseFolder + "small panel.png", 0f, 0f, 0));
			this.imgIcon = new CImage(this.Parent);
			ProgressBarExtend.SetXY(this.imgIcon, 8f, 9f);
			this.imgIcon.Scale = new Vector2(0.8f, 0.8f);
			this.imgIcon.LayerDepth = 1;
			this.AddChild(this.imgIcon);
			this.imgNumBG = ProgressBarExtend.CreateImage2(this.Parent, CSigninReward.BaseFolder + "shadow.png", 8f, 74f, 0);
			this.imgNumBG.LayerDepth = 2;
			this.AddChild(this.imgNumBG);
			this.txtNum = ProgressBarExtend.CreateTextArea(this.Parent, 0f, 0f, 0);
			this.txtNum.LayerDepth = 2;
			this.AddChild(this.txtNum);
			this.AddChild(ProgressBarExtend.CreateImage2(this.Parent, CSigninReward.BaseFolder + "shadow2.png", -19f, 110f, 0));
			this.txtName = ProgressBarExtend.CreateCenterTextArea(this.Parent, 56f, 122f, 0);
			this.txtName.LayerDepth = 2;
			this.AddChild(this.txtName);
			this.imgIsSign = ProgressBarExtend.CreateImage2(this.Parent, CSigninReward.BaseFolder + "已领取.png", 46f, 42f, 0);
			// Depth 111 keeps the claimed mark above every other child of the cell.
			this.imgIsSign.LayerDepth = 111;
			this.AddChild(this.imgIsSign);
			this.btnClick = ProgressBarExtend.CreateHitArea(this.Parent, 0f, 0f, 110f, 110f);
			this.AddChild(this.btnClick);
			this.imgGotSingleReward = ProgressBarExtend.CreateImage2(this.Parent, CSigninReward.BaseFolder + "X1.png", 60f, 60f, 0);
			this.imgGotSingleReward.LayerDepth = 2;
			this.AddChild(this.imgGotSingleReward);
		}
		/// <summary>
		/// Each call adds children (VIP badges, hero sprite, hero hit area) to the ones already
		/// present.
		/// </summary>
		public void SetDate(SignInDay status, bool canSignin = false)
		{
			this.m_status = status;
			this.txtDay.Text = Lang.TransFormat("第 {0} 天", new object[]
			{
				status.Day
			});
			int vipLevel = GameCenter.Controller.Model.Player.VipLevel;
			// When there is no today item, num stays 32, so every day below 32 takes the "earlier
			// day" branch and shows the signed mark.
			int num = 32;
			SignInDay todaySignInItem = GameCenter.Controller.GameActive.GetTodaySignInItem();
			if (todaySignInItem != null)
			{
				num = todaySignInItem.Day;
			}
			// A VIP day gets three badges. For example, VipLevel 3 loads "V3.png" alongside the
			// red and double-reward images.
			if (status.VipLevel > 0)
			{
				CImage cImage = ProgressBarExtend.CreateImage2(this.Parent, CSigninReward.BaseFolder + "red.png", 0f, 0f, 0);
				cImage.LayerDepth = 2;
				this.AddChild(cImage);
				CImage cImage2 = ProgressBarExtend.CreateImage2(this.Parent, string.Format("{0}V{1}.png", CSigninReward.BaseFolder, status.VipLevel), 1f, 28f, 0);
				cImage2.LayerDepth = 2;
				this.AddChild(cImage2);
				CImage cImage3 = ProgressBarExtend.CreateImage2(this.Parent, CSigninReward.BaseFolder + "双倍.png", 24f, -3f, 0);
				cImage3.LayerDepth = 2;
				this.AddChild(cImage3);
			}
			// All marks and the claim area are reset first, so days after today show neither mark
			// and cannot be clicked.
			this.imgGotSingleReward.IsVisval = false;
			this.btnClick.IsEnable = false;
			this.imgIsSign.IsVisval = false;
			// Days before today are shown as signed and stay disabled.
			if (status.Day < num)
			{
				this.imgIsSign.IsVisval = true;
			}
			else if (status.Day == num)
			{
				// Example: a day with VipLevel 4, already signed in, VIP reward not taken, and the
				// player at VIP 2 shows the single-reward mark.
				if (status.IsSignIn && !status.IsGetVipReward && status.VipLevel > 0 && vipLevel < status.VipLevel)
				{
					this.imgGotSingleReward.IsVisval = true;
				}
				// A day is fully claimed when its VIP reward was taken, or when it is a non-VIP
				// day that was signed in.
				if (status.IsGetVipReward || (status.VipLevel == 0 && status.IsSignIn))
				{
					this.imgIsSign.IsVisval = true;
				}
				// Today stays clickable while it is unsigned, while the single-reward prompt
				// applies, or while the VIP reward is pending and the player's VIP level meets the
				// day's level.
				if (!status.IsSignIn || this.imgGotSingleReward.IsVisval || (!status.IsGetVipReward && vipLevel >= status.VipLevel))
				{
					this.btnClick.IsEnable = true;
				}
			}
			if (status.Type == RewardEventType.Hero)
			{
				Hero heroTemplate = Templates.GetHeroTemplate(status.IconId);
				if (heroTemplate == null)
				{
					Logs.Error("signin not find herotemplaetId={0}", new object[]
					{
						status.IconId
					});
					// If the template is missing, this logs the error and returns, leaving the
					// name and icon unset.
					return;
				}
				FSprite fSprite = FSprite.CreateSpriteByID(heroTemplate.IconId, this.Parent);
				ProgressBarExtend.SetXY(fSprite, 56f, 90f);
				this.AddChild(fSprite);
				string qualityTypePng = HeroViewExtend.GetQualityTypePng(heroTemplate.QualityType);
				// For heroes, imgIcon shows the quality frame at full scale, while the hero sprite
				// is a separate child at (56, 90).
				this.imgIcon.Image = FContent.LoadImage(CSigninReward.BaseFolder + qualityTypePng);
				this.imgIcon.Scale = Vector2.one;
				this.txtName.Text = heroTemplate.Name;
				this.imgNumBG.IsVisval = false;
				// The hero preview area is added only when the claim area is disabled, and it is
				// sized to the quality frame image.
				if (!this.btnClick.IsEnable)
				{
					this.hitHero = new CHitArea(this.Parent, 201);
					this.hitHero.X = this.imgIcon.X;
					this.hitHero.Y = this.imgIcon.Y;
					this.hitHero.Width = (float)this.imgIcon.Image.Width;
					this.hitHero.Height = (float)this.imgIcon.Image.Height;
					this.hitHero.Tag = heroTemplate;
					this.AddChild(this.hitHero);
					this.hitHero.Click += new EventHandler(this.hitHero_Click);
					return;
				}
			}
			else
			{
				// Non-hero rewards show the icon by id and the amount as "+" with a shortened
				// number, right-aligned at (96, 72).
				this.imgIcon.Image = FContent.LoadIcon(status.IconId, IconType.Normal);
				this.txtNum.Text = "+" + GloFunc.Ins.ToShortNum(status.Num);
				this.txtNum.SetAlignRight(96f, 72f);
				this.txtName.Text = status.Name;
			}
		}
		private void hitHero_Click(object sender, EventArgs e)
		{
			// This opens the hero view with the template stored in the hit area's Tag.
			base.Parent.Game.FrmRechargeHeroView.Show(this.hitHero.Tag as Hero);
		}
	}
}
