#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Login;
using Adventure.Client.Entity.Template;
using Adventure.Client.Logic.Controller.Adventure_c;
using Adventure.Client.Logic.Controller.Fight;
using Adventure.Client.Logic.Controller.Login;
using Adventure.Client.Logic.Controller.Player;
using Adventure.Client.Logic.Controller.Rewards;
using Adventure.Client.Logic.Controller.GameSystem;
using Adventure.Client.Utils;
using AdvGame.FScene.Content;
using AdvGame.FScene.Graphics;
using AdvGame.Utils;
using AdvGame.View;
using AdvGame.View.Forms;
using Adventure.Client.Logic.Controller.BarrageChat;
using Adventure.Client.Logic.Controller.Announcement;
using DogSE.Library.Log;
using DogSE.Library.Util;
using UnityEngine;
using Debug = UnityEngine.Debug;
using System.Net.Sockets;
#endregion

namespace AdvGame
{
    internal class Workflow
    {
        private Game m_game;

        internal bool IsFirstLoaded;

        internal static List<Adventure.Client.Entity.BarrageChat.Message> AcfunMessages { get; private set; }

        internal static Adventure.Client.Entity.BarrageChat.PlayerBarrageSet PlayerBarrageSet { get; private set; }

        private static int s_doMessageQueue;
        public static int DoMessageQueue
        {
            get { return s_doMessageQueue; }
            set
            {
                if (s_doMessageQueue != value)
                {
                    s_doMessageQueue = value;
                    if (s_doMessageQueue == 0)
                    {
                        RewardWindowClose(null, null);
                        
                    }
                }
            }
        }

        private static bool s_canShowEventAniamtion = true;
        public static bool CanShowEventAnimation
        {
            get { return s_canShowEventAniamtion; }
            private set { s_canShowEventAniamtion = value; }
        }

        private static Queue<Action> m_messageQueue = new Queue<Action>();

        private static List<FrmBase> m_windowQueue = new List<FrmBase>();
        private static Queue<Action> m_waitingFightQueue = new Queue<Action>();
        private static Queue<Action> m_waitingRewardQueue = new Queue<Action>();
        public static int WindowQueueCount
        {
            get
            {
                var result = m_messageQueue.Count + m_waitingFightQueue.Count + m_waitingRewardQueue.Count;
                if (IsExistOpenWindow())
                {
                    result++;
                }
                return result;
            }
        }

        public void SetLoginCallback()
        {
            GameCenter.Controller.Login.LoginServerRet -= LoginCallback;
            GameCenter.Controller.Login.LoginServerRet += LoginCallback;

            GameCenter.Controller.Login.LoginServerRet2 -= Login_LoginServerRet2;
            GameCenter.Controller.Login.LoginServerRet2 += Login_LoginServerRet2;
        }

        private void Login_LoginServerRet2(object sender, LoginController.LoginServerResultEventArgs2 e)
        {
            if (e.Result == LoginServerResult.Success)
            {
                m_game.Init3Forms();
                m_game.FrmLoginSelectHero.SetInfo(e);
            }
        }

        private void Login_LogoffServer(object sender, LoginController.LogoffServerEventArgs e)
        {
            var frm = m_game.FrmReConnectServer;
            frm.ShowDialog(e.OfflineType);
        }

        private void LoginCallback(object sender, LoginController.LoginServerResultEventArgs e)
        {
            GameCenter.Controller.Login.LoginServerRet -= LoginCallback;
            Logs.Info("login result:{0}", e.Result);
            if (e.Result == LoginServerResult.Success)
            {
                GameCenter.Controller.Login.LogoffServer += Login_LogoffServer;
                Game.IsSuccessLogined = true;
                if (!e.IsCreatePlayered)
                {
                    m_game.Init2Forms();
                    if (m_game.FrmLoginSelectHero != null
                        && m_game.FrmLoginSelectHero.IsVisable)
                    {
                        m_game.FrmLoginSelectHero.IsVisable = false;
                    }
                    m_game.FrmCreateCharacher.Show();
                }
                else
                {
                    InitMainView();
                }
            }
            else
            {
                if (m_game.FromLoader == false)
                {
                    if (e.Result == LoginServerResult.Version)
                    {
                        m_game.FrmLogin.SetLoginButtonEnable();
                        if (Game.RuntimePlatform == RuntimePlatform.IPhonePlayer)
                        {
                            FrmMessage.Popup("程序版本不一致，点击确认重新下载客户端，点击取消退出游戏".Trans(), PopupStyle.OKCannecl, result =>
                            {
                                if (result)
                                {
                                    var url = FContent.SERVER_RESOURCE_PATH + "../Login/NewClientVersion.aspx?pid=" + ((int)GameCenter.Controller.Model.Player.PlatformType);
                                    PlatformUtils.OpenUrl(string.Format("{0}&pt={1}&c={2}", url, "iphone", Game.LoginProxy.PlatformType.ToString()));
                                    return;
                                }
                                Application.Quit();
                            });
                        }
                        else
                        {
                            FrmMessage.Popup("程序版本不一致，无法登陆".Trans(), PopupStyle.OK, result =>
                            {
                                Application.Quit();
                            });
                        }
                    }
                    else
                    {
                        FrmMessage.Float(e.Result.GetEnumDescription(), 2000, width: 380);
                        m_game.FrmLogin.SetLoginButtonEnable();
                    }
                }
            }
        }

