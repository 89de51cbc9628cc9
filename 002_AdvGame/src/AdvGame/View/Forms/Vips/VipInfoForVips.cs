/*
 * Builds the VIP summary panel: a background, a large badge showing the current VIP level, a
 * progress bar toward the next level, a row of image and number pieces giving the amount still to
 * recharge and the next level's small badge, and a button that opens the recharge records form.
 * InitForm creates and positions every child once in the constructor and registers each with the
 * sub-component manager, which the update and draw overrides call before the base class. SetData
 * fills in values from the VIP level templates for the given level and the level after it. When no
 * next-level template exists, the "to next level" row is hidden and the full image is shown
 * instead. A handler registered in InitForm calls SetData again with the player's VIP level after
 * each successful recharge, so the panel refreshes itself.
 */
namespace AdvGame.View.Forms.Vips {
    using AdvGame.FScene.Content;
    using AdvGame.FScene.Graphics;
    using AdvGame.View.Components;
    using AdvGame.View.Forms.HeroView.Components;
    using Adventure.Client.Entity.Template;
    using Adventure.Client.Logic.Controller.Recharge;
    using System;
    using UnityEngine;

    internal class VipInfoForVips : ComponentBase
    {
        /// <summary>
        /// Holds every child control, so adding a control through AddChild is what makes it update
        /// and draw with this panel.
        /// </summary>
        private readonly SubComponentManager components;
        private VipLevelTemplate vipTemplate;
        private VipLevelTemplate nextVipTemplate;
        private CTextArea txtNumber;
        private readonly string baseFolder = FContent.PATH_UI + "Vips/";

        private void AddChild(ComponentBase c)
        {
            this.components.Add(c);
        }

        private CImage backImg;
        private CImage imgVipLevel;
        private CImage imgvipNextLevel;
        private CImage vipFullImg;
        private CImage vipTxt1;
        private CImage vipTxt2;
        private CImage ingotImg;
        private CCenterTextArea curVipLevelTxt;
        private CCenterTextArea nextVipLevelTxt;
        private CButtonZoom vipBtn;
        private CProgressBarMask m_progress;

        public int Height { get; private set; }

        public VipInfoForVips(FrmBase parent) : base(parent)
        {
            this.components = new SubComponentManager(this);
            this.InitForm();
        }

