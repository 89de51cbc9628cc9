/*
 * Receives JSON callbacks from the Tencent-side native SDK, parses callbackType, code and data,
 * and ignores everything except Login until AdvGame.Game.IsSuccessLogined is set. A successful
 * login passes the account fields to TencentGame.Instatnce.webLogin. A pay result stores a pay
 * URL, the platform type and the order JSON on that same TencentGame instance, then reports the
 * outcome through OnPaySuccess. Every other branch only logs, and each log shows a toast and
 * prints.
 */
using UnityEngine;
using System;
using LitJson;

public class TencentCallBackMessage : MonoBehaviour {
	public void OnTencentCallback(String jsonstr){
        log("advGame TencentCallBackMessage - OnTencentCallBack message received");

		JsonData root = JsonMapper.ToObject(jsonstr);
		String callbackType = (String) root["callbackType"];
		int code = (int) root ["code"];
		JsonData joData = root ["data"];
		log ("advGame TencentCallBackMessage callbackType=" + callbackType);

        if (!AdvGame.Game.IsSuccessLogined && callbackType != TencentConstants.CALLBACKTYPE_Login)
        {
            log("has not login");
            return;
        }

		if (callbackType == TencentConstants.CALLBACKTYPE_InitSDK){
		}else if (callbackType == TencentConstants.CALLBACKTYPE_Login){
			// Reparses the data field from its text, so the handler gets a fresh JsonData.
			JsonData jsonOrder = JsonMapper.ToObject(root["data"].ToString());
			OnLoginResult(code, jsonOrder);
		}else if (callbackType == TencentConstants.CALLBACKTYPE_Pay){
			JsonData jsonOrder = JsonMapper.ToObject(root["data"].ToString());
			OnPayCallback(code, jsonOrder);
		}else if (callbackType == TencentConstants.CALLBACKTYPE_ChangeAccount){
			// The change-account data is cast to String, so it must arrive as a JSON string, not
			// an object.
			OnChangeAccountCallback(code, (String) joData);
		}
	}
	
	
	private void OnLoginResult(int code, JsonData jsonOrder) {
        log(string.Format("advgame TencentCallBackMessage - OnLoginResult: code={0}, msg={1}", code, jsonOrder));

        // Unity's SendMessage calls setMessage on every component of this GameObject that defines
        // it.
        SendMessage("setMessage", string.Format("advgame TencentCallBackMessage - OnLoginResult: code={0}, AccessToken={1}", code, jsonOrder));

        if (code == TencentStatusCode.LOGIN_SUCCESS)
        {
            // Every key read here must be present and hold the type it is cast to. ZoneId comes
            // from the mid key, and the int platform type is passed to webLogin as text.
            String OpenId = (String)jsonOrder["openid"];
            String OpenKey = (String)jsonOrder["openkey"]; ;
            String UserIP = (String)jsonOrder["userip"]; ;
            int PlatformType = (int)jsonOrder["platformType"];
			String ZoneId = (String)jsonOrder["mid"];

            log(string.Format("login success"));
            Assets.Script.LoginProxy.TencentGame.Instatnce.webLogin(OpenId, OpenKey, UserIP, PlatformType.ToString(), ZoneId);
        }
        else if (code == TencentStatusCode.LOGIN_FAIL)
        {
            log("login UI exit, back to game UI");  // 从sdk界面返回, 做相应处理, 没有错误码
        }
        else if (code == TencentStatusCode.LOGIN_ILLEGAL)
        {
            // Code -2 gets the same log as -1, and neither calls webLogin.
            log("login UI exit, back to game UI");  // 从sdk界面返回, 做相应处理, 没有错误码
        }
        else {
            log(string.Format("Failed login, code={0}, msg={1}", code, jsonOrder));
		}
	}
	
	private void OnLogout(int code, string msg) {
	}
	
	private void OnFloatMenu(int code, string msg) {
	}
	
	private void OnPayCallback(int code, JsonData jsonOrder)
	{
        log(string.Format("advgame AnySdkCallbackMessage - OnPayCallback: code={0}", code));

        UnityEngine.Debug.Log(string.Format("advgame AnySdkCallbackMessage - OnPayCallback: code={0}", code));

        // Pay code 1 reports "1" and -1 reports "0"; any other code reports nothing.
        if (code == TencentStatusCode.PAY_SUCCESS)
        {//支付成功
            String amt = (String)jsonOrder["amt"];
            String orderid = (String)jsonOrder["orderid"];
            String openid = (String)jsonOrder["openid"];
            String openkey = (String)jsonOrder["openkey"];
            String pay_token = (String)jsonOrder["pay_token"];
            String pf = (String)jsonOrder["pf"];
            String pfkey = (String)jsonOrder["pfkey"];
            String zondeid = (String)jsonOrder["zoneid"];

            int platformType=(int)jsonOrder["platformType"];
            int type=0;
            try
            {
                // payChannel is optional: a missing or non-int value falls back to 0, while
                // platformType above has no such fallback.
                type = (int)jsonOrder["payChannel"];
            }
            catch 
            {
                type = 0;
            }

          
            log(string.Format("success"));

            // Values are inserted as received; with platformType 2 and no payChannel, the query
            // ends platformType=2&payChannel=0.
            Assets.Script.LoginProxy.TencentGame.Instatnce.payUrl =
            string.Format("http://pay.example/api/TencentPay.aspx?openid={0}&openkey={1}&pay_token={2}&pf={3}&pfkey={4}&zoneid={5}&amt={6}&orderid={7}&platformType={8}&payChannel={9}", openid, openkey, pay_token, pf, pfkey, zondeid, amt, orderid, platformType,type);
            Assets.Script.LoginProxy.TencentGame.Instatnce.m_PlatformType = platformType;
            Assets.Script.LoginProxy.TencentGame.Instatnce.m_jsonOrder = jsonOrder;
            Assets.Script.LoginProxy.TencentGame.Instatnce.OnPaySuccess("1", 0d, "CNY", "支付SDK");
        }
        else if (code == TencentStatusCode.PAY_FAIL)
        { //支付失败或者支付界面退出
            Assets.Script.LoginProxy.TencentGame.Instatnce.OnPaySuccess("0", 0d, "CNY", "支付SDK");
		}
	}

    private void OnChangeAccountCallback(int code, string msg)
    {
        log(string.Format("TencentCallBackMessage - OnChangeAccountCallback: code={0}", code));

        UnityEngine.Debug.Log(string.Format("TencentCallBackMessage - OnChangeAccountCallback: code={0}", code));
    }

    private void OnExitSDK(int code, string msg) {

    }
	
    private void log(string msg) {
        AdvGame.Game.ShowAndroidToast(msg);
        print(msg);
    }
	
}
