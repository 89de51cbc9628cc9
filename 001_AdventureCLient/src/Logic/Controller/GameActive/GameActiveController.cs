/*
 * Keeps the client's copy of daily sign-in, event records and several kinds of time-limited
 * business activity in step with incoming packets, and sends the matching requests. The nested
 * handler class registers opcode callbacks on the NetController's handler table. Each callback
 * decodes its packet with a read proxy and hands the result to an override on the controller. The
 * controller then updates its own lists or the shared EntityModel and raises an event for the UI.
 * Activity lists and the player status list are linked by Id. The Get methods fill in missing
 * Status links, drop activities past EndTime and return copies.
 */
using DogSE.Client.Core;
using DogSE.Client.Core.Net;
using DogSE.Client.Core.Task;
using DogSE.Library.Time;
using DogSE.Library.Util;

using Adventure.Client.Entity;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.GameActive;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Template;

using System;
using System.Collections.Generic;
using System.Linq;


namespace Adventure.Client.Logic.Controller.GameActive
{
    /// <summary>
    /// Holds per-kind activity lists plus the player's progress records, and exposes events the UI
    /// subscribes to. Incoming data arrives only through the internal overrides called by
    /// ControllerPacketHandler, and outgoing requests go through the public send methods. Sign-in
    /// and event-record state is not kept here but written into Model, which needs the
    /// GameController passed to the two-argument constructor.
    /// </summary>
    public class GameActiveController : BaseGameActiveController
    {
        #region 控制器数据
        #region 活动信息列表

        /// <summary>
        /// One-off recharge activities received from the server. Entries are replaced by Id on each
        /// non-empty sync, cleared by an empty sync, pruned by SyncType.Remove status packets, and
        /// dropped lazily by GetOnceRechargeBusinessActive once their EndTime has passed.
        /// </summary>
        private readonly List<OnceRechargeBusinessActive> dayRechargeBusinessActiveList = new List<OnceRechargeBusinessActive>();

        /// <summary>
        /// Cumulative recharge activities, managed the same way as the one-off recharge list:
        /// merged by Id on sync, cleared on an empty sync, pruned on expiry and on status removal.
        /// </summary>
        private readonly List<TotalRechargeBusinessActive> totalRechargeBusinessActiveList = new List<TotalRechargeBusinessActive>();

        /// <summary>
        /// Daily login activities, merged by Id on sync and pruned on expiry or on a
        /// SyncType.Remove status packet.
        /// </summary>
        private readonly List<DailyLoginBusinessActive> dailyLoginBusinessActiveList = new List<DailyLoginBusinessActive>();

        /// <summary>
        /// Cumulative consumption activities, kept with the same merge, clear and expiry rules as
        /// the other activity lists.
        /// </summary>
        private readonly List<TotalConsumeBusinessActive> totalConsumeBusinessActiveList = new List<TotalConsumeBusinessActive>();

        /// <summary>
        /// Link-callback activities. They are merged by Id on sync and pruned on expiry, but the
        /// SyncType.Remove branch of OnSyncPlayerBusinessActiveStatus does not touch this list.
        /// </summary>
        private readonly List<LinkCallbackBusinessActive> linkCallbackBusinessActiveList = new List<LinkCallbackBusinessActive>();

        /// <summary>
        /// Activities whose rewards are tied to specific time windows within a day
        /// (StartTimeSec/EndTimeSec on each item). They are merged by Id on sync and pruned on
        /// expiry or status removal.
        /// </summary>
        private readonly List<SpecificTimeOnlineBusinessActive> specificTimeOnlineBusinessActiveList = new List<SpecificTimeOnlineBusinessActive>();

        /// <summary>
        /// Limited-purchase activities, each carrying a single LimiteBuyActivityItem.
        /// OnRefreshLimitedSurplusGoodsNum writes the remaining stock into the first entry of this
        /// list only.
        /// </summary>
        private readonly List<LimiteBuyActive> LimitedBuyActiveList = new List<LimiteBuyActive>();

        /// <summary>
        /// The player's progress on business activities, keyed by BusinessActiveId. Every
        /// activity's Status property is looked up here by matching its Id. Update packets mutate
        /// these objects in place, so any activity already holding a reference sees the new
        /// Progress and Items without being re-linked.
        /// </summary>
        private readonly List<PlayerBusinessActiveStatus> playerBusinessActiveStatusList = new List<PlayerBusinessActiveStatus>();
        #endregion

        #region 邀请好友活动信息

        /// <summary>
        /// Stays false until an invite-friend sync packet arrives. While it is false,
        /// GetInviteFriendsBusinessActive never creates its synthetic entry, so the invite activity
        /// does not appear.
        /// </summary>
        private bool isEnableInviteFriend = false;

        /// <summary>
        /// Holds at most the one locally built invite activity, because
        /// GetInviteFriendsBusinessActive only adds when the list is empty. The entry is removed
        /// once OneServer.NowTime passes its EndTime.
        /// </summary>
        private readonly List<InviteFriendsBusinessActive> inviteFriendsBusinessActiveList = new List<InviteFriendsBusinessActive>();

        #endregion


        /// <summary>
        /// 是否有业务活动
        /// </summary>
        /// <returns></returns>
        public bool IsHasBusinessActive()
        {
            // Each getter also prunes expired entries and links Status, so calling this has side
            // effects. The checks short-circuit: once a kind with entries is found, the later
            // kinds are not pruned on this call. The invite check comes last, so it can create the
            // synthetic invite entry only when every other kind is empty.
            if (GetOnceRechargeBusinessActive().Length > 0) return true;
            if (GetTotalRechargeBusinessActive().Length > 0) return true;
            if (GetSpecificTimeOnlineBusinessActive().Length > 0) return true;
            if (GetDailyLoginBusinessActive().Length > 0) return true;
            if (GetTotalConsumeBusinessActive().Length > 0) return true;
            if (GetLimitedBuyActive().Length > 0) return true;
            if (GetLinkCallbackBusinessActive().Length > 0) return true;
            if (GetInviteFriendsBusinessActive().Length > 0) return true;
            return false;
        }
        #endregion

        #region 发送包

        /// <summary>
        /// Decodes incoming activity packets and forwards the results to the controller through
        /// BaseGameActiveController's internal methods. It is created once per controller and never
        /// stored, so it stays reachable only through the delegates registered on the handler
        /// table.
        /// </summary>
        private class ControllerPacketHandler
        {
            /// <summary>
            /// 业务层处理类
            /// </summary>
            private BaseGameActiveController module;

            /// <summary>
            /// 控制器的初始化包处理程序列表
            /// </summary>
            /// <param name="net"></param>
            /// <param name="logic"></param>
            public ControllerPacketHandler(NetController net, BaseGameActiveController logic)
            {

                // The handler table must be captured before the Register calls below, which all go
                // through this property.
                this.PacketHandlerManager = net.PacketHandlers;
                module = logic;

                // Each opcode maps to exactly one reader method. The fields each reader consumes
                // must match, in type and order, what the sender writes for that opcode, or every
                // later field in the packet is misread.
                this.PacketHandlerManager.Register(2504, OnSyncSignIn);
                this.PacketHandlerManager.Register(2503, OnSignInResult);

                // Activity-record opcodes: a full list sync, a single-record sync, and the results
                // of join and reward requests.
                this.PacketHandlerManager.Register(2507, this.OnSyncActiveResult);
                this.PacketHandlerManager.Register(2508, this.OnSyncSingleActiveResult);
                this.PacketHandlerManager.Register(2510, this.OnJoinActiveResult);
                this.PacketHandlerManager.Register(2512, OnGetActiveRewardResult);
                this.PacketHandlerManager.Register(2514, OnGetActiveCodeRewardResult);
                // Business-activity opcodes: the reward-claim result, then one full-list sync per
                // activity kind. Each sync hands the controller a complete replacement set for
                // that kind.
                this.PacketHandlerManager.Register(2516, OnGetBusinessActiveRewardResult);
                this.PacketHandlerManager.Register(2517, OnSyncOnceRechargeBusinessActive);
                this.PacketHandlerManager.Register(2518, OnSyncTotalRechargeBusinessActive);
                this.PacketHandlerManager.Register(2519, OnSyncDailyLoginBusinessActive);
                this.PacketHandlerManager.Register(2520, OnSyncTotalConsumeBusinessActive);
                this.PacketHandlerManager.Register(2521, OnSyncSpecificTimeOnlineBusinessActive);
                this.PacketHandlerManager.Register(2523, OnSyncLimitedBuyActive);
                this.PacketHandlerManager.Register(2527, OnSyncLinkCallbackActive);
                // Stock refresh for the limited-purchase page and the player status sync. The
                // status sync carries a SyncType byte that decides whether records are replaced,
                // appended, removed or updated.
                this.PacketHandlerManager.Register(2526, OnRefreshLimitedSurplusGoodsNum);
                this.PacketHandlerManager.Register(2522, OnSyncPlayerBusinessActiveStatus);
                // Invite-friend opcodes: the invite counters, the reward-claim result, and the
                // share-link payload.
                this.PacketHandlerManager.Register(2529, OnSyncIntiveOuutGameFriend);
                this.PacketHandlerManager.Register(2530, OnReceiveIntiveOutGameFrendRewardResult);
                this.PacketHandlerManager.Register(2532, OnGetShareIntiveOutGameFriendLinkResult);

            }

