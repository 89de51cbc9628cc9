/*
 * Forwards login, logout and purchase requests to the current Unity Android activity by calling a
 * Java method whose name is the message string. All three go through SendMsg on the shared inst.
 * SendMsg logs the arguments, makes the call, and logs and swallows any exception, so callers
 * never learn whether the call reached Java.
 */
using System;
using UnityEngine;
public class SDKHandler
{
    //定义静态属性
    public static SDKHandler inst = new SDKHandler();
  
    //定义实例属性
    public string info = "得到的返回消息";
    

    /// <summary>
    /// 打开界面
    /// </summary>
    public void sendLogin()
    {
        SendMsg("loginUnity");

    }
    /// <summary>
    /// SDK注销调用
    /// </summary>
    public void sdkLoginOut()
    {
        SendMsg("loginoutUnity");
    }
    /// <summary>
    /// 游戏内调用sdk方法购买游戏装备
    /// </summary>
    /// <param name="args">传入的类型与顺序 GoodsName ,GoodsID,Price,GoodsDesc</param>
    public void buyGoods(params object[] args)
    {
		SendMsg("buyUnity",args);
    }
    /// <summary>
    /// 测试
    /// </summary>
    /// <param name="args"></param>
    void login_success(string args)
    {

    }
    /// <summary>
    /// 传数据到SDK
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="args"></param>
    public void SendMsg(string msg, params object[] args)
    {

        // The string is built only for logging, and every element gets a trailing comma, so
        // ("sword", 5) logs as [sword,5,].
        string data = "[";
        for (int i = 0; i < args.Length; i++)
        {
            data += args[i] + ",";
        }
        data += "]";

        Debug.LogError("## 传到SDK" + msg + ":::" + data);

        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // The activity must declare a method named exactly msg whose parameters match
                    // the boxed args in count and order.
                    jo.Call(msg, args);
                }

            }

        }
        catch (Exception e)
        {
            Debug.LogError("调用sdk方法错误" + e.Message + ":::" + e.StackTrace);
            
        }

    }


}
