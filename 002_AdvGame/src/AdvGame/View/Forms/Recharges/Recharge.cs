/*
 * Renders one recharge offer as a panel with a recommend badge, title, description, a price drawn
 * from images and a buy button. Its children are created with the owning form as their parent, but
 * they are updated and drawn through this component's own sub-component manager. InitData fills
 * the texts, badge and price from a recharge template. The buy click writes the template's id and
 * price to the recharge records form. It then either asks the controller for recharge parameters,
 * or, for two platform types, first checks the platform balance and asks the player to confirm.
 */
namespace AdvGame.View.Forms.Recharges
{
    using AdvGame.View.Forms.HeroView.Components;

    using Adventure.Client.Entity.Adventure;
    using Adventure.Client.Entity.Common;
    using Adventure.Client.Entity.Template;
    using Adventure.Client.Entity.Template.Global;
    using AdvGame.View.Components;
    using System;
    using System.Collections.Generic;
    /// <summary>
    /// 充值单元
    /// </summary>
    internal class Recharge : ComponentBase
    {
        private SubComponentManager components;
        private string baseFolder = AdvGame.FScene.Content.FContent.PATH_UI + "充值/";
        private string priceText = string.Empty;
        private RechargeTemplate rechargeTemplate;
        private CImage backImg;
        private CImage isRecommendImg;
        private AdvGame.FScene.Graphics.FImage img;
        private Dictionary<char, AdvGame.FScene.Graphics.FImage> numberImages;
        private AdvGame.RichText.RichTextBlock2 titleText;
        private AdvGame.RichText.RichTextBlock2 describesText;
        private CButtonZoom buyBtn;

        /// <summary>
        /// The size comes from the panel image loaded in InitForm, so it is valid before InitData
        /// runs.
        /// </summary>
        public int Height
        {
            get
            {
                return backImg.Image.Height;
            }
        }

        public int Width
        {
            get
            {
                return backImg.Image.Width;
            }
        }

        public Recharge(FrmBase parent)
            : base(parent)
        {
            this.components = new SubComponentManager(this);
            this.InitForm();
        }

        private void AddChild(ComponentBase c)
        {
            this.components.Add(c);
        }
        /// <summary>
        /// 加载表单图片
        /// </summary>
        private void InitForm()
        {
            // Glyph table for the price text: the digits '0' to '9', the two currency signs and
            // '.', each mapped to an image in the folder.
            this.numberImages = new Dictionary<char, AdvGame.FScene.Graphics.FImage>();
            for (int i = 0; i < 10; i++)
            {
                string txt = i.ToString();
                this.numberImages.Add(txt[0], AdvGame.FScene.Content.FContent.LoadImage(baseFolder + txt + ".png"));
            }
            this.numberImages.Add('$', AdvGame.FScene.Content.FContent.LoadImage(baseFolder + "$.png"));
            this.numberImages.Add('￥', AdvGame.FScene.Content.FContent.LoadImage(baseFolder + "￥.png"));
            this.numberImages.Add('.', AdvGame.FScene.Content.FContent.LoadImage(baseFolder + ".."+".png"));
            // Children take the owning form as parent but are added to this component's manager,
            // which updates and draws them.
            this.backImg = new CImage(this.Parent);
            this.backImg.Image = AdvGame.FScene.Content.FContent.LoadImage(baseFolder + "panel.png");
            this.AddChild(this.backImg);
            this.isRecommendImg = new CImage(this.Parent);
            this.isRecommendImg.Image = AdvGame.FScene.Content.FContent.LoadImage(baseFolder + "recommend.png");
            // Stays hidden until InitData reads IsRecommend.
            this.isRecommendImg.IsVisval = false;
            this.AddChild(this.isRecommendImg);

            this.titleText = new AdvGame.RichText.RichTextBlock2(this.Parent, null);
            this.titleText.SetXY(134, 20);
            this.AddChild(this.titleText);
            this.describesText = new AdvGame.RichText.RichTextBlock2(this.Parent, null);
            this.describesText.SetXY(134, 60);
            this.AddChild(this.describesText);
            this.img = AdvGame.FScene.Content.FContent.LoadImage(baseFolder + "buy.png");
            this.buyBtn = new CButtonZoom(this.Parent, this.img, null);
            this.buyBtn.SetXY(400, 40);
            this.buyBtn.Click += this.OnBtnBuyClick;
            this.AddChild(this.buyBtn);
        }