            /// <summary>
            /// The handler table taken from the NetController. It is public only so the constructor
            /// can register through it.
            /// </summary>
            public PacketHandlersBase PacketHandlerManager
            {
                get;
                set;
            }

            private void OnSyncSignIn(NetState netstate, PacketReader reader)
            {
                // SignInReadProxy reads the whole month: the next reward time, month fields and
                // every day's entry.
                var player = SignInReadProxy.Read(reader);

                module.OnSyncSignIn(player);
            }

            private void OnSignInResult(NetState netstate, PacketReader reader)
            {
                // Wire order is a result byte, the day number, then the VIP flag. The byte is cast
                // straight to SignInResult with no range check.
                var result = (SignInResult)reader.ReadByte();
                var day = reader.ReadInt32();
                var isGetVipReward = reader.ReadBoolean();
                module.OnSignInResult(result, day, isGetVipReward);
            }

            private void OnSyncActiveResult(NetState netState, PacketReader reader)
            {

                // A count prefix is followed by that many records. A negative count makes the
                // array allocation throw, and a count larger than the data makes the readers run
                // past the packet.
                int length = reader.ReadInt32();
                ActiveRecord[] actives = new ActiveRecord[length];
                for (int i = 0; i < length; i++)
                {
                    var active = ActiveRecordReadProxy.Read(reader);
                    actives[i] = active;
                }
                // The array is passed on even when empty. OnSyncActiveResult then replaces the
                // player's record list with an empty one.
                module.OnSyncActiveResult(actives);
            }

            private void OnSyncSingleActiveResult(NetState netState, PacketReader reader)
            {
                // Only one record is sent. OnSyncSingleActiveResult merges it by template and
                // dates rather than by Id.
                var active = ActiveRecordReadProxy.Read(reader);

                module.OnSyncSingleActiveResult(active);
            }

            private void OnJoinActiveResult(NetState netState, PacketReader reader)
            {
                // Wire order is activity Id, then a boolean success flag.
                int activeId = reader.ReadInt32();
                bool result = reader.ReadBoolean();
                module.OnJoinActiveResult(activeId, result);
            }

            private void OnGetActiveRewardResult(NetState netState, PacketReader reader)
            {
                // Unlike the business-activity reward result, the record comes first and the
                // result byte follows it.
                var active = ActiveRecordReadProxy.Read(reader);
                var result = (GetActiveRewardResults)reader.ReadByte();
                module.OnGetActiveRewardResult(active, result);
            }

            private void OnGetActiveCodeRewardResult(NetState netState, PacketReader reader)
            {
                // The packet carries only the result byte.
                GetActiveCodeRewardResults result = (GetActiveCodeRewardResults)reader.ReadByte();
                module.OnGetActiveCodeRewardResult(result);
            }

            private void OnGetBusinessActiveRewardResult(NetState netState, PacketReader reader)
            {
                // The result byte comes first, then the activity Id and item Id that identify
                // which reward flag to set on success.
                GetBusinessActiveRewardResults result = (GetBusinessActiveRewardResults)reader.ReadByte();
                int businessActiveId = reader.ReadInt32();
                int businessActiveItemId = reader.ReadInt32();
                module.OnGetBusinessActiveRewardResult(result, businessActiveId, businessActiveItemId);
            }

            private void OnSyncOnceRechargeBusinessActive(NetState netState, PacketReader reader)
            {
                // Like every kind-specific sync, this is a full replacement set: a count of zero
                // tells the controller to clear that kind entirely.
                int count = reader.ReadInt32();
                OnceRechargeBusinessActive[] dayRechargeBusinessActive = new OnceRechargeBusinessActive[count];
                for (int i = 0; i < count; i++)
                {
                    dayRechargeBusinessActive[i] = OnceRechargeBusinessActiveReadProxy.Read(reader);
                }
                module.OnSyncOnceRechargeBusinessActive(dayRechargeBusinessActive);
            }

            private void OnSyncTotalRechargeBusinessActive(NetState netState, PacketReader reader)
            {
                // Same count-then-records layout as the one-off recharge sync.
                int count = reader.ReadInt32();
                TotalRechargeBusinessActive[] totalRechargeBusinessActive = new TotalRechargeBusinessActive[count];
                for (int i = 0; i < count; i++)
                {
                    totalRechargeBusinessActive[i] = TotalRechargeBusinessActiveReadProxy.Read(reader);
                }
                module.OnSyncTotalRechargeBusinessActive(totalRechargeBusinessActive);
            }

            private void OnSyncDailyLoginBusinessActive(NetState netState, PacketReader reader)
            {
                // Same count-then-records layout.
                int count = reader.ReadInt32();
                DailyLoginBusinessActive[] dailyLoginBusinessActive = new DailyLoginBusinessActive[count];
                for (int i = 0; i < count; i++)
                {
                    dailyLoginBusinessActive[i] = DailyLoginBusinessActiveReadProxy.Read(reader);
                }
                module.OnSyncDailyLoginBusinessActive(dailyLoginBusinessActive);
            }

            private void OnSyncTotalConsumeBusinessActive(NetState netState, PacketReader reader)
            {
                // Same count-then-records layout.
                int count = reader.ReadInt32();
                TotalConsumeBusinessActive[] totalConsumeBusinessActive = new TotalConsumeBusinessActive[count];
                for (int i = 0; i < count; i++)
                {
                    totalConsumeBusinessActive[i] = TotalConsumeBusinessActiveReadProxy.Read(reader);
                }
                module.OnSyncTotalConsumeBusinessActive(totalConsumeBusinessActive);
            }

            private void OnSyncSpecificTimeOnlineBusinessActive(NetState netState, PacketReader reader)
            {
                // Same count-then-records layout; each record nests its own per-window items.
                int count = reader.ReadInt32();
                SpecificTimeOnlineBusinessActive[] specificTimeOnlineBusinessActive = new SpecificTimeOnlineBusinessActive[count];
                for (int i = 0; i < count; i++)
                {
                    specificTimeOnlineBusinessActive[i] = SpecificTimeOnlineBusinessActiveReadProxy.Read(reader);
                }
                module.OnSyncSpecificTimeOnlineBusinessActive(specificTimeOnlineBusinessActive);
            }

            private void OnSyncLimitedBuyActive(NetState netState, PacketReader reader)
            {
                // The local array reuses the element type's name, LimiteBuyActive, as a variable.
                // Inside this method that name refers to the array.
                int count = reader.ReadInt32();
                LimiteBuyActive[] LimiteBuyActive = new LimiteBuyActive[count];
                for (int i = 0; i < count; i++)
                {
                    LimiteBuyActive[i] = LimiteBuyActiveReadProxy.Read(reader);
                }
                module.OnSyncLimitedBuyActive(LimiteBuyActive);
            }

            private void OnSyncLinkCallbackActive(NetState netState, PacketReader reader)
            {
                // Same count-then-records layout, using the link-callback reader.
                int count = reader.ReadInt32();
                LinkCallbackBusinessActive[] linkCallbackBusinessActive = new LinkCallbackBusinessActive[count];
                for (int i = 0; i < count; i++)
                {
                    linkCallbackBusinessActive[i] = LinkCallbackBusinessActiveReadProxy.Read(reader);
                }
                module.OnSyncLinkCallbackActive(linkCallbackBusinessActive);
            }

