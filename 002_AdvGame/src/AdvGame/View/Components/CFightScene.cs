/*
 * Presents a fight replay through an FFightScene. SetData loads the background and foreground art
 * named by the result and centres this component on the logical screen. It then hands the scene
 * one FFightData per side, plus the rounds, the winner and the team names. Each update first hides
 * the attribute help panel, then updates a full-screen hit area whose Pressed handler shows the
 * panel again. As a result, the panel is visible only on frames where a press is held and the
 * leave form is not showing.
 */
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Fight;
using Adventure.Client.Logic.Entity.Template.Fight;
using DogSE.Library.Log;
using DogSE.Library.Util;
using AdvGame;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.RichText;
using System.Collections.Generic;
using AdvGame.FScene.Input;
using Adventure.Client.Entity.Template;
using UnityEngine;
using Game = AdvGame.Game;

namespace AdvGame.View.Components
{
	public class CFightScene : ComponentBase
	{
		private FFightScene m_scene;

		private FImage m_background;

		private FImage m_foreground;

		private MultiRichTextWithIcon propertyNotes;

		private CHitArea pressedAreaForPropertyNotes;

		public CFightScene(FrmBase parent) : base(parent)
		{
			this.m_scene = new FFightScene(this, (float)Game.LOGIC_WIDTH, 1f);
			this.InitPropertyTips();
		}

		/// <summary>
		/// Centring uses the background size: a background 1000 wide on a 1280-wide logical screen
		/// puts X at 140. The scene height follows the background height.
		/// </summary>
		public void SetData(FightResult result)
		{
			this.m_background = FContent.LoadImage(FContent.PATH_UI + "战斗界面-1280point/" + result.BackgroundId + ".png");
			this.m_foreground = FContent.LoadImage(FContent.PATH_UI + "战斗界面-1280point/" + result.ForegroundId + ".png");
			base.X = ((float)Game.LOGIC_WIDTH - this.m_background.Width) / 2f;
			base.Y = ((float)Game.LOGIC_HEIGHT - this.m_background.Height) / 2f;
			this.m_scene.Height = this.m_background.Height;
			FightTeam leftTeam = result.LeftTeam;
			FightTeam rightTeam = result.RightTeam;
			FFightData leftFightData = new FFightData(leftTeam.XianGong, leftTeam.FangYu, leftTeam.ShanBi, leftTeam.WangZhe, leftTeam.DefaultHp, this.GetSprite(leftTeam.Models));
			FFightData rightFightData = new FFightData(rightTeam.XianGong, rightTeam.FangYu, rightTeam.ShanBi, rightTeam.WangZhe, rightTeam.DefaultHp, this.GetSprite(rightTeam.Models));
			this.m_scene.SetData(this.m_background, this.m_foreground, leftFightData, rightFightData, result.Rounds, result.IsLeftWin, leftTeam.Name, rightTeam.Name);
		}

		/// <summary>
		/// Builds one sprite per id that has a hero template. Unknown ids are skipped, so the list
		/// can be shorter than the input. Gold-quality heroes get the splash flag.
		/// </summary>
		private List<FSprite> GetSprite(int[] heroTemplaetIds)
		{
			List<FSprite> list = new List<FSprite>(30);
			foreach (int id in heroTemplaetIds)
			{
				Hero heroTemplate = Templates.GetHeroTemplate(id);
				if (heroTemplate != null)
				{
					FSprite spriteByID = FSprite.CreateSpriteByID(heroTemplate.IconId);
					spriteByID.IsSplashGold = (heroTemplate.QualityType == QualityType.Gold);
					list.Add(spriteByID);
				}
			}
			return list;
		}

		public bool IsDone
		{
			get { return this.m_scene.IsDone; }
		}

		public void OnFloatDone()
		{
			this.m_scene.OnFloatDone();
		}

		public void OnClosed()
		{
			this.m_scene.OnClosed();
		}

		/// <summary>
		/// The hit area is not in the component list, so it is updated here by hand. It is skipped
		/// while the leave form is visible, which keeps the panel hidden.
		/// </summary>
		protected override void OnUpdate(int milliseconds)
		{
			this.propertyNotes.IsVisval = false;
			this.m_scene.Update(milliseconds);
			if (!Game.INS.FrmFightLeave.IsVisable)
			{
				this.pressedAreaForPropertyNotes.Update(milliseconds);
			}
			else
			{
				this.propertyNotes.IsVisval = false;
			}
		}

