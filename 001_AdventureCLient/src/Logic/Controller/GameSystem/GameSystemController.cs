/*
 * Sends client reports to the server and turns the server's replies into calls and events. The
 * constructor registers a nested handler with the NetController's packet handlers. That handler
 * reads each incoming packet and calls the matching override here. The overrides then either sync
 * OneServer's clock or raise ServerNotice and ServerStatus for listeners. The send methods all
 * follow one pattern: get a pooled writer for a packet id, write the fields, send them through the
 * current NetState, and hand the writer back.
 */
using System;
using Adventure.Client.Entity.Common;
using DogSE.Client.Core;
using DogSE.Client.Core.Net;
using DogSE.Client.Core.Task;
using DogSE.Library.Time;

namespace Adventure.Client.Logic.Controller.GameSystem
{
    /// <summary>
    /// Keeps the client clock in step with the server, passes server notices and status to
    /// listeners, and reports client state (errors, pauses, phone, forms) and GM commands.
    /// </summary>
    public class GameSystemController : BaseGameSystemController
    {
        /// <summary>
        /// Every send reaches the connection through this controller, by way of the NetState
        /// property below.
        /// </summary>
        private NetController nc;

        public GameSystemController(NetController net)
        {
            nc = net;
            // The handler object is not stored; the delegates it registers with net.PacketHandlers
            // keep it reachable, so packets 1801, 1803 and 1805 reach this instance's overrides
            // from construction on.
            new ControllerPacketHandler(net, this);
        }

        private NetState NetState
        {
            // Read on every send, so packets go out on whatever NetState the controller holds at
            // that moment.
            get { return nc.NetState; }
        }

        #region overrideFunctions

        public event EventHandler<ServerNoticeEventArgs> ServerNotice;

        public event EventHandler<ServerStatusEventArgs> ServerStatus;

        /// <summary>
        /// The time is the server's DateTime in ticks; OneServer.NowTime follows it from here on.
        /// </summary>
        internal override void OnGetSystemTimeResult(long time)
        {
            // The DateTime constructor throws ArgumentOutOfRangeException if the server sends
            // ticks outside DateTime's range.
            OneServer.SyncTime(new DateTime(time));
        }

        internal override void OnNotice(string noticeContext)
        {
            // With no subscriber the notice is dropped; nothing is queued for listeners that
            // subscribe later.
            if (ServerNotice != null)
                ServerNotice(this, new ServerNoticeEventArgs { Context = noticeContext });
        }

        internal override void OnServerStatus(string title, string context, bool isNoticeOnce, bool isMaintain)
        {
            if (ServerStatus != null)
                ServerStatus(this, new ServerStatusEventArgs
                {
                    Title = title,
                    Context = context,
                    IsNoticeOnec = isNoticeOnce,
                    IsMaintain = isMaintain
                });
        }

        #endregion

        #region sendPacket

        /// <summary>
        /// Asks for the server time; the answer comes as 1801.
        /// </summary>
        public void SyncTime()
        {
            // The writer comes from a pool and goes back to it after Send returns, so pw must not
            // be kept or written to after ReleaseContent.
            PacketWriter pw = PacketWriter.AcquireContent(1800);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        public void RunGMCommand(string command)
        {
            PacketWriter pw = PacketWriter.AcquireContent(1802);
            // The command goes as a null-terminated UTF-8 string, so a command containing a zero
            // character would be cut off at the server.
            pw.WriteUTF8Null(command);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        public void ClientException(string message)
        {
            PacketWriter pw = PacketWriter.AcquireContent(1804);
            pw.WriteUTF8Null(message);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        /// <summary>
        /// Tells whether the game was paused (true) or resumed, and when, in ticks.
        /// </summary>
        public void ClinetPauseStatus(bool isPause, DateTime time)
        {
            PacketWriter pw = PacketWriter.AcquireContent(1806);
            // The field order here, a bool and then the 8-byte ticks, must match the order the
            // server reads them in.
            pw.Write(isPause);
            pw.Write(time.Ticks);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        public void PhoneInfo(string info)
        {
            PacketWriter pw = PacketWriter.AcquireContent(1808);
            pw.WriteUTF8Null(info);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        /// <summary>
        /// Reports a form opened and how long it took, in milliseconds.
        /// </summary>
        public void PlayerOpenForm(WimdowsType type, int timeMs)
        {
            PacketWriter pw = PacketWriter.AcquireContent(1810);
            // Only the low byte of the enum value is sent, so every WimdowsType value must fit in
            // 0 to 255 to arrive intact.
            pw.Write((byte)type);
            pw.Write(timeMs);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        /// <summary>
        /// Reports a form closed, how long it was open, in milliseconds, and its frame rate.
        /// </summary>
        public void PlayerCloseForm(WimdowsType type, int timeMs, int fps)
        {
            PacketWriter pw = PacketWriter.AcquireContent(1812);
            pw.Write((byte)type);
            pw.Write(timeMs);
            pw.Write(fps);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        #endregion

        #region packetHandler

        private class ControllerPacketHandler
        {
            private BaseGameSystemController module;

            public ControllerPacketHandler(NetController net, BaseGameSystemController logic)
            {
                this.PacketHandlerManager = net.PacketHandlers;
                module = logic;

                // 1801 answers the 1800 request sent by SyncTime; 1803 and 1805 arrive without a
                // request.
                this.PacketHandlerManager.Register(1801, this.OnGetSystemTimeResult);
                this.PacketHandlerManager.Register(1803, this.OnNotice);
                this.PacketHandlerManager.Register(1805, this.OnServerStatus);
            }

            public PacketHandlersBase PacketHandlerManager { get; set; }

            private void OnGetSystemTimeResult(NetState netstate, PacketReader reader)
            {
                // The payload is one 8-byte tick count, passed on without checking.
                var time = reader.ReadLong64();
                module.OnGetSystemTimeResult(time);
            }

            private void OnNotice(NetState netstate, PacketReader reader)
            {
                var context = reader.ReadUTF8String();
                module.OnNotice(context);
            }

            private void OnServerStatus(NetState netstate, PacketReader reader)
            {
                // The server must write these fields in exactly this order: two UTF-8 strings,
                // then the once flag, then the maintenance flag.
                var title = reader.ReadUTF8String();
                var context = reader.ReadUTF8String();
                var isNoticeOnce = reader.ReadBoolean();
                var isMaintain = reader.ReadBoolean();
                module.OnServerStatus(title, context, isNoticeOnce, isMaintain);
            }
        }

        #endregion
    }
}
