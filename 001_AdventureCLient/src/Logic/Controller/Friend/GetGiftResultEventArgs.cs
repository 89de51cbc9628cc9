/*
 * Pairs a gift result with an array of friend nodes; both setters are internal to this assembly.
 */
using Adventure.Client.Entity.Friends;
using System;

namespace Adventure.Client.Logic.Controller.Friend
{
    public class GetGiftResultEventArgs : EventArgs
    {
        public GetGiftResult Result { get; internal set; }
        public FriendNode[] Friends { get; internal set; }
    }
}
