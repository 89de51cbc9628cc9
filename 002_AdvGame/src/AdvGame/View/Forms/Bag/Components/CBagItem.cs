/*
 * Shows one bag entry as a row: a stretched panel, an item icon in a bordered slot, a count over a
 * shadow strip, a name bar, a wrapped description and a use button. InitForm builds and registers
 * the children with placeholder images and texts, and SetData later replaces them with a
 * GameItem's icon, count, name and description. SetNewNum refreshes only the count text after a
 * use. For special bag item IDs the count always reads 1 and the item's real number is formatted
 * into the description instead. The use button either opens the batch-use form for a stack of
 * consumables or uses one unit directly.
 */
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Template;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using DogSE.Library.Util;
using System;
using UnityEngine;
namespace AdvGame.View.Forms.Bag.Components
{
    class CBagItem : ComponentBase
    {
        /// <summary>
        /// The bound item; it is null until SetData runs, and the click handler dereferences it, so
        /// SetData must come before any click.
        /// </summary>
        public GameItem m_item;
        private SubComponentManager components;
        private CImage m_background;
        private CImage bagItemBorder;
        private CImage imgBagItem;
        private CImage imgShallow;
        private CTextArea lblCount;
        private CTextArea lblName;
        private CTextArea lblDescription;
        private CButtonZoom btnUse;
        string baseFolder = FContent.PATH_UI + "背包2/";
        public CBagItem(FrmBase parent)
            : base(parent)
        {
            components = new SubComponentManager(this);
            InitForm();
            btnUse.Click += new EventHandler(btnUse_Click);
        }

        private void btnUse_Click(object sender, EventArgs e)
        {
            // A consumable (box, gift pack) with more than one unit opens the batch-use dialog
            // instead of using it here. Special IDs skip this and are always used one at a time.
            if (m_item.Template.ItemType2 == ItemType2.Consumption && m_item.Num > 1 && !GloFunc.Ins.IsSpecialBagItemID(m_item.TemplateId))
            {
                // The batch-use form takes over from here, so nothing is used and LastUseItem is
                // not set on this path.
                Parent.Game.FrmBag2BatchUse.SetData(this.m_item);
                return;
            }
            // Always uses exactly one unit, then tells the bag form which item was used last.
            GameCenter.Controller.Bag.UseItem(m_item.Id, 1);
            Parent.Game.FrmBag2.LastUseItem = m_item;
        }

