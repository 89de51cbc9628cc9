/*
 * Static bridge to a Java SDK class through Unity's AndroidJavaClass. Each call opens the class,
 * invokes a static method by name and disposes the handle, and pay scales the amount before
 * sending it.
 */
using UnityEngine;
using System;

public class QiHu360Sdk : MonoBehaviour
{
    private const string SDK_JAVA_CLASS = "cn.qihu360.gamesdk.unity3d.QiHu360GameSdk";

    public static void login(bool enableGameAccount,string gameAccountTitle)
    {
        callSdkApi("login", enableGameAccount, gameAccountTitle);
    }

    public static void init()
    {
        callSdkApi("initSDK");
    }

	
	public static string getLoginUid()
	{
		log("Unity3D getLoginUid calling...");
		
		using (AndroidJavaClass sdk = new AndroidJavaClass(SDK_JAVA_CLASS))
		{
			return sdk.CallStatic<string>("getLoginUid");
		}
		
	}
	
	public static string getLoginAccessToken()
	{
		log("Unity3D getLoginAccessToken calling...");
		
		using (AndroidJavaClass sdk = new AndroidJavaClass(SDK_JAVA_CLASS))
		{
			return sdk.CallStatic<string>("getLoginAccessToken");
		}
		
	}
	
    public static void logout()
    {
        callSdkApi("logout");
    }

    /// <summary>
    /// After Base64 decoding, the first and last bytes are summed into a key, and each byte between
    /// them is XORed with it, keeping the low eight bits. Bytes 3, 10, 20, 5 yield 2, 28.
    /// </summary>
    internal static string DecryptFromBase64(string base64)
    {
        var KDATA = Convert.FromBase64String(base64);
        var XDATA = new byte[KDATA.Length - 2];
        int mXOR = (((int)KDATA[0]) + ((int)KDATA[KDATA.Length - 1]));
        for (int i = 0; i < XDATA.Length; i++)
        {
            XDATA[i] = (byte)(Convert.ToInt32(KDATA[i + 1]) ^ mXOR);
        }
        return System.Text.Encoding.UTF8.GetString(XDATA);
    }

    public static void pay(int nTotalAmount, string cpOrderId, string produceName, string produceid, string notifyUri, string appName, string playerName, string playerId)
    {
        log("Unity3D pay calling...nTotalAmount : " + nTotalAmount + "cpOrderId :" + cpOrderId);

		// nTotalAmount is multiplied by 100, so 6 becomes 600. Amounts above 21474836 wrap around
		// under C#'s default unchecked arithmetic.
		int realAmount = nTotalAmount * 100;
		
        // An empty string sits between order id and product name, so the Java method must accept
        // these nine arguments in this order.
        callSdkApi("pay", realAmount, cpOrderId, "",produceName, produceid, notifyUri,appName,playerName,playerId);
    }

    public static void destroy()
    {
		callSdkApi("destroy");
    }

    private static void callSdkApi(string apiName, params object[] args)
    {
        using (AndroidJavaClass sdk = new AndroidJavaClass(SDK_JAVA_CLASS))
        {
            sdk.CallStatic(apiName, args);
        }
    }

    private static void log(string msg)
    {
        print(msg);
    }
}
