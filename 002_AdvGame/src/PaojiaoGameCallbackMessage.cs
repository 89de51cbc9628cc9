/*
 * Overrides only the login step of SdkGameCallbackMessage. After the message is parsed again from
 * its text, code 0 sends its token and uid strings to PaojiaoGame.Instatnce.webLogin, while -21
 * and every other code are only logged.
 */
using UnityEngine;
using LitJson;
using AdvGame;
using Assets.Script.LoginProxy;

public class PaojiaoGameCallbackMessage : SdkGameCallbackMessage
{
    public override void OnLoginResult(int code, JsonData jsonOrder)
    {
        JsonData order = JsonMapper.ToObject(jsonOrder.ToString());
        log(string.Format("on PaojiaoGameCallbackMessage - OnLoginResult: code={0}, jsonOrder={1}", code, order));
        if (code == 0)
        {
            string token = (string)order["token"];
            string uid = (string)order["uid"];
            PaojiaoGame.Instatnce.webLogin(token, uid);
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
