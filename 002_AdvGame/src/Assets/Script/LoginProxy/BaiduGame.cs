/*
 * Adapts the Baidu game SDK to ILoginProxy. Login, logout, exit and pay forward straight to
 * BaiduGameSdk. DoLogin turns the SDK's session id into a check against the login web service, and
 * OnPaySuccess reports payments. Both raise the interface's events.
 */
using System;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Template;
using UnityEngine;

namespace Assets.Script.LoginProxy
{
    /// <summary>
    /// Login and payment through the Baidu game SDK; its callbacks come back through BaiduCallbackMessage.
    /// </summary>
    class BaiduGame : MonoBehaviour, ILoginProxy
    {
        public BaiduGame()
        {
            // Instatnce points to the last instance constructed, so the callback side can reach
            // it.
            Instatnce = this;
        }

        public static BaiduGame Instatnce { get; private set; }

        public PlatformTypes PlatformType
        {
            get { return PlatformTypes.Baidu; }
        }

        public event EventHandler<LoginSuccessEventArgs> LoginResult;

        public event EventHandler<PaySuccessEventArgs> PaySuccess;

        public bool AutoLogin(string account)
        {
            // AutoLogin only initialises the SDK and always reports true; it does not log in.
            BaiduGameSdk.init();
            return true;
        }

        public void Login(string account)
        {
            BaiduGameSdk.login(false, "");
        }

        /// <summary>
        /// The SDK logged in: the login web service checks its access token.
        /// </summary>
        internal void DoLogin(string sid)
        {
            // The device's unique id and the SDK session id, sent as accessToken, are passed to
            // the login service as query parameters.
            string loginCheck = string.Format("http://login.games.example/login/api/BaiduGame.aspx?phoneid={0}&accessToken={1}", SystemInfo.deviceUniqueIdentifier, sid);
            // Whatever LoginCheck reports is passed on unchanged. It is dropped if nobody
            // subscribes.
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
            BaiduGameSdk.logout();
        }

        public void Exit()
        {
            BaiduGameSdk.destroy();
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
            // Only the price, info and recharge title are passed. Unlike the AnySDK path, no
            // player or hero data is sent.
            BaiduGameSdk.pay(price, info, rechargeTemplate.SdkTitle, true);
        }

        public void SuccessLogin()
        {
        }

        public Type GetSDKCallBackType()
        {
            return typeof(BaiduCallbackMessage);
        }

        /// <summary>
        /// Copies the SDK's payment fields into PaySuccessEventArgs. It is dropped if nobody
        /// subscribes.
        /// </summary>
        internal void OnPaySuccess(string orderId, double amount, string currencyType, string paymentType)
        {
            if (PaySuccess != null)
            {
                PaySuccess(this, new PaySuccessEventArgs() { OrderId = orderId, CurrencyAmount = amount, CurrencyType = currencyType, PaymentType = paymentType });
            }
        }
    }
}
