// Stand-in for the DogSE framework (DogSE.Client.Core), written from the project's callers:
// the network controller that connects to the game server and hands its packets to the handlers
// on the game's thread.
using System;
using DogSE.Client.Core.Net;
using DogSE.Client.Core.Task;

namespace DogSE.Client.Core
{
    /// <summary>
    /// Result of one connection attempt.
    /// </summary>
    public class NetStateConnectEventArgs : EventArgs
    {
        public bool IsConnected { get; internal set; }
    }

    /// <summary>
    /// Raised when an established connection has closed.
    /// </summary>
    public class NetStateDisconnectEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Connection to the game server. Packets, connect and disconnect results arrive on network
    /// threads and are queued on <see cref="TaskManager"/>; handlers and events run when the game
    /// calls RunAllTask. Packet handlers only run while the world is started (StartWorld).
    /// </summary>
    public class NetController
    {
        private static readonly Unity3DTaskManager s_taskManager = new Unity3DTaskManager();

        private volatile bool worldRunning;

        public NetController()
        {
            PacketHandlers = new PacketHandlersBase();
            NewNetState();
        }

        /// <summary>
        /// The queue shared by every controller, pumped by the game's thread.
        /// </summary>
        public static Unity3DTaskManager TaskManager
        {
            get { return s_taskManager; }
        }

        /// <summary>
        /// Closes every open connection, which ends the network threads.
        /// </summary>
        public static void CloseThread()
        {
            NetSocket.CloseAll();
        }

        public PacketHandlersBase PacketHandlers { get; private set; }

        public NetState NetState { get; private set; }

        /// <summary>
        /// Free slot for the owner of this controller.
        /// </summary>
        public object Tag { get; set; }

        public bool Connected
        {
            get { return NetState.NetSocket.Connected; }
        }

        public string Host { get; private set; }

        public int Port { get; private set; }

        /// <summary>
        /// Raised once for each connection attempt.
        /// </summary>
        public event EventHandler<NetStateConnectEventArgs> NetStateConnect;

        public event EventHandler<NetStateDisconnectEventArgs> NetStateDisconnect;

        /// <summary>
        /// Replaces the connection state with a fresh, unconnected one.
        /// </summary>
        public void NewNetState()
        {
            NetState state = null;
            var socket = new NetSocket(
                ok => s_taskManager.AddTask(() => OnConnect(ok)),
                (id, payload) => s_taskManager.AddTask(() =>
                {
                    if (worldRunning)
                        PacketHandlers.Handle(state, id, payload);
                }),
                () => s_taskManager.AddTask(OnDisconnect));
            state = new NetState(socket);
            NetState = state;
        }

        /// <summary>
        /// Starts connecting to host:port in the background; NetStateConnect tells the result.
        /// </summary>
        public void ConnectServer(string host, int port)
        {
            Host = host;
            Port = port;
            ReConnectServer();
        }

        /// <summary>
        /// Closes the current connection and connects again to the last host and port.
        /// </summary>
        public void ReConnectServer()
        {
            NetState.NetSocket.CloseSocket();
            NewNetState();
            NetState.NetSocket.Connect(Host, Port);
        }

        /// <summary>
        /// Lets received packets reach their handlers.
        /// </summary>
        public void StartWorld()
        {
            worldRunning = true;
        }

        /// <summary>
        /// Stops handing received packets to the handlers; they are dropped until StartWorld.
        /// </summary>
        public void StopWorld()
        {
            worldRunning = false;
        }

        private void OnConnect(bool ok)
        {
            var temp = NetStateConnect;
            if (temp != null)
                temp(this, new NetStateConnectEventArgs { IsConnected = ok });
        }

        private void OnDisconnect()
        {
            var temp = NetStateDisconnect;
            if (temp != null)
                temp(this, new NetStateDisconnectEventArgs());
        }
    }
}
