using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.GameActive;

namespace Adventure.Client.Logic.Controller
{
    /// <summary>
    /// Handlers for sign-in and event replies.
    /// </summary>
    public abstract class BaseGameActiveController
    {
        /// <summary>
        /// 签到数据
        /// </summary>
        /// <param name="playerData"></param>
        internal abstract void OnSyncSignIn(SignIn playerData);

        /// <summary>
        /// 签到的结果
        /// </summary>
        /// <param name="result"></param>
        /// <param name="day"></param>
        /// <param name="isGetDouble"></param>
        internal abstract void OnSignInResult(SignInResult result, int day, bool isGetDouble);

        /// <summary>
        /// 同步游戏活动
        /// </summary>
        /// <param name="actives"></param>
        internal abstract void OnSyncActiveResult(ActiveRecord[] actives);

        /// <summary>
        /// 同步单个活动
        /// </summary>
        /// <param name="active"></param>
        internal abstract void OnSyncSingleActiveResult(ActiveRecord active);

        /// <summary>
        /// 参加活动的结果
        /// </summary>
        /// <param name="result"></param>
        internal abstract void OnJoinActiveResult(int activeId, bool result);

        /// <summary>
        /// 获取游戏活动奖励
        /// </summary>
        /// <param name="result"></param>
        internal abstract void OnGetActiveRewardResult(ActiveRecord active, GetActiveRewardResults result);

        /// <summary>
        /// 领取激活码奖励的结果
        /// </summary>
        /// <param name="result"></param>
        internal abstract void OnGetActiveCodeRewardResult(GetActiveCodeRewardResults result);

        /// <summary>
        /// 领取运营活动奖励的结果
        /// </summary>
        /// <param name="result"></param>
        internal abstract void OnGetBusinessActiveRewardResult(GetBusinessActiveRewardResults result, int businessActiveId, int businessActiveItemId);

        /// <summary>
        /// 同步单次充值运营活动
        /// </summary>
        /// <param name="dayRechargeBusinessActive"></param>
        internal abstract void OnSyncOnceRechargeBusinessActive(OnceRechargeBusinessActive[] dayRechargeBusinessActive);

        /// <summary>
        /// 同步累计充值运营活动
        /// </summary>
        /// <param name="totalRechargeBusinessActive"></param>
        internal abstract void OnSyncTotalRechargeBusinessActive(TotalRechargeBusinessActive[] totalRechargeBusinessActive);

        /// <summary>
        /// 同步每日登陆运营活动
        /// </summary>
        /// <param name="dailyLoginBusinessActive"></param>
        internal abstract void OnSyncDailyLoginBusinessActive(DailyLoginBusinessActive[] dailyLoginBusinessActive);

        /// <summary>
        /// 同步累计消费运营活动
        /// </summary>
        /// <param name="totalConsumeBusinessActive"></param>
        internal abstract void OnSyncTotalConsumeBusinessActive(TotalConsumeBusinessActive[] totalConsumeBusinessActive);

        /// <summary>
        /// 同步特定时间在线运营活动
        /// </summary>
        /// <param name="specificTimeOnlineBusinessActive"></param>
        internal abstract void OnSyncSpecificTimeOnlineBusinessActive(SpecificTimeOnlineBusinessActive[] specificTimeOnlineBusinessActive);

        /// <summary>
        /// 同步限时购买运营活动
        /// </summary>
        /// <param name="limiteBuyActive"></param>
        internal abstract void OnSyncLimitedBuyActive(LimiteBuyActive[] limiteBuyActive);

        /// <summary>
        /// 同步链接回调运营活动
        /// </summary>
        /// <param name="linkCallbackBusinessActive"></param>
        internal abstract void OnSyncLinkCallbackActive(LinkCallbackBusinessActive[] linkCallbackBusinessActive);

        /// <summary>
        /// 限时购买活动购买的结果
        /// </summary>
        /// <param name="surplusGoodsNum"></param>
        internal abstract void OnRefreshLimitedSurplusGoodsNum(int surplusGoodsNum);

        /// <summary>
        /// 同步玩家运营活动各种状态
        /// </summary>
        /// <param name="type"></param>
        /// <param name="status"></param>
        internal abstract void OnSyncPlayerBusinessActiveStatus(SyncType type, PlayerBusinessActiveStatus[] status);

        /// <summary>
        /// 同步邀请游戏外好友数据
        /// </summary>
        /// <param name="playerData"></param>
        internal abstract void OnSyncIntiveOuutGameFriend(PlayerInviteOutGameFriend playerData);

        /// <summary>
        /// 领取邀请游戏外好友奖励
        /// </summary>
        /// <param name="result"></param>
        internal abstract void OnReceiveIntiveOutGameFrendRewardResult(ReceiveIntiveOutGameFrendRewardEesults result);

        /// <summary>
        /// 获取邀请游戏外好友分享链接返回结果
        /// </summary>
        /// <param name="url"></param>
        internal abstract void OnGetShareIntiveOutGameFriendLinkResult(string url, string iconUrl, string title, string context);
    }
}
