/*
 * Modal top-level panel that offers to unlock the trade house in exchange for a resource cost set
 * in GlobalTemplate.TradeTask. The constructor builds a fixed layout, wires the cancel and confirm
 * buttons, and handles the controller's unlock result. OnUpdate checks every frame whether the bag
 * holds enough of the cost resource, and enables or disables the confirm button to match. OnShowed
 * slides the panel in by tweening OffsetY from -Height to 0, and SelfClose slides it back out
 * before hiding it. On a successful unlock, a reward prompt is shown, and the panel closes itself
 * only once that prompt and the loading form are no longer visible.
 */
using Adventure.Client.Entity.Common;
using Adventure.Client.Logic.Controller;
using Adventure.Client.Logic.Controller.Rewards;
using Adventure.Client.Utils;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using AdvGame.View.Forms.Prompt;
using DogSE.Library.Util;
using System;
using UnityEngine;

namespace AdvGame.View.Forms.Trade
{
    class FrmUnlockTrade : FrmRecordClient
    {
        private readonly FormComponentManager components = new FormComponentManager();

        /// <summary>
        /// txtColor is used for the introduction text, and txtColor2 for the cost label.
        /// </summary>
        UnityEngine.Color txtColor = new UnityEngine.Color(0.3137255f, 0.2509804f, 0.13333334f);
        UnityEngine.Color txtColor2 = new UnityEngine.Color(0.54901963f, 0.27450982f, 0);
        string baseFolder = AdvGame.FScene.Content.FContent.PATH_UI + "商会解锁/";
        /// <summary>
        /// Folder for the resource icons, looked up by icon id.
        /// </summary>
        string baseFolder2 = AdvGame.FScene.Content.FContent.PATH_ICON;


        CImage m_background;
        /// <summary>
        /// Shows the cost. RefreshStatus rewrites its text and colour.
        /// </summary>
        CTextArea txtCost;
        CButtonZoom btnBack;
        /// <summary>
        /// Built with a normal image and a greyed image, and RefreshStatus toggles IsEnable.
        /// </summary>
        CButtonZoom btnUnlock;