        protected override void OnUpdate(int milliseconds)
        {
            components.Update(milliseconds);
            base.OnUpdate(milliseconds);
        }
        protected override void OnDraw(AdvGame.FScene.Graphics.FGraphics g)
        {
            components.Draw(g);
            base.OnDraw(g);
            // The price is drawn after the children, at offset (50, 45) from the panel, by looking
            // up its characters in numberImages.
            g.ImageText(priceText, this.X + 50, this.Y + 45, numberImages, 0);
        }
        public RechargeTemplate GetRechargeTemplate()
        {
            return this.rechargeTemplate;
        }
        /// <summary>
        /// 根据模板初始化数据
        /// </summary>
        /// <param name="data"></param>
        public void InitData(RechargeTemplate data)
        {
            this.rechargeTemplate = data;
            // A null template is stored, but the texts, badge and price from any earlier call stay
            // as they were.
            if (rechargeTemplate != null)
            {
                //是否推荐
                this.isRecommendImg.IsVisval = rechargeTemplate.IsRecommend;
                this.buyBtn.GuidName = data.SdkTitle;
                this.titleText.Text = rechargeTemplate.Title;
                this.describesText.Text = rechargeTemplate.Describes;
                // The currency prefix is joined to the price, so a prefix "$" and a price of 6
                // give "$6".
                this.priceText = GlobalTemplate.Game.CurrencyType + rechargeTemplate.Price.ToString();
            }
        }

        private void OnBtnBuyClick(object sender, EventArgs e)
        {
            DogSE.Library.Log.Logs.Info("OnBtnBuyClick");
            // The id and price are written to the records form before either branch runs.
            this.Parent.Game.FrmRechargeRecords.rechargeTemplateId = this.rechargeTemplate.Id;
            this.Parent.Game.FrmRechargeRecords.rechargeTemplatePrice = this.rechargeTemplate.Price;
            // For these two platform types, the login proxy's balance is compared with the price
            // before any request is sent.
            if (Game.LoginProxy.PlatformType == PlatformTypes.Easou
                || Game.LoginProxy.PlatformType == PlatformTypes.Oppo)
            {
                int balance = Game.LoginProxy.QueryBalance();
                var price = rechargeTemplate.Price;
                // For example, a balance of 10 against a price of 6 takes this branch, and OK asks
                // the controller for recharge parameters. A balance of 3 takes the other branch,
                // where OK leads to LoginProxy.Recharge.
                if (balance >= price)// 余额充足
                {
                    FrmMessage.Popup(DogSE.Library.Util.Lang.TransFormat("充值.渠道特殊情况.余额充足{0}", balance), PopupStyle.OKCannecl, result =>
                     {
                         if (result)
                         {
                             GameCenter.Controller.Recharge.GetRechargeParam(rechargeTemplate.Id, rechargeTemplate.Price, Game.ChannelId);
                         }
                     });
                }
                else
                {
                    FrmMessage.Popup(DogSE.Library.Util.Lang.TransFormat("充值.渠道特殊情况.余额不足{0}", balance), PopupStyle.OKCannecl, result =>
                    {
                        if (result)
                        {
                            var xStart = 0.0f;
                            var xEnd = 1.0f;
                            var motionDuration = 500f;
                            AdvGame.FScene.TweenLite.TweeningFunction easing = AdvGame.FScene.TweenLite.Linear.EaseIn;
                            // Tweens from 0 to 1 over a duration of 500, with a step callback that
                            // does nothing. Only the completion callback matters, so the tween
                            // just delays the recharge call.
                            AdvGame.FScene.TweenLite.TweenLite.To(xStart,
                                xEnd,
                                motionDuration,
                                easing,
                                (xSpan) =>
                                {
                                },
                                 () =>
                                 {
                                     Game.LoginProxy.Recharge(price);
                                 });
                        }
                    });
                }
            }
            else
            {
                // All other platforms request the recharge parameters at once, with no balance
                // check or confirmation.
                DogSE.Library.Log.Logs.Info("Call GetRechargeParam ");
                    GameCenter.Controller.Recharge.GetRechargeParam(rechargeTemplate.Id, rechargeTemplate.Price,
                    Game.ChannelId);
            }
        }
    }
}