        protected override void OnUpdate(int milliseconds)
        {
            this.components.Update(milliseconds);
            base.OnUpdate(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            this.components.Draw(g);
            base.OnDraw(g);
        }

        private void InitForm()
        {
            this.backImg = new CImage(base.Parent);
            this.backImg.Image = FContent.LoadImage(this.baseFolder + "panel01.png");
            // Panel height comes from the background image, so the panel's outer size follows that
            // asset.
            this.Height = this.backImg.Image.Height;
            this.AddChild(this.backImg);
            this.imgVipLevel = ProgressBarExtend.CreateImage2(base.Parent, this.baseFolder + "badge_big.png", 36f, 44f);
            this.AddChild(this.imgVipLevel);
            this.curVipLevelTxt = new CCenterTextArea(base.Parent, 110);
            this.curVipLevelTxt.FontColor = Color.white;
            // The level number is positioned by offsets from the badge's position, so moving the
            // badge moves its number with it.
            ProgressBarExtend.SetXY(this.curVipLevelTxt, this.imgVipLevel.X + 46f, this.imgVipLevel.Y + 39f);
            this.AddChild(this.curVipLevelTxt);
            FImage image = FContent.LoadImage(this.baseFolder + "Progress-di.png");
            this.m_progress = new CProgressBarMask(base.Parent, FContent.LoadImage(this.baseFolder + "挖矿-进度条-1280_03.png"));
            this.m_progress.SetBackground(image, -6f, -6f);
            ProgressBarExtend.SetXY(this.m_progress, 140f, 82f);
            this.AddChild(this.m_progress);
            this.vipFullImg = new CImage(base.Parent);
            this.vipFullImg.Image = FContent.LoadImage(this.baseFolder + "text03.png");
            ProgressBarExtend.SetXY(this.vipFullImg, 126f, 160f);
            this.AddChild(this.vipFullImg);
            this.vipTxt1 = new CImage(base.Parent);
            this.vipTxt1.Image = FContent.LoadImage(this.baseFolder + "text01.png");
            ProgressBarExtend.SetXY(this.vipTxt1, 126f, this.vipFullImg.Y);
            this.AddChild(this.vipTxt1);
            this.ingotImg = new CImage(base.Parent);
            this.ingotImg.Image = FContent.LoadImage(this.baseFolder + "血钻.png");
            // The recharge row is built left to right, with each piece placed at the previous
            // piece's X plus its image width, all on the full image's Y.
            ProgressBarExtend.SetXY(this.ingotImg, this.vipTxt1.X + this.vipTxt1.Image.Width, this.vipFullImg.Y);
            this.AddChild(this.ingotImg);
            this.txtNumber = new CTextArea(base.Parent, 110);
            // Raised 6 units above the row, likely to line up the larger 1.5 scaled text with the
            // images around it.
            ProgressBarExtend.SetXY(this.txtNumber, this.ingotImg.X + this.ingotImg.Image.Width, this.vipFullImg.Y - 6f);
            this.txtNumber.FontScale = new Vector2(1.5f, 1.5f);
            this.AddChild(this.txtNumber);
            this.vipTxt2 = new CImage(base.Parent);
            this.vipTxt2.Image = FContent.LoadImage(this.baseFolder + "text02.png");
            // Placeholder position only; SetData moves this image to just after the number once
            // the number's width is known.
            ProgressBarExtend.SetXY(this.vipTxt2, 0f, this.vipFullImg.Y);
            this.AddChild(this.vipTxt2);
            this.imgvipNextLevel = new CImage(base.Parent);
            this.imgvipNextLevel.Image = FContent.LoadImage(this.baseFolder + "badge_small.png");
            this.AddChild(this.imgvipNextLevel);
            this.nextVipLevelTxt = new CCenterTextArea(base.Parent, 110);
            this.nextVipLevelTxt.FontColor = Color.white;
            this.nextVipLevelTxt.FontScale = new Vector2(0.7f, 0.7f);
            this.AddChild(this.nextVipLevelTxt);
            FImage image2 = FContent.LoadImage(this.baseFolder + "recharge button.png");
            this.vipBtn = new CButtonZoom(base.Parent, image2);
            ProgressBarExtend.SetXY(this.vipBtn, 416f, 50f);
            this.vipBtn.Click += delegate (object s, EventArgs e) {
                base.Parent.Game.FrmRechargeRecords.Show();
            };
            this.AddChild(this.vipBtn);
            // Refreshes the panel only on a successful recharge result, reading the VIP level from
            // the player model rather than the last value passed in.
            GameCenter.Controller.Recharge.RechargeResultEvent += delegate (object s, RechargeResultEventArgs e) {
                if (e.Result == Adventure.Client.Entity.Recharge.RechargeResultTypes.Success)
                {
                    this.SetData(GameCenter.Controller.Model.Player.VipLevel);
                }
            };
        }

        /// <summary>
        /// Shows the current level and, when a next-level template exists, the progress bar and the
        /// remaining recharge amount, laying out that row from the measured width of the number
        /// text.
        /// </summary>
        public void SetData(int vipLevel)
        {
            this.vipTemplate = Adventure.Client.Entity.Template.Templates.GetVipLevelTemplate(vipLevel);
            this.curVipLevelTxt.Text = vipLevel.ToString();
            this.nextVipTemplate = Adventure.Client.Entity.Template.Templates.GetVipLevelTemplate(vipLevel + 1);
            int num = 0;
            if (this.nextVipTemplate != null)
            {
                //下一个VIP等级 消息价格模板 - 现在充值的红钻
                num = this.nextVipTemplate.RechargeIngot - GameCenter.Controller.Model.Player.RechargeRecords.TotalRecharge;
                // Float division so a partial amount gives a fraction, e.g. 300 recharged toward a
                // next level needing 500 gives 0.6 and a remaining amount of 200.
                this.m_progress.Value = (float) GameCenter.Controller.Model.Player.RechargeRecords.TotalRecharge / (float) this.nextVipTemplate.RechargeIngot;
            }
            // Same test as above, kept separate so visibility and layout switch together in a
            // single branch.
            if (this.nextVipTemplate != null)
            {
                this.vipFullImg.IsVisval = false;
                this.ingotImg.IsVisval = true;
                this.vipTxt1.IsVisval = true;
                this.vipTxt2.IsVisval = true;
                this.imgvipNextLevel.IsVisval = true;
                this.nextVipLevelTxt.Text = (vipLevel + 1).ToString();
                this.nextVipLevelTxt.IsVisval = true;
                this.txtNumber.Text = num.ToString();
                float num2 = this.txtNumber.Width;
                // Because the number sits at the ingot's X plus the ingot's width, this places the
                // trailing text directly after the number, e.g. ingot at X 300 and 40 wide with a
                // 60 wide number puts it at 400.
                this.vipTxt2.X = (this.ingotImg.X + num2) + this.ingotImg.Image.Width;
                this.imgvipNextLevel.X = this.vipTxt2.X + this.vipTxt2.Image.Width;
                this.imgvipNextLevel.Y = this.vipTxt1.Y - 0x10;
                ProgressBarExtend.SetXY(this.nextVipLevelTxt, this.imgvipNextLevel.X + 30f, this.imgvipNextLevel.Y + 0x1a);
            }
            else
            {
                // No next level to reach, so the bar is drawn full and only the full image stays
                // visible.
                this.m_progress.Value = 1f;
                // Points the next template at the current one so the field is never left null at
                // the top level.
                this.nextVipTemplate = this.vipTemplate;
                this.vipFullImg.IsVisval = true;
                this.ingotImg.IsVisval = false;
                this.vipTxt1.IsVisval = false;
                this.vipTxt2.IsVisval = false;
                this.imgvipNextLevel.IsVisval = false;
                this.nextVipLevelTxt.IsVisval = false;
                this.txtNumber.IsVisval = false;
            }
        }
    }
}
