/*
 * A pre-fight confirmation dialog for a mining-map grid cell. It shows the event title and text,
 * the target's HP, a risk rating, the food cost against current Strength, and an optional model
 * sprite. InitFrom builds the widgets once, and the constructor wires the buttons and centres the
 * form. ShowDialog fills everything for one event and remembers the grid cell that the fight
 * button sends to FightMonster. SetCoolingTime can start a countdown that keeps the fight button
 * off, and OnUpdate turns it back on when the countdown ends.
 */
using System;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Global;
using DogSE.Library.Util;
using UnityEngine;

namespace AdvGame.View.Forms.Prompt
{
	internal class FrmMiningPreFight : FrmRecordClient
	{
		private readonly FormComponentManager components = new FormComponentManager();

		private readonly Color fontColor = new Color(0.28235295f, 0.24313726f, 0.11764706f);

		private readonly Color titleColor = new Color(0.30980393f, 0.28627452f, 0.18431373f);

		private readonly string baseFolder = FContent.PATH_UI + "挖矿其他界面/";

		private CButtonZoom btnLeave;

		private CButtonZoom btnDone;

		private CTextArea labContent;

		private GameLevelEvent evt;

		private CProgressBarMask food;

		private FSprite sprite;

		private CTextCountdown coolingText;

		private CImage m_background;

		private CImage m_foodBackground;

		private CImage riskbackground;

		private CImage herobackground;

		private CImage m_alertBackground;

		private byte gridX;

		private byte gridY;

		private CCenterTextArea labTitle;

