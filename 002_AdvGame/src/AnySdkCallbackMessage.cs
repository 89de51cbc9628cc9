/*
 * Receives a JSON string from the SDK side, reads its callbackType, code and data fields, and
 * routes it to one handler per type. Login success hands the data string to the game's web login.
 * A successful Pay hands the order id and amount to the payment-success path. ExitSDK asks the
 * game to exit, and BackToMain reopens the login form. Each step is shown as an Android toast and
 * also printed through log.
 */
using UnityEngine;
using Assets.Script.LoginProxy;
using LitJson;
using AdvGame;

public class AnySdkCallbackMessage : MonoBehaviour {

	public AnySdkCallbackMessage () {
		log ("AnySdkCallbackMessage ,constructor success");
	}
	public void OnAnySdkCallback(string jsonstr) {
		string str = ("advGame AnySdkCallbackMessage - OnAnySdkCallback message received, GetHashCode: " + GetHashCode ());
		log (str);
		// The message must carry an integer code and, for Login, ChangeAccount and ExitSDK, a
		// string data field, or the casts throw; unknown callback types fall through every branch
		// and are ignored.
		JsonData jsonData = JsonMapper.ToObject (jsonstr);
		string callbackType = (string)jsonData ["callbackType"];
		int code = (int)jsonData ["code"];
		JsonData data = jsonData ["data"];
		
		log ("advGame AnySdkCallbackMessage callbackType=" + callbackType);
		// Every callback type except Login is dropped until the game already reports a
		// successful login.
		if (callbackType != "Login" && !Game.IsSuccessLogined) {
			log ("has not login");
			return;
		}
		if (callbackType == "Login") {
			OnLoginResult (code, (string)data);
		} else if (callbackType == "Pay") {
			// Pay data is itself JSON text, so it is parsed a second time before orderId and
			// amount can be read.
			JsonData jsonData2 = JsonMapper.ToObject (jsonData ["data"].ToString ());
			OnPayCallback (code, jsonData2);
		} else if (callbackType == "ChangeAccount") {
			OnChangeAccountCallback (code, (string)data);
		} else if (callbackType == "ExitSDK") {
			OnExitSDK (code, (string)data);
		} else if (callbackType == "BackToMain") {
			OnBackToMain ();
		}
	}
	private void OnLoginResult(int code, string msg) {
		log( string.Format("AnySdkCallbackMessage - OnLoginResult: code={0}, msg={1}", code, msg) );
		// SendMessage only reaches a setMessage method on components attached to this same
		// GameObject.
		SendMessage("setMessage", string.Format("AnySdkCallbackMessage - OnLoginResult: code={0}, msg={1}", code, msg));
		//1. first check the status
		if ( code == AnySdkStatusCode.LOGIN_SUCCESS) {
			log(string.Format("login callback dev" ));
			//2. Call web api to get session and user info from 3rdparty server
			AnySdkGame.Instatnce.webLogin(msg);
		} else if ( code == AnySdkStatusCode.LOGIN_FAIL ) {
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
		log( string.Format("AnySdkCallbackMessage - OnPayCallback: code1234={0}", code) );
		Debug.Log(string.Format("AnySdkCallbackMessage - OnPayCallback: code1234={0}", code));
		if (code == AnySdkStatusCode.PAY_SUCCESS) {
			string orderId = (string)jsonOrder["orderId"];
			int amount = (int)jsonOrder["amount"];
			log(string.Format("success" ));
			AnySdkGame.Instatnce.OnPaySuccess(orderId, amount, "CNY", "支付SDK");
		}
	}

	private void OnChangeAccountCallback(int code, string msg) {
		log( string.Format("AnySdkCallbackMessage - OnChangeAccountCallback: code={0}", code) );
		Debug.Log(string.Format("AnySdkCallbackMessage - OnChangeAccountCallback: code={0}", code));
	}
	
	private void OnExitSDK(int code, string msg) {
		log( string.Format("AnySdkCallbackMessage - OnExitSDK: code={0}", code) );
		Debug.Log(string.Format("AnySdkCallbackMessage - OnExitSDK: code={0}", code));
		AnySdkGame.Instatnce.Exit_dalvatra ();
	}

	private void OnBackToMain()
	{
		Game.INS.FrmLogin.ReInLogin (null);
	}

	private void log(string msg) {
		Game.ShowAndroidToast (msg);
		print(msg);
	}

}
