/*
 * Pairs a fight-with-friend result with one friend node; both setters are internal to this
 * assembly.
 */
using Adventure.Client.Entity.Friends;
using System;

namespace Adventure.Client.Logic.Controller.Friend
{
    public class FightWithFriendEventArgs : EventArgs
    {
        public FightWithFriendResult Result { get; internal set; }
        public FriendNode Player { get; internal set; }
    }
}