        public Workflow(Game game)
        {
            AcfunMessages = new List<Adventure.Client.Entity.BarrageChat.Message>();
            PlayerBarrageSet = new Adventure.Client.Entity.BarrageChat.PlayerBarrageSet();
            m_game = game;
            GameCenter.Controller.Login.LoginServerRet += LoginCallback;
            GameCenter.Controller.Login.LoginServerRet2 += Login_LoginServerRet2;
            GameCenter.Controller.Login.SyncLoginDataFinish += (s, e) =>
            {
                OpenMainView();
                if (GameCenter.Controller.Model.Player.IsSuperMan)
                {
                    m_game.FrmInfo.IsVisable = true;
                }
                var player = GameCenter.Controller.Model.Player;
                try
                {
                    DCAccount.login(player.Id.ToString(), player.GameZoneId.ToString());
                    if (Game.IsNewPlayer)
                    {
                        DCAccount.setAccountType(player.PlatformType);
                    }
                    DCAgent.uploadNow();
                }
                catch (Exception ex)
                {
                    Logs.Error("data eye notify error.", ex);
                }

                Game.LoginProxy.SuccessLogin();
                Game.LoginProxy.PaySuccess += LoginProxy_PaySuccess;
            };
            GameCenter.Controller.Login.CreatePlayerRet += (s, e) =>
            {
                if (e.Result == CraetePlayerResult.Success)
                {
                    if (game.FromLoader == false)
                    {
                        m_game.FrmLogin.SetLoginButtonEnable();
                    }
                    Game.IsNewPlayer = true;

                    Game.INS.FrmLoading.Hide();
                    InitMainView();
                }
                else
                {
                    FrmMessage.Float(e.Result.GetEnumDescription(), 2000, width: 380);

                    if (Game.INS.FrmLoading != null)
                    {
                        Game.INS.FrmLoading.Hide();
                    }
                }
            };
            GameCenter.Controller.Fight.FightResult += (s, e) =>
            {
                Debug.Log("show fight window");
                CanShowEventAnimation = false;
                if (m_game.FrmLoading.IsVisable == true)
                {
                    Action act = () =>
                    {
                        ShowFightWindow(e);
                    };
                    m_waitingFightQueue.Enqueue(act);
                    Game.Invoke((timer) =>
                    {
                        if (m_game.FrmLoading.IsVisable == true)
                        {
                            return false;
                        }
                        if (m_waitingFightQueue.Count > 0)
                        {
                            var item = m_waitingFightQueue.Dequeue();
                            item();
                        }
                        return true;
                    });
                    return;
                }
                ShowFightWindow(e);
            };
            GameCenter.Controller.Adventure.AdventureEventResultEvent += (s, e) =>
            {
                if (e.Result == EventResultType.Success)
                {
                    if (e.EventId == 0)
                    {
                        GameCenter.Controller.Player.UpdateUserGuidStatus(Adventure.Client.Entity.UserGuids.UserGuidTypes.AdventureEvent);
                    }else if (e.EventId == 1)
                    {
                        GameCenter.Controller.Player.UpdateUserGuidStatus(Adventure.Client.Entity.UserGuids.UserGuidTypes.AdventureEvent2);
                    }else if (e.EventId == 2)
                    {
                        GameCenter.Controller.Player.UpdateUserGuidStatus(Adventure.Client.Entity.UserGuids.UserGuidTypes.AdventureEvent3);
                    }
                }else
                {
                    Game.EnableCheckUserGuid = true;
                }
                if (e.Result == EventResultType.Success)
                    return;
                if (e.Result == EventResultType.NeedOpenBox)
                    return;
                FrmMessage.Float(e.Result.GetEnumDescription(), 2000, width: 380);
            };

            GameCenter.Controller.Adventure.OpenGameBoxEvent += (s, e) =>
            {
                if (e.Result != OpenBoxResult.Success)
                {
                    FrmMessage.Float(e.Result.GetEnumDescription(), 2000, width: 380);
                }
                else
                {
                    GameCenter.Controller.Player.UpdateUserGuidStatus(Adventure.Client.Entity.UserGuids.UserGuidTypes.AdventureBox);
                }
            };
            GameCenter.Controller.Rewards.RewardResultsEvent += (s, e) =>
            {
                if (m_game.FrmLoading.IsVisable)
                {
                    Action act = () =>
                    {
                        ShowRewardWindow(e);
                    };
                    m_waitingRewardQueue.Enqueue(act);
                    Game.Invoke((timer) =>
                    {
                        if (m_game.FrmLoading.IsVisable)
                        {
                            return false;
                        }
                        if (m_waitingRewardQueue.Count > 0)
                        {
                            var item = m_waitingRewardQueue.Dequeue();
                            item();
                        }
                        return true;
                    });
                    return;
                }
                ShowRewardWindow(e);
            };
            GameCenter.Controller.Player.BuyFoodResultEvent += (s, e) =>
            {
                if (e.Result != 0)
                {
                    FrmMessage.Float(e.Result.GetEnumDescription(), 2000, width: 380);
                }
            };
            GameCenter.Controller.Player.EatFoodResultEvent += (s, e) =>
            {
                if (e.Result != 0)
                {
                    FrmMessage.Float(e.Result.GetEnumDescription(), 2000, width: 380);
                }else
                {
                    GameCenter.Controller.Player.UpdateUserGuidStatus(Adventure.Client.Entity.UserGuids.UserGuidTypes.AdventureFood);
                }
            };
            GameCenter.Controller.GameStore.BuyGoodsResultEvent += (s, e) =>
            {
                if (e.Result != Adventure.Client.Entity.GameStores.ShopResult.Success)
                {
                    FrmMessage.Float(e.Result.GetEnumDescription(), 2000, width: 380);
                }
            };
            GameCenter.Controller.BarrageChat.SyncBarrageMessage += (s, e) =>
            {
                AcfunMessages.AddRange(e.Message);
                var extraLength = AcfunMessages.Count - 20;
                for (int i = 0; i < extraLength; i++)
                {
                    AcfunMessages.RemoveAt(0);
                }
                if (m_game.FrmAcfun!=null)
                {
                    m_game.FrmAcfun.SyncMessages();
                }
            };
            GameCenter.Controller.Announcement.PushAnnouncementEvent += (s, e) =>
            {
                string cxt = "";
                for (int i = 0; i < e.Colors.Length; i++)
                {
                    var itemColor = e.Colors[i];
                    if (itemColor == null)
                        continue;
                    var colors = itemColor.Split(',');
                    if (colors.Length >= 3)
                    {
                        int r = int.Parse(colors[0]);
                        int g = int.Parse(colors[1]);
                        int b = int.Parse(colors[2]);
                        cxt += string.Format("<c r={0} g={1} b={2}>{3}</c>", new object[] { r, g, b, e.Texts[i] });
                    }
                }
                var item = new Adventure.Client.Entity.BarrageChat.Message();
                item.Context = cxt;
                item.PlayerId = 0;
                AcfunMessages.Add(item);
                var extraLength = AcfunMessages.Count - 20;
                for (int i = 0; i < extraLength; i++)
                {
                    AcfunMessages.RemoveAt(0);
                }
                if (m_game.FrmAcfun != null)
                {
                    m_game.FrmAcfun.SyncMessages();
                }
            };
            GameCenter.Controller.Announcement.PushAnnouncementRichEvent += (s, e) =>
            {
                var item = new Adventure.Client.Entity.BarrageChat.Message();
                item.Context = e.Text;
                item.PlayerId = 0;
                AcfunMessages.Add(item);
                var extraLength = AcfunMessages.Count - 20;
                for (int i = 0; i < extraLength; i++)
                {
                    AcfunMessages.RemoveAt(0);
                }
                if (m_game.FrmAcfun != null)
                {
                    m_game.FrmAcfun.SyncMessages();
                }
            };
            GameCenter.Controller.BarrageChat.SyncPlayerBarrageSetting += (s, e) =>
            {
                PlayerBarrageSet = e.Setting;
            };
            GameCenter.Controller.System.ServerNotice += System_ServerNotice;
        }