            private void OnRefreshLimitedSurplusGoodsNum(NetState netState, PacketReader reader)
            {
                // A single int, the remaining stock, which the controller applies to the first
                // limited-purchase activity.
                int surplusGoodsNum = reader.ReadInt32();
                module.OnRefreshLimitedSurplusGoodsNum(surplusGoodsNum);
            }

            private void OnSyncPlayerBusinessActiveStatus(NetState netState, PacketReader reader)
            {
                // The sync type byte precedes the count. The controller interprets the same record
                // array differently depending on this value.
                SyncType type = (SyncType)reader.ReadByte();
                int count = reader.ReadInt32();
                PlayerBusinessActiveStatus[] status = new PlayerBusinessActiveStatus[count];
                for (int i = 0; i < count; i++)
                {
                    status[i] = PlayerBusinessActiveStatusReadProxy.Read(reader);
                }
                module.OnSyncPlayerBusinessActiveStatus(type, status);
            }

            private void OnSyncIntiveOuutGameFriend(NetState netState, PacketReader reader)
            {
                // Five int counters read in fixed order.
                var data = PlayerInviteOutGameFriendReadProxy.Read(reader);
                module.OnSyncIntiveOuutGameFriend(data);
            }

            private void OnReceiveIntiveOutGameFrendRewardResult(NetState netState, PacketReader reader)
            {
                var result = (ReceiveIntiveOutGameFrendRewardEesults)reader.ReadByte();
                module.OnReceiveIntiveOutGameFrendRewardResult(result);
            }

            private void OnGetShareIntiveOutGameFriendLinkResult(NetState netState, PacketReader reader)
            {
                // Four UTF-8 strings in fixed order: link, icon link, title, body text. They are
                // forwarded unchanged to the ShareIntiveOutGameFriendLink event.
                var url = reader.ReadUTF8String();
                var iconUrl = reader.ReadUTF8String();
                var title = reader.ReadUTF8String();
                var context = reader.ReadUTF8String();
                module.OnGetShareIntiveOutGameFriendLinkResult(url,iconUrl,title,context);
            }

            #region 各种结构的ReadProxy

            /// <summary>
            /// Reads one day of the sign-in calendar. The reward type byte comes last, after the
            /// VIP fields.
            /// </summary>
            private class SignInDayReadProxy
            {
                public static SignInDay Read(PacketReader reader)
                {
                    SignInDay signInDay = new SignInDay();
                    signInDay.Day = reader.ReadInt32();
                    signInDay.IconId = reader.ReadInt32();
                    signInDay.Num = reader.ReadInt32();
                    signInDay.Name = reader.ReadUTF8String();
                    signInDay.IsSignIn = reader.ReadBoolean();
                    signInDay.VipLevel = reader.ReadInt32();
                    signInDay.IsGetVipReward = reader.ReadBoolean();
                    signInDay.Type = (RewardEventType)reader.ReadByte();
                    return signInDay;
                }
            }
            private class SignInReadProxy
            {
                public static SignIn Read(PacketReader reader)
                {
                    SignIn signIn = new SignIn();
                    // The long is a DateTime tick count, so the value is taken exactly as sent
                    // without any time-zone conversion.
                    signIn.NextRewardTime = new DateTime(reader.ReadLong64());
                    signIn.Month = reader.ReadInt32();
                    signIn.LastSigninDay = reader.ReadInt32();
                    // The day entries follow the three header fields. Their array replaces
                    // SignStatus wholesale rather than being merged.
                    int count = reader.ReadInt32();
                    SignInDay[] signStatus = new SignInDay[count];
                    for (int i = 0; i < count; i++)
                    {
                        signStatus[i] = SignInDayReadProxy.Read(reader);
                    }
                    signIn.SignStatus = signStatus;
                    return signIn;
                }
            }
            /// <summary>
            /// Start, end and last-reward dates stay raw tick counts here. The controller fills the
            /// *Ex DateTime fields later, and matching code compares only those Ex fields.
            /// </summary>
            private class ActiveRecordReadProxy
            {
                public static ActiveRecord Read(PacketReader reader)
                {
                    ActiveRecord active = new ActiveRecord();
                    active.Id = reader.ReadInt32();
                    active.TemplateId = reader.ReadInt32();
                    active.Status = (ActiveStatus)reader.ReadByte();
                    active.StartDate = reader.ReadLong64();
                    active.EndDate = reader.ReadLong64();
                    active.LastGetRewardDate = reader.ReadLong64();
                    active.HasJoinTimes = reader.ReadInt32();
                    active.HasTrigged = reader.ReadBoolean();
                    return active;
                }
            }
            /// <summary>
            /// Every reward is a type byte, two ints and a string. Param meanings depend on
            /// RewardEventType and are not interpreted here.
            /// </summary>
            private class RewardReadProxy
            {
                public static Reward Read(PacketReader reader)
                {
                    Reward reward = new Reward();
                    reward.Type = (RewardEventType)reader.ReadByte();
                    reward.Param1 = reader.ReadInt32();
                    reward.Param2 = reader.ReadInt32();
                    reward.Param3 = reader.ReadUTF8String();
                    return reward;
                }
            }

            /// <summary>
            /// Shared by the one-off recharge, cumulative recharge, daily login and cumulative
            /// consumption readers, which all nest these items.
            /// </summary>
            private class BusinessActiveItemReadProxy
            {
                public static BusinessActiveItem Read(PacketReader reader)
                {
                    BusinessActiveItem item = new BusinessActiveItem();
                    item.Id = reader.ReadInt32();
                    item.Num = reader.ReadInt32();
                    // The reward count follows Id and Num, and the rewards are read in place, so
                    // the item's size on the wire depends on this count.
                    int count = reader.ReadInt32();
                    Reward[] rewards = new Reward[count];
                    for (int i = 0; i < count; i++)
                    {
                        rewards[i] = RewardReadProxy.Read(reader);
                    }
                    item.Rewards = rewards;
                    return item;
                }
            }

            /// <summary>
            /// The common activity header is Id, icon name, title, content, then start and end
            /// ticks. The four item-list activity readers below share this header and differ only
            /// in the type they construct.
            /// </summary>
            private class OnceRechargeBusinessActiveReadProxy
            {
                public static OnceRechargeBusinessActive Read(PacketReader reader)
                {
                    OnceRechargeBusinessActive businessActive = new OnceRechargeBusinessActive();
                    businessActive.Id = reader.ReadInt32();
                    businessActive.IconName = reader.ReadUTF8String();
                    businessActive.Title = reader.ReadUTF8String();
                    businessActive.Content = reader.ReadUTF8String();
                    businessActive.StartTime = new DateTime(reader.ReadLong64());
                    businessActive.EndTime = new DateTime(reader.ReadLong64());
                    int count = reader.ReadInt32();
                    BusinessActiveItem[] items = new BusinessActiveItem[count];
                    for (int i = 0; i < count; i++)
                    {
                        items[i] = BusinessActiveItemReadProxy.Read(reader);
                    }
                    businessActive.Items = items;
                    return businessActive;
                }
            }

            private class TotalRechargeBusinessActiveReadProxy
            {
                public static TotalRechargeBusinessActive Read(PacketReader reader)
                {
                    TotalRechargeBusinessActive businessActive = new TotalRechargeBusinessActive();
                    businessActive.Id = reader.ReadInt32();
                    businessActive.IconName = reader.ReadUTF8String();
                    businessActive.Title = reader.ReadUTF8String();
                    businessActive.Content = reader.ReadUTF8String();
                    businessActive.StartTime = new DateTime(reader.ReadLong64());
                    businessActive.EndTime = new DateTime(reader.ReadLong64());
                    int count = reader.ReadInt32();
                    BusinessActiveItem[] items = new BusinessActiveItem[count];
                    for (int i = 0; i < count; i++)
                    {
                        items[i] = BusinessActiveItemReadProxy.Read(reader);
                    }
                    businessActive.Items = items;
                    return businessActive;
                }
            }

            private class DailyLoginBusinessActiveReadProxy
            {
                public static DailyLoginBusinessActive Read(PacketReader reader)
                {
                    DailyLoginBusinessActive businessActive = new DailyLoginBusinessActive();
                    businessActive.Id = reader.ReadInt32();
                    businessActive.IconName = reader.ReadUTF8String();
                    businessActive.Title = reader.ReadUTF8String();
                    businessActive.Content = reader.ReadUTF8String();
                    businessActive.StartTime = new DateTime(reader.ReadLong64());
                    businessActive.EndTime = new DateTime(reader.ReadLong64());
                    int count = reader.ReadInt32();
                    BusinessActiveItem[] items = new BusinessActiveItem[count];
                    for (int i = 0; i < count; i++)
                    {
                        items[i] = BusinessActiveItemReadProxy.Read(reader);
                    }
                    businessActive.Items = items;
                    return businessActive;
                }
            }

