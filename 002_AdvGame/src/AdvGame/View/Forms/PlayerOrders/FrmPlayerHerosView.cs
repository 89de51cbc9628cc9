/*
 * Builds a centered panel showing one ranked player's data: avatar, name, power figure, stat
 * lines, artifact weapon and a formation of hero sprites with quality frames. InitForm creates
 * every child from a PlayerOrderData and sorts them into three component managers, which OnUpdate
 * and OnDraw process in a fixed order so that later managers paint over earlier ones.
 * CalculateCols then places each hero on a grid read from per-slot view templates. OnUpdate
 * decides each frame whether the add-friend or remove-friend button is shown, and OnDraw adds a
 * platform friend label for friends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.PlayerOrders;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Fight;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using DogSE.Library.Util;
using UnityEngine;
using Adventure.Client.Logic.Entity.Template.Fight;

namespace AdvGame.View.Forms.PlayerOrders
{
    public class FrmPlayerHerosView : FrmRecordClient
    {
        /// <summary>
        /// Holds the background, avatar, header, buttons and hero quality frames; drawn first, so
        /// everything else paints over it.
        /// </summary>
        private FormComponentManager components = new FormComponentManager();
		/// <summary>
		/// Holds only the hero sprites, drawn after the quality frames in the first manager so each
		/// sprite sits on top of its frame.
		/// </summary>
		private FormComponentManager components2 = new FormComponentManager();
		/// <summary>
		/// Holds the stat panel and weapon box, drawn last.
		/// </summary>
		private FormComponentManager components3 = new FormComponentManager();

        private CImage backImg;
		private CImage properImg;
        private CImage skillBackImg;
        private CImage weaponImg;
        private CImage weaponIconImg;
		private CImage outFightImg;
		private FSprite playerIconAni;
        private FImage imgShadow;
        private CTextArea playerNameText;
		private CTextArea outFightHerosText;
        private CTextArea hpText;
        private CTextArea weaponNameText;
        private CTextArea properHpText;
        private CTextArea properDefenceText;
        private CTextArea properRunrandomText;
        private CTextArea properKingText;
        private CButtonZoom backBtn;
        private CButtonZoom testFightBtn;
        private CButtonZoom addFriendBtn;
        private CButtonZoom remFriendBtn;

        private string baseFolder = FContent.PATH_UI + "排行榜/";
		private string baseFolder2 = FContent.PATH_ICON;
		private Color titleColor = new Color(0.8745098f, 0.8235294f, 0.5764706f, 1f);
		private Color textColor = Color.white;
		private Vector2 centerPos = Vector2.zero;
		/// <summary>
		/// Grid cell size in pixels used by CalculateCols; its y also pushes the formation's origin
		/// one row down.
		/// </summary>
		private Vector2 fixSpace = new Vector2(73, 73);
		private int maxCols = 6;
        private PlayerOrderData order;

        public override FrmType Type
        {
            get { return FrmType.Top; }
        }

        public override Adventure.Client.Entity.Common.WimdowsType WimdowsType
        {
            get
            {
				return Adventure.Client.Entity.Common.WimdowsType.PlayerHeroView;
            }
        }


        public FrmPlayerHerosView(Game game) : base(game)
        {
            imgShadow = FContent.LoadImage(baseFolder + "shadow.png");
        }

        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

		private void AddChild2(ComponentBase c)
		{
			components2.Add(c);
		}

		private void AddChild3(ComponentBase c)
		{
			components3.Add(c);
		}

        public override string[] UsingImageRoot
        {
            get
            {
                return new string[]
				{
					baseFolder,
                    baseFolder2,
				};
            }
        }

        /// <summary>
        /// Rebuilds the whole view, so it can be called again for another player; the three Clear
        /// calls drop the previous children first. The button handlers read the order field, so
        /// they act on the most recently shown player.
        /// </summary>
        public void InitForm(PlayerOrderData data)
        {
            order = data;
            components.Clear();
			components2.Clear();
			components3.Clear();
            backImg = new CImage(this);
            backImg.Image = FContent.LoadImage(baseFolder + "查看信息.png");
			ProgressBarExtend.SetXY(backImg, (Game.LOGIC_WIDTH - backImg.Image.Width) / 2f, (Game.LOGIC_HEIGHT - backImg.Image.Height) / 2f);
            AddChild(backImg);

            // The form takes the background's size so the panel's bounds match the artwork.
            Width = backImg.Image.Width;
            Height = backImg.Image.Height;

			// Origin of the hero formation, e.g. background at (100, 50) gives (259, 443) with the
			// 73 px row offset.
			centerPos = new Vector2(backImg.X + 159, backImg.Y + 320 + fixSpace.y);

			properImg = new CImage(this);
			properImg.Image = FContent.LoadImage(baseFolder + "战斗界面-战斗数值_03.png");
			ProgressBarExtend.SetXY(properImg, backImg.X + 70, backImg.Y + 150);
			AddChild3(properImg);

            playerIconAni = FSprite.CreateSpriteByID(data.PlayerIconId, this);
			ProgressBarExtend.SetXY(playerIconAni, backImg.X + 140, backImg.Y + 100);
            AddChild(playerIconAni);

			skillBackImg = new CImage(this);
			skillBackImg.Image = FContent.LoadImage(baseFolder + "宿命武器框.png");
			ProgressBarExtend.SetXY(skillBackImg, backImg.X + 488, backImg.Y + 157);
			AddChild3(skillBackImg);
			weaponImg = new CImage(this);
            // The weapon box appears only when the id is positive and has a template; otherwise
            // weaponImg borrows the box image so later code that reads Image still has one, and
            // both are hidden.
            if (data.ArtfcatWeaponId > 0)
            {
                var weaponTemplate = Templates.GetArtifactsTemplate(data.ArtfcatWeaponId);
                if(weaponTemplate != null)
				    weaponImg.Image = FContent.LoadIcon(weaponTemplate.IconId, IconType.Normal);
                else
                {
                    weaponImg.Image = skillBackImg.Image;
                    weaponImg.IsVisval = skillBackImg.IsVisval = false;
                }
            }
            else
            {
                weaponImg.Image = skillBackImg.Image;
                weaponImg.IsVisval = skillBackImg.IsVisval = false;
            }
			ProgressBarExtend.SetXY(weaponImg, skillBackImg.X + 25, skillBackImg.Y + 8);
			AddChild3(weaponImg);

            weaponIconImg = new CImage(this);
            weaponIconImg.Image = FContent.LoadImage(baseFolder + "战力.png");
			weaponIconImg.Scale = new Vector2(0.7f, 0.7f);
			ProgressBarExtend.SetXY(weaponIconImg, backImg.X + 224, backImg.Y + 79);
			AddChild(weaponIconImg);
            
            playerNameText = new CTextArea(this);
            playerNameText.FontColor = textColor;
            playerNameText.Text = data.AlasName;
			// Centers the name in a 200 px span starting 206 px into the background, e.g. a 80 px
			// wide name starts at 206 + 60.
			ProgressBarExtend.SetXY(playerNameText, backImg.X + 206 + (200 - playerNameText.Width) / 2, backImg.Y + 45);
			AddChild(playerNameText);

			outFightImg = new CImage(this);
            outFightImg.Image = FContent.LoadImage(baseFolder + "staff.png");
			ProgressBarExtend.SetXY(outFightImg, backImg.X + 460, backImg.Y + 40);
			AddChild(outFightImg);

			outFightHerosText = new CTextArea(this);
			outFightHerosText.FontColor = textColor;
            outFightHerosText.Text = data.OutFightHerosInfo;
			ProgressBarExtend.SetXY(outFightHerosText, outFightImg.X + outFightImg.Image.Width + 5, outFightImg.Y + 5);
			AddChild(outFightHerosText);

            hpText = new CTextArea(this);
            hpText.FontColor = textColor;
            hpText.Text = data.Hp.ToString();
			// Placed just right of the power icon using the image's own width, pulled back 15 px.
			ProgressBarExtend.SetXY(hpText, weaponIconImg.X + weaponIconImg.Image.Width - 15, weaponIconImg.Y + 8);
			AddChild(hpText);

			weaponNameText = new CTextArea(this);
			weaponNameText.FontColor = textColor;
            weaponNameText.Text = data.ArtfcatWeaponName;
			ProgressBarExtend.SetXY(weaponNameText, weaponImg.X - 25 + (160 - weaponNameText.Width) / 2, weaponImg.Y + 120);
            // Hidden only when there is no weapon id; a missing template does not hide the name.
            if(data.ArtfcatWeaponId <= 0)
            {
                weaponNameText.IsVisval = false;
            }
			AddChild3(weaponNameText);

			properHpText = new CTextArea(this);
			properHpText.FontColor = textColor;
            // The four stat lines share an x and sit 50 px apart: 15, 65, 115 and 165 below the
            // stat panel's top.
            properHpText.Text = Lang.Trans("先攻") + " " + data.XianGong;
			ProgressBarExtend.SetXY(properHpText, properImg.X + 50, properImg.Y + 15);
			AddChild3(properHpText);

			properDefenceText = new CTextArea(this);
			properDefenceText.FontColor = textColor;
            properDefenceText.Text = Lang.Trans("防御") + " " + data.FangYu;
			ProgressBarExtend.SetXY(properDefenceText, properImg.X + 50, properImg.Y + 15 + 50);
			AddChild3(properDefenceText);

			properRunrandomText = new CTextArea(this);
			properRunrandomText.FontColor = textColor;
            properRunrandomText.Text = Lang.Trans("闪避") + " " + data.ShanBi;
			ProgressBarExtend.SetXY(properRunrandomText, properImg.X + 50, properImg.Y + 15 + 100);
			AddChild3(properRunrandomText);

			properKingText = new CTextArea(this);
			properKingText.FontColor = textColor;
            properKingText.Text = Lang.Trans("王者") + " " + data.WangZhe;
			ProgressBarExtend.SetXY(properKingText, properImg.X + 50, properImg.Y + 15 + 150);
			AddChild3(properKingText);

            var btnImg = FContent.LoadImage(baseFolder + "BackButton.png");
            backBtn = new CButtonZoom(this, btnImg);
            // Aligns the back button's bottom edge with the background's bottom edge.
            ProgressBarExtend.SetXY(backBtn, backImg.X + 97, backImg.Y + backImg.Image.Height - btnImg.Height);
            backBtn.Click += (s, e) =>
                {
                    Close();
                };
            AddChild(backBtn);

            btnImg = FContent.LoadImage(baseFolder + "模拟战斗.png");
            testFightBtn = new CButtonZoom(this, btnImg);
            ProgressBarExtend.SetXY(testFightBtn, backImg.X + 310, backImg.Y + 657);
            testFightBtn.Click += (s, e) =>
                {
                    GameCenter.Controller.PlayerOrder.RequestTestFight(order.PlayerId);
                };
            AddChild(testFightBtn);

            btnImg = FContent.LoadImage(baseFolder + "FriendApplicationButton.png");
            addFriendBtn = new CButtonZoom(this, btnImg);
            // The add and remove buttons share one spot; OnUpdate shows just one of them.
            ProgressBarExtend.SetXY(addFriendBtn, backImg.X + 474, backImg.Y + 657);
            addFriendBtn.Click += (s, e) =>
                {
					//发送交友
					GameCenter.Controller.Friend.InviteFriends(order.PlayerId);
                };
            AddChild(addFriendBtn);

            btnImg = FContent.LoadImage(baseFolder + "DeletFriendButton.png");
            remFriendBtn = new CButtonZoom(this, btnImg);
            ProgressBarExtend.SetXY(remFriendBtn, backImg.X + 474, backImg.Y + 657);
            remFriendBtn.Click += (s, e) =>
                {
                    Game.FrmRemoveFriend.ShowPlayerId(order);
                };
            AddChild(remFriendBtn);

            var count = 0;
            var views = new List<FSprite>();
			var qualityImges = new List<CImage>();
			var qualitySplash = new Dictionary<int, CAnimation>();
            // Heroes are laid out in HeroRow order; a hero whose sprite cannot be created is
            // skipped entirely, which keeps views and qualityImges the same length with matching
            // indices for CalculateCols.
            foreach (var typeId in data.HeroIds.OrderBy(o => o.HeroRow))
            {
                var splash = FSprite.CreateSpriteByID(typeId.HeroModelId, this);
                if (splash != null)
                {
					CImage img = new CImage(this);
					Adventure.Client.Logic.Entity.Template.Fight.Hero template = Templates.GetHeroTemplate (typeId.HeroId);
					string qualityImg = "";
					// Picks the frame file from the hero template's quality; SplashGold reuses the
					// gold frame and instead flags the sprite itself.
					if (template.QualityType == QualityType.White) {
						qualityImg = "品质白_02.png";
					} else if (template.QualityType == QualityType.Green) {
						qualityImg = "品质绿_02.png";
					} else if (template.QualityType == QualityType.Blue) {
						qualityImg = "品质蓝_02.png";
					} else if (template.QualityType == QualityType.Purple) {
						qualityImg = "品质紫_02.png";
					} else if (template.QualityType == QualityType.Gold) {
						qualityImg = "品质金_02.png";
					} else if (template.QualityType == QualityType.SplashGold) {
                        qualityImg = "品质金_02.png";
						splash.IsSplashGold = true;
					} 
					img.Image = FContent.LoadImage (baseFolder + qualityImg);
					qualityImges.Add (img);
					// The frame goes into the first manager, not the sprite manager, so it is
					// drawn beneath the hero.
					AddChild (img);
                    views.Add(splash);
                    AddChild2(splash);
                    count++;
                }
            }

            CalculateCols(views, qualityImges, qualitySplash);
        }
        
		/// <summary>
		/// Positions the i-th hero using the view template for slot i: offset = (Col, Row) times
		/// the 73 px cell from centerPos. With Col 2 and Row 1 the hero lands at centerPos + (146,
		/// 73). With no template for a slot, the hero and its frame are hidden, and x and y keep
		/// the previous slot's values (or 1, 1 for the first slot).
		/// </summary>
		private void CalculateCols(List<FSprite> heros, List<CImage> qualityImges, Dictionary<int, CAnimation> qualitySplash)
		{
			int col = 0;
			float x = 1;
			float y = 1;
			foreach (var hero in heros)
			{
				HerosViewTemplate template = Templates.GetHerosViewTemplate(col);
				if (template != null)
				{
					x = template.Col * fixSpace.x;
					y = template.Row * fixSpace.y;
				}
                else
                {
                    qualityImges[col].IsVisval = hero.IsVisval = false;
                }
				ProgressBarExtend.SetXY(hero, centerPos.x + x, centerPos.y + y);
				// Centers the quality frame on the hero's point, raised 7 px; an 80×80 frame goes
				// to (hero.X − 40, hero.Y − 47).
				ProgressBarExtend.SetXY(qualityImges[col], hero.X - qualityImges[col].Image.Width/2, hero.Y - qualityImges[col].Image.Height/2-7);
				col++;
			}
		}

        /// <summary>
        /// Both friend buttons are reset and then one re-enabled each frame, so the visible button
        /// follows changes to order.IsFriend without rebuilding the form.
        /// </summary>
        protected override void OnUpdate(int milliseconds)
        {
            addFriendBtn.IsEnable = addFriendBtn.IsVisval = false;
            remFriendBtn.IsEnable = remFriendBtn.IsVisval = false;
            if(order.IsFriend)
            {
                remFriendBtn.IsEnable = remFriendBtn.IsVisval = true;
            }
            else
            {
                addFriendBtn.IsEnable = addFriendBtn.IsVisval = true;
            }
            components.Update(milliseconds);
            components2.Update(milliseconds);
			components3.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
			components2.Draw(g);
			components3.Draw(g);
            // The label is drawn only for friends from the three listed platforms; any other
            // platform leaves friendname empty and returns before drawing.
            if(order.IsFriend)
            {
                string friendname = string.Empty;
                switch(order.From)
                {
                    case Adventure.Client.Entity.Common.PlatformTypes.QQ:
                        friendname = Lang.Trans("QQ好友"); 
                        break;
                    case Adventure.Client.Entity.Common.PlatformTypes.AILumandComV:
                        friendname = Lang.Trans("爱应用好友");
                        break;
                    case Adventure.Client.Entity.Common.PlatformTypes.Weixin:
                         friendname = Lang.Trans("微信好友"); 
                        break;
                }
                
                if (string.IsNullOrEmpty(friendname))
                    return;

                // Shadow is offset by both the form and background positions, while the label text
                // uses only the form position.
                g.Draw(imgShadow, this.X + backImg.X + 356, this.Y + backImg.Y + 600);
                g.CenterText(friendname, this.X + 525, this.Y + 866);
            }
        }

    }
}
