/*
 * Event argument types for server notice and server status messages. Their setters are internal,
 * so code outside this assembly can read the values but not change them.
 */
using System;

using DogSE.Client.Core.Task;
using DogSE.Client.Core.Net;
using Adventure.Client.Entity;

namespace Adventure.Client.Logic.Controller.GameSystem
{
    public class ServerNoticeEventArgs : EventArgs
    {
        public string Context { get; internal set; }
    }
    public class ServerStatusEventArgs : EventArgs
    {
        public string Title { get; internal set; }
        public string Context { get; internal set; }
        public bool IsNoticeOnec { get; internal set; }
        public bool IsMaintain { get; internal set; }
    }
}
