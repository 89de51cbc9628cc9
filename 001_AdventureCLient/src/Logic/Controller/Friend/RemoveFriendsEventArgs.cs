/*
 * Carries the friend node being removed; its setter is internal.
 */
using Adventure.Client.Entity.Friends;
using System;

namespace Adventure.Client.Logic.Controller.Friend
{
    public class RemoveFriendsEventArgs : EventArgs
    {
        public FriendNode Player { get; internal set; }
    }
}
