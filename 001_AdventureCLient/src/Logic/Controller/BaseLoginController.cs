/*
 * Abstract receiver for the login flow: login results, the end of the login data sync, player
 * creation, kicks, offline rewards, base player info, name checks and server news.
 */
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Login;
using Adventure.Client.Entity.Notice;

namespace Adventure.Client.Logic.Controller
{
    /// <summary>
    /// 登陆控制器
    /// </summary>
    public abstract class BaseLoginController
    {
        /// <summary>
        /// One of two login result shapes: this one says whether a player must be created, while
        /// the next lists the existing characters.
        /// </summary>
        internal abstract void OnLoginServerResult(LoginServerResult result, bool isCreatePlayer);

        internal abstract void OnLoginServerResult2(LoginServerResult result, LoginCharacter[] players);

        /// <summary>
        /// Signals that the login-time data sync has ended.
        /// </summary>
        internal abstract void OnSyncLoginDataFinish();

        internal abstract void OnCreatePlayerResult(CraetePlayerResult result);

        internal abstract void OnKickOfServer(OfflineType type);

        internal abstract void OnSyncOfflineReward(OfflineReward reward);

        internal abstract void OnSyncPlayerBaseInfo(int playerId, int gameZoonId, bool isSupperMan, int platformType, int vipLevel, int totalRechargeIngot);

        /// <summary>
        /// 昵称是否已经存在
        /// </summary>
        /// <param name="name"></param>
        internal abstract void OnNameExistsResult(string name);

        internal abstract void OnSyncServerNews(SyncType type, PlayerServerNews[] notices);

        /// <summary>
        /// Returns one news entry's text and link for the given log id.
        /// </summary>
        internal abstract void OnGetServerNewsResult(int logId, string context, string linkTitle, string link);
    }
}
