/*
 * Defines two event argument types. One pairs an invite result with a new invite record; the other
 * carries a single SimplePlayerInfo. All setters are internal.
 */
using Adventure.Client.Entity.Friends;
using System;

namespace Adventure.Client.Logic.Controller.Friend
{
    public class InviteFriendsEventArgs : EventArgs
    {
        public InviteFriendResult Result { get; internal set; }
        public FriendInvite NewInvite  { get; internal set; }
    }

    public class InviteFriendsByOtherEventArgs : EventArgs
    {
        public SimplePlayerInfo  Player { get; internal set; }
    }
}
