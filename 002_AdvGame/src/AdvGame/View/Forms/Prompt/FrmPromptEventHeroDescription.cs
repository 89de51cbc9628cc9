/*
 * A confirmation dialog for an event that involves a hero character, used for both normal
 * adventure events and rift events. It shows the event title, text in a speech-bubble background,
 * the food cost against current Strength, and the hero's sprite. One of the two ShowDialog
 * overloads loads the data and records the event index and AdvType. The confirm handler then uses
 * those fields to pick the cost source and which controller call triggers the event. The dialog
 * closes after either button is pressed.
 */
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Rift;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Global;
using DogSE.Library.Util;
using UnityEngine;

namespace AdvGame.View.Forms.Prompt
{
	public class FrmPromptEventHeroDescription : FrmRecordClient
	{
		private readonly FormComponentManager components = new FormComponentManager();

		private readonly string baseFolder = FContent.PATH_UI + "提示界面1280point/";

		private readonly Color fontColor = new Color(0.28235295f, 0.24313726f, 0.11764706f);

		private readonly Color titleColor = new Color(0.30980393f, 0.28627452f, 0.18431373f);

		private CButton btnLeave;

		private CButton btnDone;

		private CTextAreaBG labContent;

		private RiftEvent riftEvt;

		private AdvType curAdvType;

		private CProgressBarMask food;

		private int evtIndex;

		private CImage m_background;

		private CImage m_foodBackground;

		private CImage herobackground;

		private CCenterTextArea labTitle;

		private CTextArea labCostFood;

		private GameLevelEvent evt;

