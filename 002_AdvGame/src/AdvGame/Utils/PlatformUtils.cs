/*
 * Provides static platform hooks: Share only logs its four arguments as a warning, and OpenUrl
 * prints a console message and forwards the URL to callSdkApi, which calls a named static method
 * on an Android Java class.
 */
using AdvGame.FScene;
using System;
using UnityEngine;


namespace AdvGame.Utils{
	internal class PlatformUtils : MonoBehaviour
	{
		private const string SDK_JAVA_CLASS = "cn.dalvatra.gamesdk.unity3d.AdvGameSdk";

		/// <summary>
		/// 分享
		/// </summary>
		/// <param name="title">标题</param>
		/// <param name="description">描述</param>
		/// <param name="url">目标URL</param>
		/// <param name="imageUrl">图片URL</param>
		public static void Share(string title, string description,string url,string imageUrl){
			GloFunc.Warning ("Share信息  title {0} ,description {1} ,url {2} ,imageUrl {3}",title,description,url,imageUrl);
		}

		public static void OpenUrl(string url)
		{
			log("Unity3D destroy calling...");
			callSdkApi("openurl", url);
		}
		/// <summary>
		/// Any exception from the Java call is caught and logged under the open-url message,
		/// whatever apiName is, so it never reaches the caller.
		/// </summary>
		public static void callSdkApi(string apiName, params object[] args)
		{
			try
			{
				using (AndroidJavaClass ajcPlatform = new AndroidJavaClass(SDK_JAVA_CLASS))
				{
					ajcPlatform.CallStatic(apiName, args);
				}
			}
			catch(Exception ex)
			{
				DogSE.Library.Log.Logs.Error("open url fail.", ex);
			}
		}

		public static void log(String msg)
		{
			MonoBehaviour.print(msg);
		}
	}
}
