/*
 * Result dialog for a finished adventure speed-up, driven by adventure controller events that the
 * constructor subscribes to. A failed result only floats a translated message. A reward event
 * fills the form through SetData and then opens it with ShowDialog. SetData writes the power
 * change, the exp and money rows, and a two-column grid of box rewards taken from a pool of
 * CRewardView instances that grows as needed. It then resizes and recenters the form to fit the
 * grid, and OnDraw draws the background at that height under the children.
 */
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Template;
using Adventure.Client.Logic.Controller.Adventure_c;
using Adventure.Client.Utils;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;
using DogSE.Library.Util;
using System;
using System.Collections.Generic;

namespace AdvGame.View.Forms.Adv
{
    /// <summary>
    /// 加速冒险.成功界面
    /// </summary>
    class FrmSpeedAdventureReward : FrmRecordClient
    {
        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        public override WimdowsType WimdowsType
        {
            get
            {
                return WimdowsType.SpeedAdventureReward;
            }
        }

        public override FrmType Type
        {
            get { return FrmType.Top; }
        }

        public override string[] UsingImageRoot
        {
            get { return new string[] { }; }
        }
        FormComponentManager components = new FormComponentManager();
        private string baseFolder = FContent.PATH_UI + "提示界面1280point/";

        private CButtonZoom btnOk;
        private FImage imgbackgound;
        private CDataListView gridRewardView;
        private CTextArea labHP;
        private CCenterTextArea labTitle;
        private CTextArea labEventRewardTitle;
        private CTextArea labGameBoxRewardTitle;
        private CRewardView rewardExp;
        private CRewardView rewardMoney;
        /// <summary>
        /// Pool of box reward views; entries past the current reward count stay in the list but are
        /// hidden.
        /// </summary>
        private List<CRewardView> boxRewards = new List<CRewardView>();

        public FrmSpeedAdventureReward(Game game)
            : base(game)
        {
            InitForm();
            // Subscribed in the constructor, so a reward event opens the form even while it is
            // hidden.
            GameCenter.Controller.Adventure.SpeedAdventureReward += this.OnSpeedAdventureReward;
            GameCenter.Controller.Adventure.SpeedAdventureResult += Adventure_SpeedAdventureResult;
        }

        private void Adventure_SpeedAdventureResult(object sender, SpeedAdventureResultEventArgs e)
        {
            // Only failures produce output here; success is shown through the reward event.
            if (e.Result != SpeedAdventureResult.Success)
            {
                FrmMessage.Float(UIUtils.GetEnumDescription(e.Result), 2000, null, null, null, 380f, true);
            }
        }

        private void OnSpeedAdventureReward(object sender, SpeedAdventureRewardEventArgs e)
        {
            // Data is set before ShowDialog so the form opens already sized for the current
            // reward.
            SetData(e.Reward);
            ShowDialog();
        }

