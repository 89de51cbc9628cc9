// Stand-in for the DogSE framework (DogSE.Client.Core.Net), written from the project's callers:
// the connection state, its TCP socket and the packet reader/writer of the wire format
// (frame = Int32 LE length of what follows, UInt16 LE packet id, payload).
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using DogSE.Library.Log;

namespace DogSE.Client.Core.Net
{
    /// <summary>
    /// One connection to the game server: requests are sent through it.
    /// </summary>
    public class NetState
    {
        internal NetState(NetSocket socket)
        {
            NetSocket = socket;
        }

        /// <summary>
        /// The socket under this connection.
        /// </summary>
        public NetSocket NetSocket { get; private set; }

        /// <summary>
        /// Sends the packet in one frame. The writer's buffer is copied before this returns, so the
        /// caller may release it right after.
        /// </summary>
        public void Send(PacketWriter pw)
        {
            var payload = pw.ToArray();
            var frame = new byte[6 + payload.Length];
            BinaryPrimitives.WriteInt32LittleEndian(frame, payload.Length + 2);
            BinaryPrimitives.WriteUInt16LittleEndian(frame.AsSpan(4), pw.PacketId);
            payload.CopyTo(frame, 6);
            NetSocket.Send(frame);
        }
    }

    /// <summary>
    /// TCP socket of a connection: connects on a background thread, then reads frames on it until
    /// the socket closes.
    /// </summary>
    public class NetSocket
    {
        private static readonly List<NetSocket> s_open = new List<NetSocket>();

        private readonly Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        private readonly object sendLock = new object();
        private readonly Action<bool> onConnect;
        private readonly Action<ushort, byte[]> onPacket;
        private readonly Action onClose;

        internal NetSocket(Action<bool> onConnect, Action<ushort, byte[]> onPacket, Action onClose)
        {
            this.onConnect = onConnect;
            this.onPacket = onPacket;
            this.onClose = onClose;
        }

        internal bool Connected { get; private set; }

        internal void Connect(string host, int port)
        {
            lock (s_open)
                s_open.Add(this);
            new Thread(() => Run(host, port)) { IsBackground = true, Name = "DogSE.NetSocket" }.Start();
        }

        private void Run(string host, int port)
        {
            try
            {
                socket.NoDelay = true;
                socket.Connect(host, port);
                Connected = true;
            }
            catch (Exception ex)
            {
                Logs.Warn("connect {0}:{1} failed: {2}", host, port, ex.Message);
                Forget();
                onConnect(false);
                return;
            }
            onConnect(true);
            try
            {
                var head = new byte[4];
                while (ReadExactly(head))
                {
                    var frame = new byte[BinaryPrimitives.ReadInt32LittleEndian(head)];
                    if (frame.Length < 2 || !ReadExactly(frame))
                        break;
                    onPacket(BinaryPrimitives.ReadUInt16LittleEndian(frame), frame.AsSpan(2).ToArray());
                }
            }
            catch (Exception ex)
            {
                if (Connected)
                    Logs.Warn("socket read failed: {0}", ex.Message);
            }
            CloseSocket();
            onClose();
        }

        private bool ReadExactly(byte[] buffer)
        {
            int got = 0;
            while (got < buffer.Length)
            {
                int n = socket.Receive(buffer, got, buffer.Length - got, SocketFlags.None);
                if (n <= 0)
                    return false;
                got += n;
            }
            return true;
        }

        internal void Send(byte[] frame)
        {
            if (!Connected)
                return;
            try
            {
                lock (sendLock)
                    socket.Send(frame);
            }
            catch (Exception ex)
            {
                Logs.Warn("socket send failed: {0}", ex.Message);
                CloseSocket();
            }
        }

        /// <summary>
        /// Closes the socket; the reading thread then ends and reports the disconnect.
        /// </summary>
        public void CloseSocket()
        {
            Connected = false;
            try
            {
                socket.Shutdown(SocketShutdown.Both);
            }
            catch (Exception)
            {
            }
            socket.Close();
            Forget();
        }

