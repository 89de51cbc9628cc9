/*
 * A popup announces a newly unlocked menu, game level or higher hero work limit. SetData looks
 * only at the first reward entry: its type chooses the title and the image loaded from the unlock
 * folder. For any other type the title keeps its previous text and no image is shown. The form
 * centres itself once when it is built, and it closes on Done or on an outside click.
 */
using System;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Template;
using Adventure.Client.Logic.Controller.Rewards;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using UnityEngine;
using DogSE.Library.Util;

namespace AdvGame.View.Forms.Prompt
{
	class FrmPromptRewardUnlock : FrmRecordClient
	{
		#region view
		private readonly FormComponentManager components = new FormComponentManager();
		private CButton btnDone;
		private CTextArea labContent;
		private CCenterTextArea labTitle;
		private CImage gameLevelImg;
		private CImage m_background;
		private readonly string baseFolder = FContent.PATH_UI + "提示界面_解锁功能/";
		private readonly Color fontColor = new Color(0x48 / 255.0f, 0x3e / 255.0f, 0x1e / 255.0f);
		private readonly Color titleColor = new Color(0x4f / 255.0f, 0x49 / 255.0f, 0x2f / 255.0f);
		#endregion

		#region Attribute

		public override FrmType Type { get { return FrmType.Top; } }

		public override WimdowsType WimdowsType { get { return WimdowsType.RewardForUnlock; } }

		/// <summary>
		/// This holds the type of the first reward, and it is set at the end of each SetData call.
		/// </summary>
		private RewardEventType m_funcType;
		private RewardResultEventArgs m_rewardResult;
		public RewardEventType FunctionType { get { return m_funcType; } }
		public RewardResultEventArgs RewardResult { get { return m_rewardResult; } }
		#endregion

		/// <summary>
		/// ViewRewards must have at least one entry, because index 0 is read without a check.
		/// </summary>
		public void SetData(RewardResultEventArgs rewardargs)
		{
			m_rewardResult = rewardargs;
			labContent.Text = rewardargs.Context;
			// Clearing the image first means an icon from an earlier call cannot remain when the
			// template is missing or the type is not handled.
			gameLevelImg.Image = null;
			var _type = rewardargs.ViewRewards[0].Type;
			if (_type == RewardEventType.UnlockMenu)
			{
				labTitle.Text = Lang.Trans("开启功能");
				var _unlockFeater = Templates.GetMenuTemplate(rewardargs.ViewRewards[0].Param1);
				if (_unlockFeater != null)
				{
					// The image file is the menu template's GuidIconId plus ".png", looked up in
					// baseFolder.
					String _resName = _unlockFeater.GuidIconId + ".png";
					gameLevelImg.Image = FContent.LoadImage(baseFolder + _resName);
					gameLevelImg.SetXY(232, 54);
				}
			}
			else if (_type == RewardEventType.UnlockGameLevel)
			{
				labTitle.Text = Lang.Trans("开启关卡");
				var _golevel = Templates.GetGameLevelTemplate(rewardargs.ViewRewards[0].Param1);
				if (_golevel != null)
				{
					var _iconid = _golevel.IconId;
					String _resName = _iconid + ".png";
					gameLevelImg.Image = FContent.LoadImage(baseFolder + _resName);
					gameLevelImg.SetXY(252, 74);
				}
			}
			else if (_type == RewardEventType.AddHeroWorkTop)
			{
				labTitle.Text = Lang.Trans("解锁.人数上限");
				// The hero limit unlock uses one fixed image and has no template lookup.
				gameLevelImg.Image = FContent.LoadImage(baseFolder + "2700.png");
				gameLevelImg.SetXY(232, 54);
			}

			m_funcType = _type;
		}


		private void AddChild(ComponentBase c)
		{
			components.Add(c);
		}

		public override string[] UsingImageRoot
		{
			get { return new[] { baseFolder, FContent.PATH_ICON }; }
		}

		private void InitFrom()
		{
			var _bgPng = FContent.LoadImage(baseFolder + "新功能开启-1280_02.png");
			m_background = ProgressBarExtend.CreateImage(this, _bgPng, 0, 0);
			AddChild(m_background);
			// The form takes the size of its background image.
			Width = m_background.Image.Width;
			Height = m_background.Image.Height;

			_bgPng = FContent.LoadImage(baseFolder + "确定.png");
			btnDone = new CButtonZoom(this, _bgPng, _bgPng) { GuidName = "确定" };
			btnDone.SetXY(280, 470);
			AddChild(btnDone);

			labContent = ProgressBarExtend.CreateMultiLineTextArea(this, 138, 334, 470);
			labContent.FontColor = fontColor;
			AddChild(labContent);
			labTitle = ProgressBarExtend.CreateCenterTextArea(this, 360, 34, 110);
			labTitle.FontColor = titleColor;
			AddChild(labTitle);
			// This starts with no image; SetData fills it and moves it according to the unlock
			// type.
			gameLevelImg = ProgressBarExtend.CreateImage(this, null, 252, 74);
			AddChild(gameLevelImg);

		}

		public FrmPromptRewardUnlock(Game game)
		: base(game)
		{
			InitFrom();

			btnDone.Click += (s, e) => Close();
			// The form is centred using the background image's size. This happens only here, since
			// SetData never moves the form.
			X = (Game.LOGIC_WIDTH - m_background.Image.Width) / 2f;
			Y = (Game.LOGIC_HEIGHT - m_background.Image.Height) / 2f;
			OutsideClick += (s, e) => Close();
		}
		#region Update & Draw

		protected override void OnUpdate(int milliseconds)
		{
			components.Update(milliseconds);
		}

		protected override void OnDraw(FGraphics g)
		{
			components.Draw(g);
		}



		#endregion
	}
}
