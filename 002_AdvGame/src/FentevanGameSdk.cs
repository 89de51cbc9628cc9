/*
 * Static bridge to a Java SDK class through Unity's AndroidJavaClass. Each call opens the class,
 * invokes a static method by name and disposes the handle. init sends the app id and keys from the
 * constants, login and pay forward their arguments, and the two getters return strings straight
 * from the Java side.
 */
using UnityEngine;
using System;

public class FentevanGameSdk : MonoBehaviour
{
    private const string SDK_JAVA_CLASS = "cn.fentevan.gamesdk.unity3d.FentevanGameSdk";
    private const string APP_ID = "YOUR_APP_ID";
    private const string API_KEY = "YOUR_API_KEY";
    private const string SECRET_KEY = "YOUR_SECRET_KEY";
    private const string PAY_KEY = "YOUR_PAY_KEY";

    public static void login(bool enableGameAccount,string gameAccountTitle)
    {
        callSdkApi("login", enableGameAccount, gameAccountTitle);
    }

    public static void init()
    {
        callSdkApi("initSDK", APP_ID, API_KEY, SECRET_KEY);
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
    /// Base64-decodes the input, drops its first and last byte, and XORs each byte between them
    /// with their sum, keeping the low eight bits. Bytes 3, 10, 20, 5 give key 8 and output 2, 28.
    /// Input that decodes to fewer than two bytes throws.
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

    public static void pay(int nTotalAmount, string cpOrderId, string produceName, int produceCount, string notifyUri)
    {
        log("Unity3D pay calling...nTotalAmount : " + nTotalAmount + "cpOrderId :" + cpOrderId);
        // The app id and pay key follow the caller's five arguments, so the Java method must
        // accept seven arguments in this order.
        callSdkApi("pay", nTotalAmount, cpOrderId, produceName, produceCount, notifyUri, APP_ID, PAY_KEY);
    }

    public static void destroy()
    {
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
