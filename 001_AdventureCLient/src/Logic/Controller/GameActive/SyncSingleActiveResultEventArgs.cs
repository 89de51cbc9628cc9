/*
 * Wraps a single ActiveRecord as event data. It stays null until assigned.
 */
using System;
using Adventure.Client.Entity.GameActive;

namespace Adventure.Client.Logic.Controller.GameActive
{
    public class SyncSingleActiveResultEventArgs:EventArgs
    {
        public ActiveRecord Active { get; set; }
    }
}
