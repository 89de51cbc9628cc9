/*
 * Pairs a send-gift result, which any code can set, with friend nodes that only this assembly
 * sets.
 */
using Adventure.Client.Entity.Friends;
using System;

namespace Adventure.Client.Logic.Controller.Friend
{
    public class SendGiftEventArgs : EventArgs
    {
        public SendGiftResults Result { get; set; }
        public FriendNode[] Players { get; internal set; }
    }
}
