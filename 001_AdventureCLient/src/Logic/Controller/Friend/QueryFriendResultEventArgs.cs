/*
 * Carries an array of player summaries for a friend query; only this assembly can set it.
 */
using Adventure.Client.Entity.Friends;
using System;

namespace Adventure.Client.Logic.Controller.Friend
{
    public class QueryFriendResultEventArgs : EventArgs
    {
        public SimplePlayerInfo[] Players { get; internal set; }
    }
}