        private void SetData(SpeedAdventureReward reward)
        {

            // For example, 1000 before and 1200 after shows "1000 → 1200 (+200)".
            labHP.Text = Lang.TransFormat("战斗力：{0} → {1}（+{2}）", reward.BeforeHp, reward.AfterHp, reward.AfterHp - reward.BeforeHp);
            rewardExp.SetDate(new ViewReward { Type = RewardEventType.Exp, Param2 = reward.Exp });
            // Money is passed as a Property reward, so CRewardView resolves resource template 1
            // for its name and icon.
            rewardMoney.SetDate(new ViewReward { Type = RewardEventType.Property, Param1 = 1, Param2 = reward.Money });

            //宝箱显示
            labGameBoxRewardTitle.Text = Lang.TransFormat("获得 {0} 个宝箱奖励：", reward.OpenGameBoxCount);

            // i is shared by both loops: the first fills views up to the reward count, and the
            // second hides the remaining pooled views.
            int i = 0;
            for (; i < reward.GameBoxRewards.Length; i++)
            {
                CRewardView v;
                if (i < boxRewards.Count)
                {
                    v = boxRewards[i];
                }
                else
                {
                    v = new CRewardView(this);
                    // New views are positioned only when created: even indices go in the left
                    // column and odd ones in the right, two per row, with rows 60 apart. For
                    // example, i = 3 goes right in row 1, at Y = 60 + 240 + 40 = 340 with the
                    // title at Y 240.
                    v.X = i % 2 == 0 ? labGameBoxRewardTitle.X - 10 : labGameBoxRewardTitle.X + 276;
                    v.Y = (i / 2) * 60 + labGameBoxRewardTitle.Y + 40;

                    AddChild(v);
                    boxRewards.Add(v);
                }
                v.SetDate(reward.GameBoxRewards[i]);
                v.IsVisval = true;

            }

            for (; i < boxRewards.Count; i++)
            {
                boxRewards[i].IsVisval = false;
            }

            // Row count rounded up: 3 rewards give 2 rows and 0 rewards give 0.
            int gameBoxLineCount = (reward.GameBoxRewards.Length / 2) + (reward.GameBoxRewards.Length % 2 == 1 ? 1 : 0);
            // With the title at 240 and 2 rows, 240 + 40 + 60 + 120 + 20 = 480, which puts OK at
            // 414, below the grid.
            int formh = (int)labGameBoxRewardTitle.Y + 40 + 60 + gameBoxLineCount * 60 + 20;
            Height = formh;
            btnOk.Y = formh - 70 + 4;
            // Recentred vertically on every call because the height changes with the reward count;
            // X was set once in InitForm because the width does not change.
            Y = (Game.LOGIC_HEIGHT - this.Height) / 2f - 10;
        }

        private void InitForm()
        {
            // The background image sets the form width; the height is set per reward in SetData.
            imgbackgound = FContent.LoadImage(baseFolder + "公共底板.png");
            this.Width = imgbackgound.Width;
            this.X = (Game.LOGIC_WIDTH - this.Width) / 2f;

            labTitle = ProgressBarExtend.CreateCenterTextArea(this, 345f, 24f, 110);
            labTitle.FontColor = new UnityEngine.Color(80 / 255f, 64 / 255f, 34 / 255f);
            labTitle.Text = Lang.Trans("加速冒险");
            this.AddChild(labTitle);

            labHP = ProgressBarExtend.CreateTextArea(this, 80f, 88, 110);
            labHP.FontColor = new UnityEngine.Color(150 / 255f, 55 / 255f, 1 / 255f);
            this.AddChild(labHP);

            labEventRewardTitle = ProgressBarExtend.CreateTextArea(this, 80f, 128, 110);
            labEventRewardTitle.FontColor = new UnityEngine.Color(216 / 255f, 108 / 255f, 2 / 255f);
            labEventRewardTitle.Text = Lang.Trans("获得冒险奖励：");
            AddChild(labEventRewardTitle);

            rewardExp = new CRewardView(this);
            rewardExp.X = labEventRewardTitle.X - 10;
            rewardExp.Y = labEventRewardTitle.Y + 40;
            this.AddChild(rewardExp);

            rewardMoney = new CRewardView(this);
            rewardMoney.X = rewardExp.X + 286;
            rewardMoney.Y = rewardExp.Y;
            AddChild(rewardMoney);

            // Its Y of 240 anchors the box grid and the form height computed in SetData.
            labGameBoxRewardTitle = ProgressBarExtend.CreateTextArea(this, 80, 240, 110);
            labGameBoxRewardTitle.FontColor = new UnityEngine.Color(216 / 255f, 108 / 255f, 2 / 255f);
            this.AddChild(labGameBoxRewardTitle);

            btnOk = new CButtonZoom(this, FContent.LoadImage(baseFolder + "确定.png"));
            btnOk.X = 260;
            // btnOk gets no Y here; SetData places it once the height is known.
            btnOk.Click += (s, e) => Close();
            this.AddChild(btnOk);
        }

        protected override void OnUpdate(int milliseconds)
        {
            components.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            // Drawn with the Height from SetData so the background follows the number of box rows;
            // children are drawn on top.
            g.ScaleYDraw(imgbackgound, X, Y, 260, 180, Height, 0, null);
            components.Draw(g);
        }
    }
}
