// Stand-in for the UC game SDK's Unity bridge (UCGameSdk): its calls only go into Java, and there is no Java
// here, so they do nothing.

/// <summary>
/// Calls of the UC game SDK: set-up, login, payment, role report, exit; each does nothing here.
/// </summary>
public static class UCGameSdk
{
    public static void setLogLevel(int logLevel)
    {
    }

    public static void setOrientation(int orientation)
    {
    }

    public static void setLoginUISwitch(int loginUISwitch)
    {
    }

    public static void initSDK(bool debugMode, int logLevel, int cpId, int gameId, int serverId, string serverName,
        bool enablePayHistory, bool enableLogout)
    {
    }

    public static void login(bool enableGameAccount, string gameUserName)
    {
    }

    public static void logout()
    {
    }

    public static void pay(bool allowContinuousPay, float amount, int serverId, string roleId, string roleName,
        string grade, string customInfo, string notifyUrl)
    {
    }

    public static void LoginGameRole(long roleId, string roleName, int roleLevel, int zoneId, string zoneName)
    {
    }

    public static void exitSDK()
    {
    }
}
