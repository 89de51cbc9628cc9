/*
 * Reports an accept-invite result, an array of player ids and a count. Only this assembly can set
 * Result; the other two have public setters.
 */
using Adventure.Client.Entity.Friends;
using System;

namespace Adventure.Client.Logic.Controller.Friend
{
    public class AcceptFriendsInvitEventArgs : EventArgs
    {
        public AcceptFriendInvitResult Result { get; internal set; }
        public int[] SuccessPlayerIds { get; set; }
        public int FullFriendPlayerCount { get; set; }
    }
}
