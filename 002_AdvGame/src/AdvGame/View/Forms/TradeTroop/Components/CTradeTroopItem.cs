/*
 * Shows one item cell of the trade-troop shop: a reward icon or hero sprite with its count and
 * name, the cost, a second discounted price when there is a discount, a buy button and a sold
 * stamp. InitForm builds every part once and adds it to this cell's SubComponentManager, which
 * OnUpdate and OnDraw drive. SetData refills those parts for each TradeItem, so one cell can be
 * reused. Clicking the cell or the buy button opens the hero view or the item view.
 * ChangeTradeStatu marks the item sold and animates the stamp, sharing the trade form's
 * m_curStampAnimPlayingIndex with SetData.
 */
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.TradeTroop;
using Adventure.Client.Logic.Entity;
using Adventure.Client.Logic.Entity.Template.Fight;
using Adventure.Client.Utils;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using DogSE.Library.Util;
using System;
using UnityEngine;

namespace AdvGame.View.Forms.TradeTroop.Components
{
    class CTradeTroopItem : ComponentBase
    {
        /// <summary>
        /// type and m_index are replaced by SetData; type is passed on to the view forms when the
        /// cell is clicked, and m_index is compared with the trade form's animating index.
        /// </summary>
        private TroopType type = TroopType.General;
        private int m_index = -1;

        /// <summary>
        /// 该项目
        /// </summary>
        public TradeItem m_item;

        SubComponentManager components;

        //背景
        CImage m_background;
        //背景
        CImage bagItemBorder;
        //点击区
        CHitArea hitView;
        //奖励Icon
        CImage imgRewardIcon;
        //英雄颜色背景
        CImage imgHeroColor;
        //英雄精灵
        FSprite spriteHero;
        CImage imgShallow;
        //奖励数量
        CTextArea lblRewardNum;
        //优惠
        CImage imgFavorable;
        CImage imgNameBG;
        /// <summary>
        /// 道具名
        /// </summary>
        CTextArea lblName;

        CImage imgCostIcon;

        /// <summary>
        /// 消耗数量
        /// </summary>
        CTextArea lblCostNum;
        //有优惠的
        CImage imgFavorableLine;
        CImage imgFavorableCostIcon;
        CTextArea lblFavorableCostNum;
        CButtonZoom btnBuy;
        CImage imgBought;

        public CTradeTroopItem(FrmBase parent)
            : base(parent)
        {
            components = new SubComponentManager(this);
            InitForm();
            btnBuy.Click += new EventHandler(btnBuy_Click);
            hitView.Click += new EventHandler(hitView_Click);
        }

        void hitView_Click(object sender, EventArgs e)
        {
            // Hero rewards open the hero view and every other reward type opens the item view.
            // m_item is set only by SetData, so this must not run before SetData.
            if (m_item.RewardType == RewardEventType.Hero)
            {
                Parent.Game.FrmTradeTroopHeroView.Show(m_item, type);
            }
            else
            {
                Parent.Game.FrmItemView.Show(m_item, type);
            }
        }

        void btnBuy_Click(object sender, EventArgs e)
        {
            // Buying goes through the same view as clicking the cell; this button does not trade
            // by itself.
            hitView_Click(sender, e);
        }

