/// <summary>
/// Callback type strings that TencentCallBackMessage compares with the callbackType field, plus
/// numeric log-level and orientation codes that UCConfig uses as defaults. Unlike SdkConstants, it
/// has no BackToMain type.
/// </summary>
public class TencentConstants {

	// 日志级别error warn debug
	public const int LOGLEVEL_ERROR = 0;
	public const int LOGLEVEL_WARN = 1;
	public const int LOGLEVEL_DEBUG = 2;

	//橫竖屏设置
	public const int ORIENTATION_PORTRAIT = 0;
	public const int ORIENTATION_LANDSCAPE = 1;

	/// <summary>
	/// 初始化返回的类型
	/// </summary>
	public const string CALLBACKTYPE_InitSDK = "InitSDK";
	/// <summary>
	/// login返回的类型
	/// </summary>
	public const string CALLBACKTYPE_Login = "Login";
	/// <summary>
	/// pay返回的类型
	/// </summary>
	public const string CALLBACKTYPE_Pay = "Pay";
	/// <summary>
	/// 切换账号返回的类型
	/// </summary>
	public const string CALLBACKTYPE_ChangeAccount = "ChangeAccount";
}