        private void LoginProxy_PaySuccess(object sender, Assets.Script.LoginProxy.PaySuccessEventArgs e)
        {
            
        }

        private void System_ServerNotice(object sender, ServerNoticeEventArgs e)
        {
            FrmMessage.Float(e.Context, 2000, width: 380);
        }

        public void RegWindowsEvent()
        {
            m_game.FrmFight.Closed += (s, e) =>
            {
                CanShowEventAnimation = true;
                RewardWindowClose(s, e);
            };
            m_game.FrmPromptRewardDesciption.Closed += RewardWindowClose;
            m_game.FrmPromptRewardUnlock.Closed += RewardWindowClose;
            m_game.FrmPromptRewardProperty.Closed += RewardWindowClose;
        }

        private static void RewardWindowClose(object s, EventArgs e)
        {
            if (DoMessageQueue == 0
                && m_messageQueue.Count > 0
                && IsExistOpenWindow() == false)
            {
                var item = m_messageQueue.Dequeue();
                item();
            }
        }


        private void ShowFightWindow(FightResultEventArgs e)
        {
            AddWindow(m_game.FrmFight);
            if (WindowQueueCount == 0)
            {
                m_game.FrmFight.SetData(e.Result, e.Type);
                m_game.FrmFight.ShowDialog();
            }
            else
            {
                Action act = () =>
                {
                    m_game.FrmFight.SetData(e.Result, e.Type);
                    m_game.FrmFight.ShowDialog();
                };
                m_messageQueue.Enqueue(act);
            }
        }

