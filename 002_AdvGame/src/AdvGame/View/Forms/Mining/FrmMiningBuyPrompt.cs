/*
 * A top-level modal dialog for buying a mining item with ingots. Until SetData supplies a shop
 * template, OnUpdate and OnDraw return early, so nothing is shown or clickable. SetData chooses
 * the icon by shop id and decides whether the quantity buttons appear. The plus and minus buttons
 * change currentBuyNum. Each frame multiplies it by ShopPrice to enable the confirm button and to
 * draw the total and any shortage warning. Confirm passes the order to one of three MiningMap
 * purchase calls by shop id, then closes the form.
 */
using System;
using AdvGame.FScene;
using AdvGame;
using Adventure.Client.Entity.Common;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using Adventure.Client.Entity.Template;
using DogSE.Library.Util;
using UnityEngine;

namespace AdvGame.View.Forms.Mining
{
    /// <summary>
    /// 挖矿购买提示
    /// </summary>
    public class FrmMiningBuyPrompt : FrmRecordClient
    {
        #region Variables

        private ResouceTemplate resouceTemplate;
        private ShopTemplate shopTemplate;
        private Color colorTitle;
        private Color colorText;
        /// <summary>
        /// Colour of the warning text drawn when the player's ingots don't cover the current total.
        /// </summary>
        private Color alertColor = View.Components.ProgressBarExtend.GetColor(View.Components.DefaultColor.资源不足红色);
        private FImage m_imgBuyBg, m_imgGoodsBg;//背景图
        private FImage m_ingot;//元宝
        private View.Components.CTextArea m_txtContent;//提示内容
        private View.Components.CButtonZoom m_btnBuy;//确定按钮
        private View.Components.CButtonZoom m_btnBuyCannecl;//取消按钮
        private View.Components.CButtonZoom m_btnBuyAdd;//增按钮
        private View.Components.CButtonZoom m_btnBuySub;//减按钮
        private FImage m_animation;//动画
        /// <summary>
        /// Recomputed on every draw so that the icon's bottom-right corner stays at offset (272,
        /// 215), whatever the icon's size.
        /// </summary>
        private float m_animationX, m_animationY;
        /// <summary>
        /// Quantity to buy. SetData resets it to 1, and the minus button never lets it drop below
        /// 1. No upper limit is set here, so a large count just disables confirm once the cost
        /// passes the ingot balance.
        /// </summary>
        private int currentBuyNum = 1;
        #endregion
        public override FrmType Type
        { 
            get { return FrmType.Top; }
        }

        public override Adventure.Client.Entity.Common.WimdowsType WimdowsType
        {
            get { return Adventure.Client.Entity.Common.WimdowsType.MiningBuyPrompt; }
        }


