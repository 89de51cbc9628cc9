using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Friends;
using Adventure.Client.Entity.PlayerOrders;

namespace Adventure.Client.Logic.Controller
{
    /// <summary>
    /// Handlers for friend replies.
    /// </summary>
    public abstract class BaseFriendController
    {
        /// <summary>
        /// 同步好友列表
        /// </summary>
        /// <param name="list"></param>
        internal abstract void OnSyncFriend(FriendInvite[] inviteList, FriendInvite[] inviteMeList, FriendNode[] myFriends);

        /// <summary>
        /// 好友状态
        /// </summary>
        internal abstract void OnSyncFriendStatus(int maxSendGiftTop, int maxGetGiftTop, int todaySendGift, int todayGetGift);

        /// <summary>
        /// 邀请好友结果
        /// </summary>
        /// <param name="result"></param>
        internal abstract void OnInviteFriendsResult(InviteFriendResult result);

        /// <summary>
        /// 发送好友邀请成功
        /// </summary>
        /// <param name="invite"></param>
        internal abstract void OnInviteFriendsSuccess(FriendInvite invite);

        /// <summary>
        /// 新增好友
        /// </summary>
        /// <param name="friend"></param>
        internal abstract void OnNewFriend(FriendNode friend);

        /// <summary>
        /// 好友邀请
        /// </summary>
        /// <param name="simplePlayer"></param>
        internal abstract void OnBeInviteFriendsFromOther(SimplePlayerInfo simplePlayer);

        /// <summary>
        /// 接受好友邀请的结果
        /// </summary>
        /// <param name="result"></param>
        internal abstract void OnAcceptFriendsInvitResult(AcceptFriendInvitResult result, int[] successPlayerIds, int fullFriendPlayerIdCount);

        /// <summary>
        /// 回复好友邀请的结果
        /// </summary>
        /// <param name="result"></param>
        internal abstract void OnRefuseFriendsResult(int playerId);

        /// <summary>
        /// 被其他玩家拒绝了
        /// </summary>
        /// <param name="playerId"></param>
        internal abstract void OnRefusedFriendsByOther(int playerId);

        /// <summary>
        /// 删除好友结果
        /// </summary>
        /// <param name="result"></param>
        internal abstract void OnRemoveFriendsResult(int playerId);

        /// <summary>
        /// 被其他玩家删除
        /// </summary>
        /// <param name="playerId"></param>
        internal abstract void OnRemovedFriendsByOther(int playerId);

        /// <summary>
        /// 送礼
        /// </summary>
        /// <param name="result"></param>
        internal abstract void OnSendGiftResult(SendGiftResults result, int[] playerIds);

        /// <summary>
        /// 收到礼物
        /// </summary>
        /// <param name="fromPlayerId"></param>
        internal abstract void OnRecieveGift(int fromPlayerId);

        /// <summary>
        /// 领取礼物的结果
        /// </summary>
        /// <param name="result"></param>
        internal abstract void OnGetGiftResult(GetGiftResult result, int[] playerIds);

        /// <summary>
        /// 查询玩家的结果
        /// </summary>
        /// <param name="player"></param>
        internal abstract void OnQueryPlayerResult(SimplePlayerInfo[] players);

        /// <summary>
        /// 随机玩家的结果
        /// </summary>
        /// <param name="players"></param>
        internal abstract void OnRandomPlayerResult(SimplePlayerInfo[] players);

        /// <summary>
        /// 与好友打架的结果
        /// </summary>
        /// <param name="result"></param>
        internal abstract void OnFightWithFriendResult(FightWithFriendResult result, int playerId);

        /// <summary>
        /// 领取奖励的结果
        /// </summary>
        /// <returns></returns>
        internal abstract void OnGetInviteRewardResult(GetInviteRewardResultTypes result, int plaeyrNum);

        /// <summary>
        /// 请求好友信息的回复
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        internal abstract void OnQueryFriendInfoResult(PlayerOrderData player);
    }
}
