/*
 * Static bridge to the Baidu Java SDK class. Each call opens a fresh AndroidJavaClass, invokes a
 * static method by name with boxed arguments and disposes the handle, and the uid and access-token
 * getters return the Java string directly.
 */
using UnityEngine;
using System;
using LitJson;

public class BaiduGameSdk : MonoBehaviour
{
	private const string SDK_JAVA_CLASS = "cn.baidu.gamesdk.unity3d.BaiduGameSdk";

	public static void login(bool enableGameAccount, string gameAccountTitle)
	{
		callSdkApi("login", enableGameAccount, gameAccountTitle);
	}

	public static void init() {
		callSdkApi("initSDK");
	}

	public static string getLoginUid()
	{
		log("Unity3D getLoginUid calling...");
		using (AndroidJavaClass cls = new AndroidJavaClass(SDK_JAVA_CLASS))
		{
			return cls.CallStatic<string>("getLoginUid");
		}
	}

	public static string getLoginAccessToken()
	{
		log("Unity3D getLoginAccessToken calling...");
		using (AndroidJavaClass cls = new AndroidJavaClass(SDK_JAVA_CLASS))
		{
			return cls.CallStatic<string>("getLoginAccessToken");
		}
	}

	public static void logout() {
		callSdkApi("logout");
	}

	/// <summary>
	/// Drops the first and last decoded bytes and XORs each middle byte with the low 8 bits of
	/// their sum, then reads the result as UTF-8; input of fewer than two bytes gives a negative
	/// array size and throws.
	/// </summary>
	internal static string DecryptFromBase64(string base64) {
		byte[] buffer = Convert.FromBase64String(base64);
		byte[] buffer2 = new byte[buffer.Length - 2];
		int num = buffer[0] + buffer[buffer.Length - 1];
		for (int i = 0; i < buffer2.Length; i++)
		{
			buffer2[i] = (byte)(buffer[i + 1] ^ num);
		}
		return System.Text.Encoding.UTF8.GetString(buffer2);
	}

	public static void pay(int nTotalAmount, string cpOrderId, string productName, bool isRation) {
		log ("1 Unity3D pay calling...nTotalAmount : " + nTotalAmount + "cpOrderId :" + cpOrderId);
		// Example: an nTotalAmount of 6 is sent as 600.
		int amount = nTotalAmount *100;
		callSdkApi("pay", amount, cpOrderId, "ext1", productName, isRation);
	}
	
	public static void destroy() {
		callSdkApi("destroy");
	}
	
	private static void callSdkApi(string apiName, params object[] args){
		using (AndroidJavaClass cls = new AndroidJavaClass(SDK_JAVA_CLASS))
		{
			cls.CallStatic(apiName, args);
		}
	}
	
	private static void log(string msg){
		print(msg);
	}
}
