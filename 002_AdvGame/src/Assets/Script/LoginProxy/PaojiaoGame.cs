/*
 * Specialises SdkCommonGame for one channel. webLogin signs the uid and builds the login URL for
 * the shared download flow, and Pay forwards charge details with player and hero data. Exit
 * reports character details to the SDK and then destroys it, instead of showing the base quit
 * popup.
 */
using DogSE.Library.Util;
using UnityEngine;
using Adventure.Client.Entity.Common;
using AdvGame;
using Adventure.Client.Entity.Template;
using AdvGame.View.Forms;
using System;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Hero;
using AdvGame.Utils;
using AdvGame.FScene.Content;
using Assets.Script.LoginProxy.SdkCommon;

namespace Assets.Script.LoginProxy
{
    class PaojiaoGame : SdkCommonGame
    { 
        private string secret = "SIGN_SECRET_PLACEHOLDER";

        /// <summary>
        /// m_sdk is set by the base constructor before getChannelId runs; if that call throws, a
        /// fixed channel id is used.
        /// </summary>
        public PaojiaoGame() :base(new SdkGameSdk())
        {
            Game.LoginProxy = this;
            Instatnce = this;
            try
            {
                Game.ChannelId = m_sdk.getChannelId();
            }catch
            {
                Game.ChannelId = "paojiao";
            }
        }

        public PlatformTypes PlatformType
        {
            get { return PlatformTypes.FentevanGame; }
        }

        public string Name
        {
            get { return "paojiao"; }
        }

        public static PaojiaoGame Instatnce
        {
            get;
            private set;
        }

        public override Type GetSDKCallBackType()
        {
            return typeof(PaojiaoGameCallbackMessage);
        }

        public  void webLogin(string token, string uid)
        {
            // The sign is SdkTools.Encrypt_MD5_UTF8 of uid followed by secret, and token and uid
            // travel unhashed beside it.
            string sign =   SdkTools.Encrypt_MD5_UTF8(uid+secret);

            string deviceId = SystemInfo.deviceUniqueIdentifier;
            string loginCheck = string.Format("http://login.games.example/login/api/PaojiaoGame.aspx?phoneid={0}&token={1}&uid={2}&sign={3}", deviceId, token, uid, sign);
            base.webLogin(loginCheck);
        }

        public override void Pay(string info, RechargeTemplate rechargeTemplate, int price)
        {
            Player player = GameCenter.Controller.Model.Player;
            Hero mainHero = GameCenter.Controller.Model.HeroTeam.MainHero;

            m_sdk.pay("勇者逗饿龙",price, info, rechargeTemplate.SdkTitle, rechargeTemplate.Id.ToString(), player.Id.ToString(),mainHero.Name);
        }

        /// <summary>
        /// setParams runs before destroy, while the SDK instance is still live, and passes the hero
        /// name, hero level, zone id, money and an empty last argument. The model, player and main
        /// hero must already be loaded.
        /// </summary>
        public override void Exit()
        {
            Player player = GameCenter.Controller.Model.Player;
            Hero mainHero = GameCenter.Controller.Model.HeroTeam.MainHero;
            int money = GameCenter.Controller.Model.Res.Money;            
            m_sdk.setParams(mainHero.Name, mainHero.Level.ToString(), player.GameZoneId.ToString(),money.ToString(),"");
            m_sdk.destroy();
        }
    }
}