		private FSprite sprite;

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
				return WimdowsType.HeroDesc;
			}
		}

		private void AddChild(ComponentBase c)
		{
			components.Add(c);
		}

		public override string[] UsingImageRoot
		{
			get
			{
				return new[] { baseFolder, FContent.PATH_ICON };
			}
		}

		private void InitFrom()
		{
			FImage image = FContent.LoadImage(baseFolder + "触发事件-npc提示框.png");
			m_background = ProgressBarExtend.CreateImage(this, image, 0, 0, 0);
			AddChild(m_background);
			// Width and Height are set from the background right away, before the rest of the
			// layout.
			Width = m_background.Image.Width;
			Height = m_background.Image.Height;

			image = FContent.LoadImage(baseFolder + "人物物品底框-1280.png");
			herobackground = ProgressBarExtend.CreateImage(this, image, 146, 170, 0);
			AddChild(herobackground);

			image = FContent.LoadImage(baseFolder + "物品使用不足.png");
			m_foodBackground = ProgressBarExtend.CreateImage(this, image, 254, 337, 0);
			m_foodBackground.Scale = new Vector2(0.7f, 0.55f);
			AddChild(m_foodBackground);

			CTextArea w1 = new CTextArea(this, 110);
			w1.Text = Lang.Trans("饱足度");
			w1.FontColor = GloFunc.Ins.BrownColor;
			// The first label is right-aligned 25 pixels left of the food bar, and the second
			// label is stacked below it with an 18-pixel gap.
			w1.SetXY(m_foodBackground.X - w1.GetTextSize().x - 25, m_foodBackground.Y - 3);
			AddChild(w1);

			CTextArea w2 = new CTextArea(this, 110);
			w2.Text = Lang.Trans("消耗饱足度");
			w2.FontColor = GloFunc.Ins.BrownColor;
			w2.SetXY(w1.X, w1.Y + w1.GetTextHeight() + 18);
			AddChild(w2);

			image = FContent.LoadImage(baseFolder + "取消.png");
			btnLeave = new CButtonZoom(this, image, image, 0, 0, 0);
			btnLeave.SetXY(130, 466);
			AddChild(btnLeave);

			image = FContent.LoadImage(baseFolder + "确定.png");
			btnDone = new CButtonZoom(this, image, image, 0, 0, 0);
			btnDone.GuidName = "给予";
			btnDone.SetXY(430, 466);
			AddChild(btnDone);

			food = ProgressBarExtend.CreateProcessBarMask(this, baseFolder + "Progress.png", (int)m_foodBackground.X + 5, (int)m_foodBackground.Y + 4);
			AddChild(food);

			
			//texts
			
			
			labCostFood = ProgressBarExtend.CreateTextArea(this, w2.X + w2.GetTextSize().x + 10, w2.Y);
			labCostFood.FontColor = titleColor;
			AddChild(labCostFood);

			image = FContent.LoadImage(baseFolder + "气泡2.png");
			// The speech bubble text sits 160 pixels right of the hero frame and 10 pixels above
			// it. The bubble image is then drawn offset by -32 and -20 around the text.
			labContent = ProgressBarExtend.CreateMultiLineTextAreaBG(this, herobackground.X + 160, herobackground.Y - 10, 250);
			labContent.SetBackgound(image, -32, -20);
			labContent.FontColor = fontColor;
			AddChild(labContent);

			labTitle = ProgressBarExtend.CreateCenterTextArea(this, 300, 34);
			labTitle.FontColor = titleColor;
			AddChild(labTitle);
		}

		public FrmPromptEventHeroDescription(Game game)
			: base(game)
		{
			InitFrom();
			btnLeave.Click += delegate
			{
				Close();
			};
			btnDone.Click += delegate
			{
				// The cost comes from the stored GameLevelEvent for Adv, or from the rift template
				// looked up by the stored rift event's id for Rift. For any other AdvType the cost
				// stays 0 and neither switch triggers anything.
				int costFood = 0;
				switch (curAdvType)
				{
					case AdvType.Adv:
						costFood = evt.CostFood;
						break;
					case AdvType.Rift:
						RiftEventTemplate eventTemplate = Templates.GetGameRiftEventTemplate(riftEvt.EventId);
						costFood = eventTemplate.CostFood;
						break;
				}
				// With enough Strength, the event is triggered through the controller that matches
				// the AdvType. Otherwise the food form shows its not-enough message. The dialog
				// closes in both cases.
				if (GameCenter.Controller.Model.Res.Strength >= costFood)
				{
					// The user-guide check flag is cleared before the event request is sent.
					Game.EnableCheckUserGuid = false;
					switch (curAdvType)
					{
						case AdvType.Adv:
							GameCenter.Controller.Adventure.AdventureEvent(evtIndex);
							break;
						case AdvType.Rift:
							// A rift event is triggered with the player's current rift level id
							// and the stored event index.
							int curLevelId = GameCenter.Controller.Model.PlayerGameRift.CurrentRiftGameLevel.Id;
							GameCenter.Controller.GameRift.TriggerRiftEvent(curLevelId, evtIndex);
							break;
					}
				}
				else
				{
					Game.FrmFood.ShowStrengthNotEnoughTips();
				}
				Close();
			};

			X = (Game.LOGIC_WIDTH - m_background.Image.Width) / 2.0f;
			Y = (Game.LOGIC_HEIGHT - m_background.Image.Height) / 2.0f;
		}

		public void ShowDialog(GameLevelEvent @event, int eventIndex, AdvType curAdvType)
		{
			this.evt = @event;
			// The handler reads evt only when curAdvType is Adv, so this overload is meant to be
			// called with AdvType.Adv.
			this.curAdvType = curAdvType;
			evtIndex = eventIndex;
			labContent.Text = @event.Context;
			labTitle.Text = @event.Title;
			labCostFood.Text = @event.CostFood.ToString();
			labCostFood.FontColor = (GameCenter.Controller.Model.Res.Strength < evt.CostFood) ? ProgressBarExtend.GetColor(DefaultColor.资源不足红色) : titleColor;
			food.Value = (float)GameCenter.Controller.Model.Res.Strength / (float)GlobalTemplate.Player.MaxStrength;

			// A new sprite is created on every call from the event's hero template id, with a
			// slightly larger offset than in the mining dialog (60, 92).
			sprite = FSprite.CreateSpriteByID(evt.HeroTemplateId, this);
			sprite.X = herobackground.X + 22 + 32 + 6;
			sprite.Y = herobackground.Y + 24 + 64 + 4;
			ShowDialog();
		}

		/// <summary>
		/// This overload stores only riftEvt, and all displayed values come from the rift event
		/// template. The handler reads riftEvt only when curAdvType is Rift.
		/// </summary>
		public void ShowDialog(RiftEvent @event, int eventIndex, AdvType curAdvType)
		{
			riftEvt = @event;
			this.curAdvType = curAdvType;
			evtIndex = eventIndex;

			RiftEventTemplate eventTemplate = Templates.GetGameRiftEventTemplate(riftEvt.EventId);
			labContent.Text = eventTemplate.Context;
			labTitle.Text = eventTemplate.Title;
			labCostFood.Text = eventTemplate.CostFood.ToString();
			labCostFood.FontColor = (GameCenter.Controller.Model.Res.Strength < eventTemplate.CostFood) ? ProgressBarExtend.GetColor(DefaultColor.资源不足红色) : titleColor;
			food.Value = (float)GameCenter.Controller.Model.Res.Strength / (float)GlobalTemplate.Player.MaxStrength;

			sprite = FSprite.CreateSpriteByID(eventTemplate.HeroTemplateId, this);
			sprite.X = herobackground.X + 22 + 32 + 6;
			sprite.Y = herobackground.Y + 24 + 64 + 4;
			ShowDialog();
		}

		protected override void OnUpdate(int milliseconds)
		{
			components.Update(milliseconds);
			if (sprite != null)
			{
				sprite.Update(milliseconds);
			}
		}

		protected override void OnDraw(FGraphics g)
		{
			components.Draw(g);
			if (sprite != null)
				sprite.Draw(g);
		}
	}
}
