/*
 * Implements the game's login proxy on top of a platform SDK handler. Login and AutoLogin only ask
 * SDKHandler to start the SDK login. DoLogin later takes the SDK user id and token and verifies
 * them with a web request. The XML reply is parsed into a GameServerStatus, and the outcome is
 * reported through LoginResult. Pay packs the player, zone and order data into a nine-element
 * array for SDKHandler.buyGoods, reading the static UserId, so UserId must be assigned before any
 * purchase.
 */
using System;
using System.Text;
using Adventure.Client.Entity.Common;
using Assets.Script.LoginProxy;
using UnityEngine;
using DogSE.Library.Util;
using AdvGame;
using AdvGame.View.Forms;
using AdvGame.FScene.Content;
using AdvGame.LoginPlugin.SY185;

namespace AdvGame.LoginPlugin
{
    class SY185Game : MonoBehaviour, ILoginProxy
    {

        public static String UserId = null;
        public static String Token = null;
        /// <summary>
        /// Set by the constructor, so it refers to the most recently constructed proxy.
        /// </summary>
        public static SY185Game Instance;
        public event EventHandler<LoginSuccessEventArgs> LoginResult;
        public event EventHandler<PaySuccessEventArgs> PaySuccess;

        public PlatformTypes PlatformType
        {
            get { return PlatformTypes.SY185; }
        }

        /// <summary>
        /// Registers this object as the game's login proxy and channel as soon as it is created,
        /// before any login call.
        /// </summary>
        public SY185Game()
        {
            Game.LoginProxy = this;
            Game.ChannelId = "185sy";
            Instance = this;
        }

        /// <summary>
        /// The account argument is ignored, and success is returned immediately. The real result
        /// comes later through DoLogin and LoginResult.
        /// </summary>
        public bool AutoLogin(string account)
        {
            SDKHandler.inst.sendLogin();
            return true;
        }

        public void Exit()
        {
            // Strength is read as a count of seconds. For example, 3725 seconds gives 1 hour and 2
            // minutes. Whole days are not passed on: 90000 seconds gives Hours 1 with Days 1.
            TimeSpan span = TimeSpan.FromSeconds(GameCenter.Controller.Model.Res.Strength);
            FrmMessage.Popup(Lang.TransFormat("是否退出游戏?带时间", span.Hours, span.Minutes), PopupStyle.OKCannecl, (bool quit) =>
            {
                if (quit)
                {
                    // SDK logout runs before the application quits, and only if the player
                    // confirms.
                    SDKHandler.inst.sdkLoginOut();
                    Application.Quit();
                }
            });
        }

        /// <summary>
        /// Lets the caller know which type handles the SDK's callbacks.
        /// </summary>
        public Type GetSDKCallBackType()
        {
            return typeof(SY185Callback);
        }

        public void Login(string account)
        {
            SDKHandler.inst.sendLogin();
        }

        public void DoLogin(String userid, String token)
        {
            Debug.Log("###登录 185SY 成功");
            webLogin(userid, token);
        }

        /// <summary>
        /// 模拟登陆
        /// </summary>
        /// <param name="account"></param>
        void webLogin(String account, String token)
        {

            var uid = SystemInfo.deviceUniqueIdentifier;

            // Each value is URL-escaped, and null becomes an empty parameter, so the query string
            // keeps all three keys.
            var uri = string.Format("http://login.example:8000/loginweb/Api/SY185.aspx?uid={0}&phoneid={1}&token={2}",
                Uri.EscapeDataString(account ?? string.Empty),
                Uri.EscapeDataString(uid ?? string.Empty),
                Uri.EscapeDataString(token ?? string.Empty));

            FDownloadTask task = null;

            // The callback is built for polling. On its first run it creates the download. It
            // returns false while the download is pending, and true once a LoginResult has been
            // raised, whether for success or failure.
            Game.Invoke((k) =>
            {
                if (task == null)
                {
                    // Only the part before '?' is shown, so the token and ids in the query string
                    // never appear in the toast.
                    Game.ShowAndroidToast("服务器访问地址 " + uri.Substring(0, uri.IndexOf('?')));
                    task = new FDownloadTask(uri);
                }

                if (task.IsDone)
                {
                    if (string.IsNullOrEmpty(task.ErrorMessage))
                    {
                        var status = GameServerStatus.FromXmlString(Encoding.UTF8.GetString(task.Bytes));
                        // A reply that downloads without error can still fail login if its Error
                        // field is set.
                        if (string.IsNullOrEmpty(status.Error))
                        {
                            if (LoginResult != null)
                            {
                                LoginResult(this, new LoginSuccessEventArgs() { IsSucess = true, Status = status });
                            }
                        }
                        else
                        {
                            if (LoginResult != null)
                            {
                                LoginResult(this, new LoginSuccessEventArgs() { ErrorMsg = status.Error, IsSucess = false });
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError(task.ErrorMessage);
                        if (LoginResult != null)
                        {
                            LoginResult(this, new LoginSuccessEventArgs() { ErrorMsg = task.ErrorMessage, IsSucess = false });
                        }
                    }
                    return true;
                }

                return false;

            });
        }


        public void Logoff()
        {
            SDKHandler.inst.sdkLoginOut();
        }

        public void Pay(string preOrderNo, Adventure.Client.Entity.Template.RechargeTemplate rechargeTemplate, int price)
        {
            Debug.LogError("Pay : " + preOrderNo + ", price: " + price + ", " + rechargeTemplate.OrderId + "," + rechargeTemplate.Title + "," + rechargeTemplate.Id);
            Debug.LogError("GameZoneId: " + GameCenter.Controller.Model.Player.GameZoneId);
            Debug.LogError("UserId: " + UserId);
            Debug.LogError("role: " + GameCenter.Controller.Model.HeroTeam.MainHero.Name);
            Debug.LogError("roleid: " + GameCenter.Controller.Model.Player.Id);

            string str2 = UserId.ToString();
            // The zone id is sent with 1000 subtracted, so zone 1005 is sent as "5".
            string str3 = (GameCenter.Controller.Model.Player.GameZoneId - 1000).ToString();
            string str4 = price.ToString();
            string str5 = GameCenter.Controller.Model.HeroTeam.MainHero.Name.ToString();
            string str6 = GameCenter.Controller.Model.Player.Id.ToString();
            string str7 = rechargeTemplate.Id.ToString();
            string str8 = preOrderNo;
            string str9 = "";
            string str10 = "";

            Debug.LogError("over");
            // The order of the array is what buyGoods receives: user id, zone, price, hero name,
            // player id, recharge template id, pre-order number, and two empty strings.
            SDKHandler.inst.buyGoods(new object[] { str2, str3, str4, str5, str6, str7, str8, str9, str10 });
        }

        /// <summary>
        /// No balance is queried here, so the result is always 0.
        /// </summary>
        public int QueryBalance()
        {
            return 0;
        }


        public void Recharge(float price)
        {
        }



        public void SuccessLogin()
        {
        }
    }

}