            private class TotalConsumeBusinessActiveReadProxy
            {
                public static TotalConsumeBusinessActive Read(PacketReader reader)
                {
                    TotalConsumeBusinessActive businessActive = new TotalConsumeBusinessActive();
                    businessActive.Id = reader.ReadInt32();
                    businessActive.IconName = reader.ReadUTF8String();
                    businessActive.Title = reader.ReadUTF8String();
                    businessActive.Content = reader.ReadUTF8String();
                    businessActive.StartTime = new DateTime(reader.ReadLong64());
                    businessActive.EndTime = new DateTime(reader.ReadLong64());
                    int count = reader.ReadInt32();
                    BusinessActiveItem[] items = new BusinessActiveItem[count];
                    for (int i = 0; i < count; i++)
                    {
                        items[i] = BusinessActiveItemReadProxy.Read(reader);
                    }
                    businessActive.Items = items;
                    return businessActive;
                }
            }

            /// <summary>
            /// Unlike the activity header, the item's window is sent as two int second values
            /// rather than DateTime ticks.
            /// </summary>
            private class SpecificTimeOnlineItemReadProxy
            {
                public static SpecificTimeOnlineItem Read(PacketReader reader)
                {
                    SpecificTimeOnlineItem item = new SpecificTimeOnlineItem();
                    item.Id = reader.ReadInt32();
                    item.IconName = reader.ReadUTF8String();
                    item.Title = reader.ReadUTF8String();
                    item.Content = reader.ReadUTF8String();
                    item.StartTimeSec = reader.ReadInt32();
                    item.EndTimeSec = reader.ReadInt32();
                    int count = reader.ReadInt32();
                    Reward[] rewards = new Reward[count];
                    for (int i = 0; i < count; i++)
                    {
                        rewards[i] = RewardReadProxy.Read(reader);
                    }
                    item.Rewards = rewards;
                    return item;
                }
            }

            private class SpecificTimeOnlineBusinessActiveReadProxy
            {
                public static SpecificTimeOnlineBusinessActive Read(PacketReader reader)
                {
                    SpecificTimeOnlineBusinessActive businessActive = new SpecificTimeOnlineBusinessActive();
                    businessActive.Id = reader.ReadInt32();
                    businessActive.IconName = reader.ReadUTF8String();
                    businessActive.Title = reader.ReadUTF8String();
                    businessActive.Content = reader.ReadUTF8String();
                    businessActive.StartTime = new DateTime(reader.ReadLong64());
                    businessActive.EndTime = new DateTime(reader.ReadLong64());
                    int count = reader.ReadInt32();
                    SpecificTimeOnlineItem[] items = new SpecificTimeOnlineItem[count];
                    for (int i = 0; i < count; i++)
                    {
                        items[i] = SpecificTimeOnlineItemReadProxy.Read(reader);
                    }
                    businessActive.Items = items;
                    return businessActive;
                }
            }

            /// <summary>
            /// The reward list sits between the time window and the trailing price and stock ints.
            /// Reading the ints before the rewards would shift every later field.
            /// </summary>
            private class LimiteBuyActivityItemReadProxy
            {
                public static LimiteBuyActivityItem Read(PacketReader reader)
                {
                    LimiteBuyActivityItem item = new LimiteBuyActivityItem();
                    item.Id = reader.ReadInt32();
                    item.LimitedStartTime = new DateTime(reader.ReadLong64());
                    item.LimitedEndTime = new DateTime(reader.ReadLong64());
                    int count = reader.ReadInt32();
                    Reward[] rewards = new Reward[count];
                    for (int i = 0; i < count; i++)
                    {
                        rewards[i] = RewardReadProxy.Read(reader);
                    }
                    item.Rewards = rewards;
                    // The five ints are read in order: personal limit, total limit, original
                    // price, limited price, remaining stock.
                    item.PersonalNum = reader.ReadInt32();
                    item.TotalNum = reader.ReadInt32();
                    item.OriPrice = reader.ReadInt32();
                    item.LimitedPrice = reader.ReadInt32();
                    item.SurplusGoodsNum = reader.ReadInt32();
                    return item;
                }
            }

            /// <summary>
            /// Shares the common header but holds exactly one item instead of a counted list.
            /// </summary>
            private class LimiteBuyActiveReadProxy
            {
                public static LimiteBuyActive Read(PacketReader reader)
                {
                    LimiteBuyActive businessActive = new LimiteBuyActive();

                    businessActive.Id = reader.ReadInt32();
                    businessActive.IconName = reader.ReadUTF8String();
                    businessActive.Title = reader.ReadUTF8String();
                    businessActive.Content = reader.ReadUTF8String();
                    businessActive.StartTime = new DateTime(reader.ReadLong64());
                    businessActive.EndTime = new DateTime(reader.ReadLong64());
                    businessActive.Item = LimiteBuyActivityItemReadProxy.Read(reader);
                    return businessActive;
                }
            }

            /// <summary>
            /// Three strings sit between the Id and the reward list: title, callback type and
            /// button file name. They are stored as text and not interpreted.
            /// </summary>
            private class LinkCallbackBusinessActiveItemReadProxy
            {
                public static LinkCallbackBusinessActiveItem Read(PacketReader reader)
                {
                    LinkCallbackBusinessActiveItem item = new LinkCallbackBusinessActiveItem();
                    item.Id = reader.ReadInt32();
                    item.LinkUrl = reader.ReadUTF8String();
                    item.Title = reader.ReadUTF8String();
                    item.CallBackType = reader.ReadUTF8String();
                    item.LinkButtonFileName = reader.ReadUTF8String();
                    int count = reader.ReadInt32();
                    Reward[] rewards = new Reward[count];
                    for (int i = 0; i < count; i++)
                    {
                        rewards[i] = RewardReadProxy.Read(reader);
                    }
                    item.Rewards = rewards;
                    return item;
                }
            }

            private class LinkCallbackBusinessActiveReadProxy
            {
                public static LinkCallbackBusinessActive Read(PacketReader reader)
                {
                    LinkCallbackBusinessActive businessActive = new LinkCallbackBusinessActive();
                    businessActive.Id = reader.ReadInt32();
                    businessActive.IconName = reader.ReadUTF8String();
                    businessActive.Title = reader.ReadUTF8String();
                    businessActive.Content = reader.ReadUTF8String();
                    businessActive.StartTime = new DateTime(reader.ReadLong64());
                    businessActive.EndTime = new DateTime(reader.ReadLong64());
                    int count = reader.ReadInt32();
                    LinkCallbackBusinessActiveItem[] items = new LinkCallbackBusinessActiveItem[count];
                    for (int i = 0; i < count; i++)
                    {
                        items[i] = LinkCallbackBusinessActiveItemReadProxy.Read(reader);
                    }
                    businessActive.Items = items;
                    return businessActive;
                }
            }

            /// <summary>
            /// Per-item progress: item Id, whether the reward was already claimed, and an int
            /// status code.
            /// </summary>
            private class PlayerBusinessActiveItemStatusReadProxy
            {
                public static PlayerBusinessActiveItemStatus Read(PacketReader reader)
                {
                    PlayerBusinessActiveItemStatus itemStatus = new PlayerBusinessActiveItemStatus();
                    itemStatus.ItemId = reader.ReadInt32();
                    itemStatus.IsReciveReawrd = reader.ReadBoolean();
                    itemStatus.Status = reader.ReadInt32();
                    return itemStatus;
                }
            }

            private class PlayerBusinessActiveStatusReadProxy
            {
                /// <summary>
                /// The activity type byte and next-refresh ticks sit between Progress and the item
                /// count.
                /// </summary>
                public static PlayerBusinessActiveStatus Read(PacketReader reader)
                {
                    PlayerBusinessActiveStatus status = new PlayerBusinessActiveStatus();
                    status.BusinessActiveId = reader.ReadInt32();
                    status.Progress = reader.ReadInt32();
                    status.Type = (BusinessActiveType)reader.ReadByte();
                    status.NextRefreshTime = new DateTime(reader.ReadLong64());
                    // Items is always a list, possibly empty, so code reading a decoded status
                    // never sees null Items from this reader.
                    status.Items = new List<PlayerBusinessActiveItemStatus>();
                    int itemNum = reader.ReadInt32();
                    for (int i = 0; i < itemNum; i++)
                    {
                        var itemStatus = PlayerBusinessActiveItemStatusReadProxy.Read(reader);
                        status.Items.Add(itemStatus);
                    }
                    return status;
                }
            }


