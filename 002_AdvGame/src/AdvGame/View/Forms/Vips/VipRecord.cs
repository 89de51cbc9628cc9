/*
 * Draws one row of the VIP list: a badge with the level number, the level's description as rich
 * text beside it, and a separator line beneath. SetData loads the template for a level, fills the
 * text, measures it, works out the row height, repositions all children and returns that height so
 * the caller can stack rows. Update and draw pass only to the sub-component manager.
 */
namespace AdvGame.View.Forms.Vips {
    using AdvGame.FScene.Content;
    using AdvGame.FScene.Graphics;
    using AdvGame.RichText;
    using AdvGame.View.Components;
    using AdvGame.View.Forms.HeroView.Components;
    using System;

    internal class VipRecord : ComponentBase
    {
        private readonly SubComponentManager components;
        private CImage vipLevelImg;
        private CImage gridLineImg;
        private CTextArea curVipLevelTxt;
        private RichTextBlock2 block1;
        private string baseFolder = FContent.PATH_UI + "Vips/";
        /// <summary>
        /// Starting height used by ResetPosition until SetData computes the real one.
        /// </summary>
        private int recordHeight = 0xf2;

        private void AddChild(ComponentBase c)
        {
            this.components.Add(c);
        }

        public int Width { get; set; }

        public VipRecord(FrmBase parent) : base(parent)
        {
            this.components = new SubComponentManager(this);
            this.InitForm();
        }

        protected override void OnUpdate(int milliseconds)
        {
            this.components.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            this.components.Draw(g);
        }

        private void InitForm()
        {
            this.vipLevelImg = new CImage(base.Parent);
            this.vipLevelImg.Image = FContent.LoadImage(this.baseFolder + "badge_big.png");
            this.AddChild(this.vipLevelImg);
            this.gridLineImg = new CImage(base.Parent);
            this.gridLineImg.Image = FContent.LoadImage(this.baseFolder + "cutoff line.png");
            this.AddChild(this.gridLineImg);
            this.curVipLevelTxt = new CTextArea(base.Parent, 110);
            ProgressBarExtend.SetXY(this.curVipLevelTxt, 5f, 2f);
            this.curVipLevelTxt.FontColor = UnityEngine.Color.white;
            this.AddChild(this.curVipLevelTxt);
            this.block1 = new RichTextBlock2(base.Parent, null, 300);
            this.block1.MaxWidth = 420;
            this.block1.Leading = 6f;
            this.AddChild(this.block1);
        }

        public int SetData(int vipLevel)
        {
            Adventure.Client.Entity.Template.VipLevelTemplate vipLevelTemplate = Adventure.Client.Entity.Template.Templates.GetVipLevelTemplate(vipLevel);
            this.curVipLevelTxt.Text = vipLevel.ToString();
            this.block1.Text = vipLevelTemplate.Describes;
            this.gridLineImg.IsVisval = true;
            // The block is measured here so the MaxHeight read on the next line reflects the new
            // description.
            this.block1.ComputeSize();
            this.recordHeight = (int) ((Math.Max((float) this.vipLevelImg.Image.Height, (float) (this.block1.MaxHeight + 0x24)) + this.gridLineImg.Image.Height) + 10f);
            this.ResetPosition();
            return this.recordHeight;
        }

        public void ResetPosition()
        {
            // Centers the badge vertically in the row and raises it 10, e.g. (170 - 100) / 2 - 10
            // = 25.
            ProgressBarExtend.SetXY(this.vipLevelImg, 0f, (((float) this.recordHeight) - this.vipLevelImg.Image.Height) / 2f - 10f);
            // Puts the separator 10 above the bottom of the row, centered on the logical screen
            // width and then shifted 70 to the left.
            ProgressBarExtend.SetXY(this.gridLineImg, (Game.LOGIC_WIDTH - this.gridLineImg.Image.Width) / 2f - 70f, this.recordHeight - this.gridLineImg.Image.Height - 10);
            // Centers the level number horizontally inside the badge, and vertically before
            // raising it 17.
            ProgressBarExtend.SetXY(this.curVipLevelTxt, this.vipLevelImg.X + ((this.vipLevelImg.Image.Width - this.curVipLevelTxt.Width) / 2f), (this.vipLevelImg.Y + ((this.vipLevelImg.Image.Height - this.curVipLevelTxt.GetTextHeight()) / 2f)) - 17f);
            // Text sits right of the badge; when it is taller than the badge the centering offset
            // turns negative and is clamped to 6, e.g. badge 100 and text 120 give -10 and so 6.
            ProgressBarExtend.SetXY(this.block1, (this.vipLevelImg.X + this.vipLevelImg.Image.Width) + 5f, Math.Max(((float) (this.vipLevelImg.Image.Height - this.block1.MaxHeight)) / 2f, 6f));
        }
    }
}