        public override string[] UsingImageRoot
        {
            get
            {
                return new string[] { baseFolder, baseFolder2 };
            }
        }


        
        /// <summary>
        /// The three background pieces are all placed at 0,0 and layered, while the form size is
        /// taken from the first piece alone.
        /// </summary>
        void InitForm()
        {
            FImage m_backImg=AdvGame.FScene.Content.FContent.LoadImage(baseFolder + "商会解锁底_p1.png");
            m_background = AdvGame.View.Components.ProgressBarExtend.CreateImage(this,m_backImg, 0, 0);
            AddChild(m_background);
            AddChild(AdvGame.View.Components.ProgressBarExtend.CreateImage(this,AdvGame.FScene.Content.FContent.LoadImage(baseFolder + "商会解锁底_p2.png"), 0, 0));
            AddChild(AdvGame.View.Components.ProgressBarExtend.CreateImage(this,AdvGame.FScene.Content.FContent.LoadImage(baseFolder + "商会解锁底_p3.png"), 0, 0));
            Width = m_backImg.Width;
            Height = m_backImg.Height;

            AddChild(ProgressBarExtend.CreateImage2(this,baseFolder + "商会文字_02.png", 326 , 356));
            AddChild(ProgressBarExtend.CreateImage2(this,baseFolder + "订单_02.png", 221 , 489));
            AddChild(ProgressBarExtend.CreateImage2(this,baseFolder + "奖励_02.png", 450 , 489));


            CImage img = new CImage(this);
            // The order and reward icons come from template icon ids and are centred on (251, 599)
            // and (479, 599).
            img.Image = FContent.LoadImage(baseFolder2 + Adventure.Client.Entity.Template.Global.GlobalTemplate.TradeTask.TradeTaskCostResIconId.ToString() + ".png");
            img.SetXY(251 - img.Image.Width / 2, 599 - img.Image.Height / 2);
            AddChild(img);


            CImage img2 = new CImage(this);
            img2.Image = FContent.LoadImage(baseFolder2 + Adventure.Client.Entity.Template.Global.GlobalTemplate.TradeTask.TradeTaskRewardResIconId.ToString() + ".png");
            img2.SetXY(479 - img2.Image.Width / 2, 599 - img2.Image.Height / 2);
            AddChild(img2);



            CTextArea t1 = ProgressBarExtend.CreateMultiLineTextArea(this, 180, 745, 370);
            t1.FontColor = txtColor;
            t1.Text = Lang.Trans("商会.商会介绍");
            AddChild(t1);

            AddChild(ProgressBarExtend.CreateTextArea(this, 180, 868, Lang.Trans("开启商会将花费"), txtColor2, 110));


            // The cost icon is added only when the resource template is found, but the cost text
            // is added either way.
            Adventure.Client.Entity.Template.IResouceTemplate resouceTemplate = Adventure.Client.Entity.Template.Templates.GetResouceTemplate(Adventure.Client.Entity.Template.Global.GlobalTemplate.TradeTask.UnlockTradeTaskCostResId);
            if (resouceTemplate != null)
            {
                img = new CImage(this);
                img.Image = AdvGame.FScene.Content.FContent.LoadImage(baseFolder2 + resouceTemplate.IconId + ".png");
                img.SetXY(379 - img.Image.Width / 2, 884 - img.Image.Height / 2);
                AddChild(img);
            }
            txtCost = ProgressBarExtend.CreateTextArea(this, 400, 868, 110);
            txtCost.Text = Adventure.Client.Entity.Template.Global.GlobalTemplate.TradeTask.UnlockTradeTaskCostResCount.ToString();
            AddChild(txtCost);


            btnBack = new CButtonZoom(this, AdvGame.FScene.Content.FContent.LoadImage(baseFolder + "取消.png"));
            btnBack.SetXY(150, 966);
            AddChild(btnBack);

            btnUnlock = new CButtonZoom(this, AdvGame.FScene.Content.FContent.LoadImage(baseFolder + "确定.png"), AdvGame.FScene.Content.FContent.LoadImage(baseFolder + "确定-灰色.png"));
            btnUnlock.SetXY(407, 966);
            AddChild(btnUnlock);


        }

        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        /// <summary>
        /// InitForm must run first, because the buttons subscribed below are created there.
        /// </summary>
        public FrmUnlockTrade(Game game)
            : base(game)
        {
            InitForm();
            // With a LOGIC_HEIGHT of 1280, for example, this gives (1280 - 690) / 2 - 330 = -35.
            Y = (AdvGame.Game.LOGIC_HEIGHT - 690f) / 2f - 330f;
            btnBack.Click += new EventHandler(btnBack_Click);
            btnUnlock.Click += new EventHandler(btnUnlock_Click);
            
            // Subscribed once for the life of the form. Failure results are floated as their
            // description.
            GameCenter.Controller.TradeTask.UnlockTradeTaskEvent += (s, e) =>
            {
                if (e.Result == Adventure.Client.Entity.TradeTasks.UnlockTradeTaskResult.Success)
                {
                    FrmPromptRewardUnlock frm = this.Game.FrmPromptRewardUnlock;
                    RewardResultEventArgs result = new RewardResultEventArgs();
                    // The reward shown is the trade house menu being opened, not a resource amount.
                    result.ViewRewards = new Adventure.Client.Entity.Adventure.ViewReward[]
                        {
                            new Adventure.Client.Entity.Adventure.ViewReward()
                            {
                                Type  = Adventure.Client.Entity.Template.RewardEventType.UnlockMenu ,
                                Param1 = (int)Adventure.Client.Entity.Character.MenuTypes.TradeHouse
                            }
                        };
                    // The prompt receives the reward list together with a translated explanation.
                    result.Context = Lang.Trans("商会解锁奖励说明");
                    frm.SetData(result);
                    this.Game.FrmPromptRewardUnlock.ShowDialog();
                    // The callback returns false while the reward prompt or the loading form is
                    // visible. Otherwise it closes this panel and returns true.
                    AdvGame.Game.Invoke((o) =>
                    {
                        if (this.Game.FrmPromptRewardUnlock.IsVisable || this.Game.FrmLoading.IsVisable)
                        {
                            return false;
                        }
                        SelfClose();
                        return true;
                    });
                }
                else
                {
                    FrmMessage.Float(UIUtils.GetEnumDescription(e.Result));
                }
            };

        }