            /// <summary>
            /// Stores the five counters in wire order. No derived totals are computed here.
            /// </summary>
            private class PlayerInviteOutGameFriendReadProxy
            {
                public static PlayerInviteOutGameFriend Read(PacketReader reader)
                {
                    PlayerInviteOutGameFriend outGameFriend = new PlayerInviteOutGameFriend();

                    outGameFriend.InviteNumB = reader.ReadInt32();
                    outGameFriend.InviteNumC = reader.ReadInt32();
                    outGameFriend.ReceiveNumB = reader.ReadInt32();
                    outGameFriend.ReceiveNumC = reader.ReadInt32();
                    outGameFriend.ReceiveExtraNumB = reader.ReadInt32();

                    return outGameFriend;
                }
            }

            #endregion


        }
        #endregion

        #region 获取数据库业务活动
        /// <summary>
        /// Iterates over a snapshot array so expired entries can be removed from the live list
        /// without breaking the loop. An activity whose Status was still null gets it filled from
        /// the status list. The result is a fresh copy, so callers cannot modify the stored list
        /// through it.
        /// </summary>
        public OnceRechargeBusinessActive[] GetOnceRechargeBusinessActive()
        {
            var list = dayRechargeBusinessActiveList.ToArray();
            foreach (var item in list)
            {
                // This covers activities that arrived before their status record;
                // OnSyncOnceRechargeBusinessActive may have set Status to null then.
                if (item.Status == null) item.Status = playerBusinessActiveStatusList.FirstOrDefault(o => o.BusinessActiveId == item.Id);

                #region 时间条件

                // Strict comparison: an activity stays listed up to and including the exact
                // EndTime tick.
                if (OneServer.NowTime > item.EndTime)
                {
                    dayRechargeBusinessActiveList.Remove(item);
                }
                #endregion

            }
            return dayRechargeBusinessActiveList.ToArray();
        }

        /// <summary>
        /// Same snapshot, link-status and expire sequence as the one-off recharge getter.
        /// </summary>
        public TotalRechargeBusinessActive[] GetTotalRechargeBusinessActive()
        {
            var list = totalRechargeBusinessActiveList.ToArray();
            foreach (var item in list)
            {
                if (item.Status == null) item.Status = playerBusinessActiveStatusList.FirstOrDefault(o => o.BusinessActiveId == item.Id);

                #region 时间条件

                if (OneServer.NowTime > item.EndTime)
                {
                    totalRechargeBusinessActiveList.Remove(item);
                }
                #endregion

            }

            return totalRechargeBusinessActiveList.ToArray();
        }

        /// <summary>
        /// Builds a single local invite activity the first time it is requested after the invite
        /// sync has enabled it. It then applies the usual expiry pruning.
        /// </summary>
        public InviteFriendsBusinessActive[] GetInviteFriendsBusinessActive()
        {
            if (isEnableInviteFriend && inviteFriendsBusinessActiveList.Count == 0)
            {
                // StartTime and EndTime come from the local DateTime.Now, while expiry below
                // compares against OneServer.NowTime. The entry is rebuilt if the list empties
                // while the flag is still set.
                var item = new InviteFriendsBusinessActive()
                {
                    Id = 500,
                    IconName = "icon_好友分享",
                    Title = Lang.Trans("好友分享Title"),
                    Content = Lang.Trans("好友分享内容"),
                    StartTime = DateTime.Now.AddHours(-1),
                    EndTime = DateTime.Now.AddDays(100),
                };

                inviteFriendsBusinessActiveList.Add(item);
            }
            // ToArray gives a snapshot, so Remove inside the loop does not invalidate the
            // enumeration.
            foreach (var item in inviteFriendsBusinessActiveList.ToArray())
            {
                #region 时间条件

                if (OneServer.NowTime > item.EndTime)
                {
                    inviteFriendsBusinessActiveList.Remove(item);
                }
                #endregion
            }
            return inviteFriendsBusinessActiveList.ToArray();
        }

        /// <summary>
        /// Same snapshot, link-status and expire sequence as the other business-activity getters.
        /// </summary>
        public DailyLoginBusinessActive[] GetDailyLoginBusinessActive()
        {
            var list = dailyLoginBusinessActiveList.ToArray();
            foreach (var item in list)
            {
                if (item.Status == null) item.Status = playerBusinessActiveStatusList.FirstOrDefault(o => o.BusinessActiveId == item.Id);

                #region 时间条件

                if (OneServer.NowTime > item.EndTime)
                {
                    dailyLoginBusinessActiveList.Remove(item);
                }
                #endregion

            }

            return dailyLoginBusinessActiveList.ToArray();
        }

        /// <summary>
        /// Same snapshot, link-status and expire sequence.
        /// </summary>
        public TotalConsumeBusinessActive[] GetTotalConsumeBusinessActive()
        {
            var list = totalConsumeBusinessActiveList.ToArray();
            foreach (var item in list)
            {
                if (item.Status == null) item.Status = playerBusinessActiveStatusList.FirstOrDefault(o => o.BusinessActiveId == item.Id);

                #region 时间条件
                if (OneServer.NowTime > item.EndTime)
                {
                    totalConsumeBusinessActiveList.Remove(item);
                }
                #endregion


            }

            return totalConsumeBusinessActiveList.ToArray();
        }

        /// <summary>
        /// Same snapshot, link-status and expire sequence. This kind is dropped only by expiry or
        /// by a new sync, never by status removal.
        /// </summary>
        public LinkCallbackBusinessActive[] GetLinkCallbackBusinessActive()
        {
            var list = linkCallbackBusinessActiveList.ToArray();
            foreach (var item in list)
            {
                if (item.Status == null) item.Status = playerBusinessActiveStatusList.FirstOrDefault(o => o.BusinessActiveId == item.Id);

                #region 时间条件

                if (OneServer.NowTime > item.EndTime)
                {
                    linkCallbackBusinessActiveList.Remove(item);
                }
                #endregion

            }
            return linkCallbackBusinessActiveList.ToArray();
        }

        /// <summary>
        /// Same snapshot, link-status and expire sequence.
        /// </summary>
        public SpecificTimeOnlineBusinessActive[] GetSpecificTimeOnlineBusinessActive()
        {
            var list = specificTimeOnlineBusinessActiveList.ToArray();
            foreach (var item in list)
            {
                if (item.Status == null) item.Status = playerBusinessActiveStatusList.FirstOrDefault(o => o.BusinessActiveId == item.Id);

                #region 时间条件

                if (OneServer.NowTime > item.EndTime)
                {
                    specificTimeOnlineBusinessActiveList.Remove(item);
                }
                #endregion

            }

            return specificTimeOnlineBusinessActiveList.ToArray();
        }

        /// <summary>
        /// Same snapshot, link-status and expire sequence for the limited-purchase list.
        /// </summary>
        public LimiteBuyActive[] GetLimitedBuyActive()
        {
            var list = LimitedBuyActiveList.ToArray();
            foreach (var item in list)
            {
                if (item.Status == null) item.Status = playerBusinessActiveStatusList.FirstOrDefault(o => o.BusinessActiveId == item.Id);

                #region 时间条件

                if (OneServer.NowTime > item.EndTime)
                {
                    LimitedBuyActiveList.Remove(item);
                }
                #endregion

            }

            return LimitedBuyActiveList.ToArray();
        }

        #endregion

        #region 业务活动包同步

        /// <summary>
        /// On success, marks the claimed item's reward flag in the status list so the UI can
        /// refresh from local data. On failure nothing local changes. The event fires in both
        /// cases.
        /// </summary>
        internal override void OnGetBusinessActiveRewardResult(GetBusinessActiveRewardResults result, int businessActiveId, int businessActiveItemId)
        {
            if (result == GetBusinessActiveRewardResults.Success)
            {
                var businessActive = playerBusinessActiveStatusList.FirstOrDefault(o => o.BusinessActiveId == businessActiveId);
                if (businessActive != null && businessActive.Items != null)
                {
                    var businessActiveItem = businessActive.Items.FirstOrDefault(o => o.ItemId == businessActiveItemId);
                    if (businessActiveItem != null)
                        businessActiveItem.IsReciveReawrd = true;
                }
            }
            // Only the result reaches subscribers. The activity and item Ids are not included in
            // the event args.
            if (GetBusinessActiveRewardReturn != null) GetBusinessActiveRewardReturn(this, new GetBusinessActiveRewardResultEventArgs { Result = result });
        }

