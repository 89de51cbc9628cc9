/*
 * Shows the hero's artifacts as a horizontally scrolling carousel next to the details of the
 * selected one, plus a forging panel for the main hero's weapon level. InitFrom builds every
 * component, and the constructor then wires the buttons and the artifact controller's equip and
 * upgrade result events. OnShowing copies the model's artifact list into the carousel slots,
 * scrolls to the artifact in use (or else the first new one) and calls BindData. BindData fills
 * the before/after stats and resource costs and sets costIngot, which the forge button checks.
 * While the list scrolls, UpdateItem binds whichever slot sits in the centre band, and the use
 * button acts on that slot.
 */
using System;
using System.Collections.Generic;
using Adventure.Client;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Fight;
using Adventure.Client.Entity.UserGuids;
using Adventure.Client.Utils;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.Common;
using AdvGame.View.Forms.HeroView.Components;
using UnityEngine;
using DogSE.Library.Util;

namespace AdvGame.View.Forms.HeroView
{
	internal class FrmArtifact : FrmRecordClient
	{
		/// <summary>
		/// One carousel slot, pairing an artifact status from the model with its icon. OnShowing
		/// loads both.
		/// </summary>
		private class ArtifactItem
		{
			public ArtifactStatus Artifact;
			public FImage Icon;
		}

		private FormComponentManager components = new FormComponentManager();
		private bool isFullLevel;
		private string lessOreStr;
		/// <summary>
		/// Ingots needed to cover missing resources, rounded up. Any value above zero makes
		/// OnBtnUpWeaponClick refuse to send the upgrade.
		/// </summary>
		private int costIngot;
		/// <summary>
		/// Number of artifacts whose status is not Lock. OnDraw puts a question-mark overlay on
		/// gems from this index on.
		/// </summary>
		private int unlockCount;
		/// <summary>
		/// Main hero's weapon level at the last BindData. OnDraw fills this many gems.
		/// </summary>
		private int upgradeLevel;
		/// <summary>
		/// Slot last bound by UpdateItem. It stays 0 until then, and slot 0 is always null, so the
		/// use button does nothing before a slot reaches the centre.
		/// </summary>
		private int selectIndex;
		/// <summary>
		/// Fifteen slots, of which only 2..12 hold items. The null slots at each end let the first
		/// and last artifacts scroll into the centre band.
		/// </summary>
		private FrmArtifact.ArtifactItem[] items;
		private CUseOre tipsUseOre;
		private CHitArea btnViewUseOre;
		private FImage imgLeftShadow;
		private FImage imgRightShadow;
		private CImage m_background;
		private CImage m_updatebackgound;
		private CDataListView listViewArtifact;
		private FImage useIcon;
		private FImage newIcon;
		private FImage itemBG1;
		private FImage itemBGuse;
		private FImage itemlook;
		private CTextArea labBeforeHP;
		private CTextArea labAfterHP;
		private CTextArea labBeforeHPAddPre;
		private CTextArea labAfterHPAddPre;
		private CTextArea labBeforeLevel;
		private CTextArea labAfterLevel;
		private CButton btnClose;
		private CButton btnUpWeapon;
		private CButton btnUseWeapon;
		private CTextArea txtUnlock;
		private CButton btnViewResouce;
		private CTextArea labName;
		private CTextArea labDescription;
		private CTextArea labSpellName;
		private CTextArea labSpellDescription;
		private CTextArea costResTitile;
		private CResouceCostView resouceView;
		private FImage upgradeIcon;
		private FImage upgradebackgoundIcon;
		private FImage unlockIcon;
		private string baseFolder = FContent.PATH_UI + "宿命武器1280/";
		private Color titleColor = new Color(0.1254902f, 0.3529412f, 0.42745098f);
		private Color contextColor = new Color(0.39215687f, 0.36078432f, 0.22352941f);

		public override FrmType Type
		{
			get
			{
				return FrmType.FillScreen;
			}
		}

		public override WimdowsType WimdowsType
		{
			get
			{
				return WimdowsType.Artfiact;
			}
		}

		public override string[] UsingImageRoot
		{
			get
			{
				return new string[] { this.baseFolder };
			}
		}

