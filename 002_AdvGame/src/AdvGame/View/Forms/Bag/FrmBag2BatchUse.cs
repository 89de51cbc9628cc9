/*
 * Lets the player use several units of one bag item at once in a top-level dialog. SetData loads
 * the item's icon and name, limits the slider to the item's stack count, resets the count to 1 and
 * shows the dialog. The minus and plus buttons and the slider all change the same count, and each
 * frame the form reads it back from the slider. Use records the item on FrmBag2 as LastUseItem,
 * asks the bag controller to use that count and closes the dialog.
 */
using System;
using Adventure.Client.Entity.Character;
using Adventure.Client.Logic;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.Common;
using AdvGame.View.Forms.HeroView.Components;
using UnityEngine;
using AdvGame.View.Forms.Bag.Components;

namespace AdvGame.View.Forms.Bag
{
    internal class FrmBag2BatchUse : FrmRecordClient
    {
        Adventure.Client.Entity.Character.GameItem m_item;
        private CImage m_background;
        private CImage imgBagItem;
        private CTextArea lblName;
        private CImage imgCurCountBG;
        private CCenterTextArea lblCount;
        private CButtonZoom btnSub;
        private CButtonZoom btnAdd;

        private CScrollBar scrNum;
        private CButtonZoom btnCancel;
        private CButtonZoom btnUse;

        public override FrmType Type
        {
            get
            {
                return FrmType.Top;
            }
        }
        public override Adventure.Client.Entity.Common.WimdowsType WimdowsType
        {
            get
            {
                return Adventure.Client.Entity.Common.WimdowsType.FrmBag2BatchUse;
            }
        }

        /// <summary>
        /// Kept between 1 and the slider's MaxNum by the buttons. OnUpdate copies the slider's
        /// value into it every frame, so the slider holds the real value.
        /// </summary>
        private int curNum = 1;//当前要使用的道具的数量


        FormComponentManager components = new FormComponentManager();
        string baseFolder = FContent.PATH_UI + "背包2/";
        private Color fontColor = new Color(98 / 255f, 88 / 255f, 52 / 255f);

        public FrmBag2BatchUse(Game game)
            : base(game)
        {
            InitForm();

            btnUse.Click += btnUse_Click;
            btnSub.Click += btnSub_Click;
            btnAdd.Click += btnAdd_Click;

        }

        /// <summary>
        /// The new count is written to the slider as well, so the next OnUpdate reads it back
        /// unchanged.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            if (curNum < scrNum.MaxNum)
            {
                curNum++;
                scrNum.CurNum = curNum;
                lblCount.Text = curNum + "";
            }
        }

