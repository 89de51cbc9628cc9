/*
 * A prompt for refreshing the mining map, either for free once a cooldown ends or early for a shop
 * price in ingots. The constructor builds and positions the widgets and reads the price from shop
 * template 1007. SetLeftTime must be called with the remaining seconds each time the prompt is
 * used: it resets the elapsed counter and disables the OK button. Each OnUpdate recomputes the
 * remaining time, rewrites and recentres the countdown line, and records whether the refresh is
 * free. The OK button sends a reset request that asks to pay only when the refresh is not free.
 */
using System;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Template;
using DogSE.Library.Util;
using UnityEngine;

namespace AdvGame.View.Forms.Prompt
{
	internal class FrmPromptMiningRefresh : FrmRecordClient
	{
		private Color colorTitle;

		private Color txtColor;

		private string baseFolder = FContent.PATH_UI + "挖矿其他界面/";

		private CImage backImg;

		private CButtonZoom okBtn, cancelBtn;

		private CTextArea promptText;

		private CTextArea timeLeftText;

		private int leftTime;

		private int leftLongTime;

		private int refreshMiningMapPrice;

		private bool isFreeRefresh;

		public override FrmType Type
		{
			get
			{
				return FrmType.Top;
			}
		}

		public override WimdowsType WimdowsType
		{
			get
			{
				return WimdowsType.MiningRefreshPrompt;
			}
		}

		public FrmPromptMiningRefresh(Game game)
			: base(game)
		{
			colorTitle = new Color(0.28235295f, 0.24313726f, 0.11764706f, 1f);
			txtColor = new Color(0.28235295f, 0.24313726f, 0.11764706f);

			//init data
			backImg = new CImage(this);
			backImg.Image = FContent.LoadImage(baseFolder + "其他提示_02.png");
			backImg.SetXY((Game.LOGIC_WIDTH - backImg.Image.Width) / 2f, (Game.LOGIC_HEIGHT - backImg.Image.Height) / 2f);

			FImage btnOkImg = FContent.LoadImage(baseFolder + "确定.png");
			okBtn = new CButtonZoom(this, btnOkImg, FContent.LoadImage(baseFolder + "确定-灰色.png"), 0, 0, 0);
			okBtn.Click += delegate
			{
				// The argument is true when the last RefreshLeftTime call found time still
				// remaining.
				GameCenter.Controller.MiningMap.ResetMiningMapRequest(!isFreeRefresh);
				Close();
			};
			// The OK button is bottom-aligned inside the background, and the cancel button below
			// copies its Y.
			okBtn.SetXY(backImg.X + 405, backImg.Y + backImg.Image.Height - btnOkImg.Height);

			cancelBtn = new CButtonZoom(this, FContent.LoadImage(baseFolder + "取消.png"), null, 0, 0, 0);
			cancelBtn.Click += delegate
			{
				Close();
			};
			cancelBtn.SetXY(backImg.X + 115, okBtn.Y);

			promptText = new CTextArea(this, 110);
			promptText.AllowMultiLine = true;
			promptText.AutoWidth = false;
			promptText.Width = 500;
			promptText.FontColor = txtColor;
			promptText.FontScale = new UnityEngine.Vector2(1.2f, 1.2f);
			promptText.Text = Lang.Trans("挖矿.刷新矿区提示信息");
			promptText.SetXY(backImg.X + 110, backImg.Y + 110);

			timeLeftText = new CTextArea(this, 110);
			timeLeftText.FontColor = txtColor;
			timeLeftText.AutoWidth = true;
			timeLeftText.AllowMultiLine = false;

			Width = backImg.Image.Width;
			Height = backImg.Image.Height;

			ShopTemplate shopTemplate = Templates.GetShopTemplate(1007);
			// If the template is missing, the price stays at its default of 0.
			if (shopTemplate != null)
				refreshMiningMapPrice = shopTemplate.ShopPrice;
		}

		protected override void OnUpdate(int milliseconds)
		{
			timeLeftText.Update(milliseconds);
			okBtn.Update(milliseconds);
			cancelBtn.Update(milliseconds);

			// The elapsed time accumulates in milliseconds and is turned into whole seconds by
			// integer division. For example, leftTime 3725 after 5300 ms gives 3725 - 5 = 3720.
			leftLongTime += milliseconds;
			// RefreshLeftTime comes first in the condition, so it runs on every frame and keeps
			// the text current even when the ingot check would pass. OK is enabled when the
			// refresh is free or the player has at least the price in ingots.
			if (RefreshLeftTime(leftTime - (leftLongTime / 1000))
				|| GameCenter.Controller.Model.Res.Ingot >= refreshMiningMapPrice)
			{
				okBtn.IsEnable = true;
			}
		}

		protected override void OnDraw(FGraphics g)
		{
			backImg.Draw(g);
			promptText.Draw(g);
			timeLeftText.Draw(g);
			okBtn.Draw(g);
			cancelBtn.Draw(g);
		}

		public void SetLeftTime(int seconds)
		{
			// The countdown restarts from this value, measured from this call.
			leftTime = seconds;
			leftLongTime = 0;
			timeLeftText.SetXY(backImg.X + (backImg.Image.Width - timeLeftText.Width) / 2, promptText.Y + promptText.GetTextHeight() * promptText.FontScale.y + promptText.LineSpan * promptText.FontScale.y - 5);
			okBtn.IsEnable = false;
		}

		private bool RefreshLeftTime(int realLeftTime)
		{
			// Seconds are split into zero-padded hours, minutes and seconds, so 3720 becomes
			// 01:02:00. A negative input yields zero or negative parts, and their sum of 0 or less
			// selects the free branch.
			int hours = realLeftTime / 3600;
			int minRemainSec = realLeftTime - (hours * 3600);
			int minutes = minRemainSec / 60;
			int seconds = minRemainSec % 60;
			string hourStr = hours.ToString();
			if (hours < 10)
			{
				hourStr = "0" + hours.ToString();
			}
			string minStr = minutes.ToString();
			if (minutes < 10)
			{
				minStr = "0" + minutes.ToString();
			}
			string secStr = seconds.ToString();
			if (seconds < 10)
			{
				secStr = "0" + seconds.ToString();
			}

			timeLeftText.Text = hourStr + ":" + minStr + ":" + secStr;
			if (hours + minutes + seconds <= 0)
			{
				timeLeftText.Text = Lang.Trans("挖矿.可免费刷新");
				timeLeftText.FontColor = txtColor;
				// The text width changes with each string, so the line is recentred after every
				// change, just below the scaled prompt text.
				timeLeftText.SetXY(backImg.X + (backImg.Image.Width - timeLeftText.Width) / 2, promptText.Y + promptText.GetTextHeight() * promptText.FontScale.y + promptText.LineSpan * promptText.FontScale.y - 5);
				isFreeRefresh = true;
				return true;
			}
			else
			{
				// The formatted time and the price are put into a translated template and drawn in
				// the shortage red.
				timeLeftText.Text = Lang.TransFormat("挖矿.元宝刷新{0}{1}", timeLeftText.Text, refreshMiningMapPrice.ToString());
				timeLeftText.FontColor = ProgressBarExtend.GetColor(DefaultColor.资源不足红色);
				timeLeftText.SetXY(backImg.X + (backImg.Image.Width - timeLeftText.Width) / 2, promptText.Y + promptText.GetTextHeight() * promptText.FontScale.y + promptText.LineSpan * promptText.FontScale.y - 5);
				isFreeRefresh = false;
				return false;
			}
		}

		public override string[] UsingImageRoot
		{
			get
			{
				return new[] { baseFolder };
			}
		}
	}
}
