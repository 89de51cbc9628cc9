/*
 * Overrides only the login step of SdkGameCallbackMessage. The message is parsed again from its
 * text, and code 0 forwards five of its string fields to FentevanGameGame.Instatnce.webLogin.
 */
using UnityEngine;
using LitJson;
using AdvGame;
using Assets.Script.LoginProxy;

public class FentevanGameCallBackMessage : SdkGameCallbackMessage 
{
    public override void OnLoginResult(int code,JsonData jsonOrder)
    {
        JsonData order =  JsonMapper.ToObject(jsonOrder.ToString());
        log(string.Format("OnFentevanGameCallback - OnLoginResult: code={0}, jsonOrder={1}", code, order));
        if (code == 0)
        {
            // Each field must be present as a JSON string for its cast to succeed. Code -21 and
            // every other non-zero code are only logged.
            string needcheck = (string)order["needCheck"];
            string token = (string)order["token"];
            string appid = (string)order["appId"];
            string uid = (string)order["uid"];
     	    string logintype = (string)order["logintype"];
            FentevanGameGame.Instatnce.webLogin(needcheck, token, appid, uid, logintype);
        }
        else if (code == -21)
        {
            log("login UI exit, back to game UI");
        }
        else
        {
            log(string.Format("Failed login, code={0}, msg={1}", code, order));
        }
    }
}
