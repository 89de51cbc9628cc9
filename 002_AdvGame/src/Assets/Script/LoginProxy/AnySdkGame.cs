/*
 * Adapts the AnySDK to ILoginProxy. Login, logout, exit and pay forward straight to AnySdk. The
 * SDK's results come back through internal methods that raise LoginResult and PaySuccess. webLogin
 * turns the SDK's user id into a check against the login web service and forwards its outcome.
 */
using System;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Template;
using AdvGame;
using UnityEngine;

namespace Assets.Script.LoginProxy
{
    /// <summary>
    /// Login and payment through the AnySDK; its callbacks come back through AnySdkCallbackMessage.
    /// </summary>
    class AnySdkGame : MonoBehaviour, ILoginProxy
    {
        public AnySdkGame()
        {
            // Instatnce points to the last instance constructed, so the callback side can reach
            // it.
            Instatnce = this;
        }

        public static AnySdkGame Instatnce { get; private set; }

        public PlatformTypes PlatformType
        {
            get { return PlatformTypes.AnySdk; }
        }

        public event EventHandler<LoginSuccessEventArgs> LoginResult;

        public event EventHandler<PaySuccessEventArgs> PaySuccess;

        public bool AutoLogin(string account)
        {
            // AutoLogin only initialises the SDK and always reports true; it does not log in.
            AnySdk.init();
            return true;
        }

        public void Login(string account)
        {
            AnySdk.login();
        }

        /// <summary>
        /// The SDK logged in: the login web service checks its user id.
        /// </summary>
        internal void webLogin(string uid)
        {
            // The device's unique id and the SDK user id are passed to the login service as query
            // parameters.
            string loginCheck = string.Format("http://login.games.example/login/api/AnySdkGame.aspx?phoneid={0}&uid={1}", SystemInfo.deviceUniqueIdentifier, uid);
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
            AnySdk.logout();
        }

        public void Exit()
        {
            AnySdk.destroy();
        }

        /// <summary>
        /// The SDK's exit dialog was confirmed.
        /// </summary>
        internal void Exit_dalvatra()
        {
            // This ends the application itself, unlike Exit, which only destroys the SDK.
            Application.Quit();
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
            Player player = GameCenter.Controller.Model.Player;
            Hero mainHero = GameCenter.Controller.Model.HeroTeam.MainHero;
            // The player and main hero must already be loaded in the model. The order of the
            // arguments is set by AnySdk.pay.
            AnySdk.pay(price, info, rechargeTemplate.SdkTitle, player.Id.ToString(), mainHero.Name, mainHero.Level.ToString(),
                "0", player.GameZoneId.ToString(), "");
        }

        public void SuccessLogin()
        {
        }

        public Type GetSDKCallBackType()
        {
            return typeof(AnySdkCallbackMessage);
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
