/// <summary>
/// Integer result codes that SdkGameCallbackMessage compares with callback codes for init success
/// and pay success. Values overlap across groups: 0 means OK, init success and session state alike,
/// and -1 is network error, login failure and pay failure. A code only has meaning together with
/// its callback type.
/// </summary>
public class FentevanStatusCode {
	/// <summary>
	/// 操作成功
	/// </summary>
	public const int RESULT_OK = 0;
	/// <summary>
	/// 操作网络错误
	/// </summary>
	public const int RESULT_NET_ERROR = -1;
	/// <summary>
	/// 操作解析失败
	/// </summary>
	public const int RESULT_PARSE_ERROR = -2;


	/// <summary>
	/// 初始化成功
	/// </summary>
	public const int INIT_SUCCESS = 0;
	/// <summary>
	/// 初始化失败
	/// </summary>
	public const int INIT_FAIL = -10;


	/// <summary>
	/// 登陆成功
	/// </summary>
	public const int LOGIN_SUCCESS = 1;

	/// <summary>
	/// 登陆失败
	/// </summary>
	public const int LOGIN_FAIL = -1;

	/// <summary>
	/// session有效
	/// </summary>
	public const int SESSION_INVALID = 0;


	/// <summary>
	/// 支付成功
	/// </summary>
	public const int PAY_SUCCESS = 1;
	/// <summary>
	/// 支付失败
	/// </summary>
	public const int PAY_FAIL = -1;
	/// <summary>
	/// 支付订单已提交
	/// </summary>
	public const int PAY_SUBMIT_ORDER = -32;
}
