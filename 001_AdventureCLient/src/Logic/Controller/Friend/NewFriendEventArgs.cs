/*
 * Carries a single friend node; its setter is internal to this assembly.
 */
using Adventure.Client.Entity.Friends;
using System;

namespace Adventure.Client.Logic.Controller.Friend
{
    public class NewFriendEventArgs : EventArgs
    {
        public FriendNode Friend { get; internal set; }
    }
}
