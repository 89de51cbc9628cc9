// Stand-in for the game's server: an account's friends, invitations and gifts.
using System;
using System.Collections.Generic;
using Adventure.Client.Entity.Friends;

namespace GameServer
{
    /// <summary>This account's side of a friendship.</summary>
    public class FriendLink
    {
        public int Intimacy { get; set; }
        public DateTime NextSendGiftTime { get; set; }
        /// <summary>When the friend last sent a gift, and when this player last opened one.</summary>
        public DateTime LastReceivedGiftTime { get; set; }
        public DateTime LastGetGiftRewardTime { get; set; }
        public DateTime LastFightTime { get; set; }
    }

    /// <summary>An invitation between two players, kept by both.</summary>
    public class FriendInvitation
    {
        public Account From { get; set; }
        public Account To { get; set; }
        public DateTime RequestTime { get; set; }
        public DateTime ReplayTime { get; set; }
        public InviteFriendStatus Status { get; set; }
    }

    public partial class Account
    {
        /// <summary>Friends by player id.</summary>
        public Dictionary<int, FriendLink> Friends { get; } = new Dictionary<int, FriendLink>();
        public List<FriendInvitation> Invitations { get; } = new List<FriendInvitation>();
        /// <summary>Invitations this player sent that were accepted.</summary>
        public int AcceptedInvites { get; set; }
        public HashSet<int> InviteRewardsTaken { get; } = new HashSet<int>();
        public DateTime GiftDay { get; set; }
        public int GiftsSentToday { get; set; }
        public int GiftsGotToday { get; set; }
    }
}
