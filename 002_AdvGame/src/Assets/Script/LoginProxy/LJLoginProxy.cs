/*
 * Implements login for a channel whose SDK reports results as JSON strings. onLoginSuccess copies
 * the JSON fields into query parameters for a login API, downloads the reply, parses it as XML
 * into a GameServerStatus and raises LoginResult. onLoginFailed only logs and toasts the failure
 * text. Login and AutoLogin both go through Loginx with a mode tag. Pay, SuccessLogin and Exit
 * throw NotSupportedException, PaySuccess is never raised here, and GetSDKCallBackType returns
 * null, so callers must not rely on those members for this proxy.
 */
using UnityEngine;
using LitJson;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Template;
using System;
using AdvGame;
using DogSE.Library.Util;
using AdvGame.FScene.Content;
using System.Text;

namespace Assets.Script.LoginProxy
{
    class LJLoginProxy : MonoBehaviour, ILoginProxy
    {
        #region ILoginProxy 成员

        public int QueryBalance()
        {
            return 0;
        }

        public void Recharge(float price)
        {

        }


        public PlatformTypes PlatformType
        {
            get { return PlatformTypes.None; }
        }

        /// <summary>
        /// Always returns true after calling Loginx with "auto"; the return value does not say
        /// whether login succeeded.
        /// </summary>
        public bool AutoLogin(string account)
        {
            Loginx("auto");
            return true;
        }

        public void Login(string account)
        {
            Loginx("manual");
        }

        public void Logoff()
        {

        }

        public void Pay(string info, RechargeTemplate rechargeTemplate, int price)
        {
            throw new NotSupportedException();
        }

        public void SuccessLogin()
        {
            throw new NotSupportedException();
        }

        public event EventHandler<LoginSuccessEventArgs> LoginResult;
        
        private void Loginx(string customparams)
        {
        }

        /// <summary>
        /// msg must be a JSON object holding every key named in the GetParam call. Those eight keys
        /// are copied in order into the query and the device id is appended last, giving e.g.
        /// username=a&amp;uid=b&amp;...&amp;channellabel=h&amp;phoneid=&lt;device id&gt;.
        /// </summary>
        private void onLoginSuccess(string msg)
        {
            //正常返回
            JsonData jd = JsonMapper.ToObject(msg);

            //011. 接入服务器获取数据
            string deviceId = SystemInfo.deviceUniqueIdentifier;
            string loginCheck = "http://203.0.113.10:8080/Api/LJLogin.aspx?" + this.GetParam(jd, "username", "uid", "channelid", "productcode", "token", "channeluid", "customparams", "channellabel");
            loginCheck += "&phoneid=" + deviceId;
            
            FDownloadTask progDownloadTask = null;
            // The download is created on the callback's first run, and later runs only poll
            // IsDone. The callback returns false while the download runs and true once one outcome
            // has been reported.
            Game.Invoke(k =>
            {
                if (progDownloadTask == null)
                {
                    progDownloadTask = new FDownloadTask(loginCheck);
                }
                if (progDownloadTask.IsDone)
                {
                    if (string.IsNullOrEmpty(progDownloadTask.ErrorMessage))
                    {
                        GameServerStatus server = GameServerStatus.FromXmlString(Encoding.UTF8.GetString(progDownloadTask.Bytes));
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
                            // Unlike the other proxies, a server rejection is logged as well as
                            // reported, so both failure paths reach the log.
                            Debug.LogError(server.Error);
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
        /// Reads failtips and customparams from the JSON as strings and toasts them with the raw
        /// message. No LoginResult is raised on this path, so listeners get no failure event from
        /// it.
        /// </summary>
        private void onLoginFailed(string msg)
        {
            Debug.Log("onLoginFailed" + msg);

            JsonData jd = JsonMapper.ToObject(msg);
            string failtips = (string)jd["failtips"];
            string customparams = (string)jd["customparams"];

            Game.ShowAndroidToast(msg
                                  + " failtips:" + failtips
                                  + " customparmas:" + customparams);
        }

        /// <summary>
        /// Joins name=value pairs with '&amp;' and then trims the trailing separator, writing each
        /// value through JsonData's string form. For example, names username and uid with values a
        /// and 7 give "username=a&amp;uid=7". With no names the builder stays empty and an empty
        /// string is returned.
        /// </summary>
        private string GetParam(JsonData json, params string[] names)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var item in names)
            {
                sb.AppendFormat("{0}={1}&", item, json[item]);
            }
            if (sb.Length > 0)
            {
                sb.Remove(sb.Length - 1, 1);
            }
            return sb.ToString();
        }

        public void Exit()
        {
            throw new NotSupportedException();
        }

        #endregion

        #region ISDKCallBack 成员

        public event EventHandler<PaySuccessEventArgs> PaySuccess;

        public Type GetSDKCallBackType()
        {
            return null;
        }

        #endregion
    }
}