        protected override void OnUpdate(int milliseconds)
        {
            this.components.Update(milliseconds);
            base.OnUpdate(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
        }

        public void SetData(GameItem item)
        {
            this.m_item = item;
            FImage image = FContent.LoadImage(FContent.PATH_ICON + item.Template.IconId + ".png");
            imgBagItem.Image = image;
            // The position is recomputed for every new icon, because both the border and this
            // image are passed in.
            imgBagItem.SetXY(GloFunc.Ins.X(bagItemBorder, image), GloFunc.Ins.Y(bagItemBorder, image));

            if (GloFunc.Ins.IsSpecialBagItemID(item.Template.Id))
            {
                // Special items show a fixed count of 1; their real Num appears in the description
                // instead (see below).
                lblCount.Text = "" + 1;
            }
            else
            {
                lblCount.Text = "" + item.Num;
            }
            // Right-aligns the count: start 10 px inside the shadow's right edge, then subtract
            // the text width. For example, a shadow at X 20 and 80 wide gives 90, and a 24 px wide
            // count lands at 66.
            lblCount.X = imgShallow.X + imgShallow.Image.Width - 10;
            lblCount.X -= lblCount.GetTextSize().x;
            lblName.Text = item.Template.Name;
            if (GloFunc.Ins.IsSpecialBagItemID(item.Template.Id))
            {
                // The description template gets the item's Num as its format argument.
                this.lblDescription.Text = Lang.TransFormat(item.Template.Description, item.Num);
            }
            else
            {
                this.lblDescription.Text = item.Template.Description;
            }
        }

        public void SetNewNum()
        {
            // Same rule as SetData: special IDs always show 1.
            if (GloFunc.Ins.IsSpecialBagItemID(m_item.Template.Id))
            {
                lblCount.Text = "" + 1;
            }
            else
            {
                lblCount.Text = "" + m_item.Num;
            }
        }

        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        private void InitForm()
        {
            FImage background = FContent.LoadImage(baseFolder + "panel.png");

            m_background = ProgressBarExtend.CreateImage(Parent, background, 0, 0);
            AddChild(m_background);
            // Stretches the panel to 105% of its width and 150% of its height to fit the row.
            m_background.Scale = new Vector2(1.05f, 1.5f);


            FImage imgBorder = FContent.LoadImage(baseFolder + "small panel.png");
            bagItemBorder = ProgressBarExtend.CreateImage(Parent, imgBorder, 15, 15);
            AddChild(bagItemBorder);


            FImage imgShape = FContent.LoadImage(baseFolder + "small panel.png");

            // "small panel.png" is only a placeholder here; SetData swaps in the item icon.
            imgBagItem = ProgressBarExtend.CreateImage(Parent, imgShape,
                GloFunc.Ins.X(bagItemBorder, imgShape), GloFunc.Ins.Y(bagItemBorder, imgShape));
            AddChild(imgBagItem);

            FImage imgShallow = FContent.LoadImage(baseFolder + "shadow.png");
            this.imgShallow = ProgressBarExtend.CreateImage(Parent, imgShallow, GloFunc.Ins.X(bagItemBorder, imgShallow),
                 bagItemBorder.Y + bagItemBorder.Image.Height - imgShallow.Height - 7);
            AddChild(this.imgShallow);

            lblCount = ProgressBarExtend.CreateTextArea(Parent, this.imgShallow.X + 20, this.imgShallow.Y - 2);
            lblCount.FontColor = new Color(255 / 255f, 246 / 255f, 230 / 255f);
            // Placeholder text, replaced by SetData.
            lblCount.Text = "999";
            AddChild(lblCount);
            FImage imgDescriptionTitleBG = FContent.LoadImage(baseFolder + "bar2.png");
            CImage descriptionTitleBG = ProgressBarExtend.CreateImage(Parent, imgDescriptionTitleBG,
                bagItemBorder.X + bagItemBorder.Image.Width + 20, bagItemBorder.Y + 5);
            AddChild(descriptionTitleBG);

            lblName = ProgressBarExtend.CreateTextArea(Parent, descriptionTitleBG.X + 10, descriptionTitleBG.Y + 2);
            lblName.FontColor = new Color(250 / 255f, 241 / 255f, 0f);
            // Placeholder name, replaced by SetData.
            lblName.Text = (Lang.Trans("会说话的宝箱"));
            AddChild(lblName);

            lblDescription = ProgressBarExtend.CreateTextArea(Parent, descriptionTitleBG.X + 5, descriptionTitleBG.Y + descriptionTitleBG.Image.Height);
            lblDescription.FontColor = new Color(98 / 255f, 88 / 255f, 52 / 255f);
            // A fixed 260 px width with AutoWidth off makes long descriptions wrap instead of
            // widening the row.
            lblDescription.Width = 260;
            lblDescription.AllowMultiLine = true;
            lblDescription.AutoWidth = false;
            lblDescription.LineSpan = 8;
            AddChild(lblDescription);


            FImage imgUseButton = FContent.LoadImage(baseFolder + "使用.png");
            btnUse = new CButtonZoom(Parent, imgUseButton);
            // Right-aligns the button with the title bar and puts it 35 px below that bar's bottom
            // edge.
            btnUse.SetXY(descriptionTitleBG.X + descriptionTitleBG.Image.Width - imgUseButton.Width,
                descriptionTitleBG.Y + descriptionTitleBG.Image.Height + 35);
            AddChild(btnUse);
        }
    }
}
