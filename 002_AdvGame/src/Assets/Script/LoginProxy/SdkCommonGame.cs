/*
 * A general login proxy that delegates SDK calls to an injected SdkGameSdk and leaves payment,
 * exit and the callback type open to overriding. webLogin receives a fully built verification URL,
 * polls its download from a Game.Invoke callback, parses the reply as GameServerStatus and raises
 * LoginResult. SuccessLogin hands the notification settings from the global game template, after
 * replacing escaped spaces and commas, to an Android alarm receiver. The constructor registers the
 * instance as Game.LoginProxy, but unlike the other proxies it keeps no static instance.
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
using Assets.Script.LoginProxy.SdkCommon;

namespace Assets.Script.LoginProxy
{
    class SdkCommonGame : MonoBehaviour, ILoginProxy
    {
        /// <summary>
        /// Set by the constructor; InitSdk, Login and Logoff all call through it, so it must not be
        /// null.
        /// </summary>
        public SdkGameSdk m_sdk;
        public int QueryBalance()
        {
            return 0;
        }

        public void Recharge(float price)
        {

        }

        /// <summary>
        /// Stores the injected SDK and registers this object as the global login proxy.
        /// </summary>
        public SdkCommonGame(SdkGameSdk sdk)
        {
            Game.LoginProxy = this;
            m_sdk = sdk;
            
        }

        /// <summary>
        /// Does nothing unless a subclass overrides it.
        /// </summary>
        public virtual void Pay(string info, RechargeTemplate rechargeTemplate, int price)
        {
        }

        /// <summary>
        /// loginCheck must contain a '?', because the toast cuts the address there; without one,
        /// IndexOf returns -1 and Substring throws.
        /// </summary>
        public virtual  void webLogin(string loginCheck)
        {
            // Captured by the callback, so the task is created on the first call and reused
            // afterwards.
            FDownloadTask progDownloadTask = null;
            Game.Invoke(k =>
            {
                if (progDownloadTask == null)
                {
                    Game.ShowAndroidToast("服务访问地址 " + loginCheck.Substring(0, loginCheck.IndexOf('?')));
                    progDownloadTask = new FDownloadTask(loginCheck);
                }
                // Returns false while downloading and true once one LoginResult has been raised.
                if (progDownloadTask.IsDone)
                {
                    Game.ShowAndroidToast("mm " + progDownloadTask.ErrorMessage);
                    if (string.IsNullOrEmpty(progDownloadTask.ErrorMessage))
                    {
                        Game.ShowAndroidToast("byt count" + progDownloadTask.Bytes.Length);
                        GameServerStatus server = GameServerStatus.FromXmlString(Encoding.UTF8.GetString(progDownloadTask.Bytes));
                        // A reply with no Error text counts as success; otherwise the server's
                        // Error becomes ErrorMsg.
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
                        // A transfer failure is logged and reported with the download's message.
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
        /// Reports no specific platform.
        /// </summary>
        public PlatformTypes PlatformType
        {
            get { return PlatformTypes.None; }
        }

        public string Name
        {
            get { return "sdkcommon"; }
        }

        public bool AutoLogin(string account)
        {
            return true;
        }

        public event EventHandler<LoginSuccessEventArgs> LoginResult;

        public void InitSdk()
        {
            m_sdk.init();
        }

        public void Login(string account)
        {
            m_sdk.login();
        }

        public void Logoff()
        {
            m_sdk.logout();
        }

        /// <summary>
        /// Starts the local notification alarms once login has succeeded.
        /// </summary>
        public void SuccessLogin()
        {
            startPushEvent();
        }

        void startPushEvent()
        {
            // Any exception from creating the Java object or from the static call is discarded, so
            // SuccessLogin still returns normally.
            try
            {
                AndroidJavaObject javer = new AndroidJavaObject("com.lorletec.yongzhexm.AlarmReceiver");
                // The stored text escapes spaces and commas; for example "a%20b%2Cc" becomes "a
                // b,c" after this and the next two replacements.
                string notifications = Adventure.Client.Entity.Template.Global.GlobalTemplate.Game.Notifications.Replace("%20"," ");

                Debug.Log("jdoe conf  conf  Notifications 2:"+Adventure.Client.Entity.Template.Global.GlobalTemplate.Game.Notifications);

                // Both letter cases of the comma escape are replaced, so "%2c" and "%2C" both
                // become ",".
                notifications = notifications.Replace("%2c",",");
                notifications = notifications.Replace("%2C",",");
                // The decoded notification text is passed to the Java class's static startAlarm
                // method.
                javer.CallStatic("startAlarm",notifications);
            }
            catch
            {
                
            }
        }
        /// <summary>
        /// Virtual, so a subclass can replace the confirmation prompt; this default turns
        /// Res.Strength seconds into hours and minutes, for example 5400 as 1 hour and 30 minutes.
        /// </summary>
        public virtual void Exit()
        {
            TimeSpan rtLeft = TimeSpan.FromSeconds(GameCenter.Controller.Model.Res.Strength);

     
            FrmMessage.Popup(Lang.TransFormat("是否退出游戏?带时间", rtLeft.Hours, rtLeft.Minutes), PopupStyle.OKCannecl, quit =>
            {
                if (quit)
                {
                    Application.Quit();
                }

            });

        }

        #region ISDKCallBack 成员

        /// <summary>
        /// Returns null unless a subclass provides a callback message type.
        /// </summary>
        public virtual Type GetSDKCallBackType()
        {
            return null;
        }

        public event EventHandler<PaySuccessEventArgs> PaySuccess;

        /// <summary>
        /// Copies the payment details into PaySuccessEventArgs; nothing happens when there are no
        /// subscribers.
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
