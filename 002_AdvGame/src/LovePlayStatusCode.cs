/*
 * Integer codes compared against callback results. Values overlap across groups: RESULT_OK,
 * INIT_SUCCESS, LOGIN_SUCCESS and SESSION_INVALID are all 0, RESULT_NET_ERROR and PAY_FAIL are
 * both -1, and only payment success is 1. A code is therefore read only in the context of its
 * callback type.
 */
using UnityEngine;

public class LovePlayStatusCode
{

	/********************完成情况*******************
	 * 返回码中-1,-2是所有接口通用的错误
	 * 每次返回码可能有多个返回码，一定要根据返回码的定义做处理
	 */

	public const int RESULT_OK                  = 0;    // 成功
	public const int RESULT_NET_ERROR           = -1;   // 通用的，网络异常
	public const int RESULT_PARSE_ERROR         = -2;   // 通用的，网络数据解析异常


	//初始化   （-10,0）
	public const int INIT_SUCCESS               =  0;	//初始化成功
	public const int INIT_FAIL                  =  -10;	//初始化失败，有3种原因: a:SDK已经初始化成功,本次的次初始化动作无效  b:初始化失败   c:传入的activity(反射的activity)为空，SDK无法工作
	//登录    （ -21,0）
	public const int LOGIN_SUCCESS              =  0;   // 登录成功     初始化成功才能调用login
	public const int LOGIN_CANCEL                 =  -20; // 用户取消登录  login没有返回json
	public const int LOGIN_FAIL                 =  -21;	//登录失败      传入的activity不可用  login没有返回json
	//session验证登录  0,1
	public const int SESSION_INVALID            =  0;//session验证无效,需要重新登录

	//充值
	public const int PAY_SUCCESS                =  1;	//充值成功
	public const int PAY_FAIL                   =  -1;	//充值失败,无论是支付宝还是银行卡,充值失败   pay不返回json
	public const int PAY_SUBMIT_ORDER            =  -32;


}
