/// <summary>
/// Constant values for the callback handler: the callbackType strings that FentevanCallBackMessage
/// switches on, plus numeric codes for log levels and screen orientation.
/// </summary>
public class FentevanConstants
{


    public const int LOGLEVEL_ERROR = 0;
    public const int LOGLEVEL_WARN = 1;
    public const int LOGLEVEL_DEBUG = 2;
    public const int ORIENTATION_PORTRAIT = 0;
    public const int ORIENTATION_LANDSCAPE = 1;



    public const string CALLBACKTYPE_InitSDK = "InitSDK";
    public const string CALLBACKTYPE_Login = "Login";
    public const string CALLBACKTYPE_Pay = "Pay";
    public const string CALLBACKTYPE_ChangeAccount = "ChangeAccount";

}
