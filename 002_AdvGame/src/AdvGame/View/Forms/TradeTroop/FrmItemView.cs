/*
 * Shows a centred dialog for one trade item: its name, icon, count and description, with Buy and
 * Cancel buttons, or only an OK button when the item is already traded. InitForm builds every
 * child once into a component list that OnUpdate and OnDraw hand everything to. Show fills the
 * texts and icon from the resource or item template chosen by the reward type, sets which buttons
 * are visible, then opens the form as a dialog. Buy sends a trade request for the item and troop
 * type that Show stored, then closes the form.
 */
using System;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Content;
using AdvGame.View.Components;
using DogSE.Library.Util;
using AdvGame.View.Forms.HeroView.Components;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.TradeTroop;
using UnityEngine;

namespace AdvGame.View.Forms.TradeTroop
{
    class FrmItemView : FrmRecordClient
    {
        /// <summary>
        /// Defaults to General until Show stores the troop type passed by the caller.
        /// </summary>
        TroopType type = TroopType.General;
        TradeItem m_item;

        public override FrmType Type
        {
            get { return FrmType.Top; }
        }

        public override WimdowsType WimdowsType
        {
            get
            {
                return (WimdowsType)(WimdowsType.ItemView);
            }
        }

        /// <summary>
        /// Holds every child created in InitForm; updating and drawing go only through this list.
        /// </summary>
        readonly FormComponentManager components = new FormComponentManager();
        readonly string baseFolder = FContent.PATH_UI + "贸易队/"; 

        #region var
        CImage m_background;
        CTextArea lblTitleFont;
        CImage bagItemBorder;
        CImage imgRewardIcon;
        CTextArea lblRewardNum;
        CTextArea lblContent;
        CButtonZoom btnClose;
        CButtonZoom btnBuy;
        CButtonZoom btnOK;
        #endregion

        public  FrmItemView(Game game)
            :base(game)
        {
            // InitForm must run first, because btnBuy does not exist until it is created there.
            InitForm();           
            btnBuy.Click += new EventHandler(btnBuy_Click);
        }

        void btnBuy_Click(object sender, EventArgs e)
        {
            // Uses the item and troop type stored by the last Show call.
            GameCenter.Controller.TradeTroop.Trade(type, m_item.Id);
            Close();
        }

        /// <summary>
        /// Only the child components are updated; nothing is handed to the base form's update.
        /// </summary>
        protected override void OnUpdate(int milliseconds)
        {
            this.components.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            this.components.Draw(g);
        }


        /// <summary>
        /// Returns only after setting up every child, ending with ShowDialog, so texts and buttons
        /// are already correct when the dialog appears. A count of 5 shows as "×5".
        /// </summary>
        public void Show(TradeItem item, TroopType type)
        {
            m_item = item;
            this.type = type;
            this.lblRewardNum.Text = "×" + item.Num;
            FImage img = null;
            // Only Property and Item rewards are looked up. For any other reward type img stays
            // null, so the icon, title and description keep whatever an earlier call left.
            switch (item.RewardType)
            {
                case RewardEventType.Property:
                    IResouceTemplate temlpate = Templates.GetResouceTemplate(item.RewardId);
                    lblTitleFont.Text = temlpate.Name;
                    img = FContent.LoadImage(FContent.PATH_ICON + temlpate.IconId + ".png");
                    lblContent.Text = temlpate.Description;
                    break;
                case RewardEventType.Item:
                    ItemTemplate temp2 = Templates.GetItemTemplate(item.RewardId);
                    lblTitleFont.Text = temp2.Name;
                    img = FContent.LoadImage(FContent.PATH_ICON + temp2.IconId + ".png");
                    lblContent.Text = temp2.Description;
                    break;
            }
            if (img != null)
            {
                this.imgRewardIcon.Image = img;
                // The icon is moved by a tenth of its size on each axis. If the 0.8 scale set in
                // InitForm shrinks toward the top-left corner, a 100-pixel icon is drawn 80 wide
                // starting 10 pixels in, leaving equal margins.
                ProgressBarExtend.SetXY(imgRewardIcon, GloFunc.Ins.X(bagItemBorder, img) + img.Width * 0.1f, GloFunc.Ins.Y(bagItemBorder, img) + img.Height * 0.1f);
            }
            // Centres the title using the text width, so it must come after the title text is set.
            // With the background at X 0 and 600 wide, a 120-wide title gets X 240.
            lblTitleFont.X = m_background.X + m_background.Image.Width /2 - lblTitleFont.GetTextSize().x/2 ;

            // Already-traded items get only OK, which closes the dialog. Otherwise Buy and Cancel
            // are shown, and Buy sends the trade.
            if (item.IsTrade)
            {
                //ok
                btnOK.IsVisval = btnOK.IsEnable = true;
                btnBuy.IsVisval = btnBuy.IsEnable = btnClose.IsVisval = btnClose.IsEnable = false;
            }
            else
            {
                btnOK.IsVisval = btnOK.IsEnable = false;
                btnBuy.IsVisval = btnBuy.IsEnable = btnClose.IsVisval = btnClose.IsEnable = true;
            }

            ShowDialog();
        }


        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }


        /// <summary>
        /// The form's image root is the trade troop UI folder, the same folder all of its images
        /// are loaded from.
        /// </summary>
        public override string[] UsingImageRoot
        {
            get
            {
                return new string[] { baseFolder }; 
            }
        }



        void InitForm()
        {
            FImage img = FContent.LoadImage(baseFolder + "窗体背景.png");
            this.Width = img.Width;
            this.Height = img.Height;
            // Centres the form in the logical screen from the background image's size. For
            // example, a logical width of 960 and a width of 600 give X 180.
            this.X = (Game.LOGIC_WIDTH - this.Width) / 2;
            this.Y = (Game.LOGIC_HEIGHT - this.Height) / 2;

            //Background
            m_background = ProgressBarExtend.CreateImage(this, img, 0, 0);
            AddChild(m_background);

            img = FContent.LoadImage(baseFolder + "TitleBar.png");
            CImage topBar = ProgressBarExtend.CreateImage(this, img, GloFunc.Ins.X(m_background, img), m_background.Y + 25);
            AddChild(topBar);
            lblTitleFont = new CTextArea(this);
            lblTitleFont.FontColor = GloFunc.Ins.BrownColor;
            lblTitleFont.Y = topBar.Y + 10;
            AddChild(lblTitleFont);

            //道具背景
            img = FContent.LoadImage(baseFolder + "small panel.png");
            this.bagItemBorder = ProgressBarExtend.CreateImage(this, img, m_background.X + 180, m_background.Y + 100);
            AddChild(this.bagItemBorder);

            //道具
            img = FContent.LoadImage(baseFolder + "small panel.png");
            // Starts with the panel image and a placeholder X; Show replaces both once a template
            // icon is found.
            this.imgRewardIcon = ProgressBarExtend.CreateImage(this, img, m_background.X + 226, m_background.Y + 100);
            this.imgRewardIcon.Scale = new Vector2(0.8f, 0.8f);
            AddChild(this.imgRewardIcon);
            
            //道具数量
            this.lblRewardNum = ProgressBarExtend.CreateTextArea(this, bagItemBorder.X + bagItemBorder.Image.Width +40, bagItemBorder.Y + 35);
            lblRewardNum.FontColor = GloFunc.Ins.BrownColor;
            lblRewardNum.Text = "×999";
            lblRewardNum.FontScale = new Vector2(1.2f, 1.2f);
            this.AddChild(lblRewardNum);



            //description背景
            img = FContent.LoadImage(baseFolder + "提示界面木板大.png");
            CImage descriptionBg = ProgressBarExtend.CreateImage(this, img, GloFunc.Ins.X(m_background, img), m_background.Y + m_background.Image.Height / 2 - 30);
            AddChild(descriptionBg);
            //描述
            this.lblContent = ProgressBarExtend.CreateTextArea(this, descriptionBg.X + 50, descriptionBg.Y +20);
            lblContent.FontColor = GloFunc.Ins.BrownColor;
            lblContent.Width = 440;//一行19个汉字
            lblContent.AllowMultiLine = true;
            // With AutoWidth off and multi-line on, the description wraps inside the fixed 440
            // width instead of widening the label.
            lblContent.AutoWidth = false;
            lblContent.LineSpan = 8;
            AddChild(lblContent);

            // The button row is laid out around this centre: Cancel ends 50 pixels left of it, Buy
            // starts 50 pixels right of it, and OK is centred on it. All three share Cancel's Y at
            // the background's bottom edge, and OK takes the place of the pair when shown.
            float centerx = m_background.X + m_background.Image.Width / 2;
            //关闭
            img = FContent.LoadImage(baseFolder + "取消.png");
            this.btnClose = new CButtonZoom(this, img, null, 0, 0);
            ProgressBarExtend.SetXY(this.btnClose, centerx - img.Width - 50, m_background.Y + m_background.Image.Height - img.Height);
            this.AddChild(this.btnClose);
            this.btnClose.Click += (s, e) => { this.Close(); };
            img = FContent.LoadImage(baseFolder+"购买big.png");
            btnBuy = new CButtonZoom(this, img, null, 0, 0);
            ProgressBarExtend.SetXY(btnBuy, centerx+50, btnClose.Y);
            AddChild(btnBuy);

            img = FContent.LoadImage(baseFolder+"确定.png");
            btnOK = new CButtonZoom(this, img, null, 0, 0);
            ProgressBarExtend.SetXY(btnOK, centerx - img.Width / 2, btnClose.Y);
            AddChild(btnOK);
            btnOK.Click += (s, e) => { this.Close(); };
        }


    }
}