        public FrmMiningBuyPrompt(Game game)
            : base(game)
        {
            // Fixed RGBA colours: a dark brown for the title and a light red for the description
            // text.
            this.colorTitle = new Color(0.38431373f, 0.31764707f, 0.15294118f, 1f);
            this.colorText = new Color(1f, 0.5803922f, 0.5803922f, 1f);

            this.m_imgBuyBg = FContent.LoadImage(FContent.PATH_UI + "挖矿其他界面/物品-使用购买-提示框-1280.png");
            this.m_imgGoodsBg = FContent.LoadImage(FContent.PATH_UI + "挖矿其他界面/物品-使用购买底框-1280_02.png");
            this.m_ingot = FContent.LoadImage(FContent.PATH_UI + "工坊1280/血钻.png");
            var imgBtnCancel = FContent.LoadImage(FContent.PATH_UI + "挖矿其他界面/取消.png");
            this.m_btnBuyCannecl = new View.Components.CButtonZoom(this, imgBtnCancel, null, 0, 0, 0);
            this.m_btnBuyCannecl.Click += (s, e) => { this.Close(); };
            this.m_btnBuyCannecl.X = 140;
            // Y is the background height less half the button height and 40, which ties the button
            // row to the bottom edge of the background. The confirm button uses the same formula
            // at a different X.
            this.m_btnBuyCannecl.Y = this.m_imgBuyBg.Height - imgBtnCancel.Height / 2 - 40;
            var imgBtnBuy = FContent.LoadImage(FContent.PATH_UI + "挖矿其他界面/确定.png");
            this.m_btnBuy = new View.Components.CButtonZoom(this, imgBtnBuy, FContent.LoadImage(FContent.PATH_UI + "挖矿其他界面/确定-灰色.png"), 0, 0, 0);

            // Shop ids 1001 to 1004 call BuyDigQueue with the shop id alone and ignore the
            // quantity, matching SetData hiding the quantity buttons for them. Id 1006 calls
            // BuyMiningToolkit with the quantity. Any other id calls BuyDigTools with the resource
            // template's id, so that template must be set. The form closes after any of the three
            // calls.
            this.m_btnBuy.Click += (s, e) =>
            {
                if (this.shopTemplate.Id == 1001 || this.shopTemplate.Id == 1002 || this.shopTemplate.Id == 1003 || this.shopTemplate.Id == 1004)
                {
                    GameCenter.Controller.MiningMap.BuyDigQueue(this.shopTemplate.Id);
                }
                else if (this.shopTemplate.Id == 1006)
                {
                    GameCenter.Controller.MiningMap.BuyMiningToolkit(this.shopTemplate.Id, this.currentBuyNum);
                }
                else
                {
                    GameCenter.Controller.MiningMap.BuyDigTools(this.resouceTemplate.Id, this.currentBuyNum);
                }
                this.Close();
            };
            this.m_btnBuy.Y = this.m_imgBuyBg.Height - imgBtnBuy.Height / 2 - 40;
            this.m_btnBuy.X = 434;
            this.m_btnBuyAdd = new View.Components.CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "挖矿其他界面/加.png"), null, 0, 0, 0);
            this.m_btnBuyAdd.Y = 353f;
            this.m_btnBuyAdd.X = 497f;
            this.m_btnBuyAdd.Click += (s, e) =>
            {
                this.currentBuyNum++;
            };
            this.m_btnBuySub = new View.Components.CButtonZoom(this, FContent.LoadImage(FContent.PATH_UI + "挖矿其他界面/减.png"), null, 0, 0, 0);
            this.m_btnBuySub.Y = 353f;
            this.m_btnBuySub.X = 252f;
            // Decrements, then clamps back to 1, so pressing minus at 1 leaves the quantity
            // unchanged.
            this.m_btnBuySub.Click += (s, e) =>
            {
                this.currentBuyNum--;
                if (this.currentBuyNum < 1)
                {
                    this.currentBuyNum = 1;
                }
            };
            // Centres the form in the logical screen and sizes it to the background image.
            this.Y = (AdvGame.Game.LOGIC_HEIGHT - this.m_imgBuyBg.Height) / 2f;
            this.X = (AdvGame.Game.LOGIC_WIDTH - this.m_imgBuyBg.Width) / 2f;
            this.Width = this.m_imgBuyBg.Width;
            this.Height = this.m_imgBuyBg.Height;
            // Description area with a fixed 350-unit width and multi-line wrapping, so long texts
            // grow downward rather than wider.
            this.m_txtContent = new View.Components.CTextArea(this, 110);
            this.m_txtContent.FontColor = this.colorText;
            this.m_txtContent.AutoWidth = false;
            this.m_txtContent.AllowMultiLine = true;
            this.m_txtContent.Width = 350;
            this.m_txtContent.X = 280;
            this.m_txtContent.Y = 154;
        }

        protected override void OnUpdate(int milliseconds)
        {
            if (this.shopTemplate == null)
            {
                return;
            }
            // Confirm is enabled only when the balance covers price times quantity. For example,
            // price 50 and quantity 3 need 150, so a balance of 120 disables it.
            this.m_btnBuy.IsEnable = GameCenter.Controller.Bag.Resouce.Ingot >= shopTemplate.ShopPrice * this.currentBuyNum;
            this.m_btnBuyAdd.Update(milliseconds);
            this.m_btnBuySub.Update(milliseconds);
            this.m_btnBuy.Update(milliseconds);
            this.m_btnBuyCannecl.Update(milliseconds);
        }


        /// <summary>
        /// Y is worked out again on every draw. The background is drawn at X, which already holds
        /// the centred position.
        /// </summary>
        protected override void OnDraw(FGraphics g)
        {

            if (this.shopTemplate == null)
            {
                return;
            }
            this.Y = (AdvGame.Game.LOGIC_HEIGHT - this.m_imgBuyBg.Height) / 2f;
            g.Draw(this.m_imgBuyBg, this.X, this.Y);
            g.Draw(this.m_imgGoodsBg, this.X + 170, this.Y + 290);
            g.Draw(this.m_ingot, this.X + 266, this.Y + 280, Color.white, Vector2.zero, 0, new Vector2(1.5f, 1.5f));

            g.HCenterText(shopTemplate.Name, this.X + this.m_imgBuyBg.Width / 2f, this.Y + 24, this.colorTitle);
            // Subtracting the icon's size anchors its bottom-right corner, so icons of different
            // sizes line up at the same point.
            this.m_animationX = this.X + 272 - m_animation.Width;
            this.m_animationY = this.Y + 215 - m_animation.Height;
            g.Draw(this.m_animation, this.m_animationX, this.m_animationY);
            this.m_txtContent.Draw(g);
            // Same test as in OnUpdate. The measured text size is subtracted so that the warning's
            // bottom-right corner sits at (622, 436).
            if (GameCenter.Controller.Bag.Resouce.Ingot < shopTemplate.ShopPrice * this.currentBuyNum)
            {
                var content = Lang.Trans("元宝不足, 请先充值!");
                var vect = FGraphics.MeasureString(content);
                g.Text(content, this.X + 622 - vect.x, this.Y + 436 - vect.y, this.alertColor);
            }
            // Total cost and quantity are both centred on x offset 416, one above the other.
            g.CenterText((shopTemplate.ShopPrice * this.currentBuyNum).ToString(), this.X + 416, this.Y + 305);
            g.CenterText((this.currentBuyNum).ToString(), this.X + 416, this.Y + 380);
            this.m_btnBuyAdd.Draw(g);
            this.m_btnBuySub.Draw(g);
            this.m_btnBuy.Draw(g);
            this.m_btnBuyCannecl.Draw(g);
        }

        /// <summary>
        /// Call this before showing the form. It resets the quantity to 1 and sets the translated
        /// description. For ids 1001 to 1004 it loads the shop icon from the workshop folder and
        /// hides and disables plus and minus. Id 1006 loads the shop icon from the mining-map
        /// folder. Any other id loads the resource template's icon, so that template must not be
        /// null.
        /// </summary>
        public void SetData(ResouceTemplate template, ShopTemplate sTemplate, int num)
        {
            this.resouceTemplate = template;
            this.shopTemplate = sTemplate;
            this.currentBuyNum = 1;
            this.m_txtContent.Text = Lang.Trans(shopTemplate.Describes);
            if (shopTemplate.Id == 1001 || shopTemplate.Id == 1002 || shopTemplate.Id == 1003 || shopTemplate.Id == 1004)
            {
                this.m_animation = FContent.LoadImage(FContent.PATH_UI + "工坊1280/" + shopTemplate.IconId + ".png");
                this.m_btnBuyAdd.IsVisval = false;
                this.m_btnBuyAdd.IsEnable = false;
                this.m_btnBuySub.IsVisval = false;
                this.m_btnBuySub.IsEnable = false;
            }
            else
            {
                if (shopTemplate.Id == 1006)
                {
                    this.m_animation = FContent.LoadImage(FContent.PATH_UI + "挖矿地图point/" + shopTemplate.IconId + ".png");
                }
                else
                {
                    this.m_animation = FContent.LoadImage(FContent.PATH_UI + "挖矿地图point/" + resouceTemplate.IconId + ".png");
                }
                this.m_btnBuyAdd.IsVisval = true;
                this.m_btnBuyAdd.IsEnable = true;
                this.m_btnBuySub.IsVisval = true;
                this.m_btnBuySub.IsEnable = true;
            }
            
        }

        /// <summary>
        /// 资源加载
        /// </summary>
        public override string[] UsingImageRoot
        {
            // The three folders listed here are the ones the constructor and SetData load images
            // from.
            get
            {
                return new string[]{FContent.PATH_UI + "挖矿其他界面/",
               FContent.PATH_UI + "工坊1280/",
               FContent.PATH_UI + "挖矿地图point/"};
            }
        }
    }
}
