using UnityEngine;
using LitJson;
using Assets.Script.LoginProxy;

/// <summary>
/// Receives the UC SDK's callbacks, {"callbackType": "...", "code": ..., "data": ...}, and hands
/// the login and payment results to UCGame.
/// </summary>
public class UCCallbackMessage : MonoBehaviour
{
    public void OnUCGameSdkCallback(string jsonstr)
    {
        JsonData root = JsonMapper.ToObject(jsonstr);
        string callbackType = (string)root["callbackType"];
        int code = (int)root["code"];
        if (callbackType == TencentConstants.CALLBACKTYPE_Login && code == TencentStatusCode.LOGIN_SUCCESS)
        {
            UCGame.Instatnce.DoLogin((string)root["data"]);
        }
        else if (callbackType == TencentConstants.CALLBACKTYPE_Pay && code == TencentStatusCode.PAY_SUCCESS)
        {
            JsonData order = JsonMapper.ToObject(root["data"].ToString());
            UCGame.Instatnce.OnPaySuccess((string)order["orderId"], (int)order["amount"], "CNY", "支付SDK");
        }
    }
}
