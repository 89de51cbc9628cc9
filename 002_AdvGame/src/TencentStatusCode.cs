/// <summary>
/// Result codes that TencentCallBackMessage compares. Login 1 goes on to web login, while -1 and -2
/// only log. Pay 1 and -1 map to OnPaySuccess "1" and "0". Init codes use 10, 7 and 8.
/// </summary>
internal class TencentStatusCode {
	
	/// <summary>
	/// 初始化成功
	/// </summary>
	public const int INIT_SUCCESS = 10;
	/// <summary>
	/// 初始化失败
	/// </summary>
	public const int INIT_GAMEID_NULL = 7;
	/// <summary>
	/// 初始化失败
	/// </summary>
	public const int INIT_QUDAOID_NULL = 8;
	

	/// <summary>
	/// 登陆成功
	/// </summary>
	public const int LOGIN_SUCCESS = 1;
	
	/// <summary>
	/// 登陆失败
	/// </summary>
	public const int LOGIN_FAIL = -1;
	/// <summary>
	/// 登陆非法，不能登陆游戏
	/// </summary>
	public const int LOGIN_ILLEGAL = -2;
	
	/// <summary>
	/// 支付成功
	/// </summary>
	public const int PAY_SUCCESS = 1;
	/// <summary>
	/// 支付失败
	/// </summary>
	public const int PAY_FAIL = -1;
}