        protected override void OnUpdate(int milliseconds)
        {
            components.Update(milliseconds);
            base.OnUpdate(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            // Only the parts in the component manager are drawn; base.OnDraw is not called.
            components.Draw(g);
        }

        public void ChangeTradeStatu(Vector2 to)
        {
            // IsTrade is set before the animation starts, so a SetData call during the animation
            // already treats the item as sold.
            m_item.IsTrade = true;

            // The static stamp stays hidden while the animated copy flies in; the callback shows
            // it when the animation ends.
            imgBought.IsVisval = false;
            btnBuy.IsVisval = btnBuy.IsEnable = false;
            // The animation starts from the screen centre minus twice the stamp's width and
            // height; e.g. a 100×60 stamp on a 1280×720 logical screen starts at (440, 240).
            Vector2 gor = new Vector2(Game.LOGIC_WIDTH / 2f - FImageBought.Width * 2, Game.LOGIC_HEIGHT / 2f - FImageBought.Height * 2);
            Parent.Game.FrmStampAnim.Play(FImageBought, gor, to, 1000, 800, 3, 1, () =>
            {
                // Resetting the shared index to -1 lets later SetData calls show the stamp on this
                // cell again; hero rewards also reopen the trade troop through the controller.
                Parent.Game.FrmTradeTroop.m_curStampAnimPlayingIndex = -1;
                imgBought.IsVisval = true;
                if (m_item.RewardType == RewardEventType.Hero)
                {
                    GameCenter.Controller.TradeTroop.Open();
                }
                btnBuy.IsVisval = btnBuy.IsEnable = false;
            });
        }

        /// <summary>
        /// true shows the item parts (icon, shadow, count) and hides the hero parts (quality light,
        /// sprite); false does the reverse. spriteHero stays null until the first hero item is set.
        /// </summary>
        void HideOrShow(bool isShow)
        {
            imgRewardIcon.IsVisval = isShow;
            imgShallow.IsVisval = isShow;
            lblRewardNum.IsVisval = isShow;
            imgHeroColor.IsVisval = !isShow;
            if (spriteHero != null)
            {
                spriteHero.IsVisval = !isShow;
            }
        }

        /// <summary>
        /// Kept from InitForm so ChangeTradeStatu can animate the same image that the static stamp
        /// uses.
        /// </summary>
        FImage FImageBought;

        /// <summary>
        /// 底板纹理目录
        /// </summary>
        string baseFolder = FContent.PATH_UI + "贸易队/";

        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="item"></param>
        /// <param name="type">类型</param>
        /// <param name="index">序号 -1：均为抢购套装</param>
        public void SetData(TradeItem item, TroopType type, int index)
        {
            // Removes the hero sprite a previous SetData added, so reusing the cell does not stack
            // sprites; spriteHero keeps pointing at the removed sprite until a new hero replaces
            // it.
            components.RemoveByType(typeof(FSprite));

            m_item = item;
            this.type = type;
            m_index = index;

            //取到奖励图标，根据奖励类型
            //道具物品
            FImage img = null;
            // Any other reward type leaves img null, skips HideOrShow, and keeps the visibility
            // and name from the previous SetData.
            switch (item.RewardType)
            {
                case RewardEventType.Property:
                    IResouceTemplate resTemp = Templates.GetResouceTemplate(item.RewardId);
                    lblName.Text = resTemp.Name;
                    img = FContent.LoadImage(FContent.PATH_ICON + resTemp.IconId + ".png");
                    HideOrShow(true);
                    break;
                case RewardEventType.Item:
                    ItemTemplate bagTemp = Templates.GetItemTemplate(item.RewardId);
                    lblName.Text = bagTemp.Name;
                    img = FContent.LoadImage(FContent.PATH_ICON + bagTemp.IconId + ".png");
                    HideOrShow(true);
                    break;
                case RewardEventType.Hero:
                    Hero heroTemp = Templates.GetHeroTemplate(item.RewardId);
                    lblName.Text = heroTemp.Name;
                    // Gold and SplashGold both use the yellow light; a quality that is not listed
                    // keeps the previous light image.
                    switch (heroTemp.QualityType)
                    {
                        case QualityType.White: imgHeroColor.Image = FContent.LoadImage(baseFolder + "WhiteLight.png"); break;
                        case QualityType.Green: imgHeroColor.Image = FContent.LoadImage(baseFolder + "GreenLight.png"); break;
                        case QualityType.Blue: imgHeroColor.Image = FContent.LoadImage(baseFolder + "BlueLight.png"); break;
                        case QualityType.Purple: imgHeroColor.Image = FContent.LoadImage(baseFolder + "violetLight.png"); break;
                        case QualityType.Gold:
                        case QualityType.SplashGold: imgHeroColor.Image = FContent.LoadImage(baseFolder + "YellowLight.png"); break;
                    }
                    // The light is placed again against the border after its image changes,
                    // because the offsets are computed from the new image.
                    imgHeroColor.SetXY(GloFunc.Ins.X(bagItemBorder, imgHeroColor.Image), GloFunc.Ins.Y(bagItemBorder, imgHeroColor.Image));
                    spriteHero = FSprite.CreateSpriteByID(heroTemp.IconId, Parent);
                    spriteHero.SetXY(bagItemBorder.X + 55, bagItemBorder.Y + 90);
                    spriteHero.IsSplashGold = heroTemp.QualityType == QualityType.Gold;
                    // Added to the component manager, where the next SetData's RemoveByType finds
                    // it.
                    AddChild(spriteHero);
                    HideOrShow(false);
                    break;
            }
            if (img != null)
            {
                imgRewardIcon.Image = img;
                // The extra 10% of width and height is half of the 20% taken off by the 0.8 scale
                // set in InitForm; e.g. a 100 px icon drawn at 80 px is moved 10 px right and
                // down.
                imgRewardIcon.SetXY(GloFunc.Ins.X(bagItemBorder, img) + img.Width * 0.1f,
                GloFunc.Ins.Y(bagItemBorder, img) + img.Height * 0.1f);
            }
            lblRewardNum.Text = item.Num + "";
            // Right-aligns the count 10 px inside the shadow's right edge; e.g. shadow X 40, width
            // 100 and a 24 px wide text give X = 106, so the text ends at 130.
            lblRewardNum.X = imgShallow.X + imgShallow.Image.Width - 10;
            lblRewardNum.X -= lblRewardNum.GetTextSize().x;

            //取到花费资源，根据资源类型
            IResouceTemplate costTemp = Templates.GetResouceTemplate(item.CostResId);

            //图标
            imgCostIcon.Image = FContent.LoadImage(FContent.PATH_ICON + costTemp.IconId + ".png");

            // The cost label sits 35 px left of the cost icon's right edge and 25 px below its
            // top. It shows the original price even when a discount applies; the discounted price
            // goes to lblFavorableCostNum.
            lblCostNum.SetXY(imgCostIcon.X + imgCostIcon.Width - 35, imgCostIcon.Y + 25);
            lblCostNum.Text = item.OriginalCostNum + "";

            //有折扣
            if (item.Discount < 1)
            {
                imgFavorable.IsVisval = true;
                imgFavorableLine.IsVisval = true;
                imgFavorableCostIcon.IsVisval = true;
                lblFavorableCostNum.IsVisval = true;
                imgFavorableCostIcon.Image = FContent.LoadImage(FContent.PATH_ICON + costTemp.IconId + ".png");
                lblFavorableCostNum.SetXY(lblCostNum.X, imgFavorableCostIcon.Y + 25);
                lblFavorableCostNum.Text = item.CostNum + "";
            }
            else
            {
                imgFavorable.IsVisval = false;
                imgFavorableLine.IsVisval = false;
                imgFavorableCostIcon.IsVisval = false;
                lblFavorableCostNum.IsVisval = false;
                // Without a discount the cost icon moves down onto the name bar's bottom edge, 20
                // px lower than in InitForm, and the label is placed again to follow it.
                imgCostIcon.SetXY(imgNameBG.X, imgNameBG.Image.Height + imgNameBG.Y);

                lblCostNum.SetXY(imgCostIcon.X + imgCostIcon.Width - 35, imgCostIcon.Y + 25);
            }

            if (item.IsTrade)
            {
                // On a sold item the stamp is hidden only on the cell whose index matches the one
                // being animated, because the animation callback shows it later; the buy button is
                // hidden and disabled either way.
                imgBought.IsVisval = Parent.Game.FrmTradeTroop.m_curStampAnimPlayingIndex == m_index? false : true;
                GloFunc.Warning("m_curStampAnimPlayingIndex {0} ,m_index {1}",
                    Parent.Game.FrmTradeTroop.m_curStampAnimPlayingIndex, m_index);
                btnBuy.IsVisval = btnBuy.IsEnable = false;
            }
            else
            {
                imgBought.IsVisval = false;
                // Unsold items hide the stamp and show an enabled buy button.
                btnBuy.IsVisval = btnBuy.IsEnable = true;
            }
        }

        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        private void InitForm()
        {
            FImage img = FContent.LoadImage(baseFolder + "panel.png");
            // All parts are created through the parent form's helpers but added to this cell's
            // manager, which updates and draws them. The background is scaled 1.05 across and 1.30
            // down.
            m_background = Parent.CreateImage(img, 0, 0);
            AddChild(m_background);
            m_background.Scale = new Vector2(1.05f, 1.30f);

            img = FContent.LoadImage(baseFolder + "small panel.png");
            bagItemBorder = Parent.CreateImage(img, 20, 20);
            AddChild(bagItemBorder);
            // The click area takes the item border's position and size, so a click anywhere on the
            // border opens the view.
            hitView = new CHitArea(Parent, 201);
            hitView.X = bagItemBorder.X;
            hitView.Y = bagItemBorder.Y;
            hitView.Width = bagItemBorder.Image.Width;
            hitView.Height = bagItemBorder.Image.Height;
            AddChild(hitView);

            //由于有resetimg 所以得提前得到img居中偏移值
            img = FContent.LoadImage(baseFolder + "small panel.png");
            // Created with the small panel image as a placeholder; SetData swaps in the reward
            // icon and places it again.
            imgRewardIcon = Parent.CreateImage(img, GloFunc.Ins.X(bagItemBorder, img), GloFunc.Ins.Y(bagItemBorder, img));
            imgRewardIcon.Scale = new Vector2(0.8f, 0.8f);
            imgRewardIcon.LayerDepth = 1;
            AddChild(imgRewardIcon);

            img = FContent.LoadImage(baseFolder + "small panel.png");
            // Also starts with the placeholder image; SetData replaces it with the light that
            // matches the hero's quality.
            imgHeroColor = Parent.CreateImage(img, GloFunc.Ins.X(bagItemBorder, img), GloFunc.Ins.Y(bagItemBorder, img));
            AddChild(imgHeroColor);

            img = FContent.LoadImage(baseFolder + "shadow.png");
            imgShallow = Parent.CreateImage(img, GloFunc.Ins.X(bagItemBorder, img),
                bagItemBorder.Y + bagItemBorder.Image.Height - img.Height - 7);
            AddChild(imgShallow);

            lblRewardNum = Parent.CreateTextArea(imgShallow.X + 20, imgShallow.Y - 2, 110);
            lblRewardNum.FontColor = new Color(255 / 255f, 246 / 255f, 230 / 255f);
            // Placeholder text; SetData overwrites it with the reward count.
            lblRewardNum.Text = "999";
            AddChild(lblRewardNum);

            img = FContent.LoadImage(baseFolder + "优惠.png");
            // The discount badge sits at (-2, -2) over the top-left corner, with the same
            // LayerDepth as the line below.
            imgFavorable = Parent.CreateImage(img, -2, -2);
            imgFavorable.LayerDepth = 121;
            AddChild(imgFavorable);

            img = FContent.LoadImage(baseFolder + "bar2.png");
            imgNameBG = Parent.CreateImage(img, bagItemBorder.X + bagItemBorder.Image.Width + 15, bagItemBorder.Y + 5);
            AddChild(imgNameBG);

            lblName = Parent.CreateTextArea(imgNameBG.X + 10, imgNameBG.Y + 2, 110);
            lblName.FontColor = GloFunc.Ins.YellowColor;
            lblName.Text = Lang.Trans("会说话的宝箱");
            AddChild(lblName);

            img = FContent.LoadImage(baseFolder + "打开.png");
            // Placed 20 px above the name bar's bottom edge; the no-discount branch of SetData
            // moves it down onto that edge.
            imgCostIcon = Parent.CreateImage(img, imgNameBG.X, imgNameBG.Image.Height + imgNameBG.Y - 20);
            imgCostIcon.Scale = new Vector2(0.7f, 0.7f);
            AddChild(imgCostIcon);

            lblCostNum = Parent.CreateTextArea(imgNameBG.X + 5, imgNameBG.Y + imgNameBG.Image.Height, 110);
            // The position given at creation is replaced at once by this one, measured from the
            // cost icon.
            lblCostNum.SetXY(imgCostIcon.X + imgCostIcon.Width - 35, imgCostIcon.Y + 25);
            lblCostNum.FontColor = GloFunc.Ins.BrownColor;
            AddChild(lblCostNum);

            img = FContent.LoadImage(baseFolder + "line.png");
            imgFavorableLine = Parent.CreateImage(img, imgCostIcon.X + 10, imgCostIcon.Y + 40);
            imgFavorableLine.Scale = new Vector2(0.8f, 0.8f);
            imgFavorableLine.LayerDepth = 121;
            AddChild(imgFavorableLine);

            img = FContent.LoadImage(baseFolder + "打开.png");
            // The discounted price row is 35 px below the original price row.
            imgFavorableCostIcon = Parent.CreateImage(img, imgCostIcon.X, imgCostIcon.Y + 35);
            imgFavorableCostIcon.Scale = new Vector2(0.7f, 0.7f);
            AddChild(imgFavorableCostIcon);

            lblFavorableCostNum = Parent.CreateTextArea(imgNameBG.X + 5, imgNameBG.Y + imgNameBG.Image.Height, 110);
            // SetData places this label again at the second icon's Y + 25, so the + 60 here
            // applies only until the first SetData.
            lblFavorableCostNum.SetXY(lblCostNum.X, imgFavorableCostIcon.Y + 60);
            lblFavorableCostNum.FontColor = GloFunc.Ins.BrownColor;
            AddChild(lblFavorableCostNum);

            img = FContent.LoadImage(baseFolder + "购买.png");
            btnBuy = new CButtonZoom(Parent, img);
            // The buy button and the sold stamp are both right-aligned to the name bar's right
            // edge, 22 px and 5 px below it.
            btnBuy.SetXY(imgNameBG.X + imgNameBG.Image.Width - img.Width, imgNameBG.Y + imgNameBG.Image.Height + 22);
            AddChild(btnBuy);

            img = FContent.LoadImage(baseFolder + "已售.png");
            FImageBought = img;
            imgBought = Parent.CreateImage(img,
                imgNameBG.X + imgNameBG.Image.Width - img.Width,
                imgNameBG.Y + imgNameBG.Image.Height + 5);
            AddChild(imgBought);
        }
    }
}
