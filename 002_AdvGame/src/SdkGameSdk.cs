/*
 * Calls static methods of a Java SDK class by name. Init, login, logout, setting parameters,
 * destroy and pay all go through callSdkApi, and getChannelId returns a string. Each call opens
 * and disposes its own AndroidJavaClass, and no method here returns an SDK result other than the
 * channel id.
 */
using UnityEngine;

public class SdkGameSdk : MonoBehaviour {
	//常量定义
	private const string SDK_JAVA_CLASS = "cn.dalvatra.gamesdk.unity3d.AdvGameSdk";
	
	
	public virtual string getChannelId () {
		log("Unity3D getChannelId calling...");
		
		using (AndroidJavaClass androidJavaClass = new AndroidJavaClass(SDK_JAVA_CLASS)) {
			return androidJavaClass.CallStatic<string>("getChannelId");
        }
	}
	
	public virtual void init () {
		log("Unity3D init calling...");
		callSdkApi("initSDK");
	}
	public virtual void login () {
		log("Unity3D login calling...");

        callSdkApi("login");
	}
	public virtual void logout () {
		log("Unity3D logout calling...");
		
		callSdkApi("logout");
	}

    public virtual void setParams(string Param1,
    string Param2,
    string Param3,
    string Param4,
    string Param5)
    {
        log("Unity3D destroy calling...");
        
        callSdkApi("setparms",Param1,Param2,Param3,Param4,Param5);
    }
	public virtual void destroy () {
		log("Unity3D destroy calling...");
		
		callSdkApi("destroy");
	}
	public virtual void pay (string appName,int nTotalAmount, string cpOrderId, string produceName, string produceid, string roleId, string roleName)
	{
		log("Unity3D pay calling...nTotalAmount : "+ nTotalAmount + "cpOrderId :"+cpOrderId);

		// The Java call receives cpOrderId fifth, after produceid, which is not the order of this
		// method's parameters.
		callSdkApi("pay", appName, nTotalAmount,produceName, produceid, cpOrderId, roleId, roleName);
	}
	
	private static void callSdkApi(string apiName, params object[] args) {
		using (AndroidJavaClass androidJavaClass = new AndroidJavaClass(SDK_JAVA_CLASS)) {
			// The Java method is looked up by apiName and by the types of the boxed arguments, so
			// both must match the Java signature.
			androidJavaClass.CallStatic(apiName, args);
        }
	}

	public static void log(string msg) {
		print(msg);
	}
}
