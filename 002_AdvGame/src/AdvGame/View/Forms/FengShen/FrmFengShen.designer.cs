using Adventure.Client.Entity.Common;
using Adventure.Client.Utils;
using AdvGame.FScene;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.View.Components;
using AdvGame.View.Forms.FengShen.Components;
using AdvGame.View.Forms.HeroView.Components;
using DogSE.Library.Util;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AdvGame.View.Forms.FengShen
{
    internal class FrmFengShen : FrmRecordClient
    {
        #region UI组件


        private CImage m_background;
        private CButtonZoom m_btnClose;
        private CButtonZoom m_btnRule;

        private CImage m_imgTime;
        private CTextArea m_txtSendReward;
        private CTextCountdown labLessTime;
        private CButtonZoom btnGetReward;
        private CImage imgCanGetReward;

        private CImage m_imgHeroBorder;
        private CImage colorImg;
        private CImage topOne;
        private FSprite m_spriteHero;
        private CTextArea m_txtName;
        private CTextArea m_txtRanking;
        private CTextArea m_txtHP;

        private CImage m_imgRanking;
        private CImage m_imgHP;
        private CTextArea m_Ranking;
        private CTextArea m_HP;
        private CTextArea m_strHighestRanking;
        private CCenterTextArea m_highestRanking;

        private CImage m_fightCountBG;
        private CStartProgressBar m_proFightCnt;
        private CButtonZoom m_btnAddFightCnt;
        private CButtonZoom m_btnRanking;
        private CButtonZoom m_btnDefend;
        private CImage m_imgDefendDot;
        private CButtonZoom m_btnChangeFightPlayer; //换一批

        private readonly Color cSpellCanColor = new Color(1 / 255f, (float)124 / 255, 10f / 255);
        private readonly Color cSpellNoCanColor = new Color((float)107 / 255, (float)48 / 255, (float)154 / 255);
        private readonly List<ComponentBase> combinationSpellComponent = new List<ComponentBase>();



        public override FrmType Type
        {
            get
            {
                return FrmType.FillScreen;
            }
        }

        public override WimdowsType WimdowsType
        {
            get
            {
                return WimdowsType.FengShen;
            }
        }

        #endregion

        #region 其它组件

        private CFightPlayer[] fightPlayer;
        #endregion

        #region 私有变量

        private FormComponentManager components = new FormComponentManager();

        private string baseFolder = FContent.PATH_UI + "封神之阶/";

        private Color levelColor = new Color((float)255 / 255, (float)230 / 255, (float)136 / 255);
        private Color weaponLevelColor = new Color((float)186 / 255, (float)66 / 255, (float)3 / 255);
        private Color spellNameColor = new Color((float)30 / 255, (float)119 / 255, (float)123 / 255);
        private Color spellDescriptionColor = new Color((float)105 / 255, (float)96 / 255, (float)55 / 255);
        #endregion

        #region 构造

        public FrmFengShen(Game game)
            : base(game)
        {
            InitForm();
            m_btnAddFightCnt.Click += new System.EventHandler(m_btnAddFightCnt_Click);
            m_btnRanking.Click += new System.EventHandler(m_btnRanking_Click);
            m_btnDefend.Click += new System.EventHandler(m_btnDefend_Click);
            m_btnChangeFightPlayer.Click += new System.EventHandler(m_btnChangeFightPlayer_Click);
            btnGetReward.Click += new System.EventHandler(btnGetReward_Click);

            GameCenter.Controller.FS.ChallengeRet += new System.EventHandler<Adventure.Client.Logic.Controller.FS.ChallengeResultEventArgs>(FS_ChallengeRet);
            GameCenter.Controller.FS.RefreshFSPlayerRet += new System.EventHandler<Adventure.Client.Logic.Controller.FS.RefreshFSPlayerResultEventArgs>(FS_RefreshFSPlayerRet);
            GameCenter.Controller.FS.SyncChallengeLogs += new System.EventHandler<Adventure.Client.Logic.Controller.FS.SyncChallengeLogsEventArgs>(FS_SyncChallengeLogs);
            GameCenter.Controller.FS.UpdateMaxRank += new System.EventHandler<Adventure.Client.Logic.Controller.FS.UpdateMaxRankEventArgs>(FS_UpdateMaxRank);
            GameCenter.Controller.FS.RecieveFSRankRewardRet += new System.EventHandler<Adventure.Client.Logic.Controller.FS.RecieveFSRankRewardResultEventArgs>(FS_RecieveFSRankRewardRet);
            GameCenter.Controller.FS.AddChallengeNumRet += new System.EventHandler<Adventure.Client.Logic.Controller.FS.AddChallengeNumResultEventArgs>(FS_AddChallengeNumRet);
            GameCenter.Controller.FS.SyncFSData += new EventHandler(FS_SyncFSData);
        }

        void FS_SyncFSData(object sender, EventArgs e)
        {
            this.Bind();
        }


        void FS_AddChallengeNumRet(object sender, Adventure.Client.Logic.Controller.FS.AddChallengeNumResultEventArgs e)
        {
            if (e.Result == Adventure.Client.Entity.FS.AddChallengeNumResult.Success)
            {
                this.Bind();
            }
            else
            {
                FrmMessage.Float(e.Result.GetEnumDescription(), 2000, null, null, null, 380, true);
            }
        }

        void FS_RecieveFSRankRewardRet(object sender, Adventure.Client.Logic.Controller.FS.RecieveFSRankRewardResultEventArgs e)
        {
            if (e.Result == Adventure.Client.Entity.FS.RecieveFSRankRewardResultType.Success)
            {
                labLessTime.SetLessTimeSec((int)(GameCenter.Controller.Model.FSPlayer.NextGetRankRewardTime - DogSE.Library.Time.OneServer.NowTime).TotalSeconds);
                labLessTime.IsVisval = true;
                m_imgTime.IsVisval = true;
                m_txtSendReward.Text = Lang.Trans("奖励发送倒计时");
                btnGetReward.IsVisval = false;
                btnGetReward.IsEnable = false;
                imgCanGetReward.IsVisval = false;
            }
            else
            {
                FrmMessage.Float(e.Result.GetEnumDescription(), 2000, null, null, null, 380, true);
            }
        }

        void btnGetReward_Click(object sender, EventArgs e)
        {
            if (!GameCenter.Controller.Model.FSPlayer.IsGetRankReward)
            {
                GameCenter.Controller.FS.RecieveFSRankReward();
            }
        }

        void FS_UpdateMaxRank(object sender, Adventure.Client.Logic.Controller.FS.UpdateMaxRankEventArgs e)
        {
            Func<int, bool> temp = delegate(int o)
            {
                if (this.Game.FrmFight.IsVisable || this.Game.FrmLoading.IsVisable)
                {
                    return false;
                }
                this.Game.FrmHighestRank.SetData(e);
                m_highestRanking.Text = GameCenter.Controller.Model.FSPlayer.HeightRank.ToString();
                return true;
            };
            Game.Invoke(temp, null);
        }

        void m_btnChangeFightPlayer_Click(object sender, EventArgs e)
        {
            GameCenter.Controller.FS.RefreshFSPlayer();
            this.Bind();
        }

        void FS_SyncChallengeLogs(object sender, Adventure.Client.Logic.Controller.FS.SyncChallengeLogsEventArgs e)
        {
        }

        void FS_RefreshFSPlayerRet(object sender, Adventure.Client.Logic.Controller.FS.RefreshFSPlayerResultEventArgs e)
        {
            if (e.Result == Adventure.Client.Entity.FS.RefreshFSResult.Success)
            {
                this.Bind();
            }
            else
            {
                FrmMessage.Float(e.Result.GetEnumDescription(), 2000, null, null, null, 380, true);
            }
        }

        void FS_ChallengeRet(object sender, Adventure.Client.Logic.Controller.FS.ChallengeResultEventArgs e)
        {
            if (e.Result == Adventure.Client.Entity.FS.ChallengeResult.Success)
            {
                this.Bind();
            }
            else
            {
                FrmMessage.Float(e.Result.GetEnumDescription(), 2000, null, null, null, 380, true);
            }
        }


        /// <summary>
        /// 防守记录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void m_btnDefend_Click(object sender, EventArgs e)
        {
            this.Game.FrmDefendRecord.SetData();
        }

        /// <summary>
        /// 排行榜
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void m_btnRanking_Click(object sender, EventArgs e)
        {
            GameCenter.Controller.PlayerOrder.GetPlayersLastOrder();
            GameCenter.Controller.PlayerOrder.GetFriendOrder();
            GameCenter.Controller.PlayerOrder.GetFSOrder();

            this.Game.FrmPlayerOrder.InitForm(2);
            this.Game.FrmPlayerOrder.returnWhere = 1;
            this.Game.FrmPlayerOrder.Show();
        }

        /// <summary>
        ///  增加挑战次数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void m_btnAddFightCnt_Click(object sender, EventArgs e)
        {
            var player = GameCenter.Controller.Model.Player;
            int maxCount = player.VipLevelTemplate.DayofAddFSChallengeCount;
            int alreadyCount = GameCenter.Controller.Model.FSPlayer.TodayBuyAddChallengeCount;
            int ingotCost = Adventure.Client.Entity.Template.Global.GlobalTemplate.FS.AddChallengeNumCost[alreadyCount];
            var ingot = GameCenter.Controller.Model.Res.Ingot;

            if (maxCount - alreadyCount > 0)
            {
                if (ingot >= ingotCost)
                {
                    FrmMessage.Popup(Lang.TransFormat("封神之阶.增加挑战次数.元宝足够.元宝{0}", ingotCost),
                        PopupStyle.OKCannecl,
                        delegate(bool result)
                        {
                            if (result)
                            {
                                GameCenter.Controller.FS.AddChallengeNum();
                            }
                        });
                }
                else
                {
                    FrmMessage.Popup(Lang.TransFormat("封神之阶.增加挑战次数.元宝不足.元宝{0}", ingotCost),
                        PopupStyle.OKCannecl,
                        delegate(bool result)
                        {
                            if (result)
                            {
                                this.Game.FrmRechargeRecords.Show();
                            }
                        });
                }

            }
            else
            {
                if (player.VipLevelTemplate == Adventure.Client.Entity.Template.Templates.VipLevelTemplate[Adventure.Client.Entity.Template.Templates.VipLevelTemplate.Count - 1])
                {
                    FrmMessage.Popup(Lang.TransFormat("封神之阶.增加挑战次数.VIP已满级{0}", player.VipLevelTemplate.VipLevel), PopupStyle.OK, null);
                }
                else
                {
                    FrmMessage.Popup(Lang.TransFormat("封神之阶.增加挑战次数.升级VIP{0}", player.VipLevelTemplate.VipLevel),
                         PopupStyle.OKCannecl,
                         delegate(bool result)
                         {
                             if (result)
                             {
                                 this.Game.FrmRechargeRecords.Show();
                             }
                         });
                }
            }

        }

        public void CheckDefendDot()
        {
            m_imgDefendDot.IsVisval = GameCenter.Controller.FS.CanGetDefenceReward();
        }

        /// <summary>
        /// 数据绑定
        /// </summary>
        private void Bind()
        {
            this.components.RemoveByType(typeof(FSprite));

            var mainHero = GameCenter.Controller.Model.HeroTeam.MainHero;
            string qualityTypePng = mainHero.Quality.GetQualityTypePng();
            if (qualityTypePng != null)
            {
                this.colorImg.Image = FContent.LoadImage(this.baseFolder + qualityTypePng);
            }

            this.m_spriteHero = FSprite.CreateSpriteByID(mainHero.IconId,this);
            m_spriteHero.SetXY(colorImg.X + 50, colorImg.Y + 80);
            AddChild(m_spriteHero);

            m_txtName.Text = mainHero.Name;
            m_HP.Text = GameCenter.Controller.Model.HeroTeam.MaxHP.ToString();
            m_highestRanking.Text = GameCenter.Controller.Model.FSPlayer.HeightRank.ToString();
            m_Ranking.Text = GameCenter.Controller.Model.FSPlayer.Rank.ToString();
            int less = GameCenter.Controller.Model.FSPlayer.LessChallengeCount;
            m_proFightCnt.CurrentValue = less;
            if (less <= 0)
            {
                m_btnAddFightCnt.IsVisval = true;
                m_btnAddFightCnt.IsEnable = true;
            }
            else
            {
                m_btnAddFightCnt.IsVisval = false;
                m_btnAddFightCnt.IsEnable = false;
            }


            List<Adventure.Client.Entity.FS.FightTarget> listTards = GameCenter.Controller.Model.FSPlayer.FightPlayers;
            for (int i = 0; i < 3; i++)
            {
                fightPlayer[i].IsVisval = false;
                fightPlayer[i].IsEnable = false;
            }
            for (int i = 0; i < listTards.Count; i++)
            {
                fightPlayer[i].SetFightInfo(listTards[i]);
            }

            double delay = (GameCenter.Controller.Model.FSPlayer.NextGetRankRewardTime - DogSE.Library.Time.OneServer.NowTime).TotalSeconds;
            labLessTime.SetLessTimeSec((int)delay);

            if (GameCenter.Controller.Model.FSPlayer.Rank == 1)
            {
                topOne.IsVisval = true;
                m_btnChangeFightPlayer.IsVisval = false;
            }
            else
            {
                topOne.IsVisval = false;
                m_btnChangeFightPlayer.IsVisval = true;
            }
        }

        protected override bool OnShowing()
        {
            if (GameCenter.Controller.Model.FSPlayer.FightPlayers.Count == 0)
            {
                GameCenter.Controller.FS.RefreshFSPlayer();
            }
            GameCenter.Controller.FS.OpenFS();
            this.Bind();
            return base.OnShowing();
        }

        protected override void OnUpdate(int milliseconds)
        {
            if (labLessTime.IsTimeOver() && UnityEngine.Time.frameCount % 30 == 0)
            {
                double delay = (GameCenter.Controller.Model.FSPlayer.NextGetRankRewardTime - DogSE.Library.Time.OneServer.NowTime).TotalSeconds;
                labLessTime.SetLessTimeSec((int)delay);
                GameCenter.Controller.FS.OpenFS();
            }
            if (!GameCenter.Controller.Model.FSPlayer.IsGetRankReward)
            {
                btnGetReward.IsVisval = true;
                btnGetReward.IsEnable = true;
                imgCanGetReward.IsVisval = true;
                m_imgTime.IsVisval = false;
                labLessTime.IsVisval = false;
                m_txtSendReward.Text = Lang.Trans("奖励倒计时完成");
            }
            else
            {
                btnGetReward.IsVisval = false;
                btnGetReward.IsEnable = false;
                imgCanGetReward.IsVisval = false;
                m_imgTime.IsVisval = true;
                labLessTime.IsVisval = true;
                m_txtSendReward.Text = Lang.Trans("奖励发送倒计时");
            }

            CheckDefendDot();
            components.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            components.Draw(g);
        }


        /// <summary>
        /// 没有挑战次数
        /// </summary>
        internal void NoChallengeCount()
        {
            this.m_btnAddFightCnt_Click(null, null);
        }

        private void AddChild(ComponentBase c)
        {
            components.Add(c);
        }

        #endregion

        public override string[] UsingImageRoot
        {
            get
            {
                return new string[] { baseFolder };
            }
        }

        private void InitForm()
        {
            //对话框标题栏的大小
            int barHeight = 71;

            var tmp = FContent.LoadImage(baseFolder + "BG Panel.png");
            this.Width = tmp.Width;
            this.Height = tmp.Height;
            this.X = (Game.LOGIC_WIDTH - Width) / 2f;
            this.Y = (Game.LOGIC_HEIGHT - Height) / 2f;

            //背景
            m_background = ProgressBarExtend.CreateImage(this, tmp, 0, 0);
            AddChild(m_background);

            //巅峰1
            topOne = ProgressBarExtend.CreateImage2(this, baseFolder + "巅峰排名.png", 30,440);
            topOne.IsVisval = false;
            AddChild(topOne);

            //任务对话按钮大小 100
            int sealHeight = 1026 + barHeight - 50;

            //返回按钮
            m_btnClose = new CButtonZoom(this, FContent.LoadImage(baseFolder + "BackButton.png"));
            m_btnClose.SetXY(80, sealHeight - 120);
            AddChild(m_btnClose);
            m_btnClose.Click += delegate
            {
                Game.FrmMyBase.Show();
            };

            //规则按钮
            m_btnRule = new CButtonZoom(this, FContent.LoadImage(baseFolder + "规则说明.png"));
            m_btnRule.SetXY(590, 50);
            AddChild(m_btnRule);
            m_btnRule.Click += delegate
            {
                this.Game.FrmFSRule.ShowDialog();
            };

            //换一批
            m_btnChangeFightPlayer = new CButtonZoom(this, FContent.LoadImage(baseFolder + "change.png"));
            m_btnChangeFightPlayer.SetXY(m_btnClose.X + 240 + 90, m_btnClose.Y + 20);
            AddChild(m_btnChangeFightPlayer);


            //倒计时背景
            var tmp1 = FContent.LoadImage(baseFolder + "倒计时底_03.png");
            m_imgTime = ProgressBarExtend.CreateImage(this, tmp1, m_background.X + m_background.Image.Width - tmp1.Width - 20, m_background.Y + 140);
            AddChild(m_imgTime);

            //倒计时
            labLessTime = new CTextCountdown(this);
            labLessTime.SetXY(m_imgTime.X + 50, m_imgTime.Y + 3);
            labLessTime.TimeType = AdvGame.View.Components.TimeType.useHours;
            AddChild(labLessTime);

            //发送奖励倒计时
            m_txtSendReward = ProgressBarExtend.CreateTextArea(this, m_imgTime.X + m_imgTime.Image.Width + 10, m_imgTime.Y + 5, 110);
            m_txtSendReward.FontColor = new Color(91f / 255, 81f / 255, 47f / 255);
            m_txtSendReward.Text = Lang.Trans("奖励发送倒计时");
            m_txtSendReward.SetXY(m_imgTime.X - m_txtSendReward.GetTextSize().x - 5 , m_imgTime.Y + 5);
            AddChild(m_txtSendReward);

            //领取
            btnGetReward = new CButtonZoom(this, FContent.LoadImage(baseFolder + "领取.png"));
            btnGetReward.SetXY(m_imgTime.X, m_imgTime.Y - 10);
            AddChild(btnGetReward);

            tmp1 = FContent.LoadImage(baseFolder + "hint.png");
            imgCanGetReward = ProgressBarExtend.CreateImage(this, tmp1, btnGetReward.X + btnGetReward.Width - tmp1.Width / 2f, btnGetReward.Y-8);
            AddChild(imgCanGetReward);

            //头像底板
            m_imgHeroBorder = ProgressBarExtend.CreateImage(this, FContent.LoadImage(baseFolder + "avatar bar.png"), 50, 210);
            AddChild(m_imgHeroBorder);

            colorImg = ProgressBarExtend.CreateImage(this, null, m_imgHeroBorder.X + 20, m_imgHeroBorder.Y + 14);
            AddChild(colorImg);

            m_txtName = ProgressBarExtend.CreateTextArea(this, m_imgHeroBorder.X + m_imgHeroBorder.Image.Width + 10, m_imgHeroBorder.Y, 110);
            AddChild(m_txtName);

            //排名
            m_txtRanking = ProgressBarExtend.CreateTextArea(this, m_imgHeroBorder.X + m_imgHeroBorder.Image.Width + 10, m_imgHeroBorder.Y + 45, 110);
            m_txtRanking.Text = Lang.Trans("我的排名");
            AddChild(m_txtRanking);
            m_txtHP = ProgressBarExtend.CreateTextArea(this, m_imgHeroBorder.X + m_imgHeroBorder.Image.Width + 10, m_imgHeroBorder.Y + 90, 110);
            m_txtHP.Text = Lang.Trans("我的战力");
            AddChild(m_txtHP);


            m_imgRanking = ProgressBarExtend.CreateImage(this, FContent.LoadImage(baseFolder + "panel1.png"), m_txtRanking.X + m_txtRanking.Width + 10, m_txtRanking.Y - 2);
            AddChild(m_imgRanking);
            m_imgHP = ProgressBarExtend.CreateImage(this, FContent.LoadImage(baseFolder + "panel1.png"), m_txtRanking.X + m_txtRanking.Width + 10, m_txtHP.Y - 2);
            AddChild(m_imgHP);


            m_Ranking = ProgressBarExtend.CreateTextArea(this, m_imgRanking.X + 20, m_imgRanking.Y + 2, 110);
            m_Ranking.Text = GameCenter.Controller.Model.FSPlayer.Rank.ToString();
            AddChild(m_Ranking);
            m_HP = ProgressBarExtend.CreateTextArea(this, m_imgHP.X + 20, m_imgHP.Y + 2, 110);
            AddChild(m_HP);

            //历史最高
            m_strHighestRanking = ProgressBarExtend.CreateTextArea(this, m_txtName.X + m_txtName.Width + 80 - 9, m_txtName.Y, 110);
            m_strHighestRanking.Text = Lang.Trans("历史排名");
            AddChild(m_strHighestRanking);
            var temp = ProgressBarExtend.CreateImage(this, FContent.LoadImage(baseFolder + "panel2.png"), m_strHighestRanking.X + m_txtRanking.Width + 10, m_strHighestRanking.Y - 2);
            AddChild(temp);
            //排名
            m_highestRanking = ProgressBarExtend.CreateCenterTextArea(this,
                m_strHighestRanking.X + m_strHighestRanking.Width + 10 + 62,
                m_txtName.Y+m_txtName.GetTextHeight()/2, 110);
            m_highestRanking.Text = GameCenter.Controller.Model.FSPlayer.HeightRank.ToString();
            AddChild(m_highestRanking);

            m_strHighestRanking.FontColor = m_highestRanking.FontColor = levelColor;

            //挑战次数
            m_fightCountBG = ProgressBarExtend.CreateImage(this, FContent.LoadImage(baseFolder + "挑战次数panel.png"), m_imgHeroBorder.X - 20, m_imgHeroBorder.Y + m_imgHeroBorder.Image.Height + 32);
            AddChild(m_fightCountBG);
            m_proFightCnt = ProgressBarExtend.CreateAwakeProcess(this, "封神之阶/战斗次数1.png", "封神之阶/战斗次数2.png", (int)m_fightCountBG.X + 20, (int)m_fightCountBG.Y - 5);
            m_proFightCnt.Type = CProgressBarType.LeftToRight;
            m_proFightCnt.MaxValue = Adventure.Client.Entity.Template.Global.GlobalTemplate.FS.MaxChallengePlayerNum;
            m_proFightCnt.CurrentValue = GameCenter.Controller.Model.FSPlayer.LessChallengeCount;
            AddChild(m_proFightCnt);
            m_btnAddFightCnt = new CButtonZoom(this, FContent.LoadImage(baseFolder + "加.png"));
            m_btnAddFightCnt.SetXY(m_fightCountBG.X + m_fightCountBG.Image.Width - 15, m_fightCountBG.Y);
            AddChild(m_btnAddFightCnt);
            m_btnRanking = new CButtonZoom(this, FContent.LoadImage(baseFolder + "排行.png"));
            m_btnRanking.SetXY(m_fightCountBG.X + m_fightCountBG.Image.Width + 60 + 16, m_fightCountBG.Y);
            AddChild(m_btnRanking);
            m_btnDefend = new CButtonZoom(this, FContent.LoadImage(baseFolder + "防守.png"));
            m_btnDefend.SetXY(m_fightCountBG.X + m_fightCountBG.Image.Width + 60 + 140 + 16, m_fightCountBG.Y);
            AddChild(m_btnDefend);
            m_imgDefendDot = ProgressBarExtend.CreateImage(this, FContent.LoadImage(baseFolder + "hint.png"), m_btnDefend.X + 100 + 5, m_btnDefend.Y - 5);
            AddChild(m_imgDefendDot);
            //切磋
            fightPlayer = new CFightPlayer[3];
            for (int i = 0; i < fightPlayer.Length; i++)
            {
                fightPlayer[i] = new CFightPlayer(this);
                fightPlayer[i].SetXY(m_fightCountBG.X + 15, m_fightCountBG.Y + 95 + i * 145);
                AddChild(fightPlayer[i]);
            }
        }
    }
}