        /// <summary>
        /// An empty array clears the kind. Otherwise existing entries with an incoming Id are
        /// dropped and all incoming entries are appended. For example, stored Ids {1,2} with
        /// incoming {2,3} give {1,2,3}, where 2 is the new object. Entries absent from the packet
        /// are kept.
        /// </summary>
        internal override void OnSyncOnceRechargeBusinessActive(OnceRechargeBusinessActive[] dayRechargeBusinessActive)
        {
            if (dayRechargeBusinessActive.Count() == 0)
            {
                dayRechargeBusinessActiveList.Clear();
                return;
            }
            dayRechargeBusinessActiveList.RemoveAll(o => dayRechargeBusinessActive.FirstOrDefault(z => z.Id == o.Id) != null);
            dayRechargeBusinessActiveList.AddRange(dayRechargeBusinessActive);
            // Status is linked eagerly; if the status record has not arrived yet it stays null
            // until a getter retries the lookup.
            foreach (var item in dayRechargeBusinessActive)
                item.Status = playerBusinessActiveStatusList.FirstOrDefault(o => o.BusinessActiveId == item.Id);
        }

        /// <summary>
        /// Same merge-by-Id rule: an empty array clears, otherwise matching Ids are replaced and
        /// new ones appended.
        /// </summary>
        internal override void OnSyncTotalRechargeBusinessActive(TotalRechargeBusinessActive[] totalRechargeBusinessActive)
        {
            if (totalRechargeBusinessActive.Count() == 0)
            {
                totalRechargeBusinessActiveList.Clear();
                return;
            }
            totalRechargeBusinessActiveList.RemoveAll(o => totalRechargeBusinessActive.FirstOrDefault(z => z.Id == o.Id) != null);
            totalRechargeBusinessActiveList.AddRange(totalRechargeBusinessActive);
            foreach (var item in totalRechargeBusinessActive)
                item.Status = playerBusinessActiveStatusList.FirstOrDefault(o => o.BusinessActiveId == item.Id);
        }

        /// <summary>
        /// Same merge-by-Id rule for daily login activities.
        /// </summary>
        internal override void OnSyncDailyLoginBusinessActive(DailyLoginBusinessActive[] dailyLoginBusinessActive)
        {
            if (dailyLoginBusinessActive.Count() == 0)
            {
                dailyLoginBusinessActiveList.Clear();
                return;
            }
            dailyLoginBusinessActiveList.RemoveAll(o => dailyLoginBusinessActive.FirstOrDefault(z => z.Id == o.Id) != null);
            dailyLoginBusinessActiveList.AddRange(dailyLoginBusinessActive);
            foreach (var item in dailyLoginBusinessActive)
                item.Status = playerBusinessActiveStatusList.FirstOrDefault(o => o.BusinessActiveId == item.Id);
        }

        /// <summary>
        /// Same merge-by-Id rule for cumulative consumption activities.
        /// </summary>
        internal override void OnSyncTotalConsumeBusinessActive(TotalConsumeBusinessActive[] totalConsumeBusinessActive)
        {
            if (totalConsumeBusinessActive.Count() == 0)
            {
                totalConsumeBusinessActiveList.Clear();
                return;
            }
            totalConsumeBusinessActiveList.RemoveAll(o => totalConsumeBusinessActive.FirstOrDefault(z => z.Id == o.Id) != null);
            totalConsumeBusinessActiveList.AddRange(totalConsumeBusinessActive);
            foreach (var item in totalConsumeBusinessActive)
                item.Status = playerBusinessActiveStatusList.FirstOrDefault(o => o.BusinessActiveId == item.Id);
        }

        /// <summary>
        /// Same merge-by-Id rule for link-callback activities.
        /// </summary>
        internal override void OnSyncLinkCallbackActive(LinkCallbackBusinessActive[] linkCallbackBusinessActive)
        {
            if (linkCallbackBusinessActive.Count() == 0)
            {
                linkCallbackBusinessActiveList.Clear();
                return;
            }
            linkCallbackBusinessActiveList.RemoveAll(o => linkCallbackBusinessActive.FirstOrDefault(z => z.Id == o.Id) != null);
            linkCallbackBusinessActiveList.AddRange(linkCallbackBusinessActive);
            foreach (var item in linkCallbackBusinessActive)
                item.Status = playerBusinessActiveStatusList.FirstOrDefault(o => o.BusinessActiveId == item.Id);
        }

        /// <summary>
        /// Same merge-by-Id rule for time-window activities.
        /// </summary>
        internal override void OnSyncSpecificTimeOnlineBusinessActive(SpecificTimeOnlineBusinessActive[] specificTimeOnlineBusinessActive)
        {
            if (specificTimeOnlineBusinessActive.Count() == 0)
            {
                specificTimeOnlineBusinessActiveList.Clear();
                return;
            }
            specificTimeOnlineBusinessActiveList.RemoveAll(o => specificTimeOnlineBusinessActive.FirstOrDefault(z => z.Id == o.Id) != null);
            specificTimeOnlineBusinessActiveList.AddRange(specificTimeOnlineBusinessActive);
            foreach (var item in specificTimeOnlineBusinessActive)
                item.Status = playerBusinessActiveStatusList.FirstOrDefault(o => o.BusinessActiveId == item.Id);
        }

        /// <summary>
        /// Raised after the first limited-purchase entry's stock has been overwritten. It is not
        /// raised when the list is empty.
        /// </summary>
        public event EventHandler<RefreshLimitedSurplusGoodsNumEventArgs> RefreshSurplusGoodsNum;


        /// <summary>
        /// Same merge-by-Id rule. The parameter shares its name with the element type, so inside
        /// this method LimiteBuyActive refers to the array.
        /// </summary>
        internal override void OnSyncLimitedBuyActive(LimiteBuyActive[] LimiteBuyActive)
        {
            if (LimiteBuyActive.Count() == 0)
            {
                LimitedBuyActiveList.Clear();
                return;
            }
            LimitedBuyActiveList.RemoveAll(o => LimiteBuyActive.FirstOrDefault(z => z.Id == o.Id) != null);
            LimitedBuyActiveList.AddRange(LimiteBuyActive);
            foreach (var item in LimiteBuyActive)
                item.Status = playerBusinessActiveStatusList.FirstOrDefault(o => o.BusinessActiveId == item.Id);
        }

        /// <summary>
        /// Applies the stock count only to the first limited-purchase activity, whichever it is.
        /// For example, with two entries A then B, a refresh of 7 sets A's SurplusGoodsNum to 7 and
        /// leaves B unchanged. With no entries, the value is discarded and no event fires.
        /// </summary>
        internal override void OnRefreshLimitedSurplusGoodsNum(int surplusGoodsNum)
        {
            if (LimitedBuyActiveList != null && LimitedBuyActiveList.Count > 0)
            {
                LimitedBuyActiveList[0].Item.SurplusGoodsNum = surplusGoodsNum;
                if (RefreshSurplusGoodsNum != null) RefreshSurplusGoodsNum(this, new RefreshLimitedSurplusGoodsNumEventArgs { Result = surplusGoodsNum });
            }
        }

