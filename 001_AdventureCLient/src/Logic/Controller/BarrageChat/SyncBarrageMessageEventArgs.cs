/*
 * Holds the barrage message array, already reversed from packet order, handed to
 * SyncBarrageMessage subscribers.
 */
using Adventure.Client.Entity.BarrageChat;
using System;

namespace Adventure.Client.Logic.Controller.BarrageChat
{
    public class SyncBarrageMessageEventArgs : EventArgs
    {
        public Message[] Message { get; internal set; }
    }
}
