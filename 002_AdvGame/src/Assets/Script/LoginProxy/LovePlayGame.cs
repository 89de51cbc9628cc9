/*
 * Connects another platform SDK to ILoginProxy. Login opens the SDK's own login. The public
 * webLogin then checks an auth code against the login web service and raises LoginResult. The
 * check polls an FDownloadTask from a callback passed to Game.Invoke and parses the reply as a
 * GameServerStatus. Pay and Logoff forward to the SDK; Exit calls the SDK's destroy without asking
 * the player. OnPaySuccess turns payment details into a PaySuccess event, and the constructor
 * registers the instance as Game.LoginProxy and Instatnce.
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
    class LovePlayGame:MonoBehaviour,ILoginProxy
    {
        public int QueryBalance()
        {
            return 0;
        }

        public void Recharge(float price)
        {

        }

        /// <summary>
        /// Registers this object globally; a later instance replaces both references.
        /// </summary>
        public LovePlayGame()
        {
            Game.LoginProxy = this;
            Instatnce = this;
        }

        public void InitSdk()
        {
            LovePlayGameSdk.init();
        }

        public void Login(string account)
        {
            LovePlayGameSdk.login();
        }

        /// <summary>
        /// Takes the auth code from the SDK login; no account id is kept from the reply, unlike the
        /// proxies that store PlatformAccountId.
        /// </summary>
        public void webLogin(string authCode)
        {
            string deviceId = SystemInfo.deviceUniqueIdentifier;
            // phoneid is filled with the device identifier and authCode with the given code.
            string loginCheck = string.Format("http://login.games.example/login/api/LovePlayGame.aspx?phoneid={0}&authCode={1}", deviceId, authCode);

            // Kept outside the callback so the download is created once and reused on each later
            // poll.
            FDownloadTask progDownloadTask = null;
            Game.Invoke(k =>
            {
                if (progDownloadTask == null)
                {
                    // The toast shows the address only up to '?', leaving out the device id and
                    // auth code.
                    Game.ShowAndroidToast("服务访问地址 " + loginCheck.Substring(0, loginCheck.IndexOf('?')));
                    progDownloadTask = new FDownloadTask(loginCheck);
                }
                // Returns false until the download is done; after one LoginResult has been raised
                // it returns true.
                if (progDownloadTask.IsDone)
                {
                    Game.ShowAndroidToast("mm " + progDownloadTask.ErrorMessage);
                    if (string.IsNullOrEmpty(progDownloadTask.ErrorMessage))
                    {
                        Game.ShowAndroidToast("byt count" + progDownloadTask.Bytes.Length);
                        GameServerStatus server = GameServerStatus.FromXmlString(Encoding.UTF8.GetString(progDownloadTask.Bytes));
                        // A reply with no Error text counts as a successful login, and the full
                        // status is handed to subscribers.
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
                        // A network failure is logged and reported with the download's message.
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

        public PlatformTypes PlatformType
        {
            get { return PlatformTypes.LovePlay; }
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
            LovePlayGameSdk.logout();
        }

        public void Pay(string info, RechargeTemplate rechargeTemplate,int price)
        {
            // Only price, info and SdkTitle go to the SDK; no callback address is passed.
            LovePlayGameSdk.pay(price, info, rechargeTemplate.SdkTitle);
        }

        public void SuccessLogin()
        {
            
        }

        public string Name
        {
            get { return "loveplay"; }
        }
        /// <summary>
        /// Assigned only by the constructor; null before any instance exists.
        /// </summary>
        public static LovePlayGame Instatnce
        {
            get;
            private set;
        }


        /// <summary>
        /// Ends the SDK session directly; there is no confirmation prompt here.
        /// </summary>
        public void Exit()
        {
            LovePlayGameSdk.destroy();
        }

        #region ISDKCallBack 成员

        public Type GetSDKCallBackType()
        {
            return typeof(LovePlayCallbackMessage);
        }

        public event EventHandler<PaySuccessEventArgs> PaySuccess;

        /// <summary>
        /// Does nothing when PaySuccess has no subscribers; otherwise the four values are copied
        /// into the event arguments unchanged.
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


        #endregion
    }
}
