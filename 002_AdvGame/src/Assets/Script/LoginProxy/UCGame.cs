/*
 * Connects the game to the native UCGameSdk wrapper as an ILoginProxy. It initialises the SDK on
 * first use and starts the SDK login. When DoLogin receives a session id, it checks that id with
 * the game server and raises LoginResult. After login, SuccessLogin reports the player's role and
 * zone to the SDK, Pay forwards orders with player and hero details, and OnPaySuccess raises
 * PaySuccess; balance queries and Recharge do nothing.
 */
using System;
using System.Text;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Template;
using AdvGame;
using AdvGame.FScene.Content;
using static AdvGame.GameCenter;
using DogSE.Library.Log;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Adventure.Client.Entity;
using Assets.Script.LoginProxy.SdkCommon;

namespace Assets.Script.LoginProxy
{
    class UCGame : MonoBehaviour, ILoginProxy
    {
        /// <summary>
        /// Set by AutoLogin so that Login initialises the SDK only on its first call.
        /// </summary>
        private bool isInit = false;
        /// <summary>
        /// Always 0; there is no balance lookup for this platform.
        /// </summary>
        public int QueryBalance()
        {
            return 0;
        }

        public void Recharge(float price)
        {

        }

        public UCGame()
        {
            Instatnce = this;
        }

        #region ILoginProxy Members

        public PlatformTypes PlatformType
        {
            get { return PlatformTypes.UCGame; }
        }


        /// <summary>
        /// Configures and initialises the SDK from UCConfig and always returns true. isInit is set
        /// first, and calling this again repeats the initialisation.
        /// </summary>
        public bool AutoLogin(string account)
        {
            isInit = true;
            UCGameSdk.setLogLevel(UCConfig.logLevel);
            UCGameSdk.setOrientation(UCConfig.orientation);
            UCGameSdk.setLoginUISwitch(UCConfig.loginUISwitch);
            UCGameSdk.initSDK(UCConfig.debugMode, UCConfig.logLevel, UCConfig.cpid, UCConfig.gameid, UCConfig.serverid, UCConfig.servername, UCConfig.enablePayHistory, UCConfig.enableLogout);
            return true;
        }

        /// <summary>
        /// The first call initialises the SDK through AutoLogin; both paths then start the same SDK
        /// login.
        /// </summary>
        public void Login(string account)
        {
            if (!isInit)
            {
                AutoLogin(account);
                UCGameSdk.login(false, "");
            }
            else
            {
                UCGameSdk.login(false, "");
            }
        }


        /// <summary>
        /// Takes the session id from the SDK login and checks it with the game server.
        /// </summary>
        internal void DoLogin(string sid)
        {
            webLogin(sid);
        }

        /// <summary>
        /// Sends the session id as uid along with the device identifier. The captured task is
        /// created on the first run of the callback, which returns true once LoginResult has been
        /// raised and false while the download is pending.
        /// </summary>
        private void webLogin(string account)
        {
            string phoneId = SystemInfo.deviceUniqueIdentifier;
            var loginCheck = string.Format(
                    "http://192.168.2.83:81/Login/Api/UCGame.aspx?uid={0}&phoneid={1}",
                    account, phoneId);
            FDownloadTask progDownloadTask = null;
            Game.Invoke(k =>
            {
                if (progDownloadTask == null)
                {
                    Game.ShowAndroidToast("服务器访问地址 " + loginCheck.Substring(0, loginCheck.IndexOf('?')));
                    progDownloadTask = new FDownloadTask(loginCheck, 0);
                }
                if (progDownloadTask.IsDone)
                {
                    if (string.IsNullOrEmpty(progDownloadTask.ErrorMessage))
                    {
                        // The server replies with UTF-8 XML; a non-empty Error in it counts as a
                        // failed login.
                        var serverStatus = GameServerStatus.FromXmlString(Encoding.UTF8.GetString(progDownloadTask.Bytes));
                        if (string.IsNullOrEmpty(serverStatus.Error))
                        {
                            if (LoginResult != null)
                            {
                                LoginResult(this, new LoginSuccessEventArgs { IsSucess = true, Status = serverStatus });
                            }
                        }
                        else
                        {
                            if (LoginResult != null)
                            {
                                LoginResult(this, new LoginSuccessEventArgs { ErrorMsg = serverStatus.Error, IsSucess = false });
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError(progDownloadTask.ErrorMessage);
                        if (LoginResult != null)
                        {
                            LoginResult(this, new LoginSuccessEventArgs { ErrorMsg = progDownloadTask.ErrorMessage, IsSucess = false });
                        }
                    }
                    return true;
                }
                return false;
            });
        }

        public event System.EventHandler<LoginSuccessEventArgs> LoginResult;

        public void Logoff()
        {
            UCGameSdk.logout();
        }

        /// <summary>
        /// Passes the price, player id, main hero's name and level, and the order info to the SDK.
        /// </summary>
        public void Pay(string info, RechargeTemplate rechargeTemplate, int price)
        {
            Player player = Controller.Model.Player;
            Hero hero = Controller.Model.HeroTeam.MainHero;
            UCGameSdk.pay(false, price, 0, player.Id.ToString(), hero.Name, hero.Level.ToString(), info, "");
        }

        /// <summary>
        /// Reports the logged-in role and its zone to the SDK. Zone ids 1 to 5 get a fixed name,
        /// and any other id is sent with an empty name. Exceptions are logged rather than thrown.
        /// </summary>
        public void SuccessLogin()
        {
            Player player = Controller.Model.Player;
            Hero hero = Controller.Model.HeroTeam.MainHero;
            try
            {
                string gameZoneName = "";
                if (player.GameZoneId == 1)
                {
                    gameZoneName = "先锋体验服";
                }
                else if (player.GameZoneId == 2)
                {
                    gameZoneName = "众神之殿";
                }
                else if (player.GameZoneId == 3)
                {
                    gameZoneName = "神之秘境";
                }
                else if (player.GameZoneId == 4)
                {
                    gameZoneName = "时空走廊";
                }
                else if (player.GameZoneId == 5)
                {
                    gameZoneName = "无尽沙漠";
                }

                UCGameSdk.LoginGameRole(player.Id, hero.Name, hero.Level, player.GameZoneId, gameZoneName);
            }
            catch (Exception e)
            {
                Logs.Error("notify game role fail.", e);
            }
        }

        public string Name { get { return "uc"; } }

        #endregion


        #region Static Constructor

        public static UCGame Instatnce
        {
            get;
            private set;
        }
        #endregion

        #region 退出
        /// <summary>
        /// Exit is handed to the SDK's own exit call, with no confirmation popup here.
        /// </summary>
        public void Exit()
        {
            UCGameSdk.exitSDK();
        }
        #endregion


        #region ILoginProxy 成员


        public event EventHandler<PaySuccessEventArgs> PaySuccess;

        #endregion

        /// <summary>
        /// Raises PaySuccess with the given order details when there is a subscriber.
        /// </summary>
        internal void OnPaySuccess(string orderId, double amount, string currencyType, string paymentType)
        {
            if (PaySuccess != null)
            {
                PaySuccess(this, new PaySuccessEventArgs() { OrderId = orderId, CurrencyAmount = amount, CurrencyType = currencyType, PaymentType = paymentType });
            }
        }


        /// <summary>
        /// Type of the message used for this proxy's SDK callbacks.
        /// </summary>
        public Type GetSDKCallBackType()
        {
            return typeof(UCCallbackMessage);
        }
    }
}
