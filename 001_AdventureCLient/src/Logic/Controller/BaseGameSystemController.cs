/*
 * Abstract receiver for server time, notices, and server status with once-only and maintenance
 * flags.
 */
namespace Adventure.Client.Logic.Controller
{
    /// <summary>
    /// 游戏系统
    /// </summary>
    public abstract class BaseGameSystemController
    {
        internal abstract void OnGetSystemTimeResult(long time);

        internal abstract void OnNotice(string noticeContext);

        internal abstract void OnServerStatus(string title, string context, bool isNoticeOnce, bool isMaintain);
    }
}
