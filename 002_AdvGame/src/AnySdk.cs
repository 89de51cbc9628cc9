/*
 * Static bridge that forwards init, login, logout, destroy and pay to a static Java class through
 * Unity's Android interop, and reads the channel id back as a string. Each call builds and
 * disposes its own AndroidJavaClass, so no Java handle is kept between calls.
 */
using UnityEngine;

public class AnySdk : MonoBehaviour {

	private const string SDK_JAVA_CLASS = "cn.anysdk.gamesdk.unity3d.AnySdk";
	
	public static string getChannelId()
	{
		log("Unity3D getChannelId calling...");
		using (AndroidJavaClass cls = new AndroidJavaClass(SDK_JAVA_CLASS))
        {
            return cls.CallStatic<string>("getChannelId");
        }
	}
	
	public static void init(){
		log("Unity3D init calling...");
		callSdkApi("initSDK");
	}
	
	public static void login() {
		log("Unity3D login calling...");
		callSdkApi("login");
	}
	
	public static void logout() {
		log("Unity3D logout calling...");
		callSdkApi("logout");
	}
	
	public static void destroy() {
		log("Unity3D destroy calling...");
		callSdkApi("destroy");
	}

	public static void pay(int nTotalAmount, string cpOrderId, string produceName, string roleId, string roleName, string roleGrade,
		string roleBalance, string serverId, string ext1) {
		log ("Unity3D pay calling...nTotalAmount : " + nTotalAmount + "cpOrderId :" + cpOrderId);
		// The amount goes to Java unscaled, unlike the Baidu bridge, which multiplies it by 100
		// first.
		callSdkApi("pay", nTotalAmount, cpOrderId, produceName, roleId, roleName, roleGrade, roleBalance, serverId, ext1);
	}
	
	private static void callSdkApi(string apiName, params object[] args){
		using (AndroidJavaClass cls = new AndroidJavaClass(SDK_JAVA_CLASS))
        {
            cls.CallStatic(apiName, args);
        }
	}
	
	public static void log(string msg){
		print(msg);
	}
}
