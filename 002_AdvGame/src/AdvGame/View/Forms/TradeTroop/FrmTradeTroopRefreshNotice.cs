/*
 * Confirmation popup that offers a paid refresh of one trade troop. ShowWin(type) stores the type
 * and the refresh count from FrmTradeTroop, looks up the ingot price for that count, and records
 * whether the player has enough. It then starts a countdown to the troop's next automatic refresh
 * and opens the dialog. Buy either requests the refresh or opens the recharge form, then closes.
 * OnUpdate closes the popup once the countdown reaches zero, and the checkbox writes
 * FrmTradeTroop.isShowTips.
 */
#region

using System;
using Adventure.Client.Entity;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.TradeTroop;
using Adventure.Client.Entity.Template.Global;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.RichText;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using DogSE.Library.Time;
using DogSE.Library.Util;
using UnityEngine;

#endregion

namespace AdvGame.View.Forms.TradeTroop
{
	/// <summary>
	/// 贸易队刷新弹窗
	/// </summary>
	internal class FrmTradeTroopRefreshNotice : FrmRecordClient
	{
		/// <summary>
		/// Set by ShowWin; it decides whether buy refreshes the troop or opens recharge.
		/// </summary>
		private bool isIngotEnough = true;
		/// <summary>
		/// Refresh count read when the popup is shown; it is passed unchanged to RefreshTroop.
		/// </summary>
		private int todayRefreshCount;
		private TroopType curTroopType = TroopType.General;

		private readonly Color redColor = new Color(0.8901961f, 0.42352942f, 0.078431375f);
		private readonly Color blackColor = new Color(0.35686275f, 0.31764707f, 0.18431373f);
		private string baseFolder = FContent.PATH_UI + "贸易队/";

		public override FrmType Type
		{
			get
			{
				return FrmType.Top;
			}
		}

		public override WimdowsType WimdowsType
		{
			get { return WimdowsType.FrmTradeTroopRefreshNotice; }
		}

		FormComponentManager components = new FormComponentManager();
		CImage m_background;

		CImage imgTopTitle; //文字

		private CButtonZoom btnClose;
		private CButtonZoom btnBuy;
		private RichTextBlock2 rtfSpend;
		private CTextCountdown labRefreshTime;
		private CTextArea lblWillRefresh;
		private CCheckBox chkNotTips;


		public FrmTradeTroopRefreshNotice(Game game) : base(game)
		{
			InitForm();
			this.btnBuy.Click += btnBuy_Click;
		}


		/// <summary>
		/// 购买
		/// </summary>
		private void btnBuy_Click(object sender, EventArgs e)
		{
			if (isIngotEnough)
			{
				//元宝足够，直接刷新对应贸易队
				foreach (Troop t in GameCenter.Controller.Model.Player.TradeTroop.Troops)
				{
					// Only the troop whose type matches the one passed to ShowWin is acted on.
					if (t.Type == curTroopType)
					{
						// A refresh is sent if the troop's leave time is still ahead, if it is the
						// General troop, or if it is unlocked; otherwise a floating message and a
						// warning are shown.
						if ((t.TroopLeaveTime - OneServer.NowTime).TotalSeconds > 0 ||
							t.Type == TroopType.General || t.IsUnlock)
						{
							GameCenter.Controller.TradeTroop.RefreshTroop(curTroopType, todayRefreshCount);
						}
						else
						{
							//提示刷新超时
							FrmMessage.Float(Lang.Trans("刷新超时"), 2000, null, null, null, 380, true);
							Debug.LogWarning("刷新贸易队失败，troop.TroopLeaveTime==null或者(troop.TroopLeaveTime - OneServer.NowTime).TotalSeconds <= 0");
						}
					}
				}
			}
			else
			{
				//元宝不足去充值界面
				this.Game.FrmRechargeRecords.Show();
			}
			// The popup closes in every case, including after switching to recharge.
			this.Close();
		}

		public void ShowWin(TroopType type)
		{
			curTroopType = type;
			int curCount = this.Game.FrmTradeTroop.GetRefreshCount();
			todayRefreshCount = curCount;
			//根据次数刷新对应的元宝
			int nextCount = GlobalTemplate.TradeTroop.RefreshTradeTroopIngot.Length;
			// The price table is indexed by refresh count, and counts past its end reuse the last
			// price. For example, with length 4 and count 6, index 3 is used.
			curCount = curCount >= nextCount ? nextCount - 1 : curCount;
			int spendIngot = GlobalTemplate.TradeTroop.RefreshTradeTroopIngot[curCount];
			if (GameCenter.Controller.Model.Res.Ingot >= spendIngot)
			{
				isIngotEnough = true;
				this.rtfSpend.Text = Lang.TransFormat("贸易队.刷新数据.元宝足够.元宝{0}", spendIngot);
			}
			else
			{
				isIngotEnough = false;
				rtfSpend.Text = Lang.TransFormat("贸易队.刷新数据.元宝不足.元宝{0}", spendIngot);
			}
			// The countdown starts from the seconds until this troop's next refresh.
			labRefreshTime.SetLessTimeSec(CalcLessTimeSec(type));

			this.ShowDialog();
		}

