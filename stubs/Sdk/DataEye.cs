// Stand-in for the DataEye analytics SDK (DCAgent, DCAccount): a plain stand-in that reports nothing.
using System;

/// <summary>
/// The analytics agent: starts the SDK and sends what was gathered; here nothing is gathered or sent.
/// </summary>
public class DCAgent
{
    private static readonly DCAgent s_instance = new DCAgent();

    public static DCAgent getInstance()
    {
        return s_instance;
    }

    public void initSdk()
    {
    }

    public static void uploadNow()
    {
    }
}

/// <summary>
/// The analytics account: who plays, on which zone, with which kind of account; nothing is recorded.
/// </summary>
public static class DCAccount
{
    public static void login(string accountId, string gameServer)
    {
    }

    public static void setAccountType(Enum accountType)
    {
    }
}