		/// <summary>
		/// InitFrom must run first, because the handlers below attach to buttons it creates and the
		/// centring reads m_background.
		/// </summary>
		public FrmArtifact(Game game) : base(game)
		{
			this.InitFrom();
			this.btnClose.Click += new EventHandler(this.OnBtnCloseClick);
			this.btnUseWeapon.Click += new EventHandler(this.btnUseWeapon_Click);
			this.btnUpWeapon.Click += new EventHandler(this.OnBtnUpWeaponClick);
			this.btnViewResouce.Click += new EventHandler(this.OnBtnViewResouceClick);
			GameCenter.Controller.Artifact.EquipArtifactResult += new EventHandler<Adventure.Client.Logic.Controller.Artifact.EquipArtifactResultEventArgs>(this.OnEquipArtifactResult);
			GameCenter.Controller.Artifact.UpgradeArtifactResult += new EventHandler<Adventure.Client.Logic.Controller.Artifact.UpgradeArtifactResultEventArgs>(this.OnUpgradeArtifactResult);
			this.btnViewUseOre.Pressed += new EventHandler(this.btnViewUseOre_Pressed);
			// Centres the form from the background image size. For a logical width of 1280 and a
			// 700-wide panel, X = (1280 - 700) / 2 = 290.
			this.X = (float)Game.LOGIC_WIDTH - this.m_background.Image.Width;
			this.X /= 2f;
			this.Y = (float)Game.LOGIC_HEIGHT - this.m_background.Image.Height;
			this.Y /= 2f;
		}

		/// <summary>
		/// Shows the resource tip. OnUpdate hides it again at the start of every frame.
		/// </summary>
		private void btnViewUseOre_Pressed(object sender, EventArgs e)
		{
			this.tipsUseOre.IsVisval = true;
		}

		private void btnUseWeapon_Click(object sender, EventArgs e)
		{
			// selectIndex always comes from UpdateItem or its default of 0, so it stays inside the
			// array. The null check covers the empty padding slots.
			FrmArtifact.ArtifactItem artifactItem = this.items[this.selectIndex];
			if (artifactItem == null)
			{
				return;
			}
			GameCenter.Controller.Artifact.EquipArtifact(artifactItem.Artifact.ArtifactId);
		}

		private void OnBtnViewResouceClick(object sender, EventArgs e)
		{
			this.Game.FrmResouceView.ShowDialog();
		}

		protected override bool OnShowing()
		{
			// Slot i reads status[i - 2], so the model's list must have at least 11 entries for
			// slots 2..12.
			List<ArtifactStatus> status = GameCenter.Controller.Model.Artifact.Status;
			// With nothing in use or new, position 2 is used, which centres slot 4.
			int focusPosition = 2;
			bool hasInUse = false;
			int firstNewPosition = -1;
			for (int i = 0; i < this.items.Length; i++)
			{
				if (this.items[i] != null)
				{
					ArtifactStatus artifactStatus = status[i - 2];
					this.items[i].Artifact = artifactStatus;
					this.items[i].Icon = FContent.LoadImage(this.baseFolder + artifactStatus.ArtifactTemplate.IconId + ".png");
					if (artifactStatus.Status == ArtifactStatusType.Use)
					{
						this.BindArtifact(artifactStatus);
						// focusPosition and firstNewPosition are artifact positions, not slot numbers. Position n
						// scrolls so that slot n+2 lands in the centre band.
						focusPosition = i - 2;
						hasInUse = true;
					}
					if (artifactStatus.Status == ArtifactStatusType.New && firstNewPosition == -1)
					{
						firstNewPosition = i - 2;
					}
				}
			}
			if (!hasInUse && firstNewPosition > -1)
			{
				focusPosition = firstNewPosition;
			}
			// Scrolls by whole columns. Position 3 with 110-wide columns gives OffsetX 330.
			this.listViewArtifact.OffsetX = (int)((float)focusPosition * this.listViewArtifact.DataSize.x);
			this.BindData();
			return base.OnShowing();
		}

