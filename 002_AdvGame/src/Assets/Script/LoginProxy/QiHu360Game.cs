/*
 * Connects a third platform SDK to ILoginProxy. Login starts the SDK's login. DoLogin passes the
 * returned access token to webLogin, which polls an FDownloadTask from a Game.Invoke callback,
 * parses the XML reply as GameServerStatus and raises LoginResult. Pay draws on the loaded game
 * model for the main hero's name and the player's id, so it depends on login having completed. The
 * constructor registers the instance as Game.LoginProxy and as the static Instatnce; OnPaySuccess
 * turns payment details into the PaySuccess event.
 */
using DogSE.Library.Util;
using UnityEngine;
using Adventure.Client.Entity.Common;
using AdvGame;
using Adventure.Client.Entity.Template;
using AdvGame.View.Forms;
using System;
using System.Text;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Hero;
using AdvGame.Utils;
using AdvGame.FScene.Content;

namespace Assets.Script.LoginProxy
{
    class QiHu360Game : MonoBehaviour, ILoginProxy
    {
        private bool isInit = false;
        public int QueryBalance()
        {
            return 0;
        }

        public void Recharge(float price)
        {

        }

        /// <summary>
        /// The last constructed instance becomes both the global login proxy and Instatnce.
        /// </summary>
        public QiHu360Game()
        {
            Game.LoginProxy = this;
            Instatnce = this;
        }

        public void InitSdk()
        {
            QiHu360Sdk.init();
        }

        public void Login(string account)
        {
            QiHu360Sdk.login(false,"");
        }

        /// <summary>
        /// Forwards the access token unchanged to the web check.
        /// </summary>
        internal void DoLogin(string accessToken)
        {
            webLogin(accessToken);
        }

        private void webLogin(string accessToken)
        {
            string deviceId = SystemInfo.deviceUniqueIdentifier;
            // The access token fills the first placeholder and the device identifier the second.
            string loginCheck = string.Format("http://192.168.2.98/LoginWeb/Api/QiHu360Game.aspx?accessToken={0}&phoneid={1}", accessToken, deviceId);

            // Captured by the callback, so the download is started on the first call only and then
            // checked on each later call.
            FDownloadTask progDownloadTask = null;
            Game.Invoke(k =>
            {
                if (progDownloadTask == null)
                {
                    // The address is cut at '?', so the token in the query is not shown.
                    Game.ShowAndroidToast("服务访问地址 " + loginCheck.Substring(0, loginCheck.IndexOf('?')));
                    progDownloadTask = new FDownloadTask(loginCheck);
                }
                // False means still waiting; true is returned only after a result has been
                // reported.
                if (progDownloadTask.IsDone)
                {
                    Game.ShowAndroidToast("mm " + progDownloadTask.ErrorMessage);
                    if (string.IsNullOrEmpty(progDownloadTask.ErrorMessage))
                    {  
                        Game.ShowAndroidToast("byt count"+progDownloadTask.Bytes.Length);
                        GameServerStatus server = GameServerStatus.FromXmlString(Encoding.UTF8.GetString(progDownloadTask.Bytes));
                        // Shows the parsed status as a string, before its Error field is checked.
                        Game.ShowAndroidToast("返回数据 "+server);
                        // Empty Error text means success, and the whole status goes to
                        // subscribers; otherwise the server's message is reported as a failure.
                        if (string.IsNullOrEmpty(server.Error))
                        {                           
                            if (LoginResult != null)
                            {
                                LoginResult(this, new LoginSuccessEventArgs()
                                {
                                    IsSucess = true,
                                    Status = server
                                });
                            }
                        }
                        else
                        {                            
                            if (LoginResult != null)
                            {
                                LoginResult(this, new LoginSuccessEventArgs()
                                {
                                    ErrorMsg = server.Error,
                                    IsSucess = false
                                });
                            }
                        }
                    }
                    else
                    {
                        // A failed download is logged and reported with its own error message.
                        Debug.LogError(progDownloadTask.ErrorMessage);                        
                        if (LoginResult != null)
                        {
                            LoginResult(this, new LoginSuccessEventArgs()
                            {
                                ErrorMsg = progDownloadTask.ErrorMessage,
                                IsSucess = false
                            });
                        }
                    }
                    return true;
                }
                return false;
            });
        }

        /// <summary>
        /// Always true, whatever the account.
        /// </summary>
        public bool AutoLogin(string account)
        {
            return true;
        }

        public event EventHandler<LoginSuccessEventArgs> LoginResult;

        public void Logoff()
        {
            QiHu360Sdk.logout();
        }

        public void Pay(string info, RechargeTemplate rechargeTemplate, int price)
        {
            // Both model objects must already be loaded; if Player or MainHero is null, reading
            // Name or Id throws.
            Player player = GameCenter.Controller.Model.Player;
            Hero mainHero = GameCenter.Controller.Model.HeroTeam.MainHero;
            // The template Id and player Id go to the SDK as strings, together with the main
            // hero's name, SdkTitle, a fixed game title and the payment callback address.
            QiHu360Sdk.pay(price, info, rechargeTemplate.SdkTitle, rechargeTemplate.Id.ToString(),
                "http://pay.games.example/api/QiHu360Pay.aspx", "勇者大乱斗", mainHero.Name, player.Id.ToString());
        }

        public void SuccessLogin()
        {
            
        }

        public string Name
        {
            get { return "qihu360"; }
        }
        public PlatformTypes PlatformType
        {
            get { return PlatformTypes.QiHu360; }
        }

        #region ISDKCallBack 成员

        public Type GetSDKCallBackType()
        {
            return typeof(QiHu360CallBackMessage);
        }

        #endregion 

        /// <summary>
        /// Set only in the constructor; null until an instance exists.
        /// </summary>
        public static QiHu360Game Instatnce
        {
            get;
            private set;
        }


        /// <summary>
        /// Calls the SDK's destroy directly, with no confirmation prompt.
        /// </summary>
        public void Exit()
        {
            QiHu360Sdk.destroy();
        }


        public event EventHandler<PaySuccessEventArgs> PaySuccess;

        /// <summary>
        /// Copies the payment details into the event; there is no effect without subscribers.
        /// </summary>
        internal void OnPaySuccess(string orderId, double amount, string currencyType, string paymentType)
        {
            if (PaySuccess != null)
            {
                PaySuccess(this, new PaySuccessEventArgs()
                {
                    OrderId = orderId,
                    CurrencyAmount = amount,
                    CurrencyType = currencyType,
                    PaymentType = paymentType
                });
            }
        }
    }
}
