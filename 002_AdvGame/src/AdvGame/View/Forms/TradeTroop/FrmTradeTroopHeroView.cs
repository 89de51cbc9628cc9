/*
 * Shows a centred full-screen detail dialog for one hero offered by a trade troop, where the
 * player can buy it for a resource. The constructor builds the fixed layout through InitFrom and
 * centres the form on its background image. Show(item, type) fills in the hero, spell, price,
 * owned amount and combination-skill labels from templates and the player model, then opens the
 * dialog. The buy button sends a trade request with the stored type and item id, and both buttons
 * return to FrmTradeTroop. Labels and the sprite that depend on the hero are rebuilt on each Show,
 * while everything else is created once.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Controller.Hero;
using Adventure.Client.Entity;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.TradeTroop;
using Adventure.Client.Logic.Entity.Template.Fight;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using DogSE.Library.Log;
using DogSE.Library.Util;
using UnityEngine;
using Template = Adventure.Client.Entity.Template.Templates;

#endregion

namespace AdvGame.View.Forms.TradeTroop
{
	class FrmTradeTroopHeroView : FrmRecordClient
	{
		/// <summary>
		/// Image folder for every asset of this form; UsingImageRoot also returns it.
		/// </summary>
		private string baseFolder = FContent.PATH_UI + "贸易队/";

		private readonly UnityEngine.Color cSpellCanColor = new UnityEngine.Color(0.003921569f, 0.4862745f, 0.039215688f);
		private readonly UnityEngine.Color cSpellNoCanColor = new UnityEngine.Color(0.41960785f, 0.1882353f, 0.6039216f);
		private Color levelColor = new Color(1f, 0.9019608f, 0.53333336f);
		private Color weaponLevelColor = new Color(0.7294118f, 0.25882354f, 0.011764706f);
		private Color spellNameColor = new Color(0.11764706f, 0.46666667f, 0.48235294f);
		private Color spellDescriptionColor = new Color(0.4117647f, 0.3764706f, 0.21568628f);

		/// <summary>
		/// Troop type that Show stores and btnTrade_Click sends; it stays General until Show is
		/// first called.
		/// </summary>
		TroopType type = TroopType.General;

		/// <summary>
		/// Item shown by the last successful Show; btnTrade_Click reads its Id.
		/// </summary>
		public TradeItem m_item;

		CImage m_background;
		CImage imgHeroColor;
		CImage imgCurRes;
		CImage imgCostRes;


		/// <summary>
		/// 当前拥有的碎片
		/// </summary>
		CTextArea labCurrentFragments;
		/// <summary>
		/// 价格
		/// </summary>
		CTextArea labPrice;

		CTextArea m_labName;



		/// <summary>
		/// 组合技能的综合名字
		/// </summary>
		CTextArea m_labCombinationSpellName;

		/// <summary>
		/// 组合技能的综合描述
		/// </summary>
		CTextArea m_labCombinationSpellDescription;
		/// <summary>
		/// 组合技能的触发条件
		/// </summary>
		CTextArea labCombinationNotifySpell;

		CTextArea m_labHP;

		/// <summary>
		/// 族群 + 职业
		/// </summary>
		CTextArea m_labEthnicityAndProfession;

		/// <summary>
		/// 描述
		/// </summary>
		CTextArea m_labHeroDescription;

		CStartProgressBar m_startProgressBar;


		CTextArea m_labSpellName;
		/// <summary>
		/// 技能描述
		/// </summary>
		CTextArea m_labSpellDescription;

		FSprite m_sprite;



		/// <summary>
		/// Condition labels that Show creates for the combination skill; the next Show removes them
		/// from components before it adds new ones.
		/// </summary>
		readonly List<ComponentBase> combinationSpellComponent = new List<ComponentBase>();


		/// <summary>
		/// Every child added with AddChild is updated and drawn through this manager; m_sprite is
		/// handled separately in OnUpdate and OnDraw.
		/// </summary>
		FormComponentManager components = new FormComponentManager();

		FImage m_span;
		CButton btnTrade, btnClose;
		/// <summary>
		/// InitFrom must run first, because it creates the buttons wired below and m_background,
		/// whose image size centres the form.
		/// </summary>
		public FrmTradeTroopHeroView(Game game)
			: base(game)
		{
			InitFrom();
			this.btnTrade.Click += btnTrade_Click;
			this.btnClose.Click += btnClose_Click;
			this.X = (Game.LOGIC_WIDTH - m_background.Image.Width) / 2f;
			this.Y = (Game.LOGIC_HEIGHT - m_background.Image.Height) / 2f;
		}


		private void btnClose_Click(object sender, System.EventArgs e)
		{
			// Closing goes back to the trade troop list form instead of only hiding this dialog.
			this.Game.FrmTradeTroop.Show();
		}

		private void btnTrade_Click(object sender, System.EventArgs e)
		{
			// The request uses the type and id stored by the last Show, and the list form is shown
			// at once without waiting for a reply.
			GameCenter.Controller.TradeTroop.Trade(type, m_item.Id);

			this.Game.FrmTradeTroop.Show();
		}


		public override FrmType Type
		{
			get { return FrmType.FillScreen; }
		}

		public override WimdowsType WimdowsType
		{
			get { return Adventure.Client.Entity.Common.WimdowsType.FrmTradeTroopHeroView; }
		}

		public void Show(TradeItem item, TroopType type)
		{
			// On either early return, the fields keep the previous hero's content and the dialog
			// is not opened.
			if (item == null)
			{
				Logs.Error("贸易队查看传入的英雄数据为空");
				return;
			}
			m_item = item;
			this.type = type;
			// An item that is already traded has its buy button both hidden and disabled.
			this.btnTrade.IsEnable = !item.IsTrade;
			this.btnTrade.IsVisval = !item.IsTrade;
			var heroTemplate = Template.GetHeroTemplate(item.RewardId);
			if (heroTemplate == null)
			{
				Logs.Error("贸易队英雄.英雄模板为空 英雄模板id {0}", item.RewardId.ToString());
				return;
			}
			// Clears FSprite entries from the component manager before the new hero sprite is
			// created.
			components.RemoveByType(typeof(FSprite));
			m_sprite = FSprite.CreateSpriteByID(heroTemplate.IconId, this);
			// The sprite is placed at a fixed offset inside the quality frame image.
			m_sprite.X = imgHeroColor.X + 18 + 32;
			m_sprite.Y = imgHeroColor.Y + 18 + 64;
			m_sprite.IsSplashGold = heroTemplate.QualityType == QualityType.SplashGold;

			m_labName.Text = heroTemplate.Name;
			FImage fImage = FContent.LoadImage(baseFolder + heroTemplate.QualityType.GetQualityTypePng());
			imgHeroColor.Image = fImage;
			// Combat power is BaseHP + Coefficient, cut to an int; for example 120 + 35.7 shows
			// 155.
			m_labHP.Text = Lang.TransFormat("战力 {0}", (int)(heroTemplate.BaseHP + heroTemplate.Coefficient));

			m_labEthnicityAndProfession.Text = string.Format("{0}/{1}", heroTemplate.Ethnicity, heroTemplate.Profession);//族群/职业
			m_labHeroDescription.Text = heroTemplate.Description;//描述
			//主技能
			Spell spellTemplate = Template.GetSpellTemplate(heroTemplate.SpellId);
			if (spellTemplate == null)
			{
				//说明没有技能
				this.m_labSpellName.Text = Lang.Trans("技能");
				this.m_labSpellDescription.Text = Lang.Trans("该英雄未曾学得一技之长");
			}
			else
			{
				this.m_labSpellName.Text = Lang.TransFormat("技能.{0}", spellTemplate.Name);
				this.m_labSpellDescription.Text = spellTemplate.Description;
			}
			var resTemplate = Template.GetResouceTemplate(item.CostResId);
			FImage imageRes = FContent.LoadImage(FContent.PATH_ICON + resTemplate.IconId + ".png");
			// The owned amount and the price share the same resource icon.
			imgCostRes.Image = imgCurRes.Image = imageRes;
			labPrice.Text = item.CostNum.ToString();
			// The bag amount of the cost resource is shown beside the price so the two can be
			// compared.
			int count = GameCenter.Controller.Bag.GetResouce(item.CostResId);
			labCurrentFragments.Text = count.ToString();
			combinationSpellComponent.ForEach(o => components.Remove(o));
			var hct = heroTemplate.GetCombinationSpellTemplate();
			// With no combination skill, its texts are blanked and the trigger-conditions heading
			// is hidden.
			if (hct == null)
			{
				m_labCombinationSpellName.Text = "";
				m_labCombinationSpellDescription.Text = "";
				labCombinationNotifySpell.IsVisval = false;
			}
			else
			{
				spellTemplate = hct.Spell;
				m_labCombinationSpellName.Text = Lang.TransFormat("武将合作技能 - {0}", spellTemplate.Name);
				m_labCombinationSpellDescription.Text = spellTemplate.Description;      //描述
				labCombinationNotifySpell.IsVisval = true;
				// Only team heroes with IsOutFight count toward the conditions.
				var outFightHeros = GameCenter.Controller.Model.HeroTeam.Heros.Where(o => o.IsOutFight).ToArray();
				// Labels flow from the right edge of the trigger-conditions heading, on its row.
				float sx = labCombinationNotifySpell.Width + labCombinationNotifySpell.X;
				float sy = labCombinationNotifySpell.Y;
				bool isenable = true;
				// HeroList and HeroNumList are read by the same index: entry i gives a required
				// hero template id and how many of it are needed.
				for (int i = 0; i < hct.HeroList.Count; i++)
				{
					int hid = hct.HeroList[i];
					int hnum = hct.HeroNumList[i];
					Adventure.Client.Logic.Entity.Template.Fight.Hero hi = Template.GetHeroTemplate(hid);
					//校验 是否符合条件
					int checknum = 0;
					foreach (var item_hero in outFightHeros)
					{
						if (item_hero.HeroTemplateId == hid) checknum++;
					}
					// A condition holds when enough matching out-fight heroes exist; one unmet
					// condition is enough to grey the skill name.
					var ischeck = checknum >= hnum;
					if (!ischeck)
					{
						isenable = false;
					}
					string labText = hi.Name;
					// The count appears only when more than one is required, e.g. "( 1 / 2 )".
					if (hnum > 1)
					{
						labText += string.Format("( {0} / {1} )", checknum, hnum);
					}
					CTextArea lab = this.CreateTextArea(0, 0, 110);
					lab.Text = labText;
					// Met conditions use the full quality colour, and unmet ones use GetColorA50.
					lab.FontColor = ischeck ? hi.QualityType.GetColor() : hi.QualityType.GetColorA50();
					this.combinationSpellComponent.Add(lab);
					AddChild(lab);
					float ux = FGraphics.MeasureString(labText).x;
					//控制它的坐标
					//520
					if (sx + ux > 520f)
					{
						sy += 30;
						sx = labCombinationNotifySpell.X;
					}
					lab.X = sx;
					lab.Y = sy;
					sx += ux + 15f;
				}

				// The skill name keeps spellNameColor only when every condition is met.
				if (isenable)
				{
					//设置文字为橙色
					m_labCombinationSpellName.FontColor = spellNameColor;
				}
				else
				{
					//设置文字为灰色
					this.m_labCombinationSpellName.FontColor = new Color(0.4627451f, 0.4627451f, 0.4627451f);
				}
			}
			// The dialog opens only after all fields are filled.
			this.ShowDialog();
		}


		//更新
		protected override void OnUpdate(int milliseconds)
		{
			components.Update(milliseconds);
			// The sprite is updated outside the component manager.
			if (m_sprite != null) m_sprite.Update(milliseconds);
		}

		//绘制
		protected override void OnDraw(FGraphics g)
		{
			components.Draw(g);
			// The sprite is drawn after the components, so it appears over the background and
			// frame.
			if (m_sprite != null) m_sprite.Draw(g);
		}

		void AddChild(ComponentBase c)
		{
			components.Add(c);
		}

		public override string[] UsingImageRoot
		{
			get
			{
				return new string[] { baseFolder };
			}
		}

		/// <summary>
		/// Builds the fixed layout once; the controls that Show fills are kept in fields.
		/// </summary>
		void InitFrom()
		{
			FImage fImage = FContent.LoadImage(baseFolder + "详情底板_02.png");
			m_background = this.CreateImage(fImage, 0, 0);
			AddChild(m_background);

			var img = this.CreateImage2(baseFolder + "武将详情文字_01.png", 460, 30);
			AddChild(img);
			img = this.CreateImage2(baseFolder + "战力.png", 190, 126);
			AddChild(img);

			img = this.CreateImage2(baseFolder + "货币文字_01.png", 70, 222);
			AddChild(img);

			imgHeroColor = new CImage(this);
			imgHeroColor.SetXY(73, 41);
			AddChild(imgHeroColor);



			m_labName = this.CreateTextArea(210, 92, 110);
			AddChild(m_labName);

			m_labHP = this.CreateTextArea(240, 140, 110);
			AddChild(m_labHP);

			m_labEthnicityAndProfession = this.CreateTextArea(420, 92, 110);
			AddChild(m_labEthnicityAndProfession);

			imgCurRes = this.CreateImage(null, 175, 193);
			AddChild(imgCurRes);
			imgCostRes = this.CreateImage(null, 483, 193);
			AddChild(imgCostRes);

			// Both resource icons are drawn at 70% scale.
			imgCurRes.Scale = imgCostRes.Scale = new Vector2(0.7f, 0.7f);

			labCurrentFragments = this.CreateTextArea(240, 220, 110);
			AddChild(labCurrentFragments);


			labPrice = this.CreateTextArea(545, 220, 110);
			AddChild(labPrice);


			int realWidth = 97;
			int multiLineTextAreaWith = 520;

			m_labSpellName = this.CreateTextArea(realWidth, 340, 110);
			this.m_labSpellName.FontColor = spellNameColor;
			AddChild(this.m_labSpellName);

			// The spell description sits 42 below the spell name.
			m_labSpellDescription = this.CreateMultiLineTextArea(realWidth, (int)m_labSpellName.Y + 42,
				528);
			this.m_labSpellDescription.FontColor = spellDescriptionColor;
			AddChild(m_labSpellDescription);

			//武将描述
			var labHeroDescription = this.CreateTextArea(realWidth, 500, 110);
			labHeroDescription.FontColor = spellNameColor;
			labHeroDescription.Text = Lang.Trans("武将描述");
			AddChild(labHeroDescription);

			m_labHeroDescription = this.CreateMultiLineTextArea(realWidth, (int)(540 - 6), 530);
			this.m_labHeroDescription.FontColor = spellDescriptionColor;
			AddChild(m_labHeroDescription);

			// The combination name is 120 below the hero-description heading. Its description is
			// 30 below it, and the trigger heading is 90 below it.
			this.m_labCombinationSpellName = this.CreateTextArea(realWidth,
				(int)labHeroDescription.Y + 120, 110);
			this.m_labCombinationSpellName.FontColor = spellNameColor;
			AddChild(m_labCombinationSpellName);

			this.m_labCombinationSpellDescription = this.CreateMultiLineTextArea(realWidth, (int)m_labCombinationSpellName.Y + 30, multiLineTextAreaWith);
			this.m_labCombinationSpellDescription.FontColor = spellDescriptionColor;
			AddChild(m_labCombinationSpellDescription);

			this.labCombinationNotifySpell = this.CreateTextArea(realWidth, (int)m_labCombinationSpellName.Y + 90, 110);
			this.labCombinationNotifySpell.Text = Lang.Trans("触发条件：");
			this.labCombinationNotifySpell.FontColor = spellDescriptionColor;
			AddChild(labCombinationNotifySpell);

			FImage btnImg = FContent.LoadImage(baseFolder + "返回.png");
			// Each button uses the same image for both of its states.
			btnClose = new CButtonZoom(this, btnImg, btnImg);
			btnClose.SetXY(110, 947);
			AddChild(btnClose);

			btnImg = FContent.LoadImage(baseFolder + "购买big.png");
			btnTrade = new CButtonZoom(this, btnImg, btnImg);
			btnTrade.SetXY(450, 966);
			AddChild(btnTrade);
		}
	}
}