		/// <summary>
		/// On success, BindData is handed to the weapon animation so the stats refresh when it
		/// ends, and the HP animation shows e.AddHP on the main hero's icon. Other results float
		/// their enum description for 2000.
		/// </summary>
		private void OnUpgradeArtifactResult(object sender, Adventure.Client.Logic.Controller.Artifact.UpgradeArtifactResultEventArgs e)
		{
			if (e.Result == UpgradeArtifactResult.Success)
			{
				this.Game.FrmFullScreenAni.PlayWeapon(this, new Action(this.BindData));
				this.Game.FrmFullScreenAni.PlayHPUpdate(this, e.AddHP, UpdateHPType.WeaponUp, GameCenter.Controller.Model.HeroTeam.MainHero.IconId, 0);
				return;
			}
			if (e.Result == UpgradeArtifactResult.NoUnlockArtifact)
			{
				Hero mainHero = GameCenter.Controller.Model.HeroTeam.MainHero;
				// The NoUnlockArtifact description is a format string, and it is filled with the
				// level the upgrade was trying to reach.
				FrmMessage.Float(string.Format(UIUtils.GetEnumDescription(e.Result), mainHero.WeaponLevel + 1), 2000, null, null, null, 380f, true);
				return;
			}
			FrmMessage.Float(UIUtils.GetEnumDescription(e.Result), 2000, null, null, null, 380f, true);
		}

		/// <summary>
		/// Failures float the result's description. A successful equip only reports
		/// UserGuidTypes.HeroArtifactForging to the player controller, and the marks redraw from
		/// the model's statuses.
		/// </summary>
		private void OnEquipArtifactResult(object sender, Adventure.Client.Logic.Controller.Artifact.EquipArtifactResultEventArgs e)
		{
			if (e.Result != EquipArtifactResult.Success)
			{
				FrmMessage.Float(UIUtils.GetEnumDescription(e.Result), 2000, null, null, null, 380f, true);
				return;
			}
			GameCenter.Controller.Player.UpdateUserGuidStatus(UserGuidTypes.HeroArtifactForging);
		}

		private void OnBtnUpWeaponClick(object sender, EventArgs e)
		{
			// costIngot comes from the last BindData. A shortfall blocks the request here, so the
			// controller never sees it.
			if (this.costIngot > 0)
			{
				FrmMessage.Float(Lang.Trans("资源不足，无法锻造"), 2000, null, null, null, 380f, true);
				return;
			}
			GameCenter.Controller.Artifact.UpgradeArtifact(0);
		}

