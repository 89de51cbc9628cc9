/*
 * Static bridge to a Java SDK class via Unity's AndroidJavaClass. Every method prints a log line,
 * calls one static Java method by name and disposes the class handle afterwards. getChannelId is
 * the only call that returns a value.
 */
using UnityEngine;

public class LovePlayGameSdk : MonoBehaviour
{

    const string SDK_JAVA_CLASS = "cn.loveplay.gamesdk.unity3d.LovePlaySdk";

    public static string getChannelId()
    {
        log("Unity3D getChannelId calling...");
        using (AndroidJavaClass sdk = new AndroidJavaClass(SDK_JAVA_CLASS))
        {
            return sdk.CallStatic<string>("getChannelId");
        }
    }

    public static void init()
    {
        log("Unity3D init calling...");
        callSdkApi("initSDK");
    }

    public static void login()
    {
        log("Unity3D login calling...");
        callSdkApi("login");
    }

    public static void logout()
    {
        log("Unity3D logout calling...");
        callSdkApi("logout");
    }

    public static void destroy()
    {
        log("Unity3D destroy calling...");
        callSdkApi("destroy");
    }

    public static void pay(int nTotalAmount, string cpOrderId, string produceName)
    {
        log("Unity3D pay calling...nTotalAmount : " + nTotalAmount + "cpOrderId :" + cpOrderId);
        // Only amount, order id and product name are sent, in that order, so the Java pay method
        // must accept exactly these three arguments.
        callSdkApi("pay", nTotalAmount, cpOrderId, produceName);
    }

    private static void callSdkApi(string apiName, params object[] args)
    {
        using (AndroidJavaClass sdk = new AndroidJavaClass(SDK_JAVA_CLASS))
        {
            sdk.CallStatic(apiName, args);
        }
    }

    
    public static void log(string msg)
    {
        print(msg);
    }

}
