/*
 * Receives JSON callback strings in the form shown below, parses them with LitJson and routes them
 * by callbackType to the login, payment or account-change handler. Login and account change both
 * end in OnLoginResult, which passes the data string to DoLogin as a session id, but only on the
 * login-success code. A successful payment reports its orderId and amount to OnPaySuccess.
 */
using UnityEngine;
using LitJson;
using AdvGame;
using Assets.Script.LoginProxy;

public class QiHu360CallBackMessage : MonoBehaviour
{

    //    {"callbackType": "xxx", "code":..., "data":...}
    public void OnQiHu360CallBack(string jsonstr)
    {
        log("advGame QiHu360CallBackMessage - OnQiHu360CallBack message received");
        JsonData jsonObj = JsonMapper.ToObject(jsonstr);
        string jsonCallbackType = (string)jsonObj["callbackType"];
        // A missing key, or a value whose JSON type does not match the cast here or in the
        // handlers, makes LitJson throw, so the callback is not handled.
        int jsonCode = (int)jsonObj["code"];
        JsonData content = jsonObj["data"];
        log("advGame QiHu360CallBackMessage callbackType=" + jsonCallbackType);

        // Unknown callback types match no case and are ignored without logging.
        switch (jsonCallbackType)
        {
            case QiHu360Constants.CALLBACKTYPE_Login:
                OnLoginResult(jsonCode, (string)content);
                break;
            case QiHu360Constants.CALLBACKTYPE_Pay:
                // Turns the data node back into text and parses it again, so the payment handler
                // gets its own JsonData object holding the order fields.
                JsonData order = JsonMapper.ToObject(jsonObj["data"].ToString());
                OnPayCallback(jsonCode, order);
                break;
            case QiHu360Constants.CALLBACKTYPE_ChangeAccount:
                OnChangeAccountCallback(jsonCode, (string)content);
                break;
        }
    }

    private void OnLoginResult(int code, string msg)
    {
        log(string.Format("QiHu360CallBackMessage - OnLoginResult: code={0}", code));
        // Unity's SendMessage reports an error by default if no component on this GameObject has
        // setMessage.
        base.SendMessage("setMessage", string.Format("QiHu360CallBackMessage - OnLoginResult: code={0}", code));

        // On any other code the session id is not used.
        if (code != QiHu360StatusCode.LOGIN_SUCCESS)
            return;
        string sid = msg;
        log("login succeeded");
        QiHu360Game.Instatnce.DoLogin(sid);
 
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
        log(string.Format("advGame QiHu360CallBackMessage - OnPayCallback: code={0}", code));
        Debug.Log(string.Format("advGame QiHu360CallBackMessage - OnPayCallback: code={0}", code));
        switch (code)
        {
            case QiHu360StatusCode.PAY_SUCCESS:
                {
                    string orderId = (string)jsonOrder["orderId"];
                    // amount must be a JSON integer for this cast.
                    int amount = (int)jsonOrder["amount"];
                    log(string.Format("success"));

                    QiHu360Game.Instatnce.OnPaySuccess(orderId, amount, "CNY", "支付SDK");
                    break;
                }
        }
    }

    private void OnChangeAccountCallback(int code, string msg)
    {
        log(string.Format("QiHu360CallBackMessage - OnChangeAccountCallback: code={0}", code));
        Debug.Log(string.Format("QiHu360CallBackMessage - OnChangeAccountCallback: code={0}", code));
        // An account switch goes through the same success check and DoLogin call as a first login.
        OnLoginResult(code, msg);
    }

    private void OnExitSDK(int code, string msg)
    {
    }

    private void log(string msg)
    {
        // Each log line is shown as an Android toast and also printed to the Unity console.
        Game.ShowAndroidToast(msg);
        print(msg);
    }
}