		private void OnBtnCloseClick(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Fills the detail text for one artifact and sets up the use button or the status label
		/// that takes its place.
		/// </summary>
		private void BindArtifact(ArtifactStatus artifact)
		{
			this.labName.Text = Lang.Trans("神器：") + artifact.ArtifactTemplate.Name;
			this.labDescription.Text = artifact.ArtifactTemplate.Description;
			this.labSpellName.Text = Lang.Trans("技能：") + artifact.Spell.Name;
			this.labSpellDescription.Text = artifact.Spell.Description;
			// Only unlocked or new artifacts can be equipped. In use and locked ones show
			// txtUnlock instead.
			bool useButtonVisial = artifact.Status == ArtifactStatusType.UnLock || artifact.Status == ArtifactStatusType.New;
			this.btnUseWeapon.IsVisval = useButtonVisial;
			this.btnUseWeapon.IsEnable = useButtonVisial;
			if (artifact.Status == ArtifactStatusType.Use)
			{
				this.txtUnlock.IsVisval = true;
				this.txtUnlock.Text = Lang.Trans("使用中");
				this.txtUnlock.FontColor = new Color(0.21176471f, 0.5137255f, 0.11764706f);
				float x = this.txtUnlock.GetTextSize().x;
				// Right-aligns the label 20 units inside the use button's right edge. For a button
				// at 500 that is 160 wide and text 60 wide, X = 500 + 160 - 60 - 20 = 580.
				this.txtUnlock.X = this.btnUseWeapon.X + this.btnUseWeapon.Bounds.width - x - 20f;
				return;
			}
			if (artifact.Status == ArtifactStatusType.Lock)
			{
				this.txtUnlock.IsVisval = true;
				this.txtUnlock.Text = artifact.ArtifactTemplate.UnlockText;
				this.txtUnlock.FontColor = new Color(0.8f, 0.3764706f, 0f);
				float x2 = this.txtUnlock.GetTextSize().x;
				this.txtUnlock.X = this.btnUseWeapon.X + this.btnUseWeapon.Bounds.width - x2 - 20f;
				return;
			}
			this.txtUnlock.IsVisval = false;
		}

		/// <summary>
		/// Recomputes the forging panel from the main hero and the upgrade cost templates. It runs
		/// on show and again after each successful upgrade animation.
		/// </summary>
		private void BindData()
		{
			Hero mainHero = GameCenter.Controller.Model.HeroTeam.MainHero;
			int hpAddPercent = 0;
			// Level 0 has no template lookup, so the current bonus reads 0 %.
			if (mainHero.WeaponLevel > 0)
			{
				hpAddPercent = Templates.GetUpgradeArtifactCost(mainHero.WeaponLevel).WeaponParam;
			}
			int count = Templates.UpgradeArtifactCost.Count;
			int nextLevel = mainHero.WeaponLevel + 1;
			// nextLevel is capped at the template count. With 10 levels, level 3 shows 4 / 10, and
			// at level 10 both sides show 10 / 10.
			if (nextLevel >= count)
			{
				nextLevel = count;
			}
			UpgradeArtifactCost upgradeArtifactCost = Templates.GetUpgradeArtifactCost(nextLevel);
			this.labBeforeHP.Text = mainHero.HP.ToString();
			int heroHP = GameCenter.Controller.Player.GetHeroHP(mainHero, nextLevel);
			this.labAfterHP.Text = string.Format("{0} (+{1})", heroHP, heroHP - mainHero.HP);
			this.labBeforeHPAddPre.Text = string.Format("{0} %", hpAddPercent);
			this.labAfterHPAddPre.Text = string.Format("{0} %", upgradeArtifactCost.WeaponParam);
			this.labBeforeLevel.Text = string.Format("{0} / {1}", mainHero.WeaponLevel, count);
			this.labAfterLevel.Text = string.Format("{0} / {1}", nextLevel, count);
			List<CResouceCostView.Resouce> list = new List<CResouceCostView.Resouce>();
			this.lessOreStr = string.Empty;
			float shortIngot = 0f;
			// NeedResourceIdList and NeedResourceCountList are read by the same index, so they
			// must be the same length.
			for (int i = 0; i < upgradeArtifactCost.NeedResourceIdList.Count; i++)
			{
				int id = upgradeArtifactCost.NeedResourceIdList[i];
				int needCount = upgradeArtifactCost.NeedResourceCountList[i];
				CResouceCostView.Resouce resouce = new CResouceCostView.Resouce();
				resouce.Cost = needCount;
				ResouceTemplate resouceTemplate = (ResouceTemplate)Templates.GetResouceTemplate(id);
				resouce.ResouceId = resouceTemplate.IconId;
				resouce.ResouceName = resouceTemplate.Name;
				resouce.Current = GameCenter.Controller.Bag.GetResouce(id);
				list.Add(resouce);
				// Only missing amounts are priced. Needing 5 with 2 in the bag at
				// UpgradeWeaponCost 1.5 adds 4.5 to shortIngot and " 3" plus the name to
				// lessOreStr.
				if (resouce.Current < resouce.Cost)
				{
					shortIngot += (float)(resouce.Cost - resouce.Current) * resouceTemplate.UpgradeWeaponCost;
					this.lessOreStr += string.Format(" {0}{1},", resouce.Cost - resouce.Current, resouce.ResouceName);
				}
				if (this.lessOreStr.Length > 0)
				{
					this.lessOreStr = this.lessOreStr.TrimEnd(new char[]
					{
						','
					});
				}
			}
			this.resouceView.Bind(list.ToArray());
			this.tipsUseOre.Bind(list.ToArray());
			// Puts the tip's bottom edge at 666, just above the y=670 area that opens it.
			this.tipsUseOre.Y = 660f - this.tipsUseOre.Height + 6f;
			this.btnUpWeapon.IsEnable = true;
			this.btnViewUseOre.IsEnable = true;
			if (shortIngot > 0f)
			{
				// Rounds the fractional shortfall up, so 4.5 becomes 5, while an exact 4.0 stays
				// 4.
				if ((int)shortIngot < shortIngot)
				{
					this.costIngot = (int)shortIngot + 1;
				}
				else
				{
					this.costIngot = (int)shortIngot;
				}
			}
			else
			{
				this.costIngot = 0;
			}
			this.unlockCount = 0;
			// Counts every artifact that is not Lock, whatever its slot.
			for (int j = 0; j < GameCenter.Controller.Model.Artifact.Status.Count; j++)
			{
				if (GameCenter.Controller.Model.Artifact.Status[j].Status != ArtifactStatusType.Lock)
				{
					this.unlockCount++;
				}
			}
			// When no more artifacts are unlocked than the current level, the shortfall is
			// cleared, so the forge button does not block the request on resources and it goes to
			// the controller.
			if (this.unlockCount <= mainHero.WeaponLevel)
			{
				this.costIngot = 0;
			}
			this.upgradeLevel = mainHero.WeaponLevel;
			// At the top level, the forge controls and cost title are hidden for good, and
			// isFullLevel moves the gem row down 20 in OnDraw.
			if (this.upgradeLevel >= count)
			{
				this.btnUpWeapon.IsVisval = false;
				this.btnUpWeapon.IsEnable = false;
				this.btnViewUseOre.IsEnable = false;
				this.costResTitile.IsVisval = false;
				this.isFullLevel = true;
			}
		}

		/// <summary>
		/// Hiding the tip before components.Update means it only stays visible in frames where the
		/// hit area raises Pressed again during that update.
		/// </summary>
		protected override void OnUpdate(int milliseconds)
		{
			this.tipsUseOre.IsVisval = false;
			this.components.Update(milliseconds);
		}

		protected override void OnDraw(FGraphics g)
		{
			this.components.Draw(g);
			// Draws ten gems from X+110, each one image width apart plus 6. At level 3 with 5
			// unlocked, gems 0-2 are filled, 3-4 are empty, and 5-9 are empty with the question
			// mark.
			float gemX = 110f + this.X;
			float gemY = 685f + this.Y + (float)((!this.isFullLevel) ? 0 : 20);
			for (int i = 0; i < 10; i++)
			{
				float px = gemX + (float)i * this.upgradebackgoundIcon.Width;
				px += 6f;
				if (i >= this.upgradeLevel)
				{
					g.Draw(this.upgradebackgoundIcon, px, gemY, null, null, 0.0, null, 0, null, null, true, true);
				}
				else
				{
					g.Draw(this.upgradeIcon, px, gemY, null, null, 0.0, null, 0, null, null, true, true);
				}
				if (i >= this.unlockCount)
				{
					g.Draw(this.unlockIcon, px, gemY, null, null, 0.0, null, 0, null, null, true, true);
				}
			}
		}

		private int GetDataLength()
		{
			return this.items.Length;
		}

		/// <summary>
		/// Draws one carousel slot, scaled and lowered according to its distance from the centre
		/// band, with status marks and side shadows.
		/// </summary>
		private void DrawData(FGraphics g, float x, float y, int index)
		{
			if (index < 0)
			{
				return;
			}
			// Rejects the last slot as well as the out-of-range ones. UpdateItem uses the same
			// bounds.
			if (index >= this.items.Length - 1)
			{
				return;
			}
			if (this.items[index] == null || this.items[index].Artifact == null)
			{
				return;
			}
			// PageFold is set only around this item's draws and is cleared at the end.
			FGraphics.PageFold = true;
			// centreX is the horizontal centre of the list on screen. bandLeft..centreX is the one-column band
			// to its left, which counts as the selected slot. UpdateItem uses the same band.
			int centreX = (int)(this.X + this.listViewArtifact.X + this.listViewArtifact.DrawSize.x / 2f);
			int bandLeft = centreX - (int)this.listViewArtifact.DataSize.x;
			// bandMiddle is the middle of the selected band and gets the largest scale. minScaleX lies two
			// columns to its right, where scaling falls back to the minimum.
			float bandMiddle = (float)(bandLeft + (int)this.listViewArtifact.DataSize.x / 2);
			// With the list at X+90, columns 110 and width 550, centreX is X+365, bandLeft X+255,
			// bandMiddle X+310 and minScaleX X+530.
			float minScaleX = bandMiddle + this.listViewArtifact.DataSize.x * 2f;
			bool inBand = x > (float)bandLeft && x < (float)centreX;
			float scaleUp = 0f;
			// scaleUp runs from 0 at the edges to 0.5 at bandMiddle. Scale becomes scaleUp + 0.5, so items
			// shrink from full size in the centre to half size two columns away.
			if (x <= bandMiddle)
			{
				float listLeft = this.listViewArtifact.X + this.X;
				if (x > listLeft)
				{
					// From X+90 to X+310: at x = X+200 this gives (110 / 220) * 0.5 = 0.25, so the
					// scale is 0.75.
					scaleUp = (x - listLeft) / (bandMiddle - listLeft) * 0.5f;
				}
			}
			else if (x < minScaleX)
			{
				// Right side: at x = X+420 this gives (530 - 420) / 220 * 0.5 = 0.25, mirroring
				// the left.
				scaleUp = (minScaleX - x) / (this.listViewArtifact.DataSize.x * 2f) * 0.5f;
			}
			// Growing items shift left by part of the extra background width and rise toward y. At
			// scaleUp 0 the drop is 380 * 0.5 / 4 = 47.5, and at 0.5 it is none.
			float offsetX = (this.itemBG1.Width - this.listViewArtifact.DataSize.x) * scaleUp;
			float offsetY = this.listViewArtifact.DataSize.y * ((0.5f - scaleUp) / 4f);
			float px = x - offsetX;
			float py = y + offsetY;
			int depth = 0;
			FrmArtifact.ArtifactItem artifactItem = this.items[index];
			Vector2 pscale = new Vector2(scaleUp + 0.5f, scaleUp + 0.5f);
			FImage fImage = null;
			if (inBand)
			{
				fImage = this.itemBG1;
			}
			else
			{
				fImage = this.itemBG1;
			}
			// Items nearer bandMiddle get a larger depth value, so overlapping neighbours layer by
			// distance from the centre.
			depth = 1000 - (int)Math.Abs(x - (float)bandMiddle);
			g.Draw(fImage, px, py, null, null, 0.0, new Vector2?(pscale), depth, null, null, true, true);
			g.Draw(artifactItem.Icon, px, py, null, null, 0.0, new Vector2?(pscale), depth, null, null, true, true);
			if (artifactItem.Artifact.Status == ArtifactStatusType.Lock)
			{
				g.Draw(this.itemlook, px, py, null, null, 0.0, new Vector2?(pscale), depth, null, null, true, true);
			}
			if (artifactItem.Artifact.Status == ArtifactStatusType.New)
			{
				g.Draw(this.newIcon, px, py, null, null, 0.0, new Vector2?(pscale), depth, null, null, true, true);
			}
			if (artifactItem.Artifact.Status == ArtifactStatusType.Use)
			{
				g.Draw(this.useIcon, px, py, null, null, 0.0, new Vector2?(pscale), depth, null, null, true, true);
			}
			// The first real slot (2) has no left neighbour to shade. Likewise the right shadow
			// skips slots from 12 on, and items past minScaleX.
			if (index > 2)
			{
				// Shadows use depth - 1, one below their own item, and are offset by the scaled
				// image width less 10 so they tuck under the edge.
				g.Draw(this.imgLeftShadow, px - (float)(this.imgLeftShadow.Width - 10) * pscale.x, py + (fImage.Height - this.imgLeftShadow.Height) / 2f * pscale.x, null, null, 0.0, new Vector2?(pscale), depth - 1, null, null, true, true);
			}
			if (index < this.items.Length - 3 && x < minScaleX)
			{
				g.Draw(this.imgRightShadow, px + (float)(fImage.Width - 10) * pscale.x, py + (fImage.Height - this.imgLeftShadow.Height) / 2f * pscale.x, null, null, 0.0, new Vector2?(pscale), depth - 1, null, null, true, true);
			}
			FGraphics.PageFold = false;
		}

		/// <summary>
		/// Called per visible slot by the list view. The slot whose x lies in the centre band
		/// becomes the selection and fills the details.
		/// </summary>
		private void UpdateItem(int index, int milliseconds, float px, float py)
		{
			if (index < 0)
			{
				return;
			}
			if (index >= this.items.Length - 1)
			{
				return;
			}
			if (this.items[index] == null || this.items[index].Artifact == null)
			{
				return;
			}
			int centreX = (int)(this.X + this.listViewArtifact.X + this.listViewArtifact.DrawSize.x / 2f);
			int bandLeft = centreX - (int)this.listViewArtifact.DataSize.x;
			if (px > (float)bandLeft && px < (float)centreX)
			{
				this.BindArtifact(this.items[index].Artifact);
				this.selectIndex = index;
			}
		}

		private void AddChild(ComponentBase c)
		{
			this.components.Add(c);
		}

		/// <summary>
		/// Builds every child in the order it is added to components, which is the order they
		/// update and draw in. Shared images are loaded here for DrawData and OnDraw.
		/// </summary>
		private void InitFrom()
		{
			FImage image = FContent.LoadImage(this.baseFolder + "panel.png");
			this.m_background = ProgressBarExtend.CreateImage(this, image, 0f, 0f, 0);
			this.AddChild(this.m_background);
			this.AddChild(ProgressBarExtend.CreateImage2(this, this.baseFolder + "神器.png", 476f, 34f, 0));
			// Only slots 2..12 get items. The rest stay null as scroll padding.
			this.items = new FrmArtifact.ArtifactItem[15];
			for (int i = 2; i < 13; i++)
			{
				FrmArtifact.ArtifactItem item = new FrmArtifact.ArtifactItem();
				this.items[i] = item;
			}
			this.itemBG1 = FContent.LoadImage(this.baseFolder + "WeaponPenal_1.png");
			this.itemBGuse = FContent.LoadImage(this.baseFolder + "WeaponPenal_2.png");
			this.itemlook = FContent.LoadImage(this.baseFolder + "Lock.png");
			int listWidth = 550;
			int columns = 5;
			// Five visible columns in 550 units gives 110 per column. That width also sets the
			// scroll step in OnShowing and the band size in DrawData and UpdateItem.
			int columnWidth = listWidth / columns;
			this.listViewArtifact = new CDataListView(this);
			ProgressBarExtend.SetXY(this.listViewArtifact, 90f, 150f);
			this.listViewArtifact.DrawSize = new Vector2((float)listWidth, 380f);
			this.listViewArtifact.InputSize = this.listViewArtifact.DrawSize;
			this.listViewArtifact.DataSize = new Vector2((float)columnWidth, 380f);
			// Every slot, padding included, counts as a column, so the list can scroll the first
			// and last real items to the centre.
			this.listViewArtifact.ColumnShowCount = this.items.Length;
			this.listViewArtifact.DrawData = new Action<FGraphics, float, float, int>(this.DrawData);
			this.listViewArtifact.UpdataData = new Action<int, int, float, float>(this.UpdateItem);
			this.listViewArtifact.GetDataLength = new Func<int>(this.GetDataLength);
			this.listViewArtifact.EnableYScroll = false;
			this.listViewArtifact.EnableXScroll = true;
			this.listViewArtifact.EnableMoveFixedY = true;
			this.listViewArtifact.MAX_OVER_X = 0;
			this.listViewArtifact.EnableAnimation = true;
			this.listViewArtifact.ScrollTriggerDistance = 12f;
			this.listViewArtifact.ScrollSpeed = 3f;
			this.listViewArtifact.ScrollSpeedx2 = 7f;
			this.AddChild(this.listViewArtifact);
			// Before and after labels sit 270 apart in three rows 40 apart, all relative to the
			// message bar at (110, 790).
			int panelX = 110;
			int panelY = 790;
			image = FContent.LoadImage(this.baseFolder + "MessageBar.png");
			this.m_updatebackgound = ProgressBarExtend.CreateImage(this, image, (float)panelX, (float)panelY, 0);
			this.AddChild(this.m_updatebackgound);
			this.labBeforeHP = ProgressBarExtend.CreateTextArea(this, (float)(panelX + 80), (float)(panelY + 2), 110);
			this.AddChild(this.labBeforeHP);
			this.labAfterHP = ProgressBarExtend.CreateTextArea(this, (float)(panelX + 350), (float)(panelY + 2), 110);
			this.AddChild(this.labAfterHP);
			this.labBeforeHPAddPre = ProgressBarExtend.CreateTextArea(this, (float)(panelX + 80), (float)(panelY + 42), 110);
			this.AddChild(this.labBeforeHPAddPre);
			this.labAfterHPAddPre = ProgressBarExtend.CreateTextArea(this, (float)(panelX + 350), (float)(panelY + 42), 110);
			this.AddChild(this.labAfterHPAddPre);
			this.labBeforeLevel = ProgressBarExtend.CreateTextArea(this, (float)(panelX + 80), (float)(panelY + 82), 110);
			this.AddChild(this.labBeforeLevel);
			this.labAfterLevel = ProgressBarExtend.CreateTextArea(this, (float)(panelX + 350), (float)(panelY + 82), 110);
			this.AddChild(this.labAfterLevel);
			// Large invisible area covering the forging panel. Pressing it raises the resource
			// tip.
			this.btnViewUseOre = ProgressBarExtend.CreateHitArea(this, 70f, 670f, 600f, 270f);
			this.AddChild(this.btnViewUseOre);
			image = FContent.LoadImage(this.baseFolder + "BackButton.png");
			this.btnClose = new CButtonZoom(this, image, image, 0, 0, 0);
			ProgressBarExtend.SetXY(this.btnClose, 80f, 960f);
			this.AddChild(this.btnClose);
			this.labName = ProgressBarExtend.CreateTextArea(this, 100f, 412f, 110);
			this.labName.FontColor = this.titleColor;
			this.AddChild(this.labName);
			this.labDescription = ProgressBarExtend.CreateMultiLineTextArea(this, 100f, 440f, 520);
			this.labDescription.FontColor = this.contextColor;
			this.labDescription.LineSpan = 4;
			this.AddChild(this.labDescription);
			this.labSpellName = ProgressBarExtend.CreateTextArea(this, 100f, 498f, 110);
			this.labSpellName.FontColor = this.titleColor;
			this.AddChild(this.labSpellName);
			this.labSpellDescription = ProgressBarExtend.CreateMultiLineTextArea(this, 100f, 526f, 520);
			this.labSpellDescription.FontColor = this.contextColor;
			this.labSpellDescription.LineSpan = 4;
			this.AddChild(this.labSpellDescription);
			image = FContent.LoadImage(this.baseFolder + "ForgingButton.png");
			FImage image2 = FContent.LoadImage(this.baseFolder + "ForgingButton_Grey.png");
			this.btnUpWeapon = new CButtonZoom(this, image, image2, 0, 0, 0)
			{
				GuidName = "锻造"
			};
			ProgressBarExtend.SetXY(this.btnUpWeapon, 500f, 670f);
			this.AddChild(this.btnUpWeapon);
			image = FContent.LoadImage(this.baseFolder + "UseButton.png");
			this.btnUseWeapon = new CButtonZoom(this, image, image, 0, 0, 0)
			{
				GuidName = "使用"
			};
			ProgressBarExtend.SetXY(this.btnUseWeapon, 500f, 560f);
			this.AddChild(this.btnUseWeapon);
			this.txtUnlock = ProgressBarExtend.CreateTextArea(this, this.btnUseWeapon.X, this.btnUseWeapon.Y + 16f, 110);
			this.AddChild(this.txtUnlock);
			image = FContent.LoadImage(this.baseFolder + "CheckStones.png");
			this.btnViewResouce = new CButtonZoom(this, image, image, 0, 0, 0)
			{
				GuidName = "查看资源"
			};
			ProgressBarExtend.SetXY(this.btnViewResouce, 580f, -5f);
			this.AddChild(this.btnViewResouce);
			this.costResTitile = ProgressBarExtend.CreateTextArea(this, 110f, 740f, 110);
			this.costResTitile.Text = Lang.Trans("宿命武器.所需矿石");
			this.costResTitile.FontColor = this.contextColor;
			this.AddChild(this.costResTitile);
			this.resouceView = new CResouceCostView(this);
			ProgressBarExtend.SetXY(this.resouceView, 210f, 730f);
			this.resouceView.ColumnShowCount = 4;
			this.resouceView.DrawSize = new Vector2(440f, 55f);
			this.resouceView.DataSize = new Vector2(110f, 55f);
			this.AddChild(this.resouceView);
			image = FContent.LoadImage(this.baseFolder + "按下提示文字底.png");
			this.tipsUseOre = new CUseOre(this);
			// LayerDepth 200 keeps the tip above the panel contents, and its X centres it on the
			// logical screen.
			this.tipsUseOre.X = (Game.LOGIC_WIDTH - this.tipsUseOre.Width) / 2f;
			this.tipsUseOre.IsVisval = false;
			this.tipsUseOre.SetBG(image, 10);
			this.tipsUseOre.LayerDepth = 200;
			this.AddChild(this.tipsUseOre);
			this.useIcon = FContent.LoadImage(this.baseFolder + "InUse.png");
			this.newIcon = FContent.LoadImage(this.baseFolder + "New.png");
			this.upgradeIcon = FContent.LoadImage(this.baseFolder + "Ruby2.png");
			this.upgradebackgoundIcon = FContent.LoadImage(this.baseFolder + "Ruby_panel.png");
			this.unlockIcon = FContent.LoadImage(this.baseFolder + "Ruby_panel_ QuestionMark.png");
			this.imgLeftShadow = FContent.LoadImage(this.baseFolder + "BlackShadow_left.png");
			this.imgRightShadow = FContent.LoadImage(this.baseFolder + "BlackShadow_right.png");
		}
	}
}
