// Stand-in for the DogSE framework (DogSE.Client.Core.Task), written from the project's callers:
// the packet handler table and the task queue that the game pumps on its own thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using DogSE.Client.Core.Net;
using DogSE.Library.Log;

namespace DogSE.Client.Core.Task
{
    /// <summary>
    /// Handles one received packet.
    /// </summary>
    public delegate void PacketHandler(NetState netstate, PacketReader reader);

    /// <summary>
    /// Handlers by packet id.
    /// </summary>
    public class PacketHandlersBase
    {
        private readonly Dictionary<ushort, PacketHandler> handlers = new Dictionary<ushort, PacketHandler>();

        /// <summary>
        /// Sets the handler of a packet id; a later registration replaces an earlier one.
        /// </summary>
        public void Register(ushort packetId, PacketHandler handler)
        {
            handlers[packetId] = handler;
        }

        internal void Handle(NetState netstate, ushort packetId, byte[] payload)
        {
            PacketHandler handler;
            if (!handlers.TryGetValue(packetId, out handler))
            {
                Logs.Warn("no handler for packet {0}", packetId);
                return;
            }
            handler(netstate, new PacketReader(payload));
        }
    }

    /// <summary>
    /// Work handed over from the network threads, run on the game's thread when it calls
    /// RunAllTask (once per frame).
    /// </summary>
    public class Unity3DTaskManager
    {
        private readonly ConcurrentQueue<Action> tasks = new ConcurrentQueue<Action>();

        internal void AddTask(Action task)
        {
            tasks.Enqueue(task);
        }

        /// <summary>
        /// Runs the queued tasks in order; an exception stops the run and the rest wait for the
        /// next call.
        /// </summary>
        public void RunAllTask()
        {
            Action task;
            while (tasks.TryDequeue(out task))
                task();
        }
    }
}