        private void ShowRewardWindow(RewardResultEventArgs e)
        {
            switch (e.ViewRewards[0].Type)
            {
                case RewardEventType.Story:
                case RewardEventType.Hero:
                case RewardEventType.HP:
                case RewardEventType.Exp:
                case RewardEventType.BattleExp:
                case RewardEventType.AverageExp:
                    {
                        AddWindow(m_game.FrmPromptRewardDesciption);
                        if (WindowQueueCount == 0 && DoMessageQueue == 0)
                        {
                            m_game.FrmPromptRewardDesciption.SetData(e);
                            m_game.FrmPromptRewardDesciption.ShowDialog();
                        }
                        else
                        {
                            Action act = () =>
                            {
                                m_game.FrmPromptRewardDesciption.SetData(e);
                                m_game.FrmPromptRewardDesciption.ShowDialog();
                            };
                            m_messageQueue.Enqueue(act);
                        }
                    }
                    break;
                case RewardEventType.UnlockMenu:
                case RewardEventType.UnlockGameLevel:
                case RewardEventType.AddHeroWorkTop:
                    {
                        AddWindow(m_game.FrmPromptRewardUnlock);
                        if (WindowQueueCount == 0 && DoMessageQueue == 0)
                        {
                            m_game.FrmPromptRewardUnlock.SetData(e);
                            m_game.FrmPromptRewardUnlock.ShowDialog();
                        }
                        else
                        {
                            Action act = () =>
                            {
                                m_game.FrmPromptRewardUnlock.SetData(e);
                                m_game.FrmPromptRewardUnlock.ShowDialog();
                            };
                            m_messageQueue.Enqueue(act);
                        }
                    }
                    break;
                case RewardEventType.Property:
                case RewardEventType.RandProperty:
                case RewardEventType.Item:
                case RewardEventType.UnlockArtifact:
                    {
                        AddWindow(m_game.FrmPromptRewardProperty);

                        if (WindowQueueCount == 0 && DoMessageQueue == 0)
                        {
                            m_game.FrmPromptRewardProperty.SetData(e);
                            m_game.FrmPromptRewardProperty.ShowDialog();
                        }
                        else
                        {
                            Action act = () =>
                            {
                                m_game.FrmPromptRewardProperty.SetData(e);
                                m_game.FrmPromptRewardProperty.ShowDialog();
                            };
                            m_messageQueue.Enqueue(act);
                        }
                    }
                    break;
                default:
                    Logs.Error("unknow RewardEventType {0}", e.ViewRewards[0].ToString());
                    break;
            }
            Game.EnableCheckUserGuid = true;
        }

