/*
 * Carries an array of player summaries; only this assembly can set it.
 */
using Adventure.Client.Entity.Friends;
using System;

namespace Adventure.Client.Logic.Controller.Friend
{
    public class RandomPlayerEventArgs : EventArgs
    {
        public SimplePlayerInfo[] Players { get; internal set; }
    }
}
