/*
 * Shows a top-level confirmation dialog for refreshing the temple: the ingot price of the next
 * refresh, a countdown to the next automatic refresh, and a do-not-show-again checkbox. The
 * constructor builds every child through InitForm, and one FormComponentManager does all updating
 * and drawing. Each time the dialog opens, OnShowed fills in the price and the countdown from the
 * temple model. Confirming sends the current refresh count to the temple controller and closes,
 * and the dialog also closes itself once the countdown runs out.
 */
using System;

using AdvGame.View.Components;
using AdvGame.View.Forms;
using AdvGame.View.Forms.HeroView.Components;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Input;

using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Temples;
using AdvGame.FScene.Content;
using DogSE.Library;
using DogSE.Library.Time;

using Adventure.Client.Entity.Template.Global;
using DogSE.Library.Util;

using UnityEngine;
using AdvGame.RichText;

namespace AdvGame.View.Forms.Temple
{
    class FrmTempleRefreshNotice : FrmRecordClient
    {
        #region --- 域 ---
        /// <summary>
        /// Holds every child added through AddChild; OnUpdate and OnDraw only walk this manager, so
        /// a control not added here neither updates nor draws.
        /// </summary>
        private FormComponentManager components = new FormComponentManager();
        private CImage m_background;
        private CImage imgTopTitle;
        private CButtonZoom btnClose;
        private CButtonZoom btnBuy;
        private RichTextBlock2 rtfSpend;
        private CTextCountdown labRefreshTime;
        Color redColor = new Color(227f / 255, 108f / 255, 20f / 255);
        Color blackColor = new Color(91f / 255, 81f / 255, 47f / 255);
        string baseFolder = FContent.PATH_UI + "神殿/";
        private CCheckBox chkNotTips;
        #endregion

        public override FrmType Type
        {
            get { return FrmType.Top; }
        }
        public override WimdowsType WimdowsType
        {
            get { return WimdowsType.FrmTempleRefreshNotice; }
        }
        #region --- 构造函数 ---
        public FrmTempleRefreshNotice(Game game)
            : base(game)
        {
            InitForm();

            // Hooked up here rather than inside InitForm's flow of declarations because btnBuy is
            // null until InitForm creates it.
            btnBuy.Click += new EventHandler(btnBuy_Click);
        }

        void btnBuy_Click(object sender, EventArgs e)
        {
            // Sends the count of refreshes already done, the same index OnShowed used to pick the
            // displayed price.
            GameCenter.Controller.Temple.RefreshTemple(GameCenter.Controller.Model.Temple.RefreshCount);
            this.Close();
        }
        protected override void OnShowed()
        {
            int[] costs = GlobalTemplate.Temple.RefreshTempleIngot;
            int refreshCount = GameCenter.Controller.Model.Temple.RefreshCount;
            // Refresh counts past the end of the price table reuse its last entry: with costs {10,
            // 20, 50} and refreshCount 5, spend is 50.
            int spend = refreshCount < costs.Length ? costs[refreshCount] : costs[costs.Length - 1];
            this.rtfSpend.Text = Lang.TransFormat("神殿.花费{0}元宝刷新神殿",spend);

            DateTime d = GameCenter.Controller.Model.Temple.NextRefreshTime;
            // Converts the absolute next-refresh time into whole seconds left against the server
            // clock; the int cast drops fractions.
            labRefreshTime.SetLessTimeSec(((int)(d - OneServer.NowTime).TotalSeconds));
            base.OnShowed();
        }
        #endregion

        #region --- 方法 ---
        protected override void OnUpdate(int milliseconds)
        {
            components.Update(milliseconds);
            // The dialog closes on its own once the countdown reaches zero, so it does not stay
            // open past the refresh it offers.
            if (labRefreshTime.GetLeftTime() <= 0)
                Close();
        }

        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
        }
        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }
        #endregion
        #region VZ
        /// <summary>
        /// 显示界面关联的资源缓存
        /// </summary>
        public override string[] UsingImageRoot
        {
            get { return new string[] { baseFolder }; }
        }
        /// <summary>
        /// Returns the X that centres img horizontally over parentImg: a parent at X 0 and 600 wide
        /// with a 200-wide img gives 0 + 300 - 100 = 200. CalcY does the same vertically.
        /// </summary>
        public float CalcX(CImage parentImg, FImage img)
        {
            return parentImg.X + parentImg.Image.Width / 2 - img.Width / 2;
        }
        public float CalcY(CImage parentImg, FImage img)
        {
            return parentImg.Y + parentImg.Image.Height / 2 - img.Height / 2;
        }
        private void InitForm()
        {
            FImage img = FContent.LoadImage(baseFolder+"其他提示_02.png");
            // The dialog takes the background image's size and is centred on the logical screen;
            // e.g. a 600-wide image on a 960-wide screen would sit at X 180.
            this.Width = img.Width;
            this.Height = img.Height;
            this.X = (AdvGame.Game.LOGIC_WIDTH - Width) / 2;
            this.Y = (AdvGame.Game.LOGIC_HEIGHT - Height) / 2;
            m_background = ProgressBarExtend.CreateImage(this, img, 0, 0);
            AddChild(m_background);

            img = FContent.LoadImage(baseFolder + "提示文字.png");
            imgTopTitle = ProgressBarExtend.CreateImage(this, img, CalcX(m_background,img), m_background.Y + 60 + 20);
            AddChild(imgTopTitle);

            btnClose = new CButtonZoom(this, FContent.LoadImage(baseFolder + "取消.png"));
            ProgressBarExtend.SetXY(btnClose, 105,360);
            AddChild(btnClose);
            btnClose.Click += (s, e) =>
            {
                Close();
            };

            btnBuy = new CButtonZoom(this, FContent.LoadImage(baseFolder + "ConfirmButton.png"));
            ProgressBarExtend.SetXY(btnBuy, 400, 360);
            AddChild(btnBuy);

            
            rtfSpend = new RichTextBlock2(this);
            // Placed below the title image using its Y and height, so the title has to be created
            // first.
            ProgressBarExtend.SetXY(rtfSpend, 200, imgTopTitle.Y + imgTopTitle.Image.Height + 20 + 30);
            rtfSpend.MaxWidth = 450;
            rtfSpend.Leading = 10;
            AddChild(rtfSpend);
    

            labRefreshTime = new CTextCountdown(this);
            ProgressBarExtend.SetXY(labRefreshTime, 120, 270);
            labRefreshTime.FontColor = blackColor;
            AddChild(labRefreshTime);

            chkNotTips = new CCheckBox(this, FContent.LoadImage(baseFolder + "panel_small.png"), FContent.LoadImage(baseFolder + "打开.png"));
            ProgressBarExtend.SetXY(chkNotTips, 375, 265);
            chkNotTips.IsChecked = false;
            AddChild(chkNotTips);
            chkNotTips.OnCheckedChange += v =>
            {
                // A ticked box turns the temple form's tip flag off; unticking turns it back on.
                Game.FrmTemple.isShowTips = !chkNotTips.IsChecked;
            };

            // Positioned from the checkbox's coordinates, so it has to come after chkNotTips is
            // placed.
            var tbxNotTipsText = AdvGame.View.Components.ProgressBarExtend.CreateTextArea(this, chkNotTips.X + 70, chkNotTips.Y + 5, 110);
            tbxNotTipsText.Text = Lang.Trans("不再提示");
            tbxNotTipsText.FontColor = blackColor;
            AddChild(tbxNotTipsText);
        }
        #endregion
    }
}
