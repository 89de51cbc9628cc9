/*
 * Adapts the shared SdkCommonGame flow to one channel. The constructor picks the channel id, and
 * webLogin builds a signed login URL and hands it to the base download-and-parse logic. Pay
 * forwards a charge, with player and hero details, to the SdkGameSdk instance.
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
using Assets.Script.LoginProxy.SdkCommon;
using AdvGame.Utils;
using AdvGame.FScene.Content;

namespace Assets.Script.LoginProxy
{
    class FentevanGameGame : SdkCommonGame
    {
        private string secret = "SIGN_SECRET_PLACEHOLDER";

        /// <summary>
        /// The base constructor runs first, so m_sdk is already set when getChannelId is called. If
        /// that call throws, a fixed channel id is used instead.
        /// </summary>
        public FentevanGameGame() :base(new SdkGameSdk())
        {
            Game.LoginProxy = this;
            Instatnce = this;
            try
            {
                Game.ChannelId = m_sdk.getChannelId();
            }catch
            {
                Game.ChannelId = "renrensdk";
            }
        }

        public PlatformTypes PlatformType
        {
            get { return PlatformTypes.FentevanGame; }
        }

        public string Name
        {
            get { return "renrengame"; }
        }

        public static FentevanGameGame Instatnce
        {
            get;
            private set;
        }

        public override Type GetSDKCallBackType()
        {
            return typeof(FentevanGameCallBackMessage);
        }

        public  void webLogin(string needCheck, string token, string appId, string uid,string logintype)
        {
            // The sign is SdkTools.Encrypt_MD5_UTF8 applied to uid followed by the secret field,
            // and it is sent alongside the raw parameters.
            string sign =   SdkTools.Encrypt_MD5_UTF8(uid+secret);

            string deviceId = SystemInfo.deviceUniqueIdentifier;
            string loginCheck = string.Format("http://login.games.example/login/api/FentevanGame.aspx?phoneid={0}&needCheck={1}&token={2}&appId={3}&uid={4}&logintype={5}&sign={6}", deviceId, needCheck, token, appId, uid, logintype, sign);
            base.webLogin(loginCheck);
        }

        /// <summary>
        /// Needs a loaded model, because Player and MainHero are read from GameCenter and
        /// dereferenced; rechargeTemplate must also be non-null.
        /// </summary>
        public override void Pay(string info, RechargeTemplate rechargeTemplate, int price)
        {
            Player player = GameCenter.Controller.Model.Player;
            Hero mainHero = GameCenter.Controller.Model.HeroTeam.MainHero;

            m_sdk.pay("勇者逗饿龙",price, info, rechargeTemplate.SdkTitle, rechargeTemplate.Id.ToString(), player.Id.ToString(),mainHero.Name);
        }

    }
}
