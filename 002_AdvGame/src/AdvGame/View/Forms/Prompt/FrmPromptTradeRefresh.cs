/*
 * Shows a prompt asking whether to refresh the trade orders now, with the price from a shop
 * template and a countdown to the next scheduled refresh. Confirming asks the trade-task
 * controller to recreate orders and closes, and the dialog also closes itself once the countdown
 * reaches zero. A checkbox sets whether the trade form shows this prompt again.
 */
using System;
using AdvGame.FScene.Graphics;
using System.Xml.Linq;
using Adventure.Client.Entity.Template;
using Adventure.Client.Logic.Entity.Template.Fight;
using AdvGame.FScene.Content;
using AdvGame.FScene;
using AdvGame.View.Forms.HeroView.Components;
using AdvGame.View.Components;
using AdvGame.RichText;
using DogSE.Library.Util;
using UnityEngine;

namespace AdvGame.View.Forms.Prompt
{
	internal class FrmPromptTradeRefresh : FrmRecordClient
	{
		private FormComponentManager components = new FormComponentManager ();
		private CImage m_background;
		private CImage imgTopTitle;
		private CButtonZoom btnClose;
		private CButtonZoom btnBuy;
		private RichTextBlock2 rtfSpend;
		private CTextCountdown labRefreshTime;
		private CCheckBox chkNotTips;

		private Color redColor = new Color (0.8901961f, 0.42352942f, 0.078431375f);
		private Color blackColor = new Color (0.35686275f, 0.31764707f, 0.18431373f);
		private string baseFolder = FContent.PATH_UI + "神殿/";

		public override FrmType Type {
			get { return FrmType.Top; }
		}

		public override Adventure.Client.Entity.Common.WimdowsType WimdowsType {
			get { return Adventure.Client.Entity.Common.WimdowsType.TradeRefreshPrompt; }
		}

		public FrmPromptTradeRefresh (Game game) : base (game)
		{
			// InitForm must run before the Click subscription because it is what creates btnBuy.
			InitForm ();
			btnBuy.Click += btnBuy_Click;
		}

		private void btnBuy_Click (object sender, EventArgs e)
		{
			GameCenter.Controller.TradeTask.ReCreateOrders (true);
			Close ();
		}

		protected override void OnShowed ()
		{
			// If the template is missing, the price text keeps whatever it held before.
			var shopTemplate = Templates.GetShopTemplate (1005);
			if (shopTemplate != null) {
				rtfSpend.Text = Lang.TransFormat ("商会.刷新订单提示信息{0}", shopTemplate.ShopPrice);
			}

			// Seconds until the next scheduled refresh, truncated and then raised by one: 59.4 s
			// left gives 59 + 1 = 60. A refresh time already past gives zero or less, and OnUpdate
			// then closes the dialog.
			var lefttime = (int)(GameCenter.Controller.Model.Player.TradeTasks.NextRefreshTime - DogSE.Library.Time.OneServer.NowTime).TotalSeconds + 1;
			labRefreshTime.SetLessTimeSec (lefttime);

			base.OnShowed ();
		}


		protected override void OnUpdate (int milliseconds)
		{
			// Children update first, so the countdown has ticked before its remaining time is
			// checked.
			components.Update (milliseconds);
			if (labRefreshTime.GetLeftTime () <= 0) {
				Close ();
			}
		}

		protected override void OnDraw (FGraphics g)
		{
			components.Draw (g);
		}

		private void AddChild (ComponentBase c)
		{
			components.Add (c);
		}

		public override string[] UsingImageRoot {
			get {
				return new string[] { 
					baseFolder,
				};
			}
		}

		private void InitForm ()
		{
			FImage img = FContent.LoadImage (baseFolder + "其他提示_02.png");
			Width = img.Width;
			Height = img.Height;
			// Centers the form on the logical screen; children below use coordinates relative to
			// the form, starting with the background at (0, 0).
			X = (Game.LOGIC_WIDTH - Width) / 2f;
			Y = (Game.LOGIC_HEIGHT - Height) / 2f;

			m_background = ProgressBarExtend.CreateImage (this, img, 0, 0);
			AddChild (m_background);

			img = FContent.LoadImage (baseFolder + "提示文字.png");
			// Title sits 80 px below the background's top.
			imgTopTitle = ProgressBarExtend.CreateImage (this, img, GloFunc.Ins.X (m_background, img), m_background.Y + 60 + 20);
			AddChild (imgTopTitle);

			btnClose = new CButtonZoom (this, FContent.LoadImage (baseFolder + "取消.png"));
			ProgressBarExtend.SetXY (btnClose, 105, 360);
			AddChild (btnClose);
			btnClose.Click += (s, e) => {
				Close ();
			};

			btnBuy = new CButtonZoom (this, FContent.LoadImage (baseFolder + "ConfirmButton.png"));
			ProgressBarExtend.SetXY (btnBuy, 400, 360);
			AddChild (btnBuy);

			rtfSpend = new RichTextBlock2 (this, null);
			ProgressBarExtend.SetXY (rtfSpend, 200, imgTopTitle.Y + imgTopTitle.Image.Height + 50);
			rtfSpend.MaxWidth = 450;
			rtfSpend.Leading = 10;
			AddChild (rtfSpend);

			labRefreshTime = new CTextCountdown (this);
			ProgressBarExtend.SetXY (labRefreshTime, 120, 270);
			labRefreshTime.FontColor = blackColor;
			AddChild (labRefreshTime);

			chkNotTips = new CCheckBox (this, FContent.LoadImage (baseFolder + "panel_small.png"), FContent.LoadImage (baseFolder + "打开.png"));
			ProgressBarExtend.SetXY (chkNotTips, 375, 265);
			chkNotTips.IsChecked = false;
			AddChild (chkNotTips);
			// Checked means stop prompting, so the trade form's flag is the inverse; the box
			// starts unchecked, leaving the flag alone until the player toggles it.
			chkNotTips.OnCheckedChange += (v) => {
				Game.FrmTrade.isShowTips = !chkNotTips.IsChecked;
			};
			// Label sits 70 px right of the checkbox and 5 px lower, 110 px wide.
			var tem = ProgressBarExtend.CreateTextArea (this, chkNotTips.X + 70f, chkNotTips.Y + 5f, 110);
			tem.Text = Lang.Trans ("不再提示");
			tem.FontColor = blackColor;
			AddChild (tem);
		}
	}
}
