/*
 * A full-screen debug panel whose buttons each send one or more text commands through
 * GameCenter.Controller.System.RunGMCommand, most of them closing the panel afterwards. The
 * constructor calls InitForm, which builds every control once and registers it with the
 * FormComponentManager through AddChild. OnUpdate and OnDraw only forward to that manager, so a
 * control that is never passed to AddChild is neither updated nor drawn. Buttons built from the
 * int tables carry their command argument in Tag, and shared handlers unbox it back to int. Some
 * handlers leave the panel open or open another form instead of closing it.
 */
using System;
using UnityEngine;
using Adventure.Client.Entity;
using AdvGame.FScene;
using AdvGame.FScene.Graphics;
using AdvGame.FScene.Content;
using AdvGame.View;
using AdvGame.View.Forms;
using AdvGame.View.Components;
using AdvGame.View.Forms.HeroView.Components;

namespace AdvGame.View.Forms.GM
{
    class FrmGMMain : FrmBase
    {
        /// <summary>
        /// Each array is sized from the row count of its matching int table in InitForm and filled
        /// in row order, so its length follows that table.
        /// </summary>
        private CButton[] m_addMoneyButton;
        private CButton[] m_fightBattlefieldButton;
        private CButton[] m_huizhangButton;
        private CButton[] m_additemButton;
        /// <summary>
        /// Single buttons kept as fields; the rest of the panel's buttons are locals, reachable
        /// afterwards only through the component manager and their own handlers.
        /// </summary>
        private CButton m_addStatue;
        private CButton m_addIngot;
        private CButton m_addHP;
        private CButton m_descHP;
        private CButton m_addDigLevel;
        private CButton m_addKuangshi;
        private CButton m_saveMiningMapToCSV;

        public override FrmType Type
        {
            get
            {
                return FrmType.FillScreen;
            }
        }

        /// <summary>
        /// Owns every child control: InitForm fills it through AddChild, and OnUpdate and OnDraw
        /// drive it every frame.
        /// </summary>
        FormComponentManager components = new FormComponentManager();

        public FrmGMMain(Game game)
            : base(game)
        {
            // All controls are built here once, so the layout and handlers stay fixed for the
            // form's lifetime.
            InitForm();
        }

        protected override void OnUpdate(int milliseconds)
        {
            // Forwards the frame's elapsed milliseconds to every registered child, which is how
            // the buttons get updated.
            components.Update(milliseconds);
        }

        protected override void OnDraw(FGraphics g)
        {
            // The form draws nothing itself; everything visible comes from the registered
            // children.
            components.Draw(g);
        }

        private void OnFightClick(object sender, EventArgs e)
        {
            // Tag holds a boxed int set in InitForm; the unboxing cast throws InvalidCastException
            // if a button wired to this handler carries any other Tag type. For the row {178, 178,
            // 2004}, this sends "fight 2004".
            int id = (int)((CButton)sender).Tag;
            GameCenter.Controller.System.RunGMCommand(string.Format("fight {0}", id));
            // Closing after the command is the common pattern here; handlers without Close leave
            // the panel up so they can be clicked again.
            this.Close();
        }

        private void OnbtnAddExp(object sender, EventArgs e)
        {
            // The placeholder is filled with a constant, so this always sends "addexp 1000000".
            GameCenter.Controller.System.RunGMCommand(string.Format("addexp {0}", 1000000));
            this.Close();
        }
        private void OnBtnUnlockArtifact(object sender, EventArgs e)
        {
            // Runs i from 1 through 10 inclusive, so ten separate unlockartifact commands go out
            // in ascending order before the panel closes.
            for (int i = 1; i <= 10; ++i)
            {
                GameCenter.Controller.System.RunGMCommand(string.Format("unlockartifact {0}", i));
            }
            this.Close();
        }

        private void OnAddHuizhangClick(object sender, EventArgs e)
        {
            // Tag comes from the third column of value3. For example, 302 gives "addresource
            // 302,5": the resource id first, then the fixed count 5.
            int resourceId = (int)((CButton)sender).Tag;
            GameCenter.Controller.System.RunGMCommand(string.Format("addresource {0},5", resourceId));
            this.Close();
        }

        private void OnaddStatueClick(object sender, EventArgs e)
        {
            // The format string has no placeholders, so string.Format returns it unchanged; the
            // same holds for the other constant commands in this class.
            GameCenter.Controller.System.RunGMCommand(string.Format("addresource 5,5"));
            this.Close();
        }

