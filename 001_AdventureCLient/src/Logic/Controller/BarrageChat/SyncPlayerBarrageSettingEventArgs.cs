/*
 * Carries the stored barrage setting object, whose IsShowPlayerName the controller has already
 * forced to true.
 */
using Adventure.Client.Entity.BarrageChat;
using System;

namespace Adventure.Client.Logic.Controller.BarrageChat
{
    public class SyncPlayerBarrageSettingEventArgs : EventArgs
    {
        public PlayerBarrageSet Setting { get; internal set; }
    }
}