		/// <summary>
		/// The panel is drawn after the scene so it appears above it.
		/// </summary>
		protected override void OnDraw(FGraphics g)
		{
			this.m_scene.Draw(g);
			if (this.propertyNotes.IsVisval)
			{
				this.propertyNotes.Draw(g);
			}
		}

		/// <summary>
		/// Builds the help panel from parallel lists with one entry per attribute, all in the same
		/// order: icon, blank placeholder, translated explanation and two colours. The panel is
		/// then centred horizontally, with its bottom 100 units above the screen's vertical centre.
		/// </summary>
		private void InitPropertyTips()
		{
			List<CImage> list = new List<CImage>();
			CImage cImage = new CImage(base.Parent);
			cImage.LayerDepth = 180;
			cImage.Image = FContent.LoadImage(FContent.PATH_UI + "战斗界面-1280point/FirstStrike.png");
			list.Add(cImage);
			cImage = new CImage(base.Parent);
			cImage.LayerDepth = 180;
			cImage.Image = FContent.LoadImage(FContent.PATH_UI + "战斗界面-1280point/deffense.png");
			list.Add(cImage);
			cImage = new CImage(base.Parent);
			cImage.LayerDepth = 180;
			cImage.Image = FContent.LoadImage(FContent.PATH_UI + "战斗界面-1280point/evade.png");
			list.Add(cImage);
			cImage = new CImage(base.Parent);
			cImage.LayerDepth = 180;
			cImage.Image = FContent.LoadImage(FContent.PATH_UI + "战斗界面-1280point/king.png");
			list.Add(cImage);
			List<string> list2 = new List<string>();
			list2.Add(" ");
			list2.Add(" ");
			list2.Add(" ");
			list2.Add(" ");
			List<string> list3 = new List<string>();
			list3.Add(Lang.Trans("战斗.先攻高的一方先发动攻击"));
			list3.Add(Lang.Trans("战斗.防御可以降低自己所受的伤害"));
			list3.Add(Lang.Trans("战斗.闪避可以使自己有概率躲过伤害"));
			list3.Add(Lang.Trans("战斗.王者可以增加对敌人的伤害"));
			List<Color> list4 = new List<Color>();
			Color color = default(Color);
			color.r = 0.592156886f;
			color.g = 0.2117647f;
			color.b = 0.003921569f;
			color.a = 1f;
			list4.Add(color);
			list4.Add(color);
			list4.Add(color);
			list4.Add(color);
			List<Color> list5 = new List<Color>();
			color = default(Color);
			color.r = 1f;
			color.g = 1f;
			color.b = 1f;
			color.a = 1f;
			list5.Add(color);
			list5.Add(color);
			list5.Add(color);
			list5.Add(color);
			this.propertyNotes = new MultiRichTextWithIcon(base.Parent, FContent.LoadImage(FContent.PATH_UI + "战斗界面-1280point/按下提示文字底.png"), list, list2, list3, list4, list5, 0);
			this.propertyNotes.SetPosition(0f, 0f);
			this.propertyNotes.SetPosition(((float)Game.LOGIC_WIDTH - this.propertyNotes.Width) / 2f, (float)Game.LOGIC_HEIGHT / 2f - this.propertyNotes.Height - 100f);
			// The extra note is placed just below the panel, and the panel's height grows by twice
			// the note's text height.
			CTextArea cTextArea = new CTextArea(base.Parent, 110);
			cTextArea.FontColor = new Color((float)0.99607843f, (float)0.827451f, (float)0.3137255f, (float)1f);
			cTextArea.Text = Lang.Trans("战斗.佣兵技能可以增加以上四种属性");
			cTextArea.SetXY(((float)Game.LOGIC_WIDTH - cTextArea.Width) / 2f, (float)Game.LOGIC_HEIGHT / 2f - 100f);
			MultiRichTextWithIcon multiRichTextWithIcon = this.propertyNotes;
			multiRichTextWithIcon.m_height += cTextArea.GetTextHeight() * 2;
			this.propertyNotes.AddText(cTextArea);
			this.propertyNotes.LayerDepth = 180;
			// Covers the full logical width and 2000 units down from the parent's origin, so a
			// press almost anywhere shows the panel.
			this.pressedAreaForPropertyNotes = base.Parent.CreateHitArea(0f, 0f, (float)Game.LOGIC_WIDTH, 2000f);
			this.pressedAreaForPropertyNotes.Pressed += delegate
			{
				this.propertyNotes.IsVisval = true;
			};
		}
	}
}
