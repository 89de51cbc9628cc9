/*
 * Confirmation dialog for speeding up an adventure. The constructor builds a fixed layout of
 * background, rich text, title image and OK and Cancel buttons, and centers the form on the
 * background size. Each time the form is shown, OnShowed reads the player's VIP data, used
 * speed-up count and ingot balance. It then writes the matching translated message and chooses
 * what OK does through the clickOk delegate. OK runs that delegate, if any, and then closes;
 * Cancel just closes.
 */
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Global;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.RichText;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using DogSE.Library.Util;
using System;

namespace AdvGame.View.Forms.Adv
{
    /// <summary>
    /// 加速冒险.确认界面
    /// </summary>
    class FrmCheckSpeedAdventure : FrmBase
    {
        private AdvGame.RichText.RichTextBlock2 m_textContext;
        private CButtonZoom m_btnSure;
        private CButtonZoom m_btnCannecl;
        /// <summary>
        /// Action for the OK button, chosen in OnShowed; null means OK only closes the form.
        /// </summary>
        private Action clickOk;

        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        public override FrmType Type
        {
            get { return FrmType.Top; }
        }

        public override string[] UsingImageRoot
        {
            get { return new string[] { }; }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so AddChild can already use this
        /// manager there; OnUpdate and OnDraw drive it.
        /// </summary>
        FormComponentManager components = new FormComponentManager();
        private string baseFolder = FContent.PATH_UI + "floatmessage/";
        public FrmCheckSpeedAdventure(Game game)
            : base(game)
        {
            var imgBgImage = FContent.LoadImage(baseFolder + "其他提示_02.png");
            AddChild(ProgressBarExtend.CreateImage(this, imgBgImage, 0, 0, 0));

            m_textContext = new RichTextBlock2(this, null, 300);
            ProgressBarExtend.SetXY(m_textContext, 110, 140);
            m_textContext.MaxWidth = 450;
            m_textContext.Leading = 10;
            AddChild(m_textContext);

            AddChild(ProgressBarExtend.CreateImage2(this, baseFolder + "加速冒险text.png", 272, 80, 0));

            m_btnSure = new CButtonZoom(this, FContent.LoadImage(baseFolder + "确定.png"));
            m_btnSure.X = 410;
            m_btnSure.Y = 350;
            m_btnSure.Click += (s, e) =>
            {
                if (clickOk != null)
                {
                    clickOk();
                }
                this.Close();
            };
            AddChild(m_btnSure);

            m_btnCannecl = new CButtonZoom(this, FContent.LoadImage(baseFolder + "取消.png"));
            m_btnCannecl.X = 110;
            m_btnCannecl.Y = 350;
            m_btnCannecl.Click += (s, e) => Close();
            AddChild(m_btnCannecl);

            X = (Game.LOGIC_WIDTH - imgBgImage.Width) / 2f;
            Y = (Game.LOGIC_HEIGHT - imgBgImage.Height) / 2f;

            Width = imgBgImage.Width;
            Height = imgBgImage.Height;
        }

        protected override void OnShowed()
        {
            var player = GameCenter.Controller.Model.Player;

            int vipLevel = player.VipLevel;
            int IngotCost = 0;

            // Cost is looked up by the number of speed-ups already used, clamped to the last table
            // entry. For example, with a three-entry table and 5 used, the cost is entry 2.
            if (GameCenter.Controller.Model.PlayerGameLevel.SpeedAdventureCont >= GlobalTemplate.Adventure.SpeedAdventureCost.Length)
            {
                IngotCost = GlobalTemplate.Adventure.SpeedAdventureCost[GlobalTemplate.Adventure.SpeedAdventureCost.Length - 1];
            }
            else
            {
                IngotCost = GlobalTemplate.Adventure.SpeedAdventureCost[GameCenter.Controller.Model.PlayerGameLevel.SpeedAdventureCont];
            }
            // Remaining speed-ups are the VIP level's allowance minus those used; zero or less
            // leads to the no-count branch.
            int currentCount = player.VipLevelTemplate.DayofSpeedAdventure - GameCenter.Controller.Model.PlayerGameLevel.SpeedAdventureCont;

            // Cleared first so an action from an earlier showing cannot carry over into the
            // top-VIP case, which sets none.
            clickOk = null;
            string rText;
            if (currentCount > 0)
            {
                // With enough ingots, OK asks the adventure controller to speed up; otherwise OK
                // opens the recharge form instead.
                if (GameCenter.Controller.Model.Res.Ingot >= IngotCost)
                {
                    rText = DogSE.Library.Util.Lang.TransFormat("冒险加速.元宝足够.血钻{0}.vip{1}.剩余次数{2}", IngotCost, vipLevel, currentCount);
                    clickOk = () => GameCenter.Controller.Adventure.SpeedAdventure();
                }
                else
                {
                    rText = DogSE.Library.Util.Lang.TransFormat("冒险加速.元宝不足.血钻{0}.vip{1}.剩余次数{2}", IngotCost, vipLevel, currentCount);
                    clickOk = () => Game.FrmRechargeRecords.Show();
                }
            }
            else
            {
                //满级了
                if (player.VipLevelTemplate == Templates.VipLevelTemplate[Templates.VipLevelTemplate.Count - 1])
                {
                    // Top VIP level is detected by reference equality with the last VIP template.
                    // There is no higher level to offer, so OK has no action and only closes.
                    rText = DogSE.Library.Util.Lang.TransFormat("冒险加速.vip顶级.vip{0}.刷新时间{1}", vipLevel, 0);
                }
                else
                {
                    // Otherwise the message advertises the next level's allowance, looked up by
                    // vipLevel + 1, and OK opens recharge.
                    rText = DogSE.Library.Util.Lang.TransFormat("冒险加速.没有次数.vip{0}.下一级vip{1}.加速次数{2}", vipLevel, vipLevel + 1, Templates.GetVipLevelTemplate(vipLevel + 1).DayofSpeedAdventure);
                    clickOk = () => Game.FrmRechargeRecords.Show();
                }
            }

            m_textContext.Text = rText;
            base.OnShowed();
        }


        protected override void OnUpdate(int milliseconds)
        {
            // Only the child components are updated; the base OnUpdate is not called here.
            components.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
        }
    }
}
