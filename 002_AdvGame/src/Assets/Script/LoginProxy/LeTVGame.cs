/*
 * Connects the game's login-proxy interface to LeTVGameSdk for the LeTV platform. AutoLogin,
 * Login, Logoff, Exit and Pay pass straight through to the SDK. When the SDK reports a login,
 * webLogin sends the device id and the SDK user id to the login web service through LoginCheck.Run
 * and raises LoginResult with the answer. OnPaySuccess turns a payment report into the PaySuccess
 * event. Both events are raised only when something has subscribed.
 */
using System;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Template;
using UnityEngine;

namespace Assets.Script.LoginProxy
{
    /// <summary>
    /// Login and payment through the LeTV SDK; its callbacks come back through LeTVCallbackMessage.
    /// </summary>
    class LeTVGame : MonoBehaviour, ILoginProxy
    {
        public LeTVGame()
        {
            // Every construction overwrites the static, so Instatnce always holds the most
            // recently constructed instance.
            Instatnce = this;
        }

        public static LeTVGame Instatnce { get; private set; }

        public PlatformTypes PlatformType
        {
            get { return PlatformTypes.LeTV; }
        }

        public event EventHandler<LoginSuccessEventArgs> LoginResult;

        public event EventHandler<PaySuccessEventArgs> PaySuccess;

        public bool AutoLogin(string account)
        {
            LeTVGameSdk.init();
            return true;
        }

        public void Login(string account)
        {
            LeTVGameSdk.login();
        }

        /// <summary>
        /// The SDK logged in: the login web service checks its user id.
        /// </summary>
        internal void webLogin(string uid)
        {
            // Unity's device unique identifier is sent as phoneid next to the uid the SDK
            // returned.
            string loginCheck = string.Format("http://login.games.example/login/api/LeTVGame.aspx?phoneid={0}&uid={1}", SystemInfo.deviceUniqueIdentifier, uid);
            // LoginCheck.Run answers through this callback once the request has finished, so
            // LoginResult is raised later, not during webLogin.
            LoginCheck.Run(loginCheck, e =>
            {
                if (LoginResult != null)
                {
                    LoginResult(this, e);
                }
            });
        }

        public void Logoff()
        {
            LeTVGameSdk.logout();
        }

        public void Exit()
        {
            LeTVGameSdk.destroy();
        }

        public int QueryBalance()
        {
            return 0;
        }

        public void Recharge(float price)
        {
        }

        public void Pay(string info, RechargeTemplate rechargeTemplate, int price)
        {
            // The price goes first; the template supplies the SDK title and its Id as text, and
            // the last argument is always empty.
            LeTVGameSdk.pay(price, info, rechargeTemplate.SdkTitle, rechargeTemplate.Id.ToString(), "");
        }

        public void SuccessLogin()
        {
        }

        public Type GetSDKCallBackType()
        {
            return typeof(LeTVCallbackMessage);
        }

        internal void OnPaySuccess(string orderId, double amount, string currencyType, string paymentType)
        {
            if (PaySuccess != null)
            {
                // The four payment values from the callback are copied unchanged into the event
                // arguments.
                PaySuccess(this, new PaySuccessEventArgs() { OrderId = orderId, CurrencyAmount = amount, CurrencyType = currencyType, PaymentType = paymentType });
            }
        }
    }
}