        private void Forget()
        {
            lock (s_open)
                s_open.Remove(this);
        }

        /// <summary>
        /// Closes every open socket, which ends their threads.
        /// </summary>
        internal static void CloseAll()
        {
            NetSocket[] open;
            lock (s_open)
                open = s_open.ToArray();
            foreach (var s in open)
                s.CloseSocket();
        }
    }

    /// <summary>
    /// Reads the values of one packet's payload in the order they were written.
    /// </summary>
    public class PacketReader
    {
        private readonly byte[] data;
        private int pos;

        public PacketReader(byte[] payload)
        {
            data = payload;
        }

        private ReadOnlySpan<byte> Take(int n)
        {
            if (pos + n > data.Length)
                throw new EndOfStreamException("packet payload ended");
            var span = new ReadOnlySpan<byte>(data, pos, n);
            pos += n;
            return span;
        }

        public int ReadInt32()
        {
            return BinaryPrimitives.ReadInt32LittleEndian(Take(4));
        }

        public long ReadLong64()
        {
            return BinaryPrimitives.ReadInt64LittleEndian(Take(8));
        }

        public float ReadFloat()
        {
            return BinaryPrimitives.ReadSingleLittleEndian(Take(4));
        }

        public byte ReadByte()
        {
            return Take(1)[0];
        }

        public bool ReadBoolean()
        {
            return ReadByte() != 0;
        }

        /// <summary>
        /// UTF-8 bytes up to a 0x00 byte.
        /// </summary>
        public string ReadUTF8String()
        {
            int end = Array.IndexOf(data, (byte)0, pos);
            if (end < 0)
                throw new EndOfStreamException("string without end byte");
            var s = Encoding.UTF8.GetString(data, pos, end - pos);
            pos = end + 1;
            return s;
        }
    }

    /// <summary>
    /// Pooled writer of one packet: take it with AcquireContent, write the values, send it, and
    /// give it back with ReleaseContent.
    /// </summary>
    public class PacketWriter
    {
        private static readonly Stack<PacketWriter> s_pool = new Stack<PacketWriter>();

        private readonly MemoryStream stream = new MemoryStream();
        private readonly byte[] scratch = new byte[8];

        internal ushort PacketId { get; private set; }

        public static PacketWriter AcquireContent(ushort packetId)
        {
            PacketWriter pw = null;
            lock (s_pool)
            {
                if (s_pool.Count > 0)
                    pw = s_pool.Pop();
            }
            if (pw == null)
                pw = new PacketWriter();
            pw.PacketId = packetId;
            pw.stream.SetLength(0);
            return pw;
        }

        public static void ReleaseContent(PacketWriter pw)
        {
            lock (s_pool)
                s_pool.Push(pw);
        }

        /// <summary>
        /// The payload written so far (without the frame header).
        /// </summary>
        public byte[] ToArray()
        {
            return stream.ToArray();
        }

        public void Write(int value)
        {
            BinaryPrimitives.WriteInt32LittleEndian(scratch, value);
            stream.Write(scratch, 0, 4);
        }

        public void Write(long value)
        {
            BinaryPrimitives.WriteInt64LittleEndian(scratch, value);
            stream.Write(scratch, 0, 8);
        }

        public void Write(float value)
        {
            BinaryPrimitives.WriteSingleLittleEndian(scratch, value);
            stream.Write(scratch, 0, 4);
        }

        public void Write(byte value)
        {
            stream.WriteByte(value);
        }

        public void Write(bool value)
        {
            stream.WriteByte(value ? (byte)1 : (byte)0);
        }

        /// <summary>
        /// UTF-8 bytes then a 0x00 byte.
        /// </summary>
        public void WriteUTF8Null(string value)
        {
            var bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
            stream.Write(bytes, 0, bytes.Length);
            stream.WriteByte(0);
        }
    }
}