        /// <summary>
        /// 业务活动完成状态同步
        /// </summary>
        /// <param name="type"></param>
        /// <param name="status"></param>
        internal override void OnSyncPlayerBusinessActiveStatus(SyncType type, PlayerBusinessActiveStatus[] status)
        {
            if (type == SyncType.First)
            {
                // Activities linked earlier still hold their previous status objects, because the
                // getters only fill Status when it is null.
                playerBusinessActiveStatusList.Clear();
                playerBusinessActiveStatusList.AddRange(status);
            }
            if (type == SyncType.Add)
            {
                // FirstOrDefault lookups return the earliest record for an Id, so a later appended
                // duplicate is not what activities link to.
                playerBusinessActiveStatusList.AddRange(status);
            }
            if (type == SyncType.Remove)
            {
                // Removal matches by BusinessActiveId only; the rest of each incoming record is
                // ignored. The same Ids are then pruned from six activity lists, but not from the
                // link-callback or invite lists.
                playerBusinessActiveStatusList.RemoveAll(o => status.FirstOrDefault(l => o.BusinessActiveId == l.BusinessActiveId) != null);
                specificTimeOnlineBusinessActiveList.RemoveAll(o => status.FirstOrDefault(l => o.Id == l.BusinessActiveId) != null);
                totalConsumeBusinessActiveList.RemoveAll(o => status.FirstOrDefault(l => o.Id == l.BusinessActiveId) != null);
                dailyLoginBusinessActiveList.RemoveAll(o => status.FirstOrDefault(l => o.Id == l.BusinessActiveId) != null);
                totalRechargeBusinessActiveList.RemoveAll(o => status.FirstOrDefault(l => o.Id == l.BusinessActiveId) != null);
                dayRechargeBusinessActiveList.RemoveAll(o => status.FirstOrDefault(l => o.Id == l.BusinessActiveId) != null);
                LimitedBuyActiveList.RemoveAll(o => status.FirstOrDefault(l => o.Id == l.BusinessActiveId) != null);
            }
            if (type == SyncType.Update)
            {

                // Updates records in place so activities that already reference them see the
                // change. For example, a stored record with Progress 3 receiving an update with
                // Progress 5 becomes 5. Incoming Ids with no stored record are ignored.
                foreach (var item in status)
                {
                    var effectS = playerBusinessActiveStatusList.FirstOrDefault(o => o.BusinessActiveId == item.BusinessActiveId);
                    if (effectS != null)
                    {
                        effectS.Progress = item.Progress;
                        if (item.Items != null)
                        {
                            // The incoming item list replaces the stored one wholesale. Only a
                            // null list leaves the old items in place, and an empty list from the
                            // reader replaces them.
                            effectS.Items = item.Items;
                        }
                    }
                }
                if (BusinessActiveStatusUpdate != null) BusinessActiveStatusUpdate(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raised after every reward-claim result, whether it succeeded or not.
        /// </summary>
        public event EventHandler<GetBusinessActiveRewardResultEventArgs> GetBusinessActiveRewardReturn;



        #endregion

        #region 客户端发包

        /// <summary>
        /// Sends the business-activity reward claim: activity Id then item Id. The writer is
        /// released only after Send returns, so it must not be used after ReleaseContent.
        /// </summary>
        public void GetBusinessActiveReward(int businessActiveId, int businessActiveItemId)
        {
            PacketWriter writer = PacketWriter.AcquireContent(2515);
            writer.Write(businessActiveId);
            writer.Write(businessActiveItemId);
            NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }

        /// <summary>
        /// Sent on entering the limited-purchase page. It carries the same two Ids as the reward
        /// claim, under its own opcode.
        /// </summary>
        public void EnterLimitedBuyPage(int businessActiveId, int businessActiveItemId)
        {
            PacketWriter writer = PacketWriter.AcquireContent(2524);
            writer.Write(businessActiveId);
            writer.Write(businessActiveItemId);
            NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }

        /// <summary>
        /// The counterpart sent on leaving the limited-purchase page, with the same payload layout.
        /// </summary>
        public void LeaveLimitedBuyPage(int businessActiveId, int businessActiveItemId)
        {
            PacketWriter writer = PacketWriter.AcquireContent(2525);
            writer.Write(businessActiveId);
            writer.Write(businessActiveItemId);
            NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }
        #endregion



        /// <summary>
        /// Raised after a sign-in sync has been written into Model.
        /// </summary>
        public event EventHandler<SyncSignInEventArgs> SyncSignIn;

        /// <summary>
        /// Raised for every sign-in result. On success, the day entry and the next reward time have
        /// already been updated by then.
        /// </summary>
        public event EventHandler<SignInResultEventArgs> SignInReturn;

        /// <summary>
        /// Raised only for a non-null full record sync, after the Ex date fields have been filled.
        /// </summary>
        public event EventHandler<EventArgs> SyncActiveResult;// 全量同步

        /// <summary>
        /// Raised only by the Update branch of the status sync, after records have been changed in
        /// place.
        /// </summary>
        public event EventHandler<EventArgs> BusinessActiveStatusUpdate;//业务活动状态过程更新

        /// <summary>
        /// Carries the stored record, either the merged existing one or the newly added one.
        /// </summary>
        public event EventHandler<SyncSingleActiveResultEventArgs> SyncSingleActiveResultEvent;// 单个更新

        /// <summary>
        /// Carries the result flag and, on success, the matching stored record or null when no Id
        /// matched.
        /// </summary>
        public event EventHandler<JoinActiveResultEventArgs> JoinActiveResultEvent;

        /// <summary>
        /// Carries either the stored record matched on success or the incoming record on failure.
        /// </summary>
        public event EventHandler<GetActiveRewardResultEventArgs> GetActiveRewardResultEvent;

        /// <summary>
        /// Forwards only the code-redemption result; no local state changes.
        /// </summary>
        public event EventHandler<GetActiveCodeRewardResultEventArgs> GetActiveCodeRewardReturn;
        /// <summary>
        /// Set only by the two-argument constructor. With the one-argument constructor it stays
        /// null, and every member that reads Model would throw.
        /// </summary>
        private readonly GameController controller;

        /// <summary>
        /// The network controller whose NetState all outgoing packets are sent through.
        /// </summary>
        private NetController nc;

        /// <summary>
        /// Chains to the single-argument constructor first, so packet handlers are registered
        /// before controller is assigned. Packets handled before the assignment would find Model
        /// unavailable.
        /// </summary>
        public GameActiveController(GameController gc, NetController nc)
            : this(nc)
        {
            controller = gc;
        }

        public GameActiveController(NetController net)
        {
            nc = net;
            // The handler object is not stored. It stays alive only through the delegates it
            // registered, and it keeps this controller as its target.
            new ControllerPacketHandler(net, this);
        }

        /// <summary>
        /// Read on every send, so a NetState replaced inside nc is picked up automatically.
        /// </summary>
        private NetState NetState
        {
            get { return nc.NetState; }
        }

        /// <summary>
        /// Sign-in, event records and invite data all live in this shared model rather than in
        /// controller fields.
        /// </summary>
        private EntityModel Model
        {
            get { return controller.Model; }
        }

        /// <summary>
        /// True only once server time is strictly past NextRewardTime. After a successful sign-in
        /// that time is set to the next midnight.
        /// </summary>
        public bool CanSignInToday()
        {
            var signIn = Model.SignIn;
            return OneServer.NowTime > signIn.NextRewardTime;
        }

        /// <summary>
        /// When signing in is possible, returns the first day not yet signed. Otherwise returns the
        /// last signed day, scanning backwards. For example, with days 1–3 signed and signing
        /// locked, day 3 is returned; with nothing signed and signing locked, the result is null.
        /// </summary>
        public SignInDay GetTodaySignInItem()
        {
            var signIn = Model.SignIn;

            if (OneServer.NowTime > signIn.NextRewardTime)
            {
                return signIn.SignStatus.FirstOrDefault(o => !o.IsSignIn);
            }
            else
            {
                int len = signIn.SignStatus.Length - 1;
                for (int i = len; i >= 0; i--)
                {
                    if (signIn.SignStatus[i].IsSignIn) return signIn.SignStatus[i];
                }
                return null;
            }
        }

        /// <summary>
        /// 同步签到信息
        /// </summary>
        /// <param name="playerData"></param>
        internal override void OnSyncSignIn(SignIn playerData)
        {
            var signInData = Model.SignIn;
            signInData.NextRewardTime = playerData.NextRewardTime;
            signInData.SignStatus = playerData.SignStatus;

            if (SyncSignIn != null)
            {
                SyncSignIn(this, new SyncSignInEventArgs
                {
                    NextRewardTime = playerData.NextRewardTime,
                    Status = signInData.SignStatus,
                });
            }
        }

        /// <summary>
        /// 签到返回
        /// </summary>
        /// <param name="result"></param>
        /// <param name="day"></param>
        /// <param name="isGetVipReward"></param>
        internal override void OnSignInResult(SignInResult result, int day, bool isGetVipReward)
        {
            if (result == SignInResult.Success)
            {
                var data = Model.SignIn;
                var status = data.SignStatus.FirstOrDefault(o => o.Day == day);
                if (status != null)
                {
                    status.IsSignIn = true;
                    status.IsGetVipReward = isGetVipReward;
                }
                data.NextRewardTime = OneServer.NowTime.Date.AddDays(1);
            }

            if (SignInReturn != null) SignInReturn(this, new SignInResultEventArgs { Result = result });
        }

        /// <summary>
        /// 同步活动信息
        /// </summary>
        /// <param name="actives"></param>
        internal override void OnSyncActiveResult(ActiveRecord[] actives)
        {
            if (actives != null)
            {
                Model.Player.ActiveRecords = actives.ToList();

                foreach (var active in Model.Player.ActiveRecords)
                {
                    active.StartDateEx = new DateTime(active.StartDate);
                    active.EndDateEx = new DateTime(active.EndDate);
                    active.LastGetRewardDateEx = new DateTime(active.LastGetRewardDate);
                }

                if (SyncActiveResult != null)
                {
                    SyncActiveResult(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// 单活动状态同步
        /// </summary>
        /// <param name="active"></param>
        internal override void OnSyncSingleActiveResult(ActiveRecord active)
        {
            if (active != null && Model.Player.ActiveRecords != null)
            {
                var startDate = new DateTime(active.StartDate);
                var endDate = new DateTime(active.EndDate);

                var myActive = Model.Player.ActiveRecords.FirstOrDefault(o =>
                o.TemplateId == active.TemplateId
                && o.StartDateEx.Date == startDate.Date
                && o.EndDateEx.Date == endDate.Date);

                if (myActive == null)
                {
                    active.StartDateEx = startDate;
                    active.EndDateEx = endDate;
                    active.LastGetRewardDateEx = new DateTime(active.LastGetRewardDate);
                    Model.Player.ActiveRecords.Add(active);
                    myActive = active;
                }
                else
                {
                    myActive.HasTrigged = active.HasTrigged;
                    myActive.Status = active.Status;
                    myActive.LastGetRewardDate = active.LastGetRewardDate;
                    myActive.LastGetRewardDateEx = new DateTime(active.LastGetRewardDate);
                }


                if (SyncSingleActiveResultEvent != null)
                {
                    SyncSingleActiveResultEvent(this, new SyncSingleActiveResultEventArgs
                    {
                        Active = myActive
                    });
                }
            }

        }

        /// <summary>
        /// 参与活动返回
        /// </summary>
        /// <param name="activeId"></param>
        /// <param name="result"></param>
        internal override void OnJoinActiveResult(int activeId, bool result)
        {
            ActiveRecord active = null;
            if (result)
            {
                active = Model.Player.ActiveRecords.FirstOrDefault(o => o.Id == activeId);
                if (active != null)
                {
                    active.Status = ActiveStatus.Finish;
                }
            }

            if (JoinActiveResultEvent != null)
            {
                JoinActiveResultEvent(this, new JoinActiveResultEventArgs
                {
                    Active = active,
                    Result = result,
                });
            }
        }

        /// <summary>
        /// 获取活动奖励返回
        /// </summary>
        /// <param name="active"></param>
        /// <param name="result"></param>
        internal override void OnGetActiveRewardResult(ActiveRecord active, GetActiveRewardResults result)
        {
            var myActive = active;
            if (result == GetActiveRewardResults.Success)
            {
                var startDate = new DateTime(active.StartDate);
                var endDate = new DateTime(active.EndDate);
                myActive = Model.Player.ActiveRecords.FirstOrDefault(o =>
                o.TemplateId == active.TemplateId
                && o.StartDateEx.Date == startDate.Date
                && o.EndDateEx.Date == endDate.Date);
                if (myActive != null)
                {
                    myActive.Status = active.Status;
                    myActive.LastGetRewardDate = active.LastGetRewardDate;
                    myActive.LastGetRewardDateEx = new DateTime(active.LastGetRewardDate);
                    myActive.HasJoinTimes = active.HasJoinTimes;
                }
            }
            if (GetActiveRewardResultEvent != null)
            {
                GetActiveRewardResultEvent(this, new GetActiveRewardResultEventArgs
                {
                    Active = myActive,
                    Result = result,
                });
            }
        }

        /// <summary>
        /// Pure pass-through of the code-redemption result to subscribers.
        /// </summary>
        internal override void OnGetActiveCodeRewardResult(GetActiveCodeRewardResults result)
        {
            if (GetActiveCodeRewardReturn != null) GetActiveCodeRewardReturn(this, new GetActiveCodeRewardResultEventArgs { Result = result });
        }

        /// <summary>
        /// The sign-in request has an empty body; only the opcode is sent.
        /// </summary>
        public void SignIn()
        {
            PacketWriter writer = PacketWriter.AcquireContent(2501);
            this.NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }

        /// <summary>
        /// Sends the record Id then the template Id; the reply arrives on the join-result opcode
        /// and carries back only the Id and a flag.
        /// </summary>
        public void JoinActiveRequest(int activeId, int activeTemplateId)
        {
            PacketWriter writer = PacketWriter.AcquireContent(2509);
            writer.Write(activeId);
            writer.Write(activeTemplateId);
            this.NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }

        /// <summary>
        /// Only the template Id is sent. The reply carries the full updated record, which is
        /// matched locally by template and dates.
        /// </summary>
        public void GetActiveReward(int activeTemplateId)
        {
            PacketWriter writer = PacketWriter.AcquireContent(2506);
            writer.Write(activeTemplateId);
            this.NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }

        /// <summary>
        /// The code is written with WriteUTF8Null rather than as a plain UTF-8 string, as the
        /// reading side expects for this opcode.
        /// </summary>
        public void GetActiveCodeReward(string activeCode)
        {
            PacketWriter writer = PacketWriter.AcquireContent(2513);
            writer.WriteUTF8Null(activeCode);
            this.NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }

        /// <summary>
        /// The reward type enum is narrowed to a single byte after the int count, so its values
        /// must fit in a byte.
        /// </summary>
        public void ReceiveIntiveOutGameFriendReward(int num, IntiveFriendRewardType type)
        {
            PacketWriter writer = PacketWriter.AcquireContent(2528);
            writer.Write(num);
            writer.Write((byte)type);
            this.NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }

        /// <summary>
        /// Empty request; the share link fields come back as four strings on the share-link opcode.
        /// </summary>
        public void GetShareIntiveOutGameFriendLink()
        {
            PacketWriter writer = PacketWriter.AcquireContent(2531);
            this.NetState.Send(writer);
            PacketWriter.ReleaseContent(writer);
        }


        #region 推广活动返回包处理

        /// <summary>
        /// 同步游戏外好友邀请信息
        /// </summary>
        /// <param name="playerData"></param>
        internal override void OnSyncIntiveOuutGameFriend(PlayerInviteOutGameFriend playerData)
        {
            isEnableInviteFriend = true;
            this.Model.InviteOutGameFriend = playerData;
        }

        /// <summary>
        /// A public delegate field rather than an event, so outside code can also assign or invoke
        /// it directly.
        /// </summary>
        public EventHandler<ReceiveIntiveOutGameFrendRewardResultEventArgs> ReceiveIntiveOutGameFrendRewardResult;

        /// <summary>
        /// 游戏外好友邀请领取奖励返回
        /// </summary>
        /// <param name="result"></param>
        internal override void OnReceiveIntiveOutGameFrendRewardResult(Adventure.Client.Entity.Character.ReceiveIntiveOutGameFrendRewardEesults result)
        {
            if (ReceiveIntiveOutGameFrendRewardResult != null) ReceiveIntiveOutGameFrendRewardResult(this, new ReceiveIntiveOutGameFrendRewardResultEventArgs { Result = result });
        }

        /// <summary>
        /// Also a public delegate field; it receives the share link, icon link, title and body text
        /// exactly as read.
        /// </summary>
        public EventHandler<ShareIntiveOutGameFriendLinkEventArgs> ShareIntiveOutGameFriendLink;

        /// <summary>
        /// 游戏外好友邀请获取邀请信息返回
        /// </summary>
        /// <param name="url"></param>
        /// <param name="iconUrl"></param>
        /// <param name="title"></param>
        /// <param name="context"></param>
        internal override void OnGetShareIntiveOutGameFriendLinkResult(string url, string iconUrl, string title, string context)
        {
            if (ShareIntiveOutGameFriendLink != null)
            {
                ShareIntiveOutGameFriendLink(this, new ShareIntiveOutGameFriendLinkEventArgs()
                {
                    Url = url,
                    IconUrl = iconUrl,
                    Title = title,
                    Context = context
                });
            }
        }
        #endregion
    }
}