        void m_descHP_Click(object sender, EventArgs e)
        {
            // Same magnitude as m_addHP_Click's argument but negative, so one click of each sends
            // opposite amounts.
            GameCenter.Controller.System.RunGMCommand(string.Format("addhp -2000000"));
            Close();
        }

        void m_addHP_Click(object sender, EventArgs e)
        {
            GameCenter.Controller.System.RunGMCommand(string.Format("addhp 2000000"));
            Close();
        }


        void m_addDigLevel_Click(object sender, EventArgs e)
        {
            GameCenter.Controller.System.RunGMCommand(string.Format("adddiglevel 5"));
            Close();
        }

        private void OnaddIngotClick(object sender, EventArgs e)
        {
            // Sends resource id 2 with a count of 9999.
            GameCenter.Controller.System.RunGMCommand(string.Format("addresource 2,9999"));
            this.Close();
        }

        private void OnBtnAddHero(object sender, EventArgs e)
        {
            GameCenter.Controller.System.RunGMCommand(string.Format("addrecruithero"));
            this.Close();
        }

        private void OnBtnGetReawrd(object sender, EventArgs e)
        {
            // Three ids travel in one comma-separated argument; the panel stays open so the
            // command can be repeated.
            GameCenter.Controller.System.RunGMCommand(string.Format("getreward 60001,50221,50222"));
        }

        private void OnBtnGetLevelReawrd(object sender, EventArgs e)
        {
            // No Close here, so the panel stays up after the command.
            GameCenter.Controller.System.RunGMCommand(string.Format("alllevelreward"));
        }

        private void OnBtnAddHero2(object sender, EventArgs e)
        {
            GameCenter.Controller.System.RunGMCommand(string.Format("addallhero "));
            this.Close();
        }

        private void OnbtnUnlockMenuClick(object sender, EventArgs e)
        {
            GameCenter.Controller.System.RunGMCommand(string.Format("unlockmenu"));
            this.Close();
        }

        private void OnbtnOfflineReward(object sender, EventArgs e)
        {
            // Also leaves the panel open.
            GameCenter.Controller.System.RunGMCommand(string.Format("offlinereward"));
        }

        void m_addKuangshi_Click(object sender, EventArgs e)
        {
            // Seventeen commands, one for each resource id from 100 to 116 and each adding 100,
            // sent in ascending id order before Close.
            GameCenter.Controller.System.RunGMCommand(string.Format("addresource 100,100"));
            GameCenter.Controller.System.RunGMCommand(string.Format("addresource 101,100"));
            GameCenter.Controller.System.RunGMCommand(string.Format("addresource 102,100"));
            GameCenter.Controller.System.RunGMCommand(string.Format("addresource 103,100"));
            GameCenter.Controller.System.RunGMCommand(string.Format("addresource 104,100"));
            GameCenter.Controller.System.RunGMCommand(string.Format("addresource 105,100"));
            GameCenter.Controller.System.RunGMCommand(string.Format("addresource 106,100"));
            GameCenter.Controller.System.RunGMCommand(string.Format("addresource 107,100"));
            GameCenter.Controller.System.RunGMCommand(string.Format("addresource 108,100"));
            GameCenter.Controller.System.RunGMCommand(string.Format("addresource 109,100"));
            GameCenter.Controller.System.RunGMCommand(string.Format("addresource 110,100"));
            GameCenter.Controller.System.RunGMCommand(string.Format("addresource 111,100"));
            GameCenter.Controller.System.RunGMCommand(string.Format("addresource 112,100"));
            GameCenter.Controller.System.RunGMCommand(string.Format("addresource 113,100"));
            GameCenter.Controller.System.RunGMCommand(string.Format("addresource 114,100"));
            GameCenter.Controller.System.RunGMCommand(string.Format("addresource 115,100"));
            GameCenter.Controller.System.RunGMCommand(string.Format("addresource 116,100"));

            this.Close();
        }

        private void OnAddItemClick(object sender, EventArgs e)
        {
            // Tag comes from value4, so the first item button sends "additem 1201,3".
            int itemTempplateId = (int)((CButton)sender).Tag;
            GameCenter.Controller.System.RunGMCommand(string.Format("additem {0},3", itemTempplateId));
            this.Close();
        }

