/*
 * Dispatches JSON callbacks from the Baidu SDK in the same shape as the AnySDK handler, but lets
 * ChangeAccount through before login and feeds it into the login handler, so a switched account
 * logs in again. On login success the session token is fetched synchronously from the SDK rather
 * than read from the message, then passed to the game's login. A successful pay reports the order
 * id and amount to the game as CNY.
 */
using UnityEngine;
using Assets.Script.LoginProxy;
using LitJson;
using AdvGame;

public class BaiduCallbackMessage : MonoBehaviour {

	public void OnBaiduGameSdkCallback(string jsonstr) 
	{
		log ("advGame AnySdkCallbackMessage - OnAnySdkCallback message received");
		JsonData jsonData = JsonMapper.ToObject (jsonstr);
		string callbackType = (string)jsonData ["callbackType"];
		int code = (int)jsonData ["code"];
		JsonData data = jsonData ["data"];
		
		log ("advGame BaiduCallbackMessage callbackType=" + callbackType);
		// Callbacks other than Login and ChangeAccount are ignored unless the game already counts as logged in.
		if (!Game.IsSuccessLogined && callbackType != "Login" && callbackType != "ChangeAccount") {
			log ("has not login");
			return;
		}
		if (callbackType == "Login") {
			OnLoginResult (code, (string)data);
		} else if (callbackType == "Pay") {
			JsonData jsonData2 = JsonMapper.ToObject (jsonData ["data"].ToString ());
			OnPayCallback (code, jsonData2);
		} else if (callbackType == "ChangeAccount") {
			OnChangeAccountCallback (code, (string)data);
		}
		else if (callbackType == "BackToMain") {
			OnBackToMain ();
		} else {
			// Other types, including ExitSDK, are dropped here.
			return;
		}

	}

	private void OnBackToMain()
	{
		Game.INS.FrmLogin.ReInLogin (null);
	}

	private void OnInitResult(int code, string msg) {
		log( string.Format("BaiduCallbackMessage - OnInitResult: code={0}, msg={1}", code, msg) );
		SendMessage("setMessage", string.Format("BaiduCallbackMessage - OnInitResult: code={0}, msg={1}", code, msg));
		
		if ( code == BaiduStatusCode.INIT_SUCCESS ) {
			log("init succeeded C#2" );
		} else {
			log(string.Format("Failed initing Baidu game sdk, code={0}, msg={1}", code, msg) );
		}
	}

	private void OnLoginResult(int code, string msg) {
		log( string.Format("BaiduCallbackMessage - OnLoginResult: code={0}, msg={1}", code, msg) );
		SendMessage("setMessage", string.Format("BaiduCallbackMessage - OnLoginResult: code={0}, msg={1}", code, msg));
		
		// Baidu uses 0 for login success, so LOGIN_CANCEL (-20) matches neither branch and ends in
		// the final else as a failed login.
		if ( code == BaiduStatusCode.LOGIN_SUCCESS ) {
			//1. get login status: call this api synchronize
			string sid = BaiduGameSdk.getLoginAccessToken();
			log("login succeeded" );
			
			//3. back to game UI
			BaiduGame.Instatnce.DoLogin(sid);
			
		} else if ( code == BaiduStatusCode.LOGIN_FAIL ) {
			//back to game UI
			log("login UI exit, back to game UI" );
		} else {
			log(string.Format("Failed login, code={0}, msg={1}", code, msg) );
		}
	}
	
	private void OnLogout(int code, string msg) {
	}
	
	private void OnFloatMenu(int code, string msg)
	{
	}
	
	private void OnPayCallback(int code, JsonData jsonOrder) {
		log( string.Format("BaiduCallbackMessage - OnPayCallback: code1234={0}", code) );
		Debug.Log(string.Format("BaiduCallbackMessage - OnPayCallback: code1234={0}", code));
		// Pay success here is 1, not the 0 used for init and login.
		if (code == BaiduStatusCode.PAY_SUCCESS) {
			string orderId = (string)jsonOrder["orderId"];
			int amount = (int)jsonOrder["amount"];
			log(string.Format("success" ));
			BaiduGame.Instatnce.OnPaySuccess(orderId, amount, "CNY", "支付SDK");
		}
	}
	
	private void OnChangeAccountCallback(int code, string msg) {
		log( string.Format("BaiduCallbackMessage - OnChangeAccountCallback: code={0}", code) );
		Debug.Log(string.Format("BaiduCallbackMessage - OnChangeAccountCallback: code={0}", code));
		// The change-account code and message are judged by the login rules, so code 0 triggers a
		// fresh token fetch and DoLogin.
		this.OnLoginResult (code, msg);
	}
	
	private void OnExitSDK(int code, string msg) {
	}
	
	private void log(string msg) {
		// Each message passed here shows as an Android toast as well as a console print.
		Game.ShowAndroidToast (msg);
		print(msg);
	}
}
