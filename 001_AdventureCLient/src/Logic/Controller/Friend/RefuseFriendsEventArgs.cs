/*
 * Carries the invite record of a refused invite; its setter is internal to this assembly.
 */
using Adventure.Client.Entity.Friends;
using System;

namespace Adventure.Client.Logic.Controller.Friend
{
    public class RefuseFriendsEventArgs : EventArgs
    {
        public FriendInvite InvitePlayer { get; internal set; }
    }
}