        private void OnAddMoneyClick(object sender, EventArgs e)
        {
            // Tag is the third column of value, 50000000 for its only row, giving "showmethemoney
            // 50000000".
            int money = (int)((CButton)sender).Tag;
            GameCenter.Controller.System.RunGMCommand(string.Format("showmethemoney {0}", money));
            this.Close();
        }

        /// <summary>
        /// The only path into components; anything created in InitForm but not passed here is never
        /// updated or drawn.
        /// </summary>
        private void AddChild(ComponentBase c)
        {
            this.components.Add(c);
        }

        public override string[] UsingImageRoot
        {
            get
            {
                // Lists only the default UI root, which is where both button images used in
                // InitForm are loaded from.
                return new[]
                {
                    FContent.PATH_DEFAULT_UI,                    
                };
            }
        }

        /// <summary>
        /// Lays controls out on a grid: columns mostly at X 46, 178, 310 and 442 (132 apart, with
        /// 450 in a few places), and rows from Y 66 downward, between 92 and 118 apart.
        /// Table-driven groups store each row as {x, y, argument}.
        /// </summary>
        private void InitForm()
        {
            // Both images are loaded once and shared by every button as its normal and pressed
            // faces.
            FImage btnImg = FContent.LoadImage(FContent.PATH_DEFAULT_UI + "21.png");
            FImage btnDownImg = FContent.LoadImage(FContent.PATH_DEFAULT_UI + "22.png");

            // Each row is {x, y, amount}. GetLength(0) gives the row count, so adding a row here
            // adds a money button with no other change.
            int[,] value =
            {
                {
                    46,66,50000000
                }
            };
            this.m_addMoneyButton = new CButton[value.GetLength(0)];
            for (int i = 0; i < this.m_addMoneyButton.Length; i++)
            {
                CButton ok = new CButton(this, btnImg, btnDownImg, null, 0);
                ok.X = value[i, 0];
                ok.Y = value[i, 1];

                int money = value[i, 2];
                ok.Text = string.Format("加金币", money);
                // Boxing the amount into Tag lets the single shared OnAddMoneyClick serve every
                // row.
                ok.Tag = money;
                ok.Click += this.OnAddMoneyClick;
                this.m_addMoneyButton[i] = ok;

                this.AddChild(ok);
            }

            CButton btnErrorguide = new CButton(this, btnImg, btnDownImg);
            btnErrorguide.X = 178;
            btnErrorguide.Y = 66;
            btnErrorguide.Text = "停新手引导";
            // Inline lambdas like this keep no field for the button; the component manager's
            // reference keeps it alive.
            btnErrorguide.Click += (o, e) =>
            {
                GameCenter.Controller.System.RunGMCommand("stopuserguid");
                this.Close();
            };
            this.AddChild(btnErrorguide);

            CButton btnItemall = new CButton(this, btnImg, btnDownImg);
            btnItemall.X = 310;
            btnItemall.Y = 66;
            btnItemall.Text = "加物品";
            btnItemall.Click += (o, e) =>
            {
                GameCenter.Controller.System.RunGMCommand("addallitem");
                this.Close();
            };
            this.AddChild(btnItemall);


            CButton btnGameBoxFull = new CButton(this, btnImg, btnDownImg);
            btnGameBoxFull.X = 442;
            btnGameBoxFull.Y = 66;
            btnGameBoxFull.Text = "宝箱全满";
            btnGameBoxFull.Click += (o, e) =>
            {
                GameCenter.Controller.System.RunGMCommand("gameboxfull");
                this.Close();
            };
            this.AddChild(btnGameBoxFull);


            // Rows are {x, y, battle id}. The id is both shown in the label and stored in Tag for
            // OnFightClick, so the first row labels and sends 2003.
            int[,] value2 =
            {
                {
                    46,
                    178,
                    2003
                },
                {
                    178,
                    178,
                    2004
                },
                {
                    310,
                    178,
                    2005
                },
                {
                    442,
                    178,
                    2006
                }
            };
            this.m_fightBattlefieldButton = new CButton[value2.GetLength(0)];
            for (int i = 0; i < this.m_fightBattlefieldButton.Length; i++)
            {
                CButton ok2 = new CButton(this, btnImg, btnDownImg, null, 0);
                ok2.X = value2[i, 0];
                ok2.Y = value2[i, 1];
                ok2.Text = string.Format("战斗 {0}", value2[i, 2]);
                ok2.Tag = value2[i, 2];
                ok2.Click += this.OnFightClick;
                this.m_fightBattlefieldButton[i] = ok2;
                this.AddChild(ok2);
            }

            // Rows pair by index with the names in array: row j's label is array[j] followed by
            // its id, so the second row shows the second name then "302".
            int[,] value3 =
            {
                {
                    46,
                    296,
                    301
                },
                {
                    178,
                    296,
                    302
                },
                {
                    310,
                    296,
                    303
                },
                {
                    442,
                    296,
                    304
                }
            };
            string[] array = new string[]
            {
                "混乱",
                "辉煌",
                "律动",
                "英雄"
            };
            this.m_huizhangButton = new CButton[value3.GetLength(0)];
            // The loop bound is array.Length while m_huizhangButton is sized from value3, so the
            // two must keep the same number of rows (four now). A longer name list would index
            // past value3 and throw.
            for (int j = 0; j < array.Length; j++)
            {
                CButton ok3 = new CButton(this, btnImg, btnDownImg);
                ok3.X = value3[j, 0];
                ok3.Y = value3[j, 1];
                ok3.Tag = value3[j, 2];
                ok3.Text = array[j] + value3[j, 2].ToString();
                ok3.Click += this.OnAddHuizhangClick;
                this.m_huizhangButton[j] = ok3;
                this.AddChild(ok3);
            }

            int[,] value4 =
            {
             {
                 46,388,1201
             },
             {
                 178,388,12381
             }
            };

            // These labels are shown exactly as written, without the id. value4 and array2 must
            // also stay the same length, because the loop bound comes from array2 and the button
            // array's size from value4.
            string[] array2 = new string[] { "经验书", "12381_Item" };
            this.m_additemButton = new CButton[value4.GetLength(0)];
            for (int j = 0; j < array2.Length; j++)
            {
                CButton ok3 = new CButton(this, btnImg, btnDownImg);
                ok3.X = value4[j, 0];
                ok3.Y = value4[j, 1];
                ok3.Tag = value4[j, 2];
                ok3.Text = array2[j];
                ok3.Click += this.OnAddItemClick;
                this.m_additemButton[j] = ok3;
                this.AddChild(ok3);
            }


            // From here on, fixed buttons fill the grid four per row, each subscribed to its own
            // handler.
            this.m_addStatue = new CButton(this, btnImg, btnDownImg, null, 0);
            this.m_addStatue.X = 46;
            this.m_addStatue.Y = 494;
            this.m_addStatue.Text = "加 5个雕像";
            this.m_addStatue.Click += this.OnaddStatueClick;
            this.AddChild(this.m_addStatue);

            this.m_addIngot = new CButton(this, btnImg, btnDownImg, null, 0);
            this.m_addIngot.X = 178;
            this.m_addIngot.Y = 494;
            this.m_addIngot.Text = "加 3000 元宝";
            this.m_addIngot.Click += this.OnaddIngotClick;
            this.AddChild(this.m_addIngot);

            // The next pair sends equal and opposite addhp amounts through m_addHP_Click and
            // m_descHP_Click.
            m_addHP = new CButton(this, btnImg, btnDownImg);
            m_addHP.X = 310;
            m_addHP.Y = 494;
            m_addHP.Text = "加 战斗力";
            m_addHP.Click += this.m_addHP_Click;
            this.AddChild(m_addHP);

            m_descHP = new CButton(this, btnImg, btnDownImg);
            m_descHP.X = 442;
            m_descHP.Y = 494;
            m_descHP.Text = "减 战斗力";
            m_descHP.Click += this.m_descHP_Click;
            this.AddChild(m_descHP);

            m_addDigLevel = new CButton(this, btnImg, btnDownImg);
            m_addDigLevel.X = 46;
            m_addDigLevel.Y = 600;
            m_addDigLevel.Text = "+5 矿镐等级";
            m_addDigLevel.Click += this.m_addDigLevel_Click;
            this.AddChild(m_addDigLevel);



            // Wired to m_addKuangshi_Click, which sends the seventeen addresource commands.
            m_addKuangshi = new CButton(this, btnImg, btnDownImg);
            m_addKuangshi.X = 178;
            m_addKuangshi.Y = 600;
            m_addKuangshi.Text = "加矿石";
            m_addKuangshi.Click += this.m_addKuangshi_Click;
            this.AddChild(m_addKuangshi);

            CButton btnGMDebug = new CButton(this, btnImg, btnDownImg);
            btnGMDebug.X = 310;
            btnGMDebug.Y = 600;
            btnGMDebug.Text = "解锁菜单";
            btnGMDebug.Click += this.OnbtnUnlockMenuClick;
            this.AddChild(btnGMDebug);

            // OnBtnUnlockArtifact sends ten commands from a single click.
            CButton btnUnlockArtifact = new CButton(this, btnImg, btnDownImg);
            btnUnlockArtifact.X = 442;
            btnUnlockArtifact.Y = 600;
            btnUnlockArtifact.Text = "宿命武器";
            btnUnlockArtifact.Click += this.OnBtnUnlockArtifact;
            this.AddChild(btnUnlockArtifact);

            CButton btnAddHero = new CButton(this, btnImg, btnDownImg);
            btnAddHero.X = 46;
            btnAddHero.Y = 706;
            btnAddHero.Text = "招募英雄";
            btnAddHero.Click += this.OnBtnAddHero;
            this.AddChild(btnAddHero);

            CButton btnAddHero2 = new CButton(this, btnImg, btnDownImg);
            btnAddHero2.X = 178;
            btnAddHero2.Y = 706;
            btnAddHero2.Text = "全部英雄";
            btnAddHero2.Click += this.OnBtnAddHero2;
            this.AddChild(btnAddHero2);

            CButton btnOffineReward = new CButton(this, btnImg, btnDownImg);
            btnOffineReward.X = 310;
            btnOffineReward.Y = 706;
            btnOffineReward.Text = "离线奖励";
            btnOffineReward.Click += this.OnbtnOfflineReward;
            this.AddChild(btnOffineReward);

            CButton btnAddExp = new CButton(this, btnImg, btnDownImg);
            btnAddExp.X = 442;
            btnAddExp.Y = 706;
            btnAddExp.Text = "加经验";
            btnAddExp.Click += this.OnbtnAddExp;
            this.AddChild(btnAddExp);

            CButton btnAddReward = new CButton(this, btnImg, btnDownImg);
            btnAddReward.X = 46;
            btnAddReward.Y = 812;
            btnAddReward.Text = "奖励测试";
            btnAddReward.Click += this.OnBtnGetReawrd;
            this.AddChild(btnAddReward);

            CButton btnAddLvlReward = new CButton(this, btnImg, btnDownImg);
            btnAddLvlReward.X = 178;
            btnAddLvlReward.Y = 812;
            btnAddLvlReward.Text = "关卡奖励";
            btnAddLvlReward.Click += this.OnBtnGetLevelReawrd;
            this.AddChild(btnAddLvlReward);

            // Sends its command without closing, so it can be clicked again while the panel stays
            // up.
            CButton btnCurrentReward = new CButton(this, btnImg, btnDownImg);
            btnCurrentReward.X = 310;
            btnCurrentReward.Y = 812;
            btnCurrentReward.Text = "当前关卡";
            btnCurrentReward.Click += (o, e) =>
            {
                GameCenter.Controller.System.RunGMCommand("currentlevelreward");
            };
            this.AddChild(btnCurrentReward);

            CButton btnrefreshsignin = new CButton(this, btnImg, btnDownImg);
            btnrefreshsignin.X = 442;
            btnrefreshsignin.Y = 812;
            btnrefreshsignin.Text = "重刷登陆奖励";
            btnrefreshsignin.Click += (o, e) =>
            {
                GameCenter.Controller.System.RunGMCommand("refreshsignin");
                Game.FrmSignin.ShowDialog();
            };
            this.AddChild(btnrefreshsignin);

            this.m_saveMiningMapToCSV = new CButton(this, btnImg, btnDownImg);
            m_saveMiningMapToCSV.X = 46;
            m_saveMiningMapToCSV.Y = 918;
            m_saveMiningMapToCSV.Text = "导出矿区到CSV文件";
            m_saveMiningMapToCSV.Click += (o, e) =>
            {
                GameCenter.Controller.System.RunGMCommand("saveMiningMap 1");
                this.Close();
            };
            this.AddChild(this.m_saveMiningMapToCSV);

            CButton btnFinishAchievement = new CButton(this, btnImg, btnDownImg);
            btnFinishAchievement.X = 178;
            btnFinishAchievement.Y = 918;
            btnFinishAchievement.Text = "完成成就";
            btnFinishAchievement.Click += (o, e) =>
            {
                GameCenter.Controller.System.RunGMCommand("finishallachievement");
                this.Close();
            };
            this.AddChild(btnFinishAchievement);

            CButton btnFightSelf = new CButton(this, btnImg, btnDownImg);
            btnFightSelf.X = 310;
            btnFightSelf.Y = 918;
            btnFightSelf.Text = "战斗百次";
            btnFightSelf.Click += (o, e) =>
            {
                GameCenter.Controller.System.RunGMCommand("fightself 100");
                this.Close();
            };
            this.AddChild(btnFightSelf);

            // Feeds the vip button below. Its text starts as "0", and the click handler reads it
            // only when clicked.
            var InputVipLevel = new CInputBox(this, 100, 50, 0);
            InputVipLevel.SetXY(330, 410);
            InputVipLevel.InCenter = true;
            InputVipLevel.Text = "0";
            InputVipLevel.TipsFontColor = Color.white;
            this.AddChild(InputVipLevel);

            CButton btnrandomVipLevel = new CButton(this, btnImg, btnDownImg);
            btnrandomVipLevel.X = 450;
            btnrandomVipLevel.Y = 918;
            btnrandomVipLevel.Text = "随机vip等级";
            btnrandomVipLevel.Click += (o, e) =>
            {
                // Convert.ToInt32 throws on text that is not an integer or is outside Int32 range.
                // The catch returns early, so nothing is sent and the panel stays open. Entering 3
                // sends "randomVipLevel 3".
                int vipLevel = 0;
                try
                {
                    vipLevel = Convert.ToInt32(InputVipLevel.Text);
                }
                catch (Exception)
                {
                    return;
                }
                GameCenter.Controller.System.RunGMCommand("randomVipLevel " + vipLevel);
                this.Close();
            };
            this.AddChild(btnrandomVipLevel);


            CButton btnResetUserGuid = new CButton(this, btnImg, btnDownImg);
            btnResetUserGuid.X = 46;
            btnResetUserGuid.Y = 1024;
            btnResetUserGuid.Text = "新手引导";
            btnResetUserGuid.Click += (o, e) =>
            {
                // Sends resetfirstrecharge, then calls checkguidlevel for levels 1 through 7 with
                // their guide types. Only calls whose level matches the player's current level
                // send a reset, and a repeated call with the same pair sends that reset again.
                GameCenter.Controller.System.RunGMCommand("resetfirstrecharge");
                checkguidlevel(1, Adventure.Client.Entity.UserGuids.UserGuidTypes.Plot);
                checkguidlevel(1, Adventure.Client.Entity.UserGuids.UserGuidTypes.FinishGameLevel1);
                checkguidlevel(1, Adventure.Client.Entity.UserGuids.UserGuidTypes.FinishGameLevel1);
                checkguidlevel(1, Adventure.Client.Entity.UserGuids.UserGuidTypes.FinishGameLevel1);
                checkguidlevel(2, Adventure.Client.Entity.UserGuids.UserGuidTypes.FinishGameLevel2);
                checkguidlevel(3, Adventure.Client.Entity.UserGuids.UserGuidTypes.FinishGameLevel3);
                checkguidlevel(4, Adventure.Client.Entity.UserGuids.UserGuidTypes.FinishGameLevel4);
                checkguidlevel(5, Adventure.Client.Entity.UserGuids.UserGuidTypes.FinishGameLevel5);
                checkguidlevel(5, Adventure.Client.Entity.UserGuids.UserGuidTypes.FinishGameLevel5);
                checkguidlevel(5, Adventure.Client.Entity.UserGuids.UserGuidTypes.FinishGameLevel5);
                checkguidlevel(6, Adventure.Client.Entity.UserGuids.UserGuidTypes.FinishGameLevel6);
                checkguidlevel(7, Adventure.Client.Entity.UserGuids.UserGuidTypes.FinishGameLevel);

                this.Close();
            };

            CButton btnfristcharge = new CButton(this, btnImg, btnDownImg);
            btnfristcharge.X = 178;
            btnfristcharge.Y = 1024;
            btnfristcharge.Text = "开启首充";
            btnfristcharge.Click += (o, e) =>
            {
                GameCenter.Controller.System.RunGMCommand("resetfirstrecharge");
                this.Close();
            };
            this.AddChild(btnfristcharge);

            CButton btnTemple = new CButton(this, btnImg, btnDownImg);
            btnTemple.X = 46;
            btnTemple.Y = 1024;
            btnTemple.Text = "刷新神殿";
            btnTemple.Click += (o, e) =>
            {
                // Shows FrmTemple after the refresh command, without closing this panel.
                GameCenter.Controller.System.RunGMCommand("refreshtemple");
                Game.FrmTemple.Show();
            };
            this.AddChild(btnTemple);

            CButton btnrefreshevent = new CButton(this, btnImg, btnDownImg);
            btnrefreshevent.X = 46;
            btnrefreshevent.Y = 1130;
            btnrefreshevent.Text = "重激活关卡";
            btnrefreshevent.Click += (o, e) =>
            {
                GameCenter.Controller.System.RunGMCommand("refreshgamelevelevent");
                this.Close();
            };
            this.AddChild(btnrefreshevent);

            CButton btnInvB = new CButton(this, btnImg, btnDownImg);
            btnInvB.X = 310;
            btnInvB.Y = 1024;
            btnInvB.Text = "加直接邀请";
            btnInvB.Click += (o, e) =>
            {
                GameCenter.Controller.System.RunGMCommand("addintiveb");
                this.Close();
            };
            this.AddChild(btnInvB);

            CButton btnInvC = new CButton(this, btnImg, btnDownImg);
            btnInvC.X = 450;
            btnInvC.Y = 1024;
            btnInvC.Text = "加间接邀请";
            btnInvC.Click += (o, e) =>
            {
                GameCenter.Controller.System.RunGMCommand("addintivec");
                this.Close();
            };
            this.AddChild(btnInvC);


            CButton btnRecruitHero = new CButton(this, btnImg, btnDownImg);
            btnRecruitHero.X = 178;
            btnRecruitHero.Y = 1130;
            btnRecruitHero.Text = "1000次单抽";
            btnRecruitHero.Click += (o, e) =>
            {
                // Tops up resource id 2 by 180000 once, then calls Employ 1000 times in a row
                // without checking any result. The panel stays open.
                GameCenter.Controller.System.RunGMCommand(string.Format("addresource 2,{0}", 180000));
                for (int i = 0; i < 1000; ++i)
                {
                    GameCenter.Controller.Hero.Employ(Adventure.Client.Entity.Hero.EmployType.Diamond, 0);
                }
            };
            this.AddChild(btnRecruitHero);

            CButton btnRecruiteHero2 = new CButton(this, btnImg, btnDownImg);
            btnRecruiteHero2.X = 310;
            btnRecruiteHero2.Y = 1130;
            btnRecruiteHero2.Text = "100次十连抽";
            btnRecruiteHero2.Click += (o, e) =>
            {
                // Same pattern with a single top-up of 168000 followed by 100 ManyDiamond Employ
                // calls; the panel also stays open.
                GameCenter.Controller.System.RunGMCommand(string.Format("addresource 2,{0}", 168000));
                for (int i = 0; i < 100; ++i)
                {
                    GameCenter.Controller.Hero.Employ(Adventure.Client.Entity.Hero.EmployType.ManyDiamond, 0);
                }
            };
            this.AddChild(btnRecruiteHero2);


            CButton btnBusinessactive = new CButton(this, btnImg, btnDownImg);
            btnBusinessactive.X = 450;
            btnBusinessactive.Y = 1130;
            btnBusinessactive.Text = "刷新运营活动";
            btnBusinessactive.Click += (o, e) =>
            {
                GameCenter.Controller.System.RunGMCommand("refreshbusinessactive");
                this.Close();
            };
            this.AddChild(btnBusinessactive);

           
        }


        /// <summary>
        /// Sends ResetGameLevelUserGuid with the enum's integer value only when gamelevel equals
        /// the player's current game level id. Called with 2 while the current id is 2, it sends
        /// FinishGameLevel2's numeric value; otherwise it sends nothing.
        /// </summary>
        void checkguidlevel(int gamelevel, Adventure.Client.Entity.UserGuids.UserGuidTypes type)
        {
            if (gamelevel == GameCenter.Controller.Model.PlayerGameLevel.CurrentGameLevelId)
            {
                GameCenter.Controller.System.RunGMCommand("ResetGameLevelUserGuid " + (int)type);
            }
        }
    }
}
