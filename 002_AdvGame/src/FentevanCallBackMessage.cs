/*
 * Receives SDK callback messages as JSON text, parses them with LitJson and routes them by
 * callbackType to login, payment or account-change handling. Each handler ends in a call on
 * FentevanGame.Instatnce. Every message must carry callbackType, an integer code and data. A
 * successful login forwards the uid and a percent-encoded access token, and a successful payment
 * reports order id and amount in CNY. Every log line is passed to Game.ShowAndroidToast as well as
 * printed.
 */
using UnityEngine;
using System;
using System.Text;
using LitJson;
using AdvGame;
using Assets.Script.LoginProxy;

public class FentevanCallBackMessage : MonoBehaviour
{

    public void OnFentevanCallBack(string jsonstr)
    {
        log("FentevanCallBackMessage - OnFentevanCallBack message received");
        JsonData jsonObj = JsonMapper.ToObject(jsonstr);
        string jsonCallbackType = (string)jsonObj["callbackType"];
        int jsonCode = (int)jsonObj["code"];
        // data is turned back into text and parsed again before dispatch. A callbackType that
        // matches none of the cases is otherwise ignored.
        JsonData content = JsonMapper.ToObject(jsonObj["data"].ToString());
        log("FentevanCallBackMessage callbackType=" + jsonCallbackType);

        switch (jsonCallbackType)
        {
            case FentevanConstants.CALLBACKTYPE_Login:
                OnLoginResult(jsonCode, content);
                break;
            case FentevanConstants.CALLBACKTYPE_Pay:
                OnPayCallback(jsonCode, content);
                break;
            case FentevanConstants.CALLBACKTYPE_ChangeAccount:
                OnChangeAccountCallback(jsonCode, content.ToJson());
                break;
        }
    }

    private void OnLoginResult(int code, JsonData jsonOrder)
    {
        log(string.Format("FentevanCallBackMessage - OnLoginResult: code={0}", code));
        base.SendMessage("setMessage", string.Format("FentevanCallBackMessage - OnLoginResult: code={0}", code));

        // Only code 1 counts as success. uid must be a JSON integer for the cast to succeed, and
        // it is passed on as decimal text.
        if (code == 1)
        {
            string accessToken = (string)jsonOrder["accessToken"];
            int uid = (int)jsonOrder["uid"];


            FentevanGame.Instatnce.DoLogin( uid.ToString() ,UrlEncode( ((object)accessToken).ToString()));
        }
        else
        {
            log(string.Format("Failed login, code={0}, msg={1}", code, jsonOrder));
        }
    }

    /// <summary>
    /// Percent-encodes every UTF-8 byte, letters and digits included, in lowercase hex without zero
    /// padding. Byte 65 becomes "%41", byte 10 becomes "%a", and an empty string gives an empty
    /// result.
    /// </summary>
    public static string UrlEncode(string str)
    {
        StringBuilder sb = new StringBuilder();
        byte[] byStr = System.Text.Encoding.UTF8.GetBytes(str); //默认是System.Text.Encoding.Default.GetBytes(str)
        for (int i = 0; i < byStr.Length; i++)
        {
            sb.Append(@"%" + Convert.ToString(byStr[i], 16));
        }

        return (sb.ToString());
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
        log(string.Format("FentevanCallBackMessage - OnPayCallback: code1234={0}", code));
        Debug.Log(string.Format("FentevanCallBackMessage - OnPayCallback: code1234={0}", code));
        // Only code 1 reaches OnPaySuccess, with the fixed currency "CNY" and a fixed channel
        // label. Other codes end after the log lines above.
        switch (code)
        {
            case 1:
                {
                    string orderId = (string)jsonOrder["orderId"];
                    int amount = (int)jsonOrder["amount"];
                    log(string.Format("success"));

					FentevanGame.Instatnce.OnPaySuccess(orderId, amount, "CNY", "人人支付SDK");
                    break;
                }
        }
    }

    private void OnChangeAccountCallback(int code, string msg)
    {
        log(string.Format("FentevanCallBackMessage - OnChangeAccountCallback: code={0}", code));
        Debug.Log(string.Format("FentevanCallBackMessage - OnChangeAccountCallback: code={0}", code));
        // An account change is treated as a fresh login: the text is parsed back to JSON, and the
        // same code 1 check decides whether DoLogin runs.
        OnLoginResult(code, JsonMapper.ToObject(msg));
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