        private void AddWindow(FrmBase myWindow)
        {
            if (m_windowQueue.FirstOrDefault(o => o == myWindow) == null)
            {
                m_windowQueue.Add(myWindow);
            }
        }

        private static bool IsExistOpenWindow()
        {
            if (m_windowQueue.FirstOrDefault(o => o.IsVisable == true) != null)
            {
                return true;
            }
            return false;
        }

        private static void RecordPhoneInfo()
        {
            if (PlayerPrefs.HasKey("notifyPhoneInfo"))
                return;
            var info = new StringBuilder();
            info.AppendFormat("deviceModel:{0};", SystemInfo.deviceModel);
            info.AppendFormat("graphicsDeviceName:{0};", SystemInfo.graphicsDeviceName);
            info.AppendFormat("graphicsMemorySize:{0};", SystemInfo.graphicsMemorySize);
            info.AppendFormat("maxTextureSize:{0};", SystemInfo.maxTextureSize);
            info.AppendFormat("graphicsDeviceVendor:{0};", SystemInfo.graphicsDeviceVendor);
            info.AppendFormat("operatingSystem:{0};", SystemInfo.operatingSystem);
            info.AppendFormat("processorCount:{0};", SystemInfo.processorCount);
            info.AppendFormat("processorType:{0};", SystemInfo.processorType);
            info.AppendFormat("systemMemorySize:{0};", SystemInfo.systemMemorySize);
            info.AppendFormat("deviceUniqueIdentifier:{0};", SystemInfo.deviceUniqueIdentifier);

            info.AppendFormat("dpi:{0};", Screen.dpi);
            info.AppendFormat("height:{0};", Screen.height);
            info.AppendFormat("width:{0};", Screen.width);
            info.AppendFormat("platform:{0};", Application.platform);
            info.Replace("@", "");
            GameCenter.Controller.System.PhoneInfo(info.ToString());
            PlayerPrefs.SetInt("notifyPhoneInfo", 0);
            PlayerPrefs.Save();
        }

        private void InitMainView()
        {

            RecordPhoneInfo();

            FGraphics.MIN_DPI = 0.74f;
            FGraphics.UpdateDpi();
            m_game.InitForms();
            m_game.InitSpecialComponents();
            RegWindowsEvent();
            FGraphics.MIN_DPI = 1.0f;
            FGraphics.UpdateDpi();
        }

        private void OpenMainView()
        {
           
    #if !DEVENV
            QualitySettings.vSyncCount = 2;//垂直同步
#endif

            if (IsFirstLoaded == false)
            {
                var audio = Camera.main.GetComponent<AudioSource>();
                if (audio != null)
                {
                    Game.Invoke((timer) =>
                    {
                        audio = Camera.main.GetComponent<AudioSource>();
                        if (timer > 800)
                        {
                            audio.enabled = false;
                            GameObject.Destroy(audio);
                            m_game.FrmAdv.StartAudio();
                            return true;
                        }
                        else
                        {
                            float per = timer / 800f;
                            audio.volume = 1 - per;
                        }
                        return false;
                    });
                }
                else
                {
                    m_game.FrmAdv.StartAudio();
                }
            }
            else
            {
                m_game.FrmAdv.StartAudio();
            }


            if (IsFirstLoaded == false)
            {
                IsFirstLoaded = true;
                Preloader.EnterGameDo(() =>
                {
                    FGraphics.AutoFixDPIOffsetX = true;
                    FGraphics.MIN_DPI = 0.74f;
                    FGraphics.UpdateDpi();
                    m_game.gameObject.AddComponent<GradientBackground>();
                    m_game.FrmAdv.Show();
                    m_game.FrmSignin.FirstShow();
                    if (Game.INS.FrmLoading != null)
                    {
                        Game.Invoke(timer =>
                        {
                            if (m_game.FrmAdv.IsVisable)
                            {
                                if (Game.INS.FrmLoading != null)
                                {
                                    Game.INS.FrmLoading.IsVisable = false;
                                }
                                return true;
                            }
                            return false;
                        });
                    }
                    if (Game.INS.FromLoader && Game.s_server_onLogin != null)
                    {
                        InvokeTask serverLoginCallback = null;
                        serverLoginCallback = Game.Invoke(timer => 
                        {
                            if (serverLoginCallback.Frame > 5)
                            {
                                if (Game.s_server_onLogin != null)
                                {
                                    Game.s_server_onLogin();
                                }
                                return true;
                            }
                            return false;
                        });
                    }
                });
            }
        }
    }
}
