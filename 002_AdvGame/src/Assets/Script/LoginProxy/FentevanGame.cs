/*
 * Connects an external account and payment SDK to the game's ILoginProxy interface. Login, logout
 * and payment go straight to the SDK. DoLogin takes a uid and access token and checks them with a
 * web request. That request is polled through an FDownloadTask inside a callback given to
 * Game.Invoke; the reply is parsed into a GameServerStatus, PlatformAccountId is stored, and
 * LoginResult is raised with success or an error. Payment details reach OnPaySuccess, which raises
 * PaySuccess. The constructor registers the instance both as Game.LoginProxy and as the static
 * Instatnce, so the most recently constructed instance wins.
 */
using UnityEngine;
using Adventure.Client.Entity.Common;
using AdvGame;
using Adventure.Client.Entity.Template;
using AdvGame.View.Forms;
using DogSE.Library.Util;
using System;
using System.Text;
using AdvGame.FScene.Content;

namespace Assets.Script.LoginProxy
{
    class FentevanGame : MonoBehaviour, ILoginProxy
    {
        private bool isInit = false;
        /// <summary>
        /// Always reports a balance of zero; no balance is fetched.
        /// </summary>
        public int QueryBalance()
        {
            return 0;
        }

        public void Recharge(float price)
        {

        }

        /// <summary>
        /// Runs before any SDK call, so Game.LoginProxy and Instatnce already point at this object
        /// when login starts.
        /// </summary>
        public FentevanGame()
        {
            Game.LoginProxy = this;
            Instatnce = this;
        }

        public void InitSdk()
        {
            FentevanGameSdk.init();
        }

        public void Login(string account)
        {
            // The account argument is not used; the SDK gets fixed arguments false and an empty
            // string.
            FentevanGameSdk.login(false, "");
        }

        /// <summary>
        /// Forwards the uid and token unchanged to the web verification step.
        /// </summary>
        internal void DoLogin(string uid, string accessToken)
        {
            webLogin(uid, accessToken);
        }

        private void webLogin(string uid, string accessToken)
        {
            string deviceId = SystemInfo.deviceUniqueIdentifier;

            string loginCheck = "http://land.games.example/LoginWeb/Api/FenteVan.aspx" + "?"
                                + "uid=" + uid + "&accessToken=" + accessToken + "&phoneid=" + deviceId
                                + "&phonePlatformTypes=android";

            // Declared outside the callback so it survives between invocations: the first call
            // creates the download, and any later call only checks whether it has finished.
            FDownloadTask progDownloadTask = null;
            Game.Invoke(k =>
            {
                if (progDownloadTask == null)
                {
                    // Only the part of the address before '?' is shown, so the query values,
                    // including the access token, do not appear in the toast.
                    Game.ShowAndroidToast("服务访问地址 " + loginCheck.Substring(0, loginCheck.IndexOf('?')));
                    progDownloadTask = new FDownloadTask(loginCheck);
                }
                // While the download is pending the callback returns false; once it finishes,
                // exactly one LoginResult is reported and it returns true.
                if (progDownloadTask.IsDone)
                {
                    Game.ShowAndroidToast("mm " + progDownloadTask.ErrorMessage);
                    if (string.IsNullOrEmpty(progDownloadTask.ErrorMessage))
                    {
                        Game.ShowAndroidToast("byt count" + progDownloadTask.Bytes.Length);
                        // An empty ErrorMessage means the transfer worked; the body is then
                        // decoded as UTF-8 and parsed as XML.
                        GameServerStatus server = GameServerStatus.FromXmlString(Encoding.UTF8.GetString(progDownloadTask.Bytes));
                        // Stored before the server's Error is checked, so the account id is
                        // updated even when the server rejects the login.
                        PlatformAccountId = server.PlatformAccountId;
                        if (string.IsNullOrEmpty(server.Error))
                        {
                            // With no subscribers the result is dropped; this holds on every
                            // branch.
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
                        // A transport failure is logged and reported with the download's own
                        // message rather than a server error.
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

        public bool AutoLogin(string account)
        {
            return true;
        }

        public event EventHandler<LoginSuccessEventArgs> LoginResult;

        public void Logoff()
        {
            FentevanGameSdk.logout();
        }

        public void Pay(string info, RechargeTemplate rechargeTemplate, int price)
        {

            // The SDK receives price, info, the template's SdkTitle, a fixed count argument of 1
            // and the payment callback address.
            FentevanGameSdk.pay(price, info, rechargeTemplate.SdkTitle, 1, "http://shop.games.example/Api/FenteVanPay.aspx");
        }

        public void SuccessLogin()
        {

        }

        public string Name
        {
            get { return "fentevan"; }
        }
        public PlatformTypes PlatformType
        {
            get { return PlatformTypes.Fentevan; }
        }

        public static FentevanGame Instatnce
        {
            get;
            private set;
        }

        /// <summary>
        /// Filled from the server status during web login; null until the first reply has been
        /// parsed.
        /// </summary>
        public string PlatformAccountId
        {
            get;
            private set;
        }


        public void Exit()
        {
            // Res.Strength is read as seconds; for example 5400 becomes 1 hour and 30 minutes in
            // the prompt.
            TimeSpan rtLeft = TimeSpan.FromSeconds(GameCenter.Controller.Model.Res.Strength);

            // The game quits only when the player confirms; cancelling leaves it running.
            FrmMessage.Popup(Lang.TransFormat("是否退出游戏?带时间", rtLeft.Hours, rtLeft.Minutes), PopupStyle.OKCannecl, quit =>
            {
                if (quit)
                {
                    Application.Quit();
                }

            });
        }

        #region ISDKCallBack 成员

        public event EventHandler<PaySuccessEventArgs> PaySuccess;

        public Type GetSDKCallBackType()
        {
            return typeof(FentevanCallBackMessage);
        }

        #endregion

        /// <summary>
        /// Copies the payment details into PaySuccessEventArgs; nothing happens if PaySuccess has
        /// no subscribers.
        /// </summary>
        internal void OnPaySuccess(string orderId, double amount, string currencyType,string paymentType)
        {
            if (PaySuccess != null)
            {
                PaySuccess(this, new PaySuccessEventArgs()
                {
                    OrderId = orderId,
                    CurrencyAmount = amount,
                    CurrencyType = currencyType,
                    PaymentType= paymentType
                });
            }
        }
    }
}
