/*
 * Implements the game's login proxy by checking an account against a web endpoint. The constructor
 * registers the component as Game.LoginProxy, and AutoLogin or Login then call webLogin. webLogin
 * creates a download task inside a Game.Invoke callback and, once the task is done, raises
 * LoginResult with either the parsed server status or an error text. Balance, recharge, payment
 * and SDK callback members return fixed values or do nothing, and Logoff clears the saved account
 * so the login form asks for input again.
 */
using System;
using System.Text;
using DogSE.Library.Util;
using UnityEngine;
using Assets.Script;
using Assets.Script.LoginProxy;
using AdvGame;
using Adventure.Client.Entity;
using AdvGame.FScene.Content;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Template;
using AdvGame.View.Forms;

public class Dalvatra : MonoBehaviour, ILoginProxy {
    public event EventHandler<LoginSuccessEventArgs> LoginResult;
    public event EventHandler<PaySuccessEventArgs> PaySuccess;

    public int QueryBalance() {
        return 0;
    }
    public void Recharge(float price) {
        
    }

    /// <summary>
    /// Because the assignment happens in the constructor, Game.LoginProxy refers to the most
    /// recently constructed instance.
    /// </summary>
    public Dalvatra() {
        Game.LoginProxy = this;
    }

    public Adventure.Client.Entity.Common.PlatformTypes PlatformType
    {
        get { return Adventure.Client.Entity.Common.PlatformTypes.Dalvatra; }
    }

    /// <summary>
    /// Returns false on both paths. A null or empty account only flags the login form for manual
    /// input; otherwise the result arrives later through LoginResult.
    /// </summary>
    public bool  AutoLogin(string account)
    {
        if (string.IsNullOrEmpty(account))
        {
            Game.INS.FrmLogin.IsNeedInputAccount = true;
            return false;
        }
        webLogin(account);
        return false;
    }

    public void Login(string account)
    {
        webLogin(account);
    }
    public void Logoff()
    {
        Game.INS.FrmLogin.IsNeedInputAccount = true;
        PlayerPrefs.SetString("account", "");
        PlayerPrefs.Save();
    }

    public void Pay(string info, RechargeTemplate rechargeTemplate, int price)
    {
        FrmMessage.Float("充值木有开放", 2000, null, null, null, 380f, true);
    }

    


    public void SuccessLogin()
    {
    }

    public Type GetSDKCallBackType()
    {
        return null;
    }

    void webLogin(string account)
    {
        string id = SystemInfo.deviceUniqueIdentifier;
        string loginCheck = string.Format("http://s1.adv.dalvatra.example:8000/loginweb/Api/Dalvatra.aspx?uid={0}&phoneid={1}", account, id);

        FDownloadTask progDownloadTask = null;
        // The callback keeps its state in the captured progDownloadTask. The first call creates
        // the download, and later calls return false while it runs. Once IsDone is set, it raises
        // LoginResult on success and failure alike and returns true.
        Game.Invoke((int k) =>
        { 
            if (progDownloadTask == null)
            {
                Game.ShowAndroidToast("服务器访问地址 " + loginCheck);
                progDownloadTask = new FDownloadTask(loginCheck);
            }
            if (progDownloadTask.IsDone)
            {
                if (string.IsNullOrEmpty(progDownloadTask.ErrorMessage))
                {
                    // The whole response is decoded as UTF-8 and parsed as XML. A non-empty Error
                    // in it is reported as a failed login even though the download itself worked.
                    GameServerStatus state = GameServerStatus.FromXmlString(Encoding.UTF8.GetString(progDownloadTask.Bytes, 0, progDownloadTask.Bytes.Length));
                    if (string.IsNullOrEmpty(state.Error))
                    {
                        if (LoginResult != null)
                        {
                            LoginResult(this, new LoginSuccessEventArgs {IsSucess = true, Status = state});
                        }
                    }
                    else if (LoginResult != null)
                    {
                        LoginResult(this, new LoginSuccessEventArgs {ErrorMsg = state.Error, IsSucess = false});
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
                return true;
            }
            return false;
        });
    }

    /// <summary>
    /// 退出时候的确认界面回调
    /// </summary>
    public void Exit()
    {
        // Res.Strength is taken as seconds, and only its Hours and Minutes parts reach the prompt.
        // So 3725 seconds shows as 1 and 2, and whole days are dropped.
        TimeSpan time = TimeSpan.FromSeconds(GameCenter.Controller.Model.Res.Strength);
        FrmMessage.Popup(Lang.TransFormat("是否退出游戏?带时间", time.Hours , time.Minutes),
            PopupStyle.OKCannecl, isOk => 
            {
                if (isOk)
                {
                    Application.Quit();
                }
            });
    }
}