		private CTextArea labCostFood,
			labHP,
			labRiskTitle,
			labRisk,
			labCooling;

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
				return WimdowsType.MiningPreFight;
			}
		}

		private void AddChild(ComponentBase c)
		{
			components.Add(c);
		}

		private void InitFrom()
		{
			FImage image = FContent.LoadImage(baseFolder + "触发事件-战斗及npc提示框2-1280.png");
			m_background = ProgressBarExtend.CreateImage(this, image, 0, 0, 0);
			AddChild(m_background);

			image = FContent.LoadImage(baseFolder + "物品使用不足.png");
			m_foodBackground = ProgressBarExtend.CreateImage(this, image, 234, 237, 0);
			m_foodBackground.Scale = new Vector2(0.7f, 0.55f);
			AddChild(m_foodBackground);

			CTextArea w1 = new CTextArea(this, 110);
			w1.Text = Lang.Trans("饱足度");
			w1.FontColor = GloFunc.Ins.BrownColor;
			// The first label is right-aligned to sit 25 pixels left of the food bar whatever the
			// translated text width is. The second label below copies its X and stacks one text
			// height plus 18 pixels lower.
			w1.SetXY(m_foodBackground.X - w1.GetTextSize().x - 25, m_foodBackground.Y - 3);
			AddChild(w1);

			CTextArea w2 = new CTextArea(this, 110);
			w2.Text = Lang.Trans("消耗饱足度");
			w2.FontColor = GloFunc.Ins.BrownColor;
			w2.SetXY(w1.X, w1.Y + w1.GetTextHeight() + 18);
			AddChild(w2);

			image = FContent.LoadImage(baseFolder + "人物物品底框-1280.png");
			herobackground = ProgressBarExtend.CreateImage(this, image, 124, 100, 0);
			AddChild(herobackground);

			image = FContent.LoadImage(baseFolder + "取消.png");
			btnLeave = new CButtonZoom(this, image, null, 0, 0, 0);
			btnLeave.SetXY(130, 466);
			AddChild(btnLeave);

			image = FContent.LoadImage(baseFolder + "战斗.png");
			btnDone = new CButtonZoom(this, image, FContent.LoadImage(baseFolder + "战斗-灰色.png"), 0, 0, 0);
			btnDone.SetXY(430, 466);
			AddChild(btnDone);

			m_alertBackground = new CImage(this);
			m_alertBackground.Image = FContent.LoadImage(baseFolder + "文字底框-1280.png");
			m_alertBackground.SetXY(360, 410);
			AddChild(m_alertBackground);

			// The progress mask is offset 5 and 4 pixels into the bar background, so it has to be
			// created after that background is positioned.
			food = ProgressBarExtend.CreateProcessBarMask(this, baseFolder + "Progress.png", (int)m_foodBackground.X + 5, (int)m_foodBackground.Y + 4);
			AddChild(food);

			// The cost value starts 10 pixels past the end of the second label's text, so a longer
			// translation pushes it right.
			labCostFood = ProgressBarExtend.CreateTextArea(this, w2.X + w2.GetTextSize().x + 10, w2.Y);
			labCostFood.FontColor = titleColor;
			AddChild(labCostFood);

			labContent = ProgressBarExtend.CreateMultiLineTextArea(this, 140, 334, 460);
			labContent.FontColor = fontColor;
			AddChild(labContent);

			labHP = ProgressBarExtend.CreateTextArea(this, 266, 120);
			labHP.FontColor = titleColor;
			AddChild(labHP);

			labRiskTitle = ProgressBarExtend.CreateTextArea(this, 266, (int)(labHP.Y) + 44);
			labRiskTitle.Text = Lang.Trans("风险评估");
			labRiskTitle.FontColor = titleColor;
			AddChild(labRiskTitle);

			image = FContent.LoadImage(baseFolder + "文字底框-1280.png");
			riskbackground = ProgressBarExtend.CreateImage(this, image, 370, (int)labHP.Y + 41, 0);
			AddChild(riskbackground);

			labRisk = ProgressBarExtend.CreateTextArea(this, (int)riskbackground.X + 18, (int)labRiskTitle.Y);
			AddChild(labRisk);

			labTitle = ProgressBarExtend.CreateCenterTextArea(this, 300, 34);
			labTitle.FontColor = titleColor;
			AddChild(labTitle);

			labCooling = ProgressBarExtend.CreateTextArea(this, (int)m_alertBackground.X + 30, (int)m_alertBackground.Y + 2);
			labCooling.Text = Lang.Trans("冷却中");
			// The cooling label and countdown start hidden. Only SetCoolingTime shows them, and
			// OnUpdate hides them again.
			labCooling.IsVisval = false;
			AddChild(labCooling);

			coolingText = new CTextCountdown(this);
			coolingText.AutoWidth = true;
			coolingText.IsVisval = false;
			// The countdown is placed 5 pixels past the cooling label's width, so the label text
			// must be set before this line.
			coolingText.SetXY((int)(labCooling.X + labCooling.Width + 5), (int)labCooling.Y);
			AddChild(coolingText);

			Width = m_background.Image.Width;
			Height = m_background.Image.Height;
		}

		public FrmMiningPreFight(Game game)
			: base(game)
		{
			InitFrom();
			btnLeave.Click += delegate
			{
				Close();
			};
			btnDone.Click += delegate
			{
				// The grid coordinates come from the last ShowDialog call.
				GameCenter.Controller.MiningMap.FightMonster(gridX, gridY);
				Close();
			};

			// The form is centred on the logical screen using the background image size, which
			// InitFrom has already loaded.
			X = (Game.LOGIC_WIDTH - m_background.Image.Width) / 2.0f;
			Y = (Game.LOGIC_HEIGHT - m_background.Image.Height) / 2.0f;
		}

		public void ShowDialog(GameLevelEvent @event, byte x, byte y, int modelId)
		{
			evt = @event;
			labTitle.Text = evt.Title;
			labContent.Text = @event.Context;
			// A modelId of -1 means no sprite is created in this call.
			if (modelId != -1)
			{
				sprite = FSprite.CreateSpriteByID(modelId, this);
				// The sprite is offset 54 and 88 pixels into the hero frame.
				sprite.X = herobackground.X + 22 + 32;
				sprite.Y = herobackground.Y + 24 + 64;
			}
			gridX = x;
			gridY = y;

			labHP.Text = evt.HP.ToString();
			// When Strength is below the cost, the text gets a translated suffix and the colour
			// switches to the shortage red. The same comparison also gates the fight button below.
			labCostFood.Text = (GameCenter.Controller.Model.Res.Strength >= evt.CostFood) ? evt.CostFood.ToString() : evt.CostFood + Lang.Trans("(不足)");
			labCostFood.FontColor = (GameCenter.Controller.Model.Res.Strength >= evt.CostFood) ? titleColor : ProgressBarExtend.GetColor(DefaultColor.资源不足红色);
			// The fight button needs enough Strength and no visible countdown. If SetCoolingTime
			// runs after this call, it disables the button again.
			btnDone.IsEnable = (GameCenter.Controller.Model.Res.Strength >= evt.CostFood && !coolingText.IsVisval);
			m_alertBackground.IsVisval = coolingText.IsVisval;
			labRisk.Text = GetRiskString(evt.HP);
			labRisk.FontColor = GetRiskColor(evt.HP);
			// The bar shows Strength as a fraction of the template maximum, for example 30 / 120 =
			// 0.25.
			food.Value = (float)GameCenter.Controller.Model.Res.Strength / (float)GlobalTemplate.Player.MaxStrength;
			ShowDialog();
		}

		public void SetCoolingTime(int time)
		{
			// A time of zero or less leaves the dialog unchanged.
			if (time > 0)
			{
				coolingText.SetLessTimeSec(time);
				coolingText.IsVisval = true;
				labCooling.IsVisval = true;
				m_alertBackground.IsVisval = coolingText.IsVisval;
				btnDone.IsEnable = false;
			}
		}

		protected override void OnUpdate(int milliseconds)
		{
			components.Update(milliseconds);

			if (sprite != null)
			{
				sprite.Update(milliseconds);
			}

			// When a running countdown expires, this enables the fight button and hides the
			// cooling widgets and their backdrop together.
			if (coolingText.IsVisval && coolingText.IsTimeOver())
			{
				btnDone.IsEnable = true;
				coolingText.IsVisval = false;
				labCooling.IsVisval = false;
				m_alertBackground.IsVisval = coolingText.IsVisval;
			}
		}

		protected override void OnDraw(FGraphics g)
		{
			components.Draw(g);
			if (sprite != null)
				sprite.Draw(g);
		}

		private string GetRiskString(int targetHp)
		{
			// The risk is the target HP divided by the team's max HP: below 0.7 is the weak text,
			// below 1.3 is the even text, and anything else is the danger text. For example, 80 /
			// 100 = 0.8 picks the middle branch. GetRiskColor uses the same thresholds, so the two
			// must change together.
			float val = (float)targetHp / (float)GameCenter.Controller.Model.HeroTeam.MaxHP;
			if (val < 0.7)
			{
				return Lang.Trans("他看起来弱不禁风");
			}
			if (val < 1.3)
			{
				return Lang.Trans("他和你实力相当");
			}
			return Lang.Trans("他看起来非常危险");
		}

		private Color GetRiskColor(int targetHP)
		{
			float val = (float)targetHP / (float)GameCenter.Controller.Model.HeroTeam.MaxHP;
			if (val < 0.7)
			{
				return ProgressBarExtend.GetColor(DefaultColor.战斗力绿色);
			}
			if (val < 1.3)
			{
				return ProgressBarExtend.GetColor(DefaultColor.战斗力黄色);
			}
			return ProgressBarExtend.GetColor(DefaultColor.战斗力红色);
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