        /// <summary>
        /// Starts the panel two heights above its place before making it visible and modal.
        /// </summary>
        internal void SelfShow()
        {
            Modal = true;
            OffsetY = -(Height * 2);
            IsVisable = true;
        }
        /// <summary>
        /// The status is refreshed before the slide-in. The rate tweens from 1 to 0 over 680 ms
        /// with a Back ease, so OffsetY moves from -Height to 0, and OnLoaded runs once it settles.
        /// </summary>
        protected override void OnShowed()
        {
            RefreshStatus();
            AdvGame.FScene.TweenLite.TweenLite.To(1, 0, 1000*0.68f, AdvGame.FScene.TweenLite.Back.EaseInOut,
                (float rate2) =>
                {
                    OffsetY = (int)(-Height * rate2);
                },
                () =>
                {
                    OffsetY = 0;
                    OnLoaded();
                });
            base.OnShowed();
        }
        /// <summary>
        /// Sends the request only. The result arrives through UnlockTradeTaskEvent.
        /// </summary>
        private void btnUnlock_Click(object sender, EventArgs e)
        {
            GameCenter.Controller.TradeTask.UnlockTradeTaskRequest();
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            SelfClose();
        }

        /// <summary>
        /// Used by both cancel and a successful unlock. The panel stays visible while OffsetY eases
        /// linearly to -Height over 680 ms, then hides.
        /// </summary>
        private void SelfClose()
        {
            IsVisable = true;
            AdvGame.FScene.TweenLite.TweenLite.To(0, 1, 1000*0.68f, AdvGame.FScene.TweenLite.Linear.EaseIn,
                         (float rate2) =>
                         {
                             OffsetY = (int)(-Height * rate2);
                         },
                    () =>
                    {
                        IsVisable = false;
                    });
        }

        /// <summary>
        /// Equal amounts are enough. For example, with a cost of 100, a bag of 80 turns the text
        /// red and disables the button, while a bag of 100 turns it white and enables it.
        /// </summary>
        private void RefreshStatus()
        {
            int cost = Adventure.Client.Entity.Template.Global.GlobalTemplate.TradeTask.UnlockTradeTaskCostResCount;
            txtCost.Text = cost.ToString();
            int suo=GameCenter.Controller.Bag.GetResouce(Adventure.Client.Entity.Template.Global.GlobalTemplate.TradeTask.UnlockTradeTaskCostResId);
            if (cost > suo)
            {
                txtCost.FontColor =ProgressBarExtend.GetColor(DefaultColor.资源不足红色);
                btnUnlock.IsEnable = false;
            }
            else
            {
                txtCost.FontColor = UnityEngine.Color.white;
                btnUnlock.IsEnable = true;
            }
        }

        public override FrmType Type
        {
            get { return FrmType.Top; }
        }

        /// <summary>
        /// RefreshStatus runs every frame, so the button follows bag changes while the panel is
        /// open.
        /// </summary>
        protected override void OnUpdate(int milliseconds)
        {
            components.Update(milliseconds);
            RefreshStatus();
        }

        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
        }

        public override WimdowsType WimdowsType
        {
            get { return WimdowsType.UnlockTrade; }
        }
    }
}
