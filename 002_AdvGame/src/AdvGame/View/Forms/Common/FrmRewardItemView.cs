/*
 * Shows a centred modal dialog for one reward: title bar, icon inside a border, quantity,
 * description panel and an OK button that closes it. The constructor's InitForm builds every
 * component once, sizes the form from the background image and centres it in logic space. Show
 * fills text and icon from a Reward, recentres the title, then opens the dialog; the component
 * manager updates and draws all children every frame.
 */
using System;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Template;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using UnityEngine;

namespace AdvGame.View.Forms.Common
{
    class FrmRewardItemView : FrmRecordClient
    {
        public override FrmType Type
        {
            get
            {
                return FrmType.Top;
            }
        }

        public override WimdowsType WimdowsType
        {
            get
            {
                return WimdowsType.RewardItemView;
            }
        }

        private CImage m_background;
        private CTextArea lblTitleFont;
        private CImage bagItemBorder;
        private CImage imgRewardIcon;
        private CTextArea lblRewardNum;
        private CTextArea lblContent;
        private CButtonZoom btnOK;

        private Forms.HeroView.Components.FormComponentManager components = new Forms.HeroView.Components.FormComponentManager();

        private string baseFolder = FContent.PATH_UI + "共用面板/";

        public FrmRewardItemView(Game game)
            : base(game)
        {
            InitForm();
        }

        protected override void OnUpdate(int milliseconds)
        {
            components.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
        }

        public void Show(Reward reward)
        {
            // Quantity comes from Param2: Param2 of 5 shows "×5".
            lblRewardNum.Text = "×" + reward.Param2;
            FImage image = null;
            // Only Property and Item are handled; any other type keeps the title, description and
            // icon from the previous Show, since image stays null.
            switch (reward.Type)
            {
                case RewardEventType.Property:
                    // Param1 is the template id for both kinds.
                    IResouceTemplate t = Templates.GetResouceTemplate(reward.Param1);
                    lblTitleFont.Text = t.Name;
                    image = FContent.LoadImage(FContent.PATH_ICON + t.IconId + ".png");
                    lblContent.Text = t.Description;
                    break;
                case RewardEventType.Item:
                    ItemTemplate it = Templates.GetItemTemplate(reward.Param1);
                    lblTitleFont.Text = it.Name;
                    image = FContent.LoadImage(FContent.PATH_ICON + it.IconId + ".png");
                    lblContent.Text = it.Description;
                    break;
            }

            if (image != null)
            {
                imgRewardIcon.Image = image;
                imgRewardIcon.SetXY(GloFunc.Ins.X(bagItemBorder, image), GloFunc.Ins.Y(bagItemBorder, image));
            }
            // Centres the title under the new text: background X 0, width 600 and text width 120
            // give X 240, so it must run after the title text is set.
            lblTitleFont.X = m_background.X + m_background.Image.Width / 2f - (lblTitleFont.GetTextSize().x / 2);
            ShowDialog();
        }

        /// <summary>
        /// 添加子组件
        /// </summary>
        /// <param name="c"></param>
        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        public override string[] UsingImageRoot
        {
            get { return new string[] { baseFolder }; }
        }

        private void InitForm()
        {
            var background = FContent.LoadImage(baseFolder + "提示界面底框.png");
            // Form size equals the background image, then the form is centred on the logic screen.
            Width = background.Width;
            Height = background.Height;
            X = (Game.LOGIC_WIDTH - Width) / 2f;
            Y = (Game.LOGIC_HEIGHT - Height) / 2f;
            // The background sits at 0,0; every other child is placed by offsets from
            // m_background.X and Y.
            m_background = this.CreateImage(background, 0, 0);
            AddChild(m_background);

            var imgTitle = FContent.LoadImage(baseFolder + "TitleBar.png");
            var imgTitleBg = this.CreateImage(imgTitle,
                GloFunc.Ins.X(m_background, imgTitle), m_background.Y + 25);
            AddChild(imgTitleBg);
            lblTitleFont = new CTextArea(this, 110)
            {
                FontColor = GloFunc.Ins.BrownColor,
                Y = imgTitleBg.Y + 10,
            };
            AddChild(lblTitleFont);

            var bagBorder = FContent.LoadImage(baseFolder + "small panel.png");
            bagItemBorder = this.CreateImage(bagBorder,
                m_background.X + 180, m_background.Y + 100);
            AddChild(bagItemBorder);
            // The same border image serves as a placeholder until Show swaps in the reward icon
            // and repositions it.
            bagBorder = FContent.LoadImage(baseFolder + "small panel.png");
            imgRewardIcon = this.CreateImage(bagBorder,
                m_background.X + 226, m_background.Y + 100);
            AddChild(imgRewardIcon);

            // Quantity label sits 40 to the right of the border and 35 below its top.
            lblRewardNum = this.CreateTextArea(bagItemBorder.X + bagItemBorder.Image.Width + 40,
            bagItemBorder.Y + 35, 110);
            lblRewardNum.FontColor = GloFunc.Ins.BrownColor;
            lblRewardNum.Text = "×0";
            lblRewardNum.FontScale = new Vector2(1.2f, 1.2f);
            AddChild(lblRewardNum);

            var panel = FContent.LoadImage(baseFolder + "提示界面木板大.png");
            var tips = this.CreateImage(panel, GloFunc.Ins.X(m_background, panel),
                m_background.Y + m_background.Image.Height / 2f - 30);
            AddChild(tips);

            #region 内容
            // Fixed 440 width, multi-line enabled, auto width off and 8 line spacing for the
            // description panel.
            lblContent = this.CreateTextArea(tips.X + 50, tips.Y + 20, 110);
            lblContent.FontColor = GloFunc.Ins.BrownColor;
            lblContent.Width = 440;
            lblContent.AllowMultiLine = true;
            lblContent.AutoWidth = false;
            lblContent.LineSpan = 8;
            AddChild(lblContent);
            #endregion

            var x = m_background.X + m_background.Image.Width / 2f;
            var btnOBg = FContent.LoadImage(baseFolder + "确定.png");
            btnOK = new CButtonZoom(this, btnOBg);
            // Centred horizontally, with its bottom edge on the background's bottom edge.
            btnOK.SetXY(x - btnOBg.Width / 2f,
                            m_background.Y + m_background.Image.Height - btnOBg.Height);
            AddChild(btnOK);
            btnOK.Click += (s, e) =>
            {
                Close();
            };
        }
    }
}
