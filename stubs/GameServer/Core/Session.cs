// Stand-in for the game's server: one client connection and the replies sent on it.
using System;
using System.IO;
using System.Net.Sockets;
using DogSE.Client.Core.Net;

namespace GameServer
{
    /// <summary>
    /// One TCP client. Replies are built with DogSE's pooled PacketWriter and framed as WIRE.md says.
    /// </summary>
    public class Session
    {
        readonly TcpClient client;
        readonly Stream stream;
        readonly object sendLock = new object();

        public Server Server { get; private set; }

        /// <summary>The account logged in on this connection, or null.</summary>
        public Account Account { get; set; }

        public Session(Server server, TcpClient client)
        {
            Server = server;
            this.client = client;
            client.NoDelay = true;
            stream = client.GetStream();
        }

        /// <summary>Reads one frame (packet id and payload), or null when the client closed.</summary>
        internal byte[] ReadFrame()
        {
            var head = ReadExactly(4);
            if (head == null)
                return null;
            int n = BitConverter.ToInt32(head, 0);
            if (n < 2)
                throw new InvalidDataException("bad frame length " + n);
            return ReadExactly(n);
        }

        byte[] ReadExactly(int n)
        {
            var buf = new byte[n];
            int got = 0;
            while (got < n)
            {
                int r = stream.Read(buf, got, n - got);
                if (r <= 0)
                    return null;
                got += r;
            }
            return buf;
        }

        /// <summary>Sends packet id with the fields written by write.</summary>
        public void Send(ushort id, Action<PacketWriter> write)
        {
            var pw = PacketWriter.AcquireContent(id);
            try
            {
                if (write != null)
                    write(pw);
                var payload = pw.ToArray();
                var frame = new byte[6 + payload.Length];
                BitConverter.GetBytes(payload.Length + 2).CopyTo(frame, 0);
                BitConverter.GetBytes(id).CopyTo(frame, 4);
                payload.CopyTo(frame, 6);
                lock (sendLock)
                    stream.Write(frame, 0, frame.Length);
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                PacketWriter.ReleaseContent(pw);
            }
        }

        public void Close()
        {
            client.Close();
        }
    }
}
