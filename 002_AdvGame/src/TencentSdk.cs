/*
 * Wraps static methods of a Java Tencent SDK class. getPayInfo parses the returned string as JSON
 * and getPlatformType returns an int. The other calls pass their arguments unchanged through
 * callSdkApi, and each call opens and disposes its own AndroidJavaClass. DecryptFromBase64 is a
 * standalone helper.
 */
using UnityEngine;
using System;
using LitJson;

public class TencentSdk : MonoBehaviour {
	//常量定义
	private const string SDK_JAVA_CLASS = "cn.tencent.gamesdk.unity3d.TencentGameSdk";
	
	
	public static JsonData getPayInfo () {
		log("Unity3D getPayInfo calling...");
		
		using (AndroidJavaClass androidJavaClass = new AndroidJavaClass(SDK_JAVA_CLASS)) {
			return JsonMapper.ToObject(androidJavaClass.CallStatic<string>("getPayInfo"));
        }
	}
	
	public static int getPlatformType() {
		log("Unity3D getPlatformType calling...");
		
		using (AndroidJavaClass androidJavaClass = new AndroidJavaClass(SDK_JAVA_CLASS)) {
			return androidJavaClass.CallStatic<int>("getPlatformType");
        }
	}
	
	public static void login (string account) {
		callSdkApi("login", account);
	}
	
	public static void init () {
		callSdkApi("initSDK");
	}
	
	public static void createRole (int serverId) {
		callSdkApi("createRole", serverId);
	}
	
	public static void enterGame (int serverId) {
		callSdkApi("enterGame", serverId);
	}
	
	public static void logout ()
	{
		callSdkApi("logout");
	}

  
	
	/** 
	 * base64 字符解码后按首尾字节异或还原成字符串 
	 */  
	internal static string DecryptFromBase64(string base64) {
		byte[] data = System.Convert.FromBase64String(base64);

		// The first and last bytes only form the key, so N decoded bytes yield N-2 data bytes. Two
		// bytes give an empty string, and fewer make the array size negative and throw.
		byte[] userData = new byte[data.Length - 2];
		
		// The key is the int sum of the two bytes, and only its low 8 bits affect the XOR: 200 +
		// 100 = 300, so each byte is XORed with 44.
		int endByte = data[0] + data[data.Length - 1];
		
		for (int i = 0; i < userData.Length; ++i){
			userData[i] = (byte)(data[i + 1] ^ endByte);
		}
		
		return System.Text.Encoding.UTF8.GetString(userData);
	}
	public static void pay (string orderId, int nTotalAmount,
	int serverId,
	string ext1 )
	{
		log("Unity3D pay calling...nTotalAmount : "+ nTotalAmount);
		
		callSdkApi("pay", orderId, nTotalAmount,
		serverId,
		ext1);
	}
	
	public static void destroy () {
		log("Unity3D destroy calling...");
		
		callSdkApi("destroy");
	}
	
	private static void callSdkApi(string apiName, params object[] args) {
		using (AndroidJavaClass androidJavaClass = new AndroidJavaClass(SDK_JAVA_CLASS)) {
			androidJavaClass.CallStatic(apiName, args);
        }
	}
	
	public static void log (string msg) {
		print(msg);
	}
}