		protected override void OnShowed()
		{
			base.OnShowed();
		}


		/// <summary>
		/// 计算当前贸易队所剩时间
		/// </summary>
		private int CalcLessTimeSec(TroopType type)
		{
			// Returns whole seconds, negative if the time has passed, or 0 when no troop has this
			// type.
			foreach (var troop in GameCenter.Controller.Model.Player.TradeTroop.Troops)
			{
				if (troop.Type == type)
				{
					return (int)(troop.NextRefreshTime - OneServer.NowTime).TotalSeconds;
				}
			}
			return 0;
		}


		//更新
		protected override void OnUpdate(int milliseconds)
		{
			this.components.Update(milliseconds);
			// At zero the popup closes, so it does not stay open past the automatic refresh.
			if (labRefreshTime.GetLeftTime() <= 0)
			{
				this.Close();
			}
		}

		//绘制
		protected override void OnDraw(FGraphics g)
		{
			this.components.Draw(g);
		}


		private void AddChild(ComponentBase c)
		{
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


		private void InitForm()
		{
			FImage fImage = FContent.LoadImage(this.baseFolder + "其他提示_02.png");
			// The form takes the background's size and is centred on the logical screen.
			this.Width = fImage.Width;
			this.Height = fImage.Height;
			this.X = (Game.LOGIC_WIDTH - Width) / 2;
			this.Y = (Game.LOGIC_HEIGHT - Height) / 2;
			this.m_background = this.CreateImage(fImage, 0, 0);
			this.AddChild(this.m_background);


			fImage = FContent.LoadImage(baseFolder + "提示文字.png");
			// The title X comes from GloFunc.Ins.X using the background and title image; Y is 80
			// below the background top.
			imgTopTitle = this.CreateImage(fImage, GloFunc.Ins.X(m_background, fImage), m_background.Y + 60 + 20);
			AddChild(imgTopTitle);

			var btnImage = FContent.LoadImage(this.baseFolder + "取消.png");
			btnClose = new CButtonZoom(this, btnImage, null);
			btnClose.SetXY(105, 360);
			this.AddChild(btnClose);
			// Cancel only closes, without sending anything.
			btnClose.Click += (s, e) => { Close(); };

			btnImage = FContent.LoadImage(this.baseFolder + "确定.png");
			btnBuy = new CButtonZoom(this, btnImage, null);
			btnBuy.SetXY(400, 360);
			this.AddChild(btnBuy);

			rtfSpend = new RichTextBlock2(this, null, 300);
			// The price text starts 20 below the title image.
			rtfSpend.SetXY(155, imgTopTitle.Y + imgTopTitle.Image.Height + 20);
			rtfSpend.MaxWidth = 390;
			rtfSpend.Leading = 10f;
			this.AddChild(rtfSpend);

			labRefreshTime = new CTextCountdown(this);
			labRefreshTime.SetXY(100, 270);
			labRefreshTime.FontColor = blackColor;
			this.AddChild(labRefreshTime);

			// Placed 105 to the right of the countdown, on the same row.
			lblWillRefresh = this.CreateTextArea(labRefreshTime.X + 105, labRefreshTime.Y);
			lblWillRefresh.FontColor = GloFunc.Ins.BrownColor;
			lblWillRefresh.Text = Lang.Trans("后自动刷新");
			AddChild(lblWillRefresh);

			chkNotTips = new CCheckBox(this, FContent.LoadImage(baseFolder + "panel_small.png"), FContent.LoadImage(baseFolder + "打开.png"));
			chkNotTips.SetXY(375, 265);
			chkNotTips.IsChecked = false;
			this.AddChild(this.chkNotTips);
			// Checking the box sets FrmTradeTroop.isShowTips to false, and unchecking sets it back
			// to true.
			chkNotTips.OnCheckedChange += (v) => { this.Game.FrmTradeTroop.isShowTips = !chkNotTips.IsChecked; };

			var lblNotTips = this.CreateTextArea(chkNotTips.X + 70, chkNotTips.Y + 5);
			lblNotTips.Text = Lang.Trans("不再提示");
			lblNotTips.FontColor = blackColor;
			AddChild(lblNotTips);
		}
	}
}
