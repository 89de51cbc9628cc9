/*
 * Friend data for a player: PlayerFriend keeps outgoing and incoming invites, game and SNS friend
 * lists, invite-reward progress and daily gift counters. FriendNode wraps a SimplePlayerInfo and
 * works out its gift state by comparing stored times with OneServer.NowTime. FriendInvite records
 * one request with its times and status, and FriendInviteRewardStatus records one reward tier.
 */
using System;
using System.Collections.Generic;
using Adventure.Client.Entity.Common;
using DogSE.Library.Time;


namespace Adventure.Client.Entity.Friends
{
    /// <summary>
    /// 游戏好友
    /// </summary>
    public class PlayerFriend
    {
        public PlayerFriend()
        {
            InviteList = new List<FriendInvite>();
            InviteMeList = new List<FriendInvite>();
            GameFriends = new List<FriendNode>();
            SNSFriends = new List<FriendNode>();
            // SnsType starts on a fixed platform value rather than None, so a new object already
            // names an SNS source.
            SnsType = PlatformTypes.QQ;
            
            // The reward status list starts empty; counters such as InvitePlayerNum stay 0 until
            // set.
            InviteRewardStatus = new List<FriendInviteRewardStatus>();
        }

        /// <summary>
        /// 请求列表
        /// </summary>
        public List<FriendInvite> InviteList { get; set; }

        /// <summary>
        /// 被请求列表
        /// </summary>
        public List<FriendInvite> InviteMeList { get; set; }

        /// <summary>
        /// 好友列表
        /// </summary>
        public List<FriendNode> GameFriends { get; set; }

        /// <summary>
        /// SNS好友列表
        /// </summary>
        public List<FriendNode> SNSFriends { get; set; }

        /// <summary>
        /// 邀请游戏外玩家奖励的状态
        /// </summary>
        public List<FriendInviteRewardStatus> InviteRewardStatus { get; set; }

        /// <summary>
        /// 已经激活邀请的玩家数量
        /// </summary>
        public int ActiveInviteRewardPlayerNum { get; set; }

        /// <summary>
        /// 已经邀请的玩家数量
        /// </summary>
        public int InvitePlayerNum { get; set; }

        /// <summary>
        /// 最大的赠送前N位
        /// </summary>
        public int MaxSendGiftTop { get; set; }

        /// <summary>
        /// 最大的领取前N位
        /// </summary>
        public int MaxGetGiftTop { get; set; }

        /// <summary>
        /// 今天已经领取的好友礼物数量
        /// </summary>
        public int TodayGetGift { get; set; }
        
        /// <summary>
        /// 今天已经赠送的好友数量
        /// </summary>
        public int TodayGiveGift { get; set; }

        /// <summary>
        /// SNS
        /// </summary>
        public PlatformTypes SnsType { get; set; }
    }

    public class FriendNode
    {
        public SimplePlayerInfo Player { get; set; }

        public PlatformTypes From { get; set; }

        public bool IsSnsInvite { get; set; }


        public DateTime NextSendGiftTime { get; set; }

        /// <summary>
        /// 今天是否已经送过礼物了
        /// </summary>
        public bool IsSendGiftToday
        {
            get
            {
                // True while the next allowed send time is still ahead of server time; if
                // NextSendGiftTime is the next midnight, this stays true until that moment, and
                // equal times count as not sent.
                return NextSendGiftTime > OneServer.NowTime;
            }
        }

        public bool CanGetGiftToday
        {
            // A gift can be claimed only if none was claimed on the current server date and a gift
            // arrived after the last claim.
            get
            {
                //今天是否已经领取过好友的礼物，0点服务器会刷新为false
                if (this.LastGetGiftRewardTime.Date == OneServer.NowTime.Date)
                {
                    // Compares dates only, so a claim at 23:59 blocks further claims until the
                    // server date changes, not for a full 24 hours.
                    return false;
                }
                
                //今天对方是否赠送了礼物
                if (LastReceivedGiftTime <= LastGetGiftRewardTime)
                {
                    // A gift received at or before the last claim is already taken: received at
                    // 09:00 and claimed at 09:05 gives false, while a new gift the next day at
                    // 08:00 gives true.
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// 上一次获得的礼物时间,每次送礼后设置为该玩家的LastReceivedGiftTime
        /// </summary>
        public DateTime LastReceivedGiftTime { get; set; }

        /// <summary>
        /// 上次领取的礼物时间
        /// </summary>
        public DateTime LastGetGiftRewardTime { get; set; }

        public DateTime LastFightTime { get; set; }

        public bool IsNew { get; set; }
    }

    /// <summary>
    /// 领取游戏外玩家奖励的状态
    /// </summary>
    public class FriendInviteRewardStatus
    {
        /// <summary>
        /// 激活人数
        /// </summary>
        public int PlayerNum { get; set; }

        /// <summary>
        /// 是否达到了领取的数量
        /// </summary>
        public bool CanGet { get; set; }
        
        /// <summary>
        /// 是否已经领取
        /// </summary>
        public bool IsGet { get; set; }
    }

    /// <summary>
    /// 好友请求
    /// </summary>
    public class FriendInvite
    {
        public SimplePlayerInfo Player { get; set; }

        /// <summary>
        /// 请求时间
        /// </summary>
        public DateTime RequestTime { get; set; }

        /// <summary>
        /// 回复时间
        /// </summary>
        public DateTime ReplayTime { get; set; }

        public InviteFriendStatus Status { get; set; }
    }


    /// <summary>
    /// Compact player summary shared by friend nodes and invites.
    /// </summary>
    public class SimplePlayerInfo
    {
        public int PlayerId { get; set; }
        
        public string PlayerName { get; set; }

        public int IconId { get; set; }

        public int Hp { get; set; }

        public int Level { get; set; }

        /// <summary>
        /// 亲密度
        /// </summary>
        public int Intimacy { get; set; }

        /// <summary>
        /// 最后上线时间
        /// </summary>
        public DateTime LastLoginTime { get; set; }

        public bool IsOnline { get; set; }
    }
}
