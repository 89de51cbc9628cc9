// Stand-in for the game's server: TCP accept loop, handler table and per-account state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DogSE.Library.Log;
using DogSE.Client.Core.Net;

namespace GameServer
{
    /// <summary>
    /// Accepts clients on 127.0.0.1, reads frames (Int32 length, UInt16 id, payload) and runs the
    /// handler registered for the id. Handlers run one at a time under <see cref="Sync"/>, so they
    /// may read and change any account.
    /// </summary>
    public class Server : IDisposable
    {
        readonly TcpListener listener;
        readonly List<Session> sessions = new List<Session>();

        /// <summary>Request handlers by packet id; each feature adds its own ids.</summary>
        public Dictionary<ushort, Action<Session, PacketReader>> Handlers { get; } = new Dictionary<ushort, Action<Session, PacketReader>>();

        /// <summary>Pushes sent after login, in registration order, before 1006 SyncLoginDataFinish.</summary>
        public List<Action<Session>> LoginPushes { get; } = new List<Action<Session>>();

        /// <summary>Run once when an account's character is created, so features can seed their state.</summary>
        public List<Action<Account>> CharacterCreated { get; } = new List<Action<Account>>();

        /// <summary>Run when a logged-in account's connection closes.</summary>
        public List<Action<Account>> Disconnected { get; } = new List<Action<Account>>();

        public Accounts Accounts { get; } = new Accounts();

        /// <summary>Account names of the super users (isSuperMan at login; GM commands).</summary>
        public HashSet<string> SuperUsers { get; } = new HashSet<string>();

        /// <summary>Lock held while a handler runs.</summary>
        public object Sync { get; } = new object();

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public Random Random { get; } = new Random();

        public Server(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            foreach (var type in typeof(Server).Assembly.GetTypes()
                         .Where(t => typeof(IFeature).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface)
                         .OrderBy(t => t.FullName, StringComparer.Ordinal))
                ((IFeature)Activator.CreateInstance(type)).Register(this);
        }

        public void Register(ushort id, Action<Session, PacketReader> handler)
        {
            if (Handlers.ContainsKey(id))
                throw new InvalidOperationException("packet id registered twice: " + id);
            Handlers[id] = handler;
        }

        /// <summary>
        /// Registers a handler for a request that needs a logged-in character; it is ignored
        /// before login.
        /// </summary>
        public void Register(ushort id, Action<Session, Account, PacketReader> handler)
        {
            Register(id, (s, r) =>
            {
                if (s.Account != null && s.Account.HasCharacter)
                    handler(s, s.Account, r);
            });
        }

        public void Start()
        {
            listener.Start();
            new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer.Accept" }.Start();
        }

        void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                var session = new Session(this, client);
                lock (sessions)
                    sessions.Add(session);
                new Thread(() => Receive(session)) { IsBackground = true, Name = "GameServer.Session" }.Start();
            }
        }

        void Receive(Session session)
        {
            try
            {
                byte[] frame;
                while ((frame = session.ReadFrame()) != null)
                    Dispatch(session, frame);
            }
            catch (Exception e)
            {
                Logs.Info("session closed: {0}", e.Message);
            }
            finally
            {
                lock (Sync)
                    if (session.Account != null && session.Account.Session == session)
                    {
                        session.Account.Session = null;
                        foreach (var hook in Disconnected)
                            hook(session.Account);
                    }
                lock (sessions)
                    sessions.Remove(session);
                session.Close();
            }
        }

        void Dispatch(Session session, byte[] frame)
        {
            ushort id = (ushort)(frame[0] | frame[1] << 8);
            var payload = new byte[frame.Length - 2];
            Buffer.BlockCopy(frame, 2, payload, 0, payload.Length);
            Action<Session, PacketReader> handler;
            lock (Sync)
            {
                if (!Handlers.TryGetValue(id, out handler))
                {
                    Logs.Warn("no handler for packet {0}", id);
                    return;
                }
                handler(session, new PacketReader(payload));
            }
        }

        /// <summary>Sessions of logged-in players, for broadcasts.</summary>
        public Session[] Online
        {
            get
            {
                lock (sessions)
                    return sessions.Where(s => s.Account != null && s.Account.HasCharacter).ToArray();
            }
        }

        public void Dispose()
        {
            listener.Stop();
            Session[] all;
            lock (sessions)
                all = sessions.ToArray();
            foreach (var s in all)
                s.Close();
        }
    }
}
