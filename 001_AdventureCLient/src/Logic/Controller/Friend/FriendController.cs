/*
 * Keeps the client's friend data in step with the server and exposes friend requests as plain
 * method calls. Each outgoing method takes a packet writer for a fixed command id, writes its
 * arguments, sends it through the NetController's NetState and hands the writer back. Incoming
 * messages go to the nested ControllerPacketHandler, which the constructor registers against
 * command ids. It decodes each payload in wire order and calls the matching override, which
 * updates the PlayerFriend reached through the GameController's model and then raises a C# event
 * for listeners. Only the two-argument constructor sets the controller field, and every handler
 * that reads Model or Friend depends on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DogSE.Client.Core;
using DogSE.Client.Core.Net;
using DogSE.Library.Time;
using Adventure.Client.Entity;
using Adventure.Client.Entity.Friends;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.PlayerOrders;

namespace Adventure.Client.Logic.Controller.Friend
{
    /// <summary>
    /// 客户端好友控制器，负责封装发送消息的处理，以及处理服务器的返回消息
    /// </summary>
    public class FriendController : BaseFriendController 
    {
        /// <summary>
        /// 初始化好友控制器
        /// </summary>
        public FriendController(GameController gc, DogSE.Client.Core.NetController nc)
            : this(nc)
        {
            // This runs after this(nc) has already registered the packet handlers. The controller
            // field is therefore assigned only after registration, and Model and Friend read it
            // again on every call.
            controller = gc;
        }

        /// <summary>
        /// 初始化好友控制器
        /// </summary>
        public FriendController(DogSE.Client.Core.NetController net)
        {
            // Stored so that each send method can look up nc.NetState at send time instead of
            // keeping one NetState from construction.
            this.nc = net;
            // The handler object is not kept in a field. Registering its methods as delegates on
            // net.PacketHandlers keeps it reachable, and each decoder calls back into this
            // controller through the BaseFriendController overrides.
            new ControllerPacketHandler(net, this);
        }

        #region 处理返回信息

        /// <summary>
        /// 同步好友列表、我的邀请和邀请我的
        /// </summary>
        /// <param name="inviteList">我的邀请列表</param>
        /// <param name="inviteMeList">邀请我的列表</param>
        /// <param name="myFriends">我的好友列表</param>
        internal override void OnSyncFriend(FriendInvite[] inviteList, FriendInvite[] inviteMeList, FriendNode[] myFriends)
        {
            // A full sync replaces all four lists rather than merging into them. Entries that
            // earlier incremental messages added locally are lost unless the server sends them
            // again here.
            Friend.InviteList.Clear();
            Friend.InviteList.AddRange(inviteList);
            Friend.InviteMeList.Clear();
            // Array.Reverse works in place, so the caller's array is reversed as well. Server
            // order A, B, C is stored as C, B, A. Invites added later by
            // OnBeInviteFriendsFromOther are appended after these.
            Array.Reverse(inviteMeList);
            Friend.InviteMeList.AddRange(inviteMeList);

            // Friends are split by From. PlatformTypes.None goes to the game list and any other
            // platform value goes to the SNS list, so each node lands in exactly one of the two.
            List<FriendNode> localL = new List<FriendNode>();
            List<FriendNode> snsL = new List<FriendNode>();
            foreach (var item in myFriends)
            {
                if (item.From == PlatformTypes.None)
                    localL.Add(item);
                else 
                    snsL.Add(item);
            }
            Friend.GameFriends.Clear();
            // Each list is ordered by Player.Hp, highest first. OrderByDescending is a stable
            // sort, so Hp values 9, 5, 9 from the server become 9, 9, 5, with the two 9s kept in
            // arrival order.
            Friend.GameFriends.AddRange(localL.OrderByDescending(o => o.Player.Hp));
            Friend.SNSFriends.Clear();
            Friend.SNSFriends.AddRange(snsL.OrderByDescending(o => o.Player.Hp));

            // The event fires only after all lists are rebuilt, so subscribers see the complete
            // new state. The null check skips raising it when there are no subscribers.
            if (SyncFriends != null)
                SyncFriends(this, new System.EventArgs());
        }

        /// <summary>
        /// 同步好友状态
        /// </summary>
        /// <param name="maxSendGiftTop">每天最大赠送次数</param>
        /// <param name="maxGetGiftTop">每天最大收礼次数</param>
        /// <param name="todaySendGift">今天已赠送数量</param>
        /// <param name="todayGetGift">今天已收礼数量</param>
        internal override void OnSyncFriendStatus(int maxSendGiftTop, int maxGetGiftTop, int todaySendGift, int todayGetGift)
        {
            // The values are stored exactly as received, with no range check. The sent-today count
            // goes into TodayGiveGift, not a field named after "send".
            this.Friend.MaxSendGiftTop = maxSendGiftTop;
            this.Friend.MaxGetGiftTop = maxGetGiftTop;
            this.Friend.TodayGetGift = todayGetGift;
            this.Friend.TodayGiveGift = todaySendGift;
        }

        /// <summary>
        /// 响应发送好友邀请的结果
        /// </summary>
        /// <param name="result"></param>
        internal override void OnInviteFriendsResult(InviteFriendResult result)
        {
            // This only forwards the result code. The invite list is not changed here;
            // OnInviteFriendsSuccess adds the invite.
            if (InviteFriendsResult != null)
                InviteFriendsResult(this, new InviteFriendsEventArgs() { Result = result });
        }
        /// <summary>
        /// 发送邀请成功
        /// </summary>
        /// <param name="invite"></param>
        internal override void OnInviteFriendsSuccess(FriendInvite invite)
        {
            // The invite is appended without checking for an existing invite to the same player.
            // The same InviteFriendsResult event is then reused, with Result fixed to Success and
            // the new invite attached.
            this.Friend.InviteList.Add(invite);
            if (InviteFriendsResult != null)
                InviteFriendsResult(this, new InviteFriendsEventArgs() { Result = InviteFriendResult.Success, NewInvite = invite });
        }
        /// <summary>
        /// 响应对方发送邀请
        /// </summary>
        /// <param name="simplePlayer">发送邀请的人的基本信息</param>
        internal override void OnBeInviteFriendsFromOther(SimplePlayerInfo simplePlayer)
        {
            // Builds the invite locally from the sender's info. It is stamped with the server
            // clock from OneServer.NowTime, its status is None, its ReplayTime is left at the
            // default, and it goes at the end of InviteMeList.
            this.Model.Player.Friend.InviteMeList.Add(new FriendInvite()
            {
                Player = simplePlayer,
                RequestTime = DogSE.Library.Time.OneServer.NowTime,
                Status = InviteFriendStatus.None,
            });
            if (InviteFriendsByOtherResult != null)
                InviteFriendsByOtherResult(this, new InviteFriendsByOtherEventArgs() { Player = simplePlayer });
        }

        /// <summary>
        /// 与好友建立新的关系(对方接受了好友邀请)
        /// </summary>
        /// <param name="friend">新的好友对象</param>
        internal override void OnNewFriend(FriendNode friend)
        {
            // A node that describes the local player is ignored, so no friend lists or invites
            // change and no event fires.
            if (friend.Player.PlayerId == this.Model.Player.Id)
                return;
            // The new friendship replaces a pending request no matter which side sent it. Only the
            // first matching invite in each direction is removed.
            var aInvite = this.Friend.InviteList.FirstOrDefault(o => o.Player.PlayerId == friend.Player.PlayerId);
            if (aInvite != null) this.Friend.InviteList.Remove(aInvite);
            var aInviteMe = this.Friend.InviteMeList.FirstOrDefault(o => o.Player.PlayerId == friend.Player.PlayerId);
            if (aInviteMe != null) this.Friend.InviteMeList.Remove(aInviteMe);

            // The node is added at the end of its list with no re-sort. It stays after the
            // Hp-ordered entries until the next full sync rebuilds the list.
            if (friend.From == PlatformTypes.None)
                Friend.GameFriends.Add(friend);
            else
                Friend.SNSFriends.Add(friend);
            if (NewFriend != null)
                NewFriend(this, new NewFriendEventArgs() { Friend = friend });
        }

        /// <summary>
        /// 响应接受好友邀请的结果
        /// </summary>
        /// <param name="result">消息标识</param>
        /// <param name="successPlayerIds">成功接受邀请的列表</param>
        /// <param name="fullFriendPlayerIdCount">好友已满的玩家个数</param>
        internal override void OnAcceptFriendsInvitResult(AcceptFriendInvitResult result, int[] successPlayerIds, int fullFriendPlayerIdCount)
        {
            // The friend and invite lists are not changed in this handler. The event only passes
            // on the server's result, the accepted ids and the count of players whose friend list
            // was full.
            if (AcceptFriendsInvitEvent != null)
                AcceptFriendsInvitEvent(this, new AcceptFriendsInvitEventArgs() {
                    Result = result,
                    SuccessPlayerIds = successPlayerIds,
                    FullFriendPlayerCount = fullFriendPlayerIdCount,
                });
        }
        /// <summary>
        /// 响应拒绝好友邀请的结果
        /// </summary>
        /// <param name="playerId">被拒绝的玩家id</param>
        internal override void OnRefuseFriendsResult(int playerId)
        {
            // If the id is not in InviteMeList, nothing changes and no event fires. Otherwise the
            // removed invite is passed to subscribers so they can tell which request went away.
            var aInviteMe = this.Model.Player.Friend.InviteMeList.FirstOrDefault(o => o.Player.PlayerId == playerId);
            if (aInviteMe != null)
            {
                this.Model.Player.Friend.InviteMeList.Remove(aInviteMe);

                if (RefuseFriendsResult != null)
                    RefuseFriendsResult(this, new RefuseFriendsEventArgs() { InvitePlayer = aInviteMe });
            }
         }
        /// <summary>
        /// 响应对方拒绝了部署发送的好友邀请
        /// </summary>
        /// <param name="playerId">拒绝玩家的Id</param>
        internal override void OnRefusedFriendsByOther(int playerId)
        {
            // An unknown id is ignored silently. A match stays in InviteList, its status is
            // changed to Deny instead of removing it, and that same invite object is passed in the
            // event.
            var aInvite = this.Model.Player.Friend.InviteList.FirstOrDefault(o => o.Player.PlayerId == playerId);
            if (aInvite != null)
            {
                aInvite.Status = InviteFriendStatus.Deny;
                if (RefusedFriendByOtherResult != null)
                    RefusedFriendByOtherResult(this, new RefuseFriendsEventArgs() { InvitePlayer = aInvite });
            }
        }
        /// <summary>
        /// 响应移除好友的结果
        /// </summary>
        /// <param name="playerId">被移除玩家的id</param>
        internal override void OnRemoveFriendsResult(int playerId)
        {
            // Only GameFriends is searched. A friend held in SNSFriends with this id is left in
            // place and no event is raised for it.
            var aFriend = Friend.GameFriends.FirstOrDefault(o => o.Player.PlayerId == playerId);
            if (aFriend != null)
            {
                Friend.GameFriends.Remove(aFriend);
                if (RemoveFriend != null)
                    RemoveFriend(this, new RemoveFriendsEventArgs() { Player = aFriend });
            }
        }
        /// <summary>
        /// 响应对方移除好友的消息
        /// </summary>
        /// <param name="playerId"></param>
        internal override void OnRemovedFriendsByOther(int playerId)
        {
            // Uses the same GameFriends-only lookup as OnRemoveFriendsResult but raises no event.
            // Code that displays the list has to read GameFriends again to notice the removal.
            var aFriend = Friend.GameFriends.FirstOrDefault(o => o.Player.PlayerId == playerId);
            if (aFriend != null)
            {
                Friend.GameFriends.Remove(aFriend);
            }
        }

        /// <summary>
        /// Looks in SNSFriends first and then GameFriends, so if the same id were in both, the SNS
        /// node would be returned. Returns null when neither list holds the id. The gift and fight
        /// handlers below use this lookup.
        /// </summary>
        FriendNode GetFriend(int playerId)
        {
            var temp = Friend.SNSFriends.FirstOrDefault(o => o.Player.PlayerId == playerId);
            if (temp == null)
                temp = Friend.GameFriends.FirstOrDefault(o => o.Player.PlayerId == playerId);
            return temp;
        }

        /// <summary>
        /// 响应赠送礼物的结果消息
        /// </summary>
        /// <param name="result">处理结果</param>
        /// <param name="playerIds">消息中包含的玩家id</param>
        internal override void OnSendGiftResult(SendGiftResults result, int[] playerIds)
        {
            // Ids with no local friend node are skipped. The Players array in the event can
            // therefore be shorter than playerIds, or empty.
            List<FriendNode> lfriend = new List<FriendNode>();
            foreach (var item in playerIds)
            {
                var aFriend = GetFriend(item);
                if (aFriend != null)
                {
                    // Sets the next allowed send to midnight at the start of the next server day,
                    // whatever the result code is. A gift sent at 14:30 server time gives 00:00 of
                    // the following day.
                    aFriend.NextSendGiftTime = OneServer.NowTime.Date.AddDays(1);
                    lfriend.Add(aFriend);
                }
            }
            if (SendGiftResult != null)
                SendGiftResult(this, new SendGiftEventArgs() { Result = result, Players = lfriend.ToArray() });
        }
        /// <summary>
        /// 响应收到礼物
        /// </summary>
        /// <param name="fromPlayerId">送礼物的玩家id</param>
        internal override void OnRecieveGift(int fromPlayerId)
        {
            // A gift from a player who is in neither list is dropped: intimacy is not changed and
            // no event is raised.
            var aFriend = GetFriend(fromPlayerId);
            if (aFriend == null)
                return;
            // Intimacy goes up by one for each gift message, and the receive time is taken from
            // the server clock.
            aFriend.Player.Intimacy++;
            aFriend.LastReceivedGiftTime = OneServer.NowTime;
            if (RecieveGift != null)
                RecieveGift(this, new ReceiveGiftEventArgs() { Friend = aFriend });
        }
        /// <summary>
        ///  响应领取礼物的结果消息
        /// </summary>
        /// <param name="result">处理结果</param>
        /// <param name="playerIds">领取礼物的玩家的id</param>
        internal override void OnGetGiftResult(GetGiftResult result, int[] playerIds)
        {
            // Every known sender is stamped with the current server time whatever the result is.
            // Unknown ids are left out of the Friends array.
            List<FriendNode> lfriend = new List<FriendNode>();
            foreach (var item in playerIds)
            {
                var aFriend = GetFriend(item);
                if (aFriend != null)
                {
                    aFriend.LastGetGiftRewardTime = OneServer.NowTime;
                    lfriend.Add(aFriend);
                }
            }
            if (GetGiftResult != null)
                GetGiftResult(this, new GetGiftResultEventArgs() { Result = result, Friends = lfriend.ToArray() });
        }
        /// <summary>
        ///  响应查询玩家的结果消息
        /// </summary>
        /// <param name="players">玩家列表</param>
        internal override void OnQueryPlayerResult(SimplePlayerInfo[] players)
        {
            if (QueryFriendResult != null)
                QueryFriendResult(this, new QueryFriendResultEventArgs() { Players = players });
        }
        /// <summary>
        ///  响应随机玩家的结果消息
        /// </summary>
        /// <param name="players">玩家列表</param>
        internal override void OnRandomPlayerResult(SimplePlayerInfo[] players)
        {
            // Produces a new array ordered by LastLoginTime, most recent first. The sort runs only
            // when someone has subscribed.
            if (RandomPlayerResult != null)
                RandomPlayerResult(this, new RandomPlayerEventArgs() { Players = players.OrderByDescending(o => o.LastLoginTime).ToArray() });
        }
        /// <summary>
        ///  响应和某玩家挑战的结果消息
        /// </summary>
        /// <param name="result">处理结果</param>
        /// <param name="playerId">挑战的玩家id</param>
        internal override void OnFightWithFriendResult(FightWithFriendResult result, int playerId)
        {
            // An unknown id sets no time and raises no event, so a subscriber gets no callback for
            // a fight with a player outside both friend lists.
            var aFriend = GetFriend(playerId);
            if (aFriend != null)
            {
                // LastFightTime is updated for any result code, not only for success.
                aFriend.LastFightTime = OneServer.NowTime;
                if (FightWithFriendResult != null)
                    FightWithFriendResult(this, new FightWithFriendEventArgs() { Result = result, Player = aFriend });
            }
        }
        /// <summary>
        ///  响应领取邀请奖励的结果消息
        /// </summary>
        /// <param name="result">处理结果</param>
        /// <param name="plaeyrNum">领取奖励需要的玩家数量</param>
        internal override void OnGetInviteRewardResult(GetInviteRewardResultTypes result, int plaeyrNum)
        {
            // Only Success marks a tier as collected, and only the first InviteRewardStatus entry
            // whose PlayerNum equals the number in the reply is changed. The event fires for every
            // result code.
            if (result == GetInviteRewardResultTypes.Success)
            {
                var aRewardStatus = this.Friend.InviteRewardStatus.FirstOrDefault(o => o.PlayerNum == plaeyrNum);
                if (aRewardStatus != null)
                    aRewardStatus.IsGet = true;
            }
            if (GetInviteRewardResult != null)
                GetInviteRewardResult(this, new GetInviteRewardResultEventARgs() { Result = result, PlayerNum = plaeyrNum });
        }
        /// <summary>
        ///  响应查询好友信息的消息
        /// </summary>
        /// <param name="player">当前阵型的信息</param>
        internal override void OnQueryFriendInfoResult(PlayerOrderData player)
        {
            // A PlayerId above zero counts as found. A reply with PlayerId 0 gives IsScuess false,
            // but the Player data is still handed to subscribers.
            if (QueryFriendInfoResult != null)
                QueryFriendInfoResult(this, new QueryFriendInfoResultEventArgs() { IsScuess = player.PlayerId > 0, Player = player });
        }

        #endregion //end region

        #region event
        /// <summary>
        /// 好友控制器客户端事件，同步好友
        /// </summary>
        public event System.EventHandler<System.EventArgs> SyncFriends;


        /// <summary>
        /// 好友漆控制器客户端事件，响应发送邀请的操作的结果
        /// </summary>
        public event System.EventHandler<InviteFriendsEventArgs> InviteFriendsResult;

        /// <summary>
        /// 好友控制器客户端事件，对方接受的好友邀请，建立新的好友关系
        /// </summary>
        public event System.EventHandler<NewFriendEventArgs> NewFriend;

        /// <summary>
        /// 好友控制器客户端事件，对方给在线的自己发送邀请处理
        /// </summary>
        public event System.EventHandler<InviteFriendsByOtherEventArgs> InviteFriendsByOtherResult;

        /// <summary>
        /// 好友控制器客户端事件，处理发送拒绝好友邀请的结果
        /// </summary>
        public event System.EventHandler<RefuseFriendsEventArgs> RefuseFriendsResult;

        /// <summary>
        /// 好友控制器客户端事件，对方拒绝了自己发送的邀请
        /// </summary>
        public event System.EventHandler<RefuseFriendsEventArgs> RefusedFriendByOtherResult;

        /// <summary>
        /// 好友控制器客户端事件，移除一位好友
        /// </summary>
        public event System.EventHandler<RemoveFriendsEventArgs> RemoveFriend;
        /// <summary>
        /// 处理赠送礼物的结果
        /// </summary>
        public event System.EventHandler<SendGiftEventArgs> SendGiftResult;
        /// <summary>
        /// 收到礼物的事件
        /// </summary>
        public event System.EventHandler<ReceiveGiftEventArgs> RecieveGift;
        /// <summary>
        /// 接受好友邀请的结果
        /// </summary>
        public event System.EventHandler<AcceptFriendsInvitEventArgs> AcceptFriendsInvitEvent;
        /// <summary>
        /// 领取礼物的结果
        /// </summary>
        public event System.EventHandler<GetGiftResultEventArgs> GetGiftResult;
        /// <summary>
        /// 查询玩家的结果
        /// </summary>
        public event System.EventHandler<QueryFriendResultEventArgs> QueryFriendResult;
        /// <summary>
        /// 随机玩家的结果
        /// </summary>
        public event System.EventHandler<RandomPlayerEventArgs> RandomPlayerResult;
        /// <summary>
        /// 挑战好友的结果
        /// </summary>
        public event System.EventHandler<FightWithFriendEventArgs> FightWithFriendResult;
        /// <summary>
        /// 领取邀请奖励的结果
        /// </summary>
        public event System.EventHandler<GetInviteRewardResultEventARgs> GetInviteRewardResult;
        /// <summary>
        ///查询好友信息的结果
        /// </summary>
        public event System.EventHandler<QueryFriendInfoResultEventArgs> QueryFriendInfoResult;
        #endregion

        #region 包发送封装

        /// <summary>
        /// Supplies the model for Model and Friend. The one-argument constructor leaves it null,
        /// and both properties dereference it on every call.
        /// </summary>
        readonly GameController controller;
        private NetController nc;

        /// <summary>
        /// Read from nc on every use, so each send goes to whatever NetState the NetController
        /// holds at that moment.
        /// </summary>
        private NetState NetState { get { return nc.NetState; } }

        private EntityModel Model { get { return controller.Model; } }

        /// <summary>
        /// When the player has no friend record, this creates and stores an empty PlayerFriend on
        /// first access. Handlers that go through this property therefore always get a non-null
        /// record.
        /// </summary>
        private PlayerFriend Friend
        {
            get
            {
                var player = controller.Model.Player;
                if (player.Friend == null)
                    player.Friend = new PlayerFriend();
                return player.Friend;
            }
        }

        /// <summary>
        /// 请求同步所有的好友信息
        /// </summary>
        public void GetFriends()
        {
            // Every send follows this pattern: AcquireContent gives a writer already tagged with
            // the command id, the arguments are written, the packet is sent, and ReleaseContent
            // hands the writer back. The writer must not be touched after ReleaseContent. This
            // request carries no arguments.
            var pk = PacketWriter.AcquireContent((ushort)2301);
            NetState.Send(pk);
            PacketWriter.ReleaseContent(pk);
        }
        /// <summary>
        /// 邀请好友
        /// </summary>
        /// <param name="playerId">欲邀请的玩家的id</param>
        public void InviteFriends(int playerId)
        {
            var pk = PacketWriter.AcquireContent((ushort)2303);
            // Writes the target player id as one Int32 after the command id.
            pk.Write(playerId);
            NetState.Send(pk);
            PacketWriter.ReleaseContent(pk);
        }
        /// <summary>
        /// 拒绝好友邀请
        /// </summary>
        /// <param name="playerId">欲拒绝的玩家的id</param>
        public void RefuseFriends(int playerId)
        {
            var pk = PacketWriter.AcquireContent((ushort)2306);
            pk.Write(playerId);
            NetState.Send(pk);
            PacketWriter.ReleaseContent(pk);
        }
        /// <summary>
        /// 接受好友邀请（列表）
        /// </summary>
        public void AcceptFriendsInvit(int[] playerId)
        {
            var pk = PacketWriter.AcquireContent((ushort)2309);
            // Writes the count first and then each id, the same count-prefixed layout the decoders
            // read in replies. An empty array sends only a count of 0, and a null array throws
            // here.
            pk.Write(playerId.Length);
            for (int i = 0; i < playerId.Length; i++)
            {
                pk.Write(playerId[i]);
            }
            NetState.Send(pk);
            PacketWriter.ReleaseContent(pk);
        }
        /// <summary>
        /// 移除一位好友
        /// </summary>
        /// <param name="playerId">欲被移除的玩家的id</param>
        public void RemoveFriends(int playerId)
        {
            var pk = PacketWriter.AcquireContent((ushort)2311);
            pk.Write(playerId);
            NetState.Send(pk);
            PacketWriter.ReleaseContent(pk);
        }
        /// <summary>
        /// 赠送礼物
        /// </summary>
        /// <param name="playerIds">被赠送礼物的玩家的id</param>
        public void SendGift(int[] playerIds)
        {
            var pk = PacketWriter.AcquireContent((ushort)2320);
            // Uses the same count-then-ids layout as AcceptFriendsInvit. The reply handler sets
            // NextSendGiftTime only for ids found in the local lists.
            pk.Write(playerIds.Length);
            for (int i = 0; i < playerIds.Length; i++)
            {
                pk.Write(playerIds[i]);
            }
            NetState.Send(pk);
            PacketWriter.ReleaseContent(pk);
        }
        /// <summary>
        /// 领取礼物
        /// </summary>
        /// <param name="playerIds">赠送礼物的玩家的id</param>
        public void GetGift(int[] playerIds)
        {
            var pk = PacketWriter.AcquireContent((ushort)2323);
            // Uses the count-then-ids layout again. Each id names a friend whose gift is being
            // collected, and OnGetGiftResult stamps LastGetGiftRewardTime on the ids that come
            // back.
            pk.Write(playerIds.Length);
            for (int i = 0; i < playerIds.Length; i++)
            {
                pk.Write(playerIds[i]);
            }
            NetState.Send(pk);
            PacketWriter.ReleaseContent(pk);
        }
        /// <summary>
        /// 查询玩家信息
        /// </summary>
        /// <param name="name">所要查询的玩家的名字的子串</param>
        public void QueryPlayer(string name)
        {
            var pk = PacketWriter.AcquireContent((ushort)2325);
            // The search text is written with WriteUTF8Null and sent as given, even when it is
            // empty. Matching players come back through OnQueryPlayerResult.
            pk.WriteUTF8Null(name);
            NetState.Send(pk);
            PacketWriter.ReleaseContent(pk);
        }
        /// <summary>
        /// 随机一批玩家
        /// </summary>
        public void RandomPlayer()
        {
            // Carries no arguments. The returned players are reordered by last login before
            // QueryFriendResult's sibling event RandomPlayerResult is raised.
            var pk = PacketWriter.AcquireContent((ushort)2327);
            NetState.Send(pk);
            PacketWriter.ReleaseContent(pk);
        }
        /// <summary>
        /// 与某玩家战斗
        /// </summary>
        /// <param name="playerId">某玩家id</param>
        public void FightWithFriend(int playerId)
        {
            var pk = PacketWriter.AcquireContent((ushort)2329);
            // Only the target's id is sent. The reply is applied only if that id is found in one
            // of the friend lists.
            pk.Write(playerId);
            NetState.Send(pk);
            PacketWriter.ReleaseContent(pk);
        }
        /// <summary>
        /// 领取邀请奖励
        /// </summary>
        /// <param name="plaeyrNum">条件标志（玩家总数）</param>
        public void GetInviteReward(int plaeyrNum)
        {
            var pk = PacketWriter.AcquireContent((ushort)2332);
            // Sends the PlayerNum of the tier being claimed. OnGetInviteRewardResult matches the
            // reply against InviteRewardStatus by this same value.
            pk.Write(plaeyrNum);
            NetState.Send(pk);
            PacketWriter.ReleaseContent(pk);
        }
        /// <summary>
        ///请求查询好友信息的消息
        /// </summary>
        public void QueryFriendInfo(int playerId)
        {
            var pk = PacketWriter.AcquireContent((ushort)2336);
            // The reply is a full PlayerOrderData record decoded by PlayerOrderDataReadProxy, and
            // its PlayerId decides IsScuess.
            pk.Write(playerId);
            NetState.Send(pk);
            PacketWriter.ReleaseContent(pk);
        }
        #endregion

        #region 包处理封装

        /// <summary>
        /// Connects the network layer to the BaseFriendController overrides. Each private method
        /// decodes one message type and forwards typed values, so the override side never reads
        /// from a PacketReader.
        /// </summary>
        class ControllerPacketHandler
        {
            /// <summary>
            /// Declared as the base type, so the decoders can only reach the overrides that
            /// BaseFriendController declares.
            /// </summary>
            BaseFriendController module;
            /// <summary>
            /// 初始化处理器的一个实例。
            /// </summary>
            public ControllerPacketHandler(DogSE.Client.Core.NetController net, BaseFriendController logic)
            {
                // Each reply command id below is bound to one decoder. None of these ids overlap
                // with the ids the send methods use, and each one must match what the server sends
                // for that message.
                this.PacketHandlerManager = net.PacketHandlers;
                this.module = logic;
                //注册网络命令响应函数
                PacketHandlerManager.Register((ushort)2302, OnSyncFriend);
                PacketHandlerManager.Register((ushort)2334, OnSyncFriendStatus);
                PacketHandlerManager.Register((ushort)2304, OnInviteFriendsResult);
                PacketHandlerManager.Register((ushort)2335, OnInviteFriendsSuccess);
                PacketHandlerManager.Register((ushort)2331, OnNewFriend);
                PacketHandlerManager.Register((ushort)2305, OnBeInviteFriendsFromOther);
                PacketHandlerManager.Register((ushort)2310, OnAcceptFriendsInvitResult);
                PacketHandlerManager.Register((ushort)2307, OnRefuseFriendsResult);
                PacketHandlerManager.Register((ushort)2308, OnRefusedFriendsByOther);
                PacketHandlerManager.Register((ushort)2312, OnRemoveFriendsResult);
                PacketHandlerManager.Register((ushort)2313, OnRemovedFriendsByOther);
                PacketHandlerManager.Register((ushort)2321, OnSendGiftResult);
                PacketHandlerManager.Register((ushort)2322, OnRecieveGift);
                PacketHandlerManager.Register((ushort)2324, OnGetGiftResult);
                PacketHandlerManager.Register((ushort)2326, OnQueryPlayerResult);
                PacketHandlerManager.Register((ushort)2328, OnRandomPlayerResult);
                PacketHandlerManager.Register((ushort)2330, OnFightWithFriendResult);
                PacketHandlerManager.Register((ushort)2333, OnGetInviteRewardResult);
                PacketHandlerManager.Register((ushort)2337, OnQueryFriendInfoResult);
            }

            public DogSE.Client.Core.Task.PacketHandlersBase PacketHandlerManager { get; set; }

            /// <summary>
            /// 接受同步好友列表的消息
            /// </summary>
            /// <param name="netstate"></param>
            /// <param name="reader"></param>
            private void OnSyncFriend(NetState netstate, PacketReader reader)
            {
                // Three count-prefixed arrays are read back to back in this fixed order: my
                // invites, invites to me, then friends. Reading them in a different order would
                // shift every later field. A negative count makes the array allocation throw
                // OverflowException.
                var invitesCount = reader.ReadInt32();
                var invites = new FriendInvite[invitesCount];
                for (int i = 0; i < invitesCount; i++)
                {
                    invites[i] = FriendInviteReadProxy.Read(reader);
                }
                var invitesMeCount = reader.ReadInt32();
                var invitesMe = new FriendInvite[invitesMeCount];
                for (int i = 0; i < invitesMeCount; i++)
                {
                    invitesMe[i] = FriendInviteReadProxy.Read(reader);
                }

                var myFriendCount = reader.ReadInt32();
                var myFriends = new FriendNode[myFriendCount];
                for (int i = 0; i < myFriendCount; i++)
                {
                    myFriends[i] = FriendNodeReadProxy.Read(reader);
                }
                module.OnSyncFriend(invites, invitesMe, myFriends);
            }

            /// <summary>
            /// 处理好友状态同步消息
            /// </summary>
            /// <param name="netstate"></param>
            /// <param name="reader"></param>
            private void OnSyncFriendStatus(NetState netstate, PacketReader reader)
            {
                // Reads four Int32 values in this order: send limit, receive limit, sent today,
                // received today. The override receives them in the same order.
                int maxSendGiftTop = reader.ReadInt32();
                int maxGetGiftTop = reader.ReadInt32();
                int todaySendGift = reader.ReadInt32();
                int todayGetGift = reader.ReadInt32();
                module.OnSyncFriendStatus(maxSendGiftTop, maxGetGiftTop, todaySendGift, todayGetGift);
            }

            /// <summary>
            /// 响应发送好友邀请的结果
            /// </summary>
            /// <param name="netstate"></param>
            /// <param name="reader"></param>
            private void OnInviteFriendsResult(NetState netstate, PacketReader reader)
            {
                // The result is one byte cast to the enum. C# enum casts do not validate, so a
                // byte with no named member is passed on as is.
                InviteFriendResult result = (InviteFriendResult)reader.ReadByte();
                module.OnInviteFriendsResult(result);
            }
            /// <summary>
            /// 响应发送好友邀请成功消息
            /// </summary>
            /// <param name="netstate"></param>
            /// <param name="reader"></param>
            private void OnInviteFriendsSuccess(NetState netstate, PacketReader reader)
            {
                // The payload is a single invite record with the same layout used inside the sync
                // lists.
                var invite = FriendInviteReadProxy.Read(reader);
                module.OnInviteFriendsSuccess(invite);
            }

            /// <summary>
            /// 响应对方接受自己的邀请，新的好友建立 
            /// </summary>
            /// <param name="netstate"></param>
            /// <param name="reader"></param>
            private void OnNewFriend(NetState netstate, PacketReader reader)
            {
                // The payload is a single friend node with the same layout used in the sync friend
                // list.
                var friend = FriendNodeReadProxy.Read(reader);
                module.OnNewFriend(friend);
            }

            /// <summary>
            /// 响应其它玩家给自己发送好友邀请消息
            /// </summary>
            /// <param name="netstate"></param>
            /// <param name="reader"></param>
            private void OnBeInviteFriendsFromOther(NetState netstate, PacketReader reader)
            {
                // The payload is only the sender's SimplePlayerInfo. The override builds the
                // invite around it.
                var player = SimplePlayerInfoReadProxy.Read(reader);
                module.OnBeInviteFriendsFromOther(player);
            }

            /// <summary>
            /// 响应接受好友邀请的结果
            /// </summary>
            /// <param name="netstate"></param>
            /// <param name="reader"></param>
            private void OnAcceptFriendsInvitResult(NetState netstate, PacketReader reader)
            {
                // The layout is: result byte, id count, that many Int32 ids, then one more Int32
                // after the array for the count of players whose friend list was full.
                AcceptFriendInvitResult result = (AcceptFriendInvitResult)reader.ReadByte();
                int count = reader.ReadInt32();
                var ids = new int[count];
                for (int i = 0; i < count; i++)
                {
                    ids[i] = reader.ReadInt32();
                }
                int fullFriendPlayerIdCount = reader.ReadInt32();
                module.OnAcceptFriendsInvitResult(result, ids, fullFriendPlayerIdCount);
            }
            /// <summary>
            /// 响应拒绝好友邀请的结果
            /// </summary>
            /// <param name="netstate"></param>
            /// <param name="reader"></param>
            private void OnRefuseFriendsResult(NetState netstate, PacketReader reader)
            {
                // The payload is one Int32 id, which the override looks up in InviteMeList.
                int playerId = reader.ReadInt32();
                module.OnRefuseFriendsResult(playerId);
            }
            /// <summary>
            /// 响应对方拒绝了自己发送的好友邀请
            /// </summary>
            /// <param name="netstate"></param>
            /// <param name="reader"></param>
            private void OnRefusedFriendsByOther(NetState netstate, PacketReader reader)
            {
                // The payload is one Int32 id, which the override looks up in InviteList.
                int playerId = reader.ReadInt32();
                module.OnRefusedFriendsByOther(playerId);
            }
            /// <summary>
            /// 响应移除好友的结果
            /// </summary>
            /// <param name="netstate"></param>
            /// <param name="reader"></param>
            private void OnRemoveFriendsResult(NetState netstate, PacketReader reader)
            {
                int playerId = reader.ReadInt32();
                module.OnRemoveFriendsResult(playerId);
            }
            /// <summary>
            /// 响应对方移除了自己的好友
            /// </summary>
            /// <param name="netstate"></param>
            /// <param name="reader"></param>
            private void OnRemovedFriendsByOther(NetState netstate, PacketReader reader)
            {
                int playerId = reader.ReadInt32();
                module.OnRemovedFriendsByOther(playerId);
            }

            /// <summary>
            /// 响应赠送礼物的结果
            /// </summary>
            /// <param name="netstate"></param>
            /// <param name="reader"></param>
            private void OnSendGiftResult(NetState netstate, PacketReader reader)
            {
                // Reads a result byte followed by a count-prefixed list of Int32 player ids.
                SendGiftResults result = (SendGiftResults)reader.ReadByte();
                var count = reader.ReadInt32();
                var ids = new int[count];
                for (int i = 0; i < count; i++)
                {
                    ids[i] = reader.ReadInt32();
                }
                module.OnSendGiftResult(result, ids);
            }
            /// <summary>
            /// 响应收到礼物消息
            /// </summary>
            /// <param name="netstate"></param>
            /// <param name="reader"></param>
            private void OnRecieveGift(NetState netstate, PacketReader reader)
            {
                // The payload is only the sender's id. The override ignores it if the sender is in
                // neither friend list.
                var playerId = reader.ReadInt32();
                module.OnRecieveGift(playerId);
            }
            /// <summary>
            /// 响应领取好友礼物的结果
            /// </summary>
            /// <param name="netstate"></param>
            /// <param name="reader"></param>
            private void OnGetGiftResult(NetState netstate, PacketReader reader)
            {
                // Uses the same result-byte-plus-id-list layout as the send-gift reply.
                GetGiftResult result = (GetGiftResult)reader.ReadByte();
                var count = reader.ReadInt32();
                var ids = new int[count];
                for (int i = 0; i < count; i++)
                {
                    ids[i] = reader.ReadInt32();
                }
                module.OnGetGiftResult(result, ids);
            }
            /// <summary>
            /// 响应查询玩家的结果
            /// </summary>
            /// <param name="netstate"></param>
            /// <param name="reader"></param>
            private void OnQueryPlayerResult(NetState netstate, PacketReader reader)
            {
                // Reads a count-prefixed list of player records, each decoded by
                // SimplePlayerInfoReadProxy. A count of 0 gives an empty array.
                var count = reader.ReadInt32();
                SimplePlayerInfo[] players = new SimplePlayerInfo[count];
                for (int i = 0; i < count; i++)
                {
                    players[i] = SimplePlayerInfoReadProxy.Read(reader);
                }
                module.OnQueryPlayerResult(players);
            }
            /// <summary>
            /// 响应随机玩家的结果
            /// </summary>
            /// <param name="netstate"></param>
            /// <param name="reader"></param>
            private void OnRandomPlayerResult(NetState netstate, PacketReader reader)
            {
                // Uses the same layout as the query reply. The override reorders the array by
                // login time.
                var count = reader.ReadInt32();
                SimplePlayerInfo[] players = new SimplePlayerInfo[count];
                for (int i = 0; i < count; i++)
                {
                    players[i] = SimplePlayerInfoReadProxy.Read(reader);
                }
                module.OnRandomPlayerResult(players);
            }
            /// <summary>
            /// 响应和好友挑战的结果
            /// </summary>
            /// <param name="netstate"></param>
            /// <param name="reader"></param>
            private void OnFightWithFriendResult(NetState netstate, PacketReader reader)
            {
                // Reads the result byte first, then the target's player id.
                FightWithFriendResult result = (FightWithFriendResult)reader.ReadByte();
                var playerId = reader.ReadInt32();
                module.OnFightWithFriendResult(result, playerId);
            }
            /// <summary>
            /// 响应领取好友邀请奖励的结果
            /// </summary>
            /// <param name="netstate"></param>
            /// <param name="reader"></param>
            private void OnGetInviteRewardResult(NetState netstate, PacketReader reader)
            {
                // Reads the result byte, then the PlayerNum used to find the matching reward tier.
                GetInviteRewardResultTypes result = (GetInviteRewardResultTypes)reader.ReadByte();
                var playerNum = reader.ReadInt32();
                module.OnGetInviteRewardResult(result, playerNum);
            }
            /// <summary>
            /// 响应好友阵型信息消息
            /// </summary>
            /// <param name="netstate"></param>
            /// <param name="reader"></param>
            private void OnQueryFriendInfoResult(NetState netstate, PacketReader reader)
            {
                var player = PlayerOrderDataReadProxy.Read(reader);
                module.OnQueryFriendInfoResult(player);
            }
            #region 读取包结构

            /// <summary>
            /// Each read proxy mirrors one wire structure field by field. Any change to field order
            /// or width on the sending side has to be matched here, or every later read is
            /// misaligned.
            /// </summary>
            static class SimplePlayerInfoReadProxy
            {
                public static SimplePlayerInfo Read(PacketReader reader)
                {
                    SimplePlayerInfo instance = new SimplePlayerInfo();
                    instance.PlayerId = reader.ReadInt32();
                    instance.PlayerName = reader.ReadUTF8String();
                    instance.IconId = reader.ReadInt32();
                    instance.Hp = reader.ReadInt32();
                    instance.Level = reader.ReadInt32();
                    instance.Intimacy = reader.ReadInt32();
                    // Times arrive as DateTime tick counts. A value of 0 gives DateTime.MinValue,
                    // and a count outside DateTime's range throws ArgumentOutOfRangeException.
                    instance.LastLoginTime = new DateTime(reader.ReadLong64());
                    instance.IsOnline = reader.ReadBoolean();
                    return instance;
                }
            }
            static class FriendInviteReadProxy
            {
                public static FriendInvite Read(PacketReader reader)
                {
                    FriendInvite instance = new FriendInvite();

                    // An invite begins with an embedded SimplePlayerInfo record. The request time,
                    // reply time and status byte follow it.
                    instance.Player = SimplePlayerInfoReadProxy.Read(reader);

                    instance.RequestTime = new DateTime(reader.ReadLong64());
                    instance.ReplayTime = new DateTime(reader.ReadLong64());
                    instance.Status = (InviteFriendStatus)reader.ReadByte();

                    return instance;
                }
            }
            static class FriendNodeReadProxy
            {
                public static FriendNode Read(PacketReader reader)
                {
                    FriendNode instance = new FriendNode();

                    instance.Player = SimplePlayerInfoReadProxy.Read(reader);

                    // From is a single byte. PlatformTypes.None is the value that OnSyncFriend and
                    // OnNewFriend treat as a game friend rather than an SNS friend.
                    instance.From = (PlatformTypes)reader.ReadByte();
                    instance.IsSnsInvite = reader.ReadBoolean();
                    // Four tick-count times follow in this order. The gift and fight handlers
                    // later overwrite them locally.
                    instance.NextSendGiftTime = new DateTime(reader.ReadLong64());
                    instance.LastReceivedGiftTime = new DateTime(reader.ReadLong64());
                    instance.LastGetGiftRewardTime = new DateTime(reader.ReadLong64());
                    instance.LastFightTime = new DateTime(reader.ReadLong64());

                    return instance;
                }
            }

            static class HeroSomeIdsReadProxy
            {
                public static HeroSomeIds Read(PacketReader reader)
                {
                    HeroSomeIds instance = new HeroSomeIds();
                    // Each hero entry is exactly three Int32 values, so an array of n heroes takes
                    // 3 × n Int32 reads.
                    instance.HeroId = reader.ReadInt32();
                    instance.HeroModelId = reader.ReadInt32();
                    instance.HeroRow = reader.ReadInt32();
                    return instance;
                }
            }
            static class PlayerOrderDataReadProxy
            {
                public static PlayerOrderData Read(PacketReader reader)
                {
                    PlayerOrderData instance = new PlayerOrderData();

                    instance.PlayerId = reader.ReadInt32();
                    instance.AlasName = reader.ReadUTF8String();
                    instance.Level = reader.ReadInt32();
                    instance.Hp = reader.ReadInt32();
                    instance.XianGong = reader.ReadInt32();
                    instance.ShanBi = reader.ReadInt32();
                    instance.FangYu = reader.ReadInt32();
                    instance.WangZhe = reader.ReadInt32();
                    instance.ArtfcatWeaponId = reader.ReadInt32();
                    instance.ArtfcatWeaponName = reader.ReadUTF8String();
                    instance.PlayerIconId = reader.ReadInt32();
                    instance.OutFightHerosInfo = reader.ReadUTF8String();
                    // Heroes arrive as a count followed by that many hero records. The friend
                    // flag, platform byte and intimacy come after the array, so they are read
                    // correctly only if the count is right.
                    var count = reader.ReadInt32();
                    var HerosCount = new HeroSomeIds[count];
                    for (int i = 0; i < count; i++)
	                {
                        HerosCount[i] = HeroSomeIdsReadProxy.Read(reader);
	                }
                    instance.HeroIds = HerosCount;
                    instance.IsFriend = reader.ReadBoolean();
                    instance.From = (PlatformTypes)reader.ReadByte();
                    instance.Intimacy = reader.ReadInt32();

                    return instance;
                }
            }
            #endregion

        }
        #endregion
    }
}
