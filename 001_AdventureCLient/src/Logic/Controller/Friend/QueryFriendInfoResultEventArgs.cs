/*
 * Reports whether a friend-info query succeeded, together with player order data; both properties
 * have public setters.
 */
using Adventure.Client.Entity.PlayerOrders;
using System;

namespace Adventure.Client.Logic.Controller.Friend
{
    public class QueryFriendInfoResultEventArgs : EventArgs
    {
        public bool IsScuess { get; set; }
        public PlayerOrderData Player { get; set; }
    }
}
