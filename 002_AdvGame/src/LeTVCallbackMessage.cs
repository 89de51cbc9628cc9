/*
 * Receives SDK callback messages in the JSON shape shown below and dispatches them by
 * callbackType. Until Game.IsSuccessLogined is true, only login messages get through. A successful
 * login or account change passes the data text to LeTVGame.Instatnce.webLogin. BackToMain calls
 * ReInLogin on the login form, and a pay result is parsed and logged. Log lines are passed to
 * Game.ShowAndroidToast and also printed.
 */
using UnityEngine;
using AdvGame;
using AdvGame.FScene.Content;
using Assets.Script.LoginProxy;
using LitJson;

public class LeTVCallbackMessage : MonoBehaviour

{
    //    {"callbackType": "xxx", "code":..., "data":...}
    public void OnLeTVCallback(string jsonstr)
    {
        log("advGame OnLeTVCallback message received");
        JsonData jsonObj = JsonMapper.ToObject(jsonstr);
        string jsonCallbackType = (string)jsonObj["callbackType"];
        int jsonCode = (int)jsonObj["code"];
        // Login and account change cast data straight to string, so for them it must be a JSON
        // string. Only the pay branch re-parses it as an object.
        JsonData content = jsonObj["data"];
        log("advGame OnLeTVCallback callbackType="+jsonCallbackType);
        // The check runs before the switch, so a pay, account-change or BackToMain message
        // arriving before login does nothing beyond the log.
        if (!Game.IsSuccessLogined && jsonCallbackType != LeTVConstants.CALLBACKTYPE_Login)
        {
            log("has not login");
            return;
        }

        switch (jsonCallbackType)
        {
            case LeTVConstants.CALLBACKTYPE_Login:
                OnLoginResult(jsonCode, (string)content);
                break;
            case LeTVConstants.CALLBACKTYPE_Pay:
                JsonData order = JsonMapper.ToObject(jsonObj["data"].ToString());
                OnPayCallback(jsonCode, order);
                break;
            case LeTVConstants.CALLBACKTYPE_ChangeAccount:
                OnChangeAccountCallback(jsonCode, (string)content);
                break;
			case LeTVConstants.CALLBACKTYPE_BackToMain:
                OnBackToMain();
                break;
        }
    }


    
    
    private void OnBackToMain()
	{
		Game.INS.FrmLogin.ReInLogin();
	}

    private void OnInitResult(int code, string msg)
    {
        log(string.Format("advgame LeTVCallbackMessage - OnInitResult: code={0}, msg={1}", code, msg));
		base.SendMessage("setMessage",string.Format("advgame LeTVCallbackMessage - OnInitResult: code={0}, msg={1}", code, msg));
        // INIT_SUCCESS is 0. Any other code, such as INIT_FAIL (-10), is logged together with the
        // message.
        if (code == LeTVStatusCode.INIT_SUCCESS)
        {
            log("init succeeded");
        }
        else
        {
            log(string.Format("Failed initing LovePlay game sdk, code={0}, msg={1}", code, msg));
        }
    }

    private void OnLoginResult(int code, string msg)
    {
        log(string.Format("advgame LeTVCallbackMessage - OnLoginResult: code={0}, msg={1}", code, msg));
		base.SendMessage("setMessage",string.Format("advgame LeTVCallbackMessage - OnLoginResult: code={0}, msg={1}", code, msg));
        // LOGIN_SUCCESS is 0 and LOGIN_FAIL is -21. LOGIN_CANCEL (-20) and the shared -1 and -2
        // errors fall to the last branch and are only logged.
        if (code == LeTVStatusCode.LOGIN_SUCCESS)
        {
            
            LeTVGame.Instatnce.webLogin(msg); 
        }
        else if (code == LeTVStatusCode.LOGIN_FAIL)
        {
            log("login UI exit, back to game UI");
        }
        else
        {
            log(string.Format("Failed login, code={0}, msg={1}", code, msg));
        }
    }

    private void OnLogout(int code, string msg)
    {
    }

    private void OnFloatMenu(int code, string msg)
    {

    }

    /**
     * Payment result
     * @param order:
     *  error          错误码，0：成功，1：用户中断支付 2：支付宝返回无结果 3：支付失败，4：等待银行处理 5：取消银行支付
	 *  orderId        CP订单号，CP调用孝相传入的
	 *  amount         订单总价，CP调用孝相传入的
	 *  currencyName   货币名称：CNY
	 *  appKey         CP调用孝相传入的key
	 *  sign           签名，用于校验数据是否合法
     */
    private void OnPayCallback(int code, JsonData jsonOrder)
    {
        log(string.Format("advgame LovePlayCallback - OnPayCallback: code{0}", code));
        Debug.Log(string.Format("advgame LovePlayCallback - OnPayCallback: code={0}", code));
        switch (code)
        {
            // PAY_SUCCESS (1) is the only handled code. The order must then hold a string orderId
            // and an integer amount for the casts to succeed.
            case LeTVStatusCode.PAY_SUCCESS:
                {
                    string orderId = (string)jsonOrder["orderId"];
                    int amount = (int)jsonOrder["amount"];
                    log(string.Format("success"));
                    break;
                }
        }
    }

    private void OnChangeAccountCallback(int code, string msg)
    {
        log(string.Format("BaiduCallbackMessage - OnChangeAccountCallback: code={0}", code));
        Debug.Log(string.Format("BaiduCallbackMessage - OnChangeAccountCallback: code={0}", code));
        // An account change runs through the login handler with the same code and text, so a
        // success code starts a new web login.
        OnLoginResult(code, msg);
    }

    private void OnExitSDK(int code, string msg)
    {
    }

    private void log(string msg)
    {
        Game.ShowAndroidToast(msg);
        print(msg);
    }
}