        private void btnSub_Click(object sender, EventArgs e)
        {
            if (curNum > 1)
            {
                curNum--;
                scrNum.CurNum = curNum;
                lblCount.Text = curNum + "";
            }
        }
        /// <summary>
        /// Disables minus at 1 and plus at the maximum. With a stack of 1, MaxNum is 1 and both
        /// buttons are disabled.
        /// </summary>
        void CheckEnable()
        {
            btnSub.IsEnable = true;
            btnAdd.IsEnable = true;
            if (curNum <= 1)
            {
                btnSub.IsEnable = false;
            }
            if (curNum >= scrNum.MaxNum)
            {
                btnAdd.IsEnable = false; 
            }
        }
        /// <summary>
        /// LastUseItem is set before the request, so FrmBag2's HP-gain handler can find the item's
        /// icon when the event arrives.
        /// </summary>
        void btnUse_Click(object sender, EventArgs e)
        {
            Game.FrmBag2.LastUseItem = m_item;
            GameCenter.Controller.Bag.UseItem(m_item.Id,curNum);
            Close();
        }
        /// <summary>
        /// Syncs from the slider first, then refreshes the label and button states, and only then
        /// updates the children.
        /// </summary>
        protected override void OnUpdate(int milliseconds)
        {
            curNum = scrNum.CurNum;
            lblCount.Text = curNum + "";
            CheckEnable();
            components.Update(milliseconds);
        }
        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
        }
        protected override void OnShowed()
        {
            base.OnShowed();
        }

        /// <summary>
        /// Must be called to open the dialog, since it ends with ShowDialog. The name label is
        /// placed after the icon loads, because its position depends on the icon's width and
        /// height.
        /// </summary>
        public void SetData(GameItem item)
        {
            m_item = item;
            imgBagItem.Image = FContent.LoadImage(FContent.PATH_ICON + item.Template.IconId + ".png");
            lblName.Text = item.Template.Name;
            lblName.SetXY(imgBagItem.X + imgBagItem.Image.Width, imgBagItem.Y + (float)imgBagItem.Image.Height / 2);

            curNum = 1;
            lblCount.Text = curNum + "";
            //最大使用值
            scrNum.MaxNum = item.Num;
            scrNum.CurNum = curNum;
            ShowDialog();
        }
        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        public override string[] UsingImageRoot
        {
            get { return new[] { baseFolder }; }
        }

        void InitForm()
        {
            FImage img = FContent.LoadImage(baseFolder + "窗体背景.png");
            Width = img.Width;
            Height = img.Height;
            X = (Game.LOGIC_WIDTH - Width) / 2f;
            Y = (Game.LOGIC_HEIGHT - Height) / 2f;

            m_background = ProgressBarExtend.CreateImage(this, img, 0, 0);
            AddChild(m_background);
            img = FContent.LoadImage(baseFolder + "TitleBar.png");
            CImage back = ProgressBarExtend.CreateImage(this, img, GloFunc.Ins.X(m_background, img), m_background.Y - img.Height / 2f + 50);
            AddChild(back);
            CTextArea txtTitle = new CTextArea(this);
            txtTitle.Text = DogSE.Library.Util.Lang.Trans("批量使用");
            txtTitle.SetXY(GloFunc.Ins.X(back, txtTitle), GloFunc.Ins.Y(back, txtTitle) - 5);
            txtTitle.FontColor = fontColor;
            AddChild(txtTitle);

            imgBagItem = ProgressBarExtend.CreateImage(this, null, m_background.X + 145, m_background.Y + 90);
            AddChild(imgBagItem);


            lblName = ProgressBarExtend.CreateTextArea(this, 0, 0);
            lblName.FontColor = fontColor;
            AddChild(lblName);

            img = FContent.LoadImage(baseFolder + "bar.png");
            imgCurCountBG = ProgressBarExtend.CreateImage(this, img, GloFunc.Ins.X(m_background,img), GloFunc.Ins.Y(m_background, img) );
            AddChild(imgCurCountBG);

            lblCount = new CCenterTextArea(this);
            // This text is replaced by SetData and by every OnUpdate.
            lblCount.Text = 200 + "";
            lblCount.SetXY(imgCurCountBG.X + imgCurCountBG.Image.Width / 2f, imgCurCountBG.Y + 12);
            AddChild(lblCount);

            FImage imgSub = FContent.LoadImage(baseFolder + "减.png");
            btnSub = new CButtonZoom(this, imgSub, FContent.LoadImage(baseFolder + "减_gray.png"));
            btnSub.SetXY(imgCurCountBG.X - imgSub.Width - 5, imgCurCountBG.Y - 5);
            AddChild(btnSub);
            FImage imgAdd= FContent.LoadImage(baseFolder + "加.png");
            btnAdd = new CButtonZoom(this, imgAdd, FContent.LoadImage(baseFolder + "加_gray.png"));
            btnAdd.SetXY(imgCurCountBG.X + imgCurCountBG.Image.Width + 5, btnSub.Y);
            AddChild(btnAdd);

            scrNum = new CScrollBar(this, FContent.LoadImage(baseFolder + "滚动条.png"), FContent.LoadImage(baseFolder + "滚动按钮.png"));
            // The slider is centred horizontally in the background, 130 below the count bar.
            scrNum.SetXY(m_background.X + m_background.Image.Width / 2f - scrNum.Width / 2f, imgCurCountBG.Y + 130);
            scrNum.IsUseNumTips = true;
            scrNum.SliderAtLeft = false;
            AddChild(scrNum);


            FImage btnQuxiao = FContent.LoadImage(baseFolder + "取消.png");
            btnCancel = new CButtonZoom(this, btnQuxiao);
            // Cancel and Use sit 30 to the left and 30 to the right of the background's centre,
            // along its bottom edge.
            btnCancel.SetXY(m_background.X + m_background.Image.Width / 2f - btnQuxiao.Width - 30, m_background.Y + m_background.Image.Height - btnQuxiao.Height);
            AddChild(btnCancel);
            btnCancel.Click += (s, e) =>
            {
                Close();
            };

            FImage btnYes = FContent.LoadImage(baseFolder + "使用大button.png");
            btnUse = new CButtonZoom(this, btnYes);
            btnUse.SetXY(m_background.X + m_background.Image.Width / 2f + 30, btnCancel.Y);
            AddChild(btnUse);
        }
    }
}
