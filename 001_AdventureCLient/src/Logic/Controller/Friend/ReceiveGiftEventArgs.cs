/*
 * Carries the friend node tied to a received gift; its setter is internal.
 */
using Adventure.Client.Entity.Friends;
using System;

namespace Adventure.Client.Logic.Controller.Friend
{
    public class ReceiveGiftEventArgs : EventArgs
    {
        public FriendNode Friend { get; internal set; }
    }
}
