/*
 * Connects the game to the native TencentSdk wrapper for login, payment and balance lookups, and
 * reports results through ILoginProxy events. The constructor registers the instance as
 * Game.LoginProxy and picks QQ or Weixin from the SDK's platform code. Payment and balance calls
 * both start from the JSON pay info the SDK returns. QueryBalance copies it into a Hashtable,
 * signs it with getSign and sends it through queryBalance, while Pay and webPay build payUrl and
 * then call onTime. webLogin polls a download of the login check and raises LoginResult with the
 * parsed server status.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Text;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Template;
using AdvGame;
using AdvGame.FScene.Content;
using static AdvGame.GameCenter;
using AdvGame.View.Forms;
using DogSE.Library.Log;
using DogSE.Library.Util;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Assets.Script.LoginProxy
{
    partial class TencentGame : MonoBehaviour, ILoginProxy
    {
        /// <summary>
        /// Payment request address that Pay or webPay sets before calling onTime; Pay's fallback
        /// path edits the previous value, so it carries over between calls.
        /// </summary>
        public string payUrl = string.Empty;

        private int[] intervalTime = { 10, 20, 40, 60, 100 };

        private int requestNum = -1;
        #region qq param
        private const string qqAppId = "YOUR_QQ_APP_ID";
        private const string qqAppKey = "YOUR_QQ_APP_KEY";
        #endregion

        #region wx param
        private const string wxAppId = "YOUR_WX_APP_ID";
        private const string wxAppKey = "YOUR_WX_APP_KEY";
        #endregion

        /// <summary>
        /// Platform code from the last pay info read by QueryBalance; getCookie picks its session
        /// type from it, and 0 selects the first branch.
        /// </summary>
        public int m_PlatformType;
        /// <summary>
        /// Fallback pay info that QueryBalance uses when getPayInfo throws; if it is null the
        /// balance is reported as 0.
        /// </summary>
        public JsonData m_jsonOrder;

        /// <summary>
        /// Makes this component the global login proxy and the static instance. An SDK platform
        /// code of 0 means QQ, and any other value means Weixin.
        /// </summary>
        public TencentGame()
        {
            Game.LoginProxy = this;
            Instatnce = this;

            this.PlatformType = TencentSdk.getPlatformType() == 0 ? PlatformTypes.QQ : PlatformTypes.Weixin;
            TencentSdk.log("sdk PlatformTypes : " + this.PlatformType);
        }

        private PlatformTypes m_type;
        /// <summary>
        /// Returns the raw balance divided by 10, the inverse of the x10 scale Pay applies to amt.
        /// A raw balance of 250 yields 25, and a failed query (-1) truncates to 0 under integer
        /// division.
        /// </summary>
        public int QueryBalance()
        {
            Debug.LogError("查询腾讯账户余额");
            var jsonInof = new JsonData();
            try
            {
                jsonInof = TencentSdk.getPayInfo();
            }
            catch (System.Exception)
            {
                Debug.LogError("getPayInfo()失败");
                if (m_jsonOrder == null)
                {
                    return 0;
                }
                jsonInof = m_jsonOrder;
            }
            var openid = (string)jsonInof["openid"];
            var openkey = (string)jsonInof["openkey"];
            var pay_token = (string)jsonInof["pay_token"];
            var pf = (string)jsonInof["pf"];
            var pfkey = (string)jsonInof["pfkey"];
            var zoneid = (string)jsonInof["zoneid"];
            // Stored so that later calls such as getCookie see the platform of the current
            // account.
            var platformType = (int)jsonInof["platformType"];
            m_PlatformType = platformType;
            // getSign signs every entry of this table, and queryBalance reads the same keys into
            // the URL, so a key added to one must be added to the other.
            var ht = new Hashtable();
            ht.Add("openid", openid);
            ht.Add("openkey", openkey);
            ht.Add("pay_token", pay_token);
            ht.Add("pf", pf);
            ht.Add("pfkey", pfkey);
            ht.Add("zoneid", zoneid);
            // Seconds since the Unix epoch, used as the signed ts value.
            ht.Add("ts", GetTimeStamp(true));
            ht.Add("appid", qqAppId);

            int balance = queryBalance(ht) / 10;
            Debug.LogError("QueryBalance result : " + balance);
            return balance;
        }

        /// <summary>
        /// Casting the price to int truncates it, so 6.9 becomes 6; the player's zone goes to the
        /// SDK pay call.
        /// </summary>
        public void Recharge(float price)
        {
            Debug.LogError("充值");
            Player player = Controller.Model.Player;
            TencentSdk.pay("", (int)price, player.GameZoneId, "ext1");
        }

        /// <summary>
        /// Builds payUrl from fresh SDK pay info and the given order id. The price is scaled by 10
        /// into amt, so 6 becomes "60".
        /// </summary>
        public void Pay(string info,RechargeTemplate rechargeTemplate, int price)
        {
            Debug.LogError("支付");
            try
            {
                var jsonInfo = TencentSdk.getPayInfo();
                var openid = (string)jsonInfo["openid"];
                var openkey = (string)jsonInfo["openkey"];
                var pay_token = (string)jsonInfo["pay_token"];
                var pf = (string)jsonInfo["pf"];
                var pfkey = (string)jsonInfo["pfkey"];
                var zoneid = (string)jsonInfo["zoneid"];
                var platformType = (int)jsonInfo["platformType"];
                var amt = (price * 10).ToString();
                string orderid = info;
                int payChannel;
                // payChannel is read separately so that pay info without it still goes through,
                // with 0 as the channel.
                try
                {
                    payChannel = (int)jsonInfo["payChannel"];
                }
                catch
                {
                    payChannel = 0;
                }
                payUrl = string.Format("http://pay.example/api/TencentPay.aspx?openid={0}&openkey={1}&pay_token={2}&pf={3}&pfkey={4}&zoneid={5}&amt={6}&orderid={7}&platformType={8}&payChannel={9}", openid, openkey, pay_token, pf, pfkey, zoneid, amt, orderid, platformType, payChannel);
            }
            catch
            {
                Debug.LogError("获取支付信息失败,客户端需要升级");
                // When the pay info cannot be read, the order id is inserted right after the first
                // "orderid=" in the payUrl left by an earlier call, and its other parameters are
                // kept.
                int index = payUrl.IndexOf("orderid=");
                payUrl = payUrl.Insert(index + "orderid=".Length, info);
            }
            // Called on both paths, after payUrl is set.
            onTime();
        }


        /// <summary>
        /// Sends the signed balance query and returns the balance field when ret is 0, otherwise
        /// -1. Every key QueryBalance adds must be present, since each is read with ToString.
        /// </summary>
        public int  queryBalance(Hashtable ht)
        {
            string url = string.Format("http://msdk.qq.com/mpay/get_balance_m?openid={0}&openkey={1}&pay_token={2}&appid={3}&ts={4}&pf={5}&pfkey={6}&zoneid={7}&sig={8}", ht["openid"].ToString(), ht["openkey"].ToString(), ht["pay_token"].ToString(), ht["appid"].ToString(), ht["ts"].ToString(), ht["pf"].ToString(), ht["pfkey"].ToString(), ht["zoneid"].ToString(), getSign("/mpay/get_balance_m", ht));
            // The second argument is the escaped form of the same path that getSign signs.
            var jb = JsonMapper.ToObject(ReceiveResponse(url, "%2Fmpay%2Fget_balance_m;"));
            int ret = (int)jb["ret"];
            int balance = (int)jb["balance"];
            if (ret != 0)
            {
                Logs.Info("查询余额失败 ");
                return -1;
            }
            return balance;
        }


        /// <summary>
        /// Unix time as a string, in seconds when bflag is true and milliseconds otherwise.
        /// Convert.ToInt64 rounds rather than truncates, so 1.6 s gives "2".
        /// </summary>
        public string GetTimeStamp(bool bflag = true)
        {
            TimeSpan ts = DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
            string ret = string.Empty;
            if (bflag)
                ret = System.Convert.ToInt64(ts.TotalSeconds).ToString();
            else
                ret = System.Convert.ToInt64(ts.TotalMilliseconds).ToString();

            return ret;
        }

        /// <summary>
        /// HMAC-SHA1 of the UTF-8 text, keyed by the UTF-8 secret. With raw_output it returns the
        /// 20-byte hash as byte[], otherwise 40 lowercase hex characters, so callers cast the
        /// object to the form they asked for.
        /// </summary>
        private object hash_hmac(string signatureString, string secretKey, bool raw_output = false)
        {
            System.Text.Encoding encode = System.Text.Encoding.UTF8;
            using (System.Security.Cryptography.HashAlgorithm algorithm = new System.Security.Cryptography.HMACSHA1(encode.GetBytes(secretKey)))
            {
                algorithm.Initialize();
                var dataBuffer = encode.GetBytes(signatureString);
                if (raw_output)
                {
                    return algorithm.ComputeHash(dataBuffer);
                }
                return BitConverter.ToString(algorithm.ComputeHash(dataBuffer)).Replace("-", "").ToLower();
            }
        }
        /// <summary>
        /// Percent-encodes each UTF-8 byte that is not a letter, digit, underscore or hyphen, in
        /// lowercase hex without zero padding. '/' becomes %2f, '=' becomes %3d, and byte 0x0A
        /// becomes %a. Multibyte characters are encoded byte by byte.
        /// </summary>
        public string UrlEncode(string strCode)
        {
            StringBuilder sb = new StringBuilder();
            byte[] byStr = System.Text.Encoding.UTF8.GetBytes(strCode);
            System.Text.RegularExpressions.Regex regKey = new System.Text.RegularExpressions.Regex("^[A-Za-z0-9_-]+$");
            for (int i = 0; i < byStr.Length; i++)
            {
                string strBy = Convert.ToChar(byStr[i]).ToString();
                if (regKey.IsMatch(strBy))
                {
                    //是字母或者数字则不进行转换  
                    sb.Append(strBy);
                }
                else
                {
                    sb.Append("%" + Convert.ToString(byStr[i], 16));
                }
            }
            return (sb.ToString());
        }
        /// <summary>
        /// Sorts the keys and joins them as key=value pairs with '&amp;'. The base string
        /// "GET&amp;" + encoded uri + "&amp;" + encoded parameters is HMAC-SHA1 signed with
        /// qqAppKey plus '&amp;' and then Base64-encoded. For "/mpay/get_balance_m" the encoded uri
        /// is "%2Fmpay%2Fget_balance_m".
        /// </summary>
        public string getSign(string uri, Hashtable ht)
        {
            string uri_encode_str = UrlEncode(uri);
            var keyArray = new ArrayList(ht.Keys);
            keyArray.Sort();
            string token = string.Empty;
            for (int i = 0; i < keyArray.Count; i++)
            {
                var key = keyArray[i];
                var value = ht[keyArray[i]];
                token += key + "=" + value + "&";
            }
            // Drops the trailing '&'; an empty table leaves token empty.
            if (token.Length > 0)
                token = token.Remove(token.Length - 1);
            string param_encode_str = UrlEncode(token);
            // Only %2f and %3d contain letters needing uppercase here; '&' encodes as %26.
            string signatureBase = ("GET&" + uri_encode_str + "&" + param_encode_str).Replace("%2f", "%2F").Replace("%3d", "%3D");
            string signingKey = qqAppKey + "&";
            string hashStr = Convert.ToBase64String((byte[])hash_hmac(signatureBase, signingKey, true));
            // The Base64 signature is percent-encoded for the query string, with the escapes for
            // '/', '=' and '+' uppercased.
            signatureBase = UrlEncode(hashStr).Replace("%2f", "%2F").Replace("%3d", "%3D");
            return signatureBase.Replace("%2b", "%2B");
        }

        /// <summary>
        /// Platform 0 gets one session id and type, and any other value gets the other;
        /// interfaceType is appended as org_loc.
        /// </summary>
        private string getCookie(string interfaceType)
        {
            string cookie = "";
            if (m_PlatformType == 0)
            {
                cookie = "session_id=openid;session_type=kp_actoken;org_loc=" + interfaceType;
            }
            else
            {
                cookie = "session_id=hy_gameid;session_type=wc_actoken;org_loc=" + interfaceType;
            }
            return cookie;
        }


        public void InitSdk()
        {
            TencentSdk.init();
        }

        public void Login(string account)
        {
            TencentSdk.login(account);
        }

        /// <summary>
        /// Checks the SDK login with the game server and raises LoginResult with the outcome once
        /// the check finishes.
        /// </summary>
        public void webLogin(string openid, string openkey, string userip, string platformType,string mid)
        {
            string phoneId = SystemInfo.deviceUniqueIdentifier;
            var loginCheck = string.Format(
                    "http://login.example/login/api/TencentGame.aspx?openid={0}&openkey={1}&userip={2}&platformType={3}&mid={4}",
                    openid, openkey, userip, platformType,mid);
            // Captured by the callback so that repeated runs share one download; it is created on
            // the first run.
            FDownloadTask progDownloadTask = null;
            Game.Invoke(k =>
            {
                if (progDownloadTask == null)
                {
                    // The toast shows only the address before '?', so the query values are not
                    // displayed.
                    Game.ShowAndroidToast("服务访问地址 " + loginCheck.Substring(0, loginCheck.IndexOf('?')));
                    progDownloadTask = new FDownloadTask(loginCheck, 0);
                }
                if (progDownloadTask.IsDone)
                {
                    Game.ShowAndroidToast("mm " + progDownloadTask.ErrorMessage);
                    if (string.IsNullOrEmpty(progDownloadTask.ErrorMessage))
                    {
                        Game.ShowAndroidToast("byt count" + progDownloadTask.Bytes.Length);
                        // The reply is UTF-8 XML; a non-empty Error in it is a login failure even
                        // though the download succeeded.
                        var serverStatus = GameServerStatus.FromXmlString(Encoding.UTF8.GetString(progDownloadTask.Bytes));
                        if (string.IsNullOrEmpty(serverStatus.Error))
                        {
                            if (LoginResult != null)
                            {
                                Game.ShowAndroidToast("serverStatus:" + serverStatus);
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
                    // True once a result has been raised, false while the download is still
                    // running.
                    return true;
                }
                return false;
            });
        }

        /// <summary>
        /// Same payUrl format as Pay, but amt and payChannel are used as given, without scaling.
        /// </summary>
        public void webPay(string openid, string openkey, string pay_token, string pf, string pfkey, string zoneid, string amt, string orderid, string platformType, int payChannel)
        {
            string phoneId = SystemInfo.deviceUniqueIdentifier;
            payUrl = string.Format("http://pay.example/api/TencentPay.aspx?openid={0}&openkey={1}&pay_token={2}&pf={3}&pfkey={4}&zoneid={5}&amt={6}&orderid={7}&platformType={8}&payChannel={9}",
                    openid, openkey, pay_token, pf, pfkey, zoneid, amt, orderid, platformType, payChannel);
            onTime();
        }

        /// <summary>
        /// Reports success without doing any work.
        /// </summary>
        public bool AutoLogin(string account)
        {
            return true;
        }

        #region ILoginProxy Members

        public event System.EventHandler<LoginSuccessEventArgs> LoginResult;

        public void Logoff()
        {
            TencentSdk.logout();
        }

        public void SuccessLogin()
        {
        }

        public string Name { get { return "tencent"; } }

        public PlatformTypes PlatformType
        {
            get
            {
               return this.m_type;
            }
            set
            {
                m_type = value;
            }
        }

        #endregion

        #region Static Constructor

        public static TencentGame Instatnce
        {
            get;
            private set;
        }
        #endregion

        #region 退出
        /// <summary>
        /// Shows the remaining Strength as hours and minutes, so 5400 seconds shows as 1 and 30,
        /// and quits only if the user confirms.
        /// </summary>
        public void Exit()
        {
            TimeSpan ts = TimeSpan.FromSeconds(Controller.Model.Res.Strength);
            FrmMessage.Popup(Lang.TransFormat("是否退出游戏?带时间", ts.Hours, ts.Minutes),
                             PopupStyle.OKCannecl,
                             (quit) =>
                             {
                                 if (quit)
                                 {
                                     Application.Quit();
                                 }
                             });
        }
        #endregion

        #region ILoginProxy 成员


        public event EventHandler<PaySuccessEventArgs> PaySuccess;

        /// <summary>
        /// Type of the message used for this proxy's SDK callbacks.
        /// </summary>
        public System.Type GetSDKCallBackType()
        {
            return typeof(TencentCallBackMessage);
        }

        #endregion

        /// <summary>
        /// Raises PaySuccess when there is a subscriber, then logs in either case.
        /// </summary>
        internal void OnPaySuccess(string orderId, double amount, string currencyType, string paymentType)
        {
            if (PaySuccess != null)
            {
                PaySuccess(this, new PaySuccessEventArgs() { OrderId = orderId, CurrencyAmount = amount, CurrencyType = currencyType, PaymentType = paymentType });
            }
            Debug.LogError("充值成功，支付");
        }
    }
}
