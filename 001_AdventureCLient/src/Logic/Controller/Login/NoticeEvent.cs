/*
 * Event payloads for server news: a sync carries its mode with the received items, and a body
 * reply carries the updated news entry.
 */
using System;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Notice;

namespace Adventure.Client.Logic.Controller.Login
{
    public class SyncServerNoticeEventArgs : EventArgs
    {
        public SyncType Type { get; set; }
        public PlayerServerNews[] Notices { get; set; }
    }

    public class GetServerNoticeResultEventArgs : EventArgs
    {
        public PlayerServerNews Notice { get; set; }
    }
}
