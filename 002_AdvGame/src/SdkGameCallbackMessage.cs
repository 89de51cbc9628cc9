/*
 * Receives a JSON string from the native SDK, reads its callbackType, code and data fields, and
 * routes it to one handler per type. Handlers mostly log through log, which shows an Android toast
 * and prints. Change-account results are handled as login results.
 */
using UnityEngine;
using System;
using LitJson;
using AdvGame;

public class SdkGameCallbackMessage : MonoBehaviour {
	public void OnSdkGameCallbackMessage(String jsonstr){
		log("AdvGame::: OnSdkGameCallbackMessage - message received");
		JsonData joSdkMessage = JsonMapper.ToObject (jsonstr);
		String callbackType = (String) joSdkMessage ["callbackType"];
		int code = (int) joSdkMessage ["code"];
		JsonData joData = joSdkMessage ["data"];

        // Until Game.IsSuccessLogined is true, only Login callbacks pass; an InitSDK or Pay
        // callback that arrives first is logged as not logged in and dropped.
        if (!Game.IsSuccessLogined && callbackType != SdkConstants.CALLBACKTYPE_Login)
        {
            log("has not login");
            return;
        }

		if (callbackType == SdkConstants.CALLBACKTYPE_InitSDK){
			OnInitResult(code, joData);
		}else if (callbackType == SdkConstants.CALLBACKTYPE_Login){
			OnLoginResult(code, joData);
		}else if (callbackType == SdkConstants.CALLBACKTYPE_Pay){
			OnPayCallback(code, joData);
		}else if (callbackType == SdkConstants.CALLBACKTYPE_ChangeAccount){
			OnChangeAccountCallback(code, joData);
        }else if (callbackType == SdkConstants.CALLBACKTYPE_BackToMain)
        {
            OnBackToMain();
        }
	}


    /// <summary>
    /// 返回登录界面
    /// </summary>
    public void OnBackToMain()
    {
        Game.INS.FrmLogin.ReInLogin(null);
  
    }


	public virtual void OnInitResult(int code, JsonData msg){
        log(string.Format("AdvGame::: OnInitResult: code={0}, msg={1}", code, msg));
        
        
		if (code != FentevanStatusCode.INIT_SUCCESS) {
			log(string.Format("Failed initing FentevanGame game sdk, code={0}, msg={1}", code, msg));
		}
	}
	
	public virtual void OnLoginResult(int code, JsonData jsonOrder)
	{
        // Serializes the data and parses it again, which gives a separate JsonData used for
        // logging.
        JsonData jsonObjOrder = JsonMapper.ToObject(jsonOrder.ToString());
        log(string.Format("AdvGame:::  OnLoginResult: code={0}, jsonOrder={1}", code, jsonObjOrder));

        // Login is judged by SdkStatusCode, where success is 0 and -21 is its LOGIN_FAIL value,
        // treated here as the user closing the login UI.
        if (code == SdkStatusCode.LOGIN_SUCCESS)
        {
        }
        else
        {
            if (code == -21)
            {
                log("login UI exit, back to game UI");
            }
            else
            {
                log(string.Format("Failed login, code={0}, jsonOrder={1}", code, jsonOrder));
            }
        }
	}
	
	private void OnPayCallback(int code, JsonData jsonOrder)
	{
        log(string.Format("advgame SdkCommonCallback - OnPayCallback: code{0}", code));
		
		// Pay success is judged by FentevanStatusCode, where success is 1.
		if (code == FentevanStatusCode.PAY_SUCCESS) { //支付成功
        }
		else { //支付失败或者支付界面退出
        }
	}

    public virtual void OnLogout(int code, string msg) {
    }


    public virtual void OnChangeAccountCallback(int code, JsonData msg) {
        log(string.Format("OnSdkGameCallback - OnChangeAccountCallback: code={0}", code));
        // Passes the same code and data on, so the login rules apply here too: 0 counts as success
        // and -21 as leaving the login UI.
        OnLoginResult(code, msg);
    }

    public static void log(string msg) {
        Game.ShowAndroidToast(msg);
        print(msg);
    }
}
