/// <summary>
/// Process-wide mutable settings and state flags held in plain static fields, so every reader sees
/// the latest write. IDs start at 0 and flags at false. The log level and orientation start from
/// TencentConstants codes.
/// </summary>
public static class UCConfig {
	public static int cpid = 0;																//游戏的CPID
	public static int gameid = 0;															//游戏的GameId
	public static int serverid = 0;
	public static string servername = "test1";
	public static bool debugMode = false;													//为 true 时可以看到init参数的设置和具体操作结果
	public static int logLevel = TencentConstants.LOGLEVEL_DEBUG;							//log等级
	public static int orientation = TencentConstants.ORIENTATION_PORTRAIT;					//横竖屏
	public static bool enablePayHistory = false;
	public static bool enableLogout = false;												//此功能目前仅限Android平台，如果不为true, 腾讯渠道游戏上点击"退出游戏"直接退出
	
	
	public static bool inited = false;														//代表是否已经初始化SDK
	public static int initRetryTimes = 0;													//初始化失败的重试次数，超过尝试 3次之后不再尝试
	public static bool logined = false;														//代表是否登陆过
	public static int loginUISwitch = 1;
}
