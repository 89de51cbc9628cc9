/*
 * Keeps the client's barrage chat in step with the server. Packets 2802 and 2803 are decoded by
 * nested read proxies and passed to the overrides, which store the incoming setting in the game
 * model and raise events for the UI. Outgoing traffic goes the other way: SendMessage and
 * SetPlayerBarrageConfig write packets 2800 and 2801 on the current session. Construction order
 * matters. The two-argument constructor first runs the one-argument one, which registers the
 * packet handlers, and only then stores the GameController that Model reads. A controller built
 * with only the network controller therefore has no model to write to.
 */
using Adventure.Client.Entity;
using Adventure.Client.Entity.BarrageChat;
using DogSE.Client.Core;
using DogSE.Client.Core.Net;
using DogSE.Client.Core.Task;
using System;
using System.Linq;

namespace Adventure.Client.Logic.Controller.BarrageChat
{
    public class BarrageChatController : BaseBarrageChatController
    {
        /// <summary>
        /// Source of Model. Only the two-argument constructor assigns it, and it does so after
        /// handler registration has already happened.
        /// </summary>
        private readonly GameController controller;
        public BarrageChatController(GameController gc, NetController nc)
            : this(nc)
        {
            controller = gc;
        }

        private EntityModel Model { get { return controller.Model; } }

        #region 事件

        public event EventHandler<SyncPlayerBarrageSettingEventArgs> SyncPlayerBarrageSetting;
        public event EventHandler<SyncBarrageMessageEventArgs> SyncBarrageMessage;

        internal override void OnSyncPlayerBarrageSetting(PlayerBarrageSet setting)
        {
            // The received object itself becomes the model's setting, so the next line's change
            // also shows in the event's Setting.
            Model.PlayerBarrageSet = setting;
            // Whatever the server sent for IsShowPlayerName, the client keeps true. A packet
            // carrying false still leaves true in both the model and the event args.
            Model.PlayerBarrageSet.IsShowPlayerName = true;

            // The model is updated even when nothing listens; only the event is skipped.
            if (SyncPlayerBarrageSetting != null)
                SyncPlayerBarrageSetting(this, new SyncPlayerBarrageSettingEventArgs
                {
                    Setting = setting
                });
        }

        internal override void OnSyncBarrageMessage(Message[] message)
        {
            // Copying the handler to a local means a handler removed on another thread between the
            // check and the call cannot lead to a null call.
            EventHandler<SyncBarrageMessageEventArgs> handler = SyncBarrageMessage;
            if (handler != null)
            {
                // The reversal is done in place and only when a subscriber exists. With no
                // subscriber the array keeps wire order; with one, messages received as [a, b, c]
                // reach it as [c, b, a].
                Array.Reverse(message);//因为之前的弹幕都没有去掉.这样新过来的弹幕,显示的时候,就会重新进行排序.
                handler(this, new SyncBarrageMessageEventArgs
                {
                    Message = message
                });
            }
        }

        #endregion

        #region 代码生成
        /// <summary>
        /// 处理来自服务器的封包
        /// </summary>
        private class ControllerPacketHandler
        {
            /// <summary>
            /// 处理来自服务器的封包
            /// </summary>
            /// <param name="net">网络控制器</param>
            /// <param name="logic">逻辑控制器</param>
            public ControllerPacketHandler(NetController net, BaseBarrageChatController logic)
            {
                PacketHandlerManager = net.PacketHandlers;
                module = logic;
                // These ids must match what the server sends. Registration happens once per
                // controller construction.
                PacketHandlerManager.Register(2802, OnSyncPlayerBarrageSetting);
                PacketHandlerManager.Register(2803, OnSyncBarrageMessage);
            }

            /// <summary>
            /// 封包管理
            /// </summary>
            public PacketHandlersBase PacketHandlerManager { get; set; }
            private BaseBarrageChatController module;

            private void OnSyncPlayerBarrageSetting(NetState netstate, PacketReader reader)
            {
                PlayerBarrageSet val_setting = PlayerBarrageSetReadProxy.Read(reader);
                module.OnSyncPlayerBarrageSetting(val_setting);
            }
            private void OnSyncBarrageMessage(NetState netstate, PacketReader reader)
            {
                // Messages are length-prefixed: an Int32 count, then that many records. A count of
                // 0 yields an empty array and still calls OnSyncBarrageMessage.
                int n_message = reader.ReadInt32();
                Adventure.Client.Entity.BarrageChat.Message[] val_message = new Adventure.Client.Entity.BarrageChat.Message[n_message];
                for (int i_message = 0; i_message < n_message; i_message++)
                {
                    val_message[i_message] = MessageReadProxy.Read(reader);
                }
                module.OnSyncBarrageMessage(val_message);
            }
            private class PlayerBarrageSetReadProxy
            {
                public static Adventure.Client.Entity.BarrageChat.PlayerBarrageSet Read(PacketReader reader)
                {
                    Adventure.Client.Entity.BarrageChat.PlayerBarrageSet v = new Adventure.Client.Entity.BarrageChat.PlayerBarrageSet();

                    // Field order here is the wire layout. It must stay identical to
                    // PlayerBarrageSetWriteProxy, or every later field shifts.
                    v.IsOpen = reader.ReadBoolean();
                    v.IsShowPlayerName = reader.ReadBoolean();
                    v.ScreenMessage = reader.ReadInt32();
                    v.MoveSpeed = reader.ReadInt32();
                    // The Int64 is taken as DateTime ticks, the same value the write proxy sends
                    // from LastSendMessageTime.Ticks.
                    v.LastSendMessageTime = new DateTime(reader.ReadLong64());
                    return v;
                }
            }
            private class MessageReadProxy
            {
                public static Adventure.Client.Entity.BarrageChat.Message Read(PacketReader reader)
                {
                    Adventure.Client.Entity.BarrageChat.Message v = new Adventure.Client.Entity.BarrageChat.Message();

                    v.Id = reader.ReadInt32();
                    v.PlayerId = reader.ReadInt32();
                    v.PlayerName = reader.ReadUTF8String();
                    v.Context = reader.ReadUTF8String();
                    // Color travels as one byte, matching the byte cast in SendMessage. The enum
                    // cast does not check the value against the defined members.
                    v.Color = (MessageColor)reader.ReadByte();
                    v.SendTime = new DateTime(reader.ReadLong64());
                    return v;
                }
            }
        }

        public class PlayerBarrageSetWriteProxy
        {
            /// <summary>
            /// Writes the same five fields in the same order the read proxy consumes them, so a
            /// setting received from the server can be sent back field for field. A null setting
            /// throws at the first field.
            /// </summary>
            public static void Write(Adventure.Client.Entity.BarrageChat.PlayerBarrageSet obj, PacketWriter pw)
            {
                pw.Write(obj.IsOpen);
                pw.Write(obj.IsShowPlayerName);
                pw.Write(obj.ScreenMessage);
                pw.Write(obj.MoveSpeed);
                pw.Write(obj.LastSendMessageTime.Ticks);
            }
        }
        #endregion
        #region 封包发送

        /// <summary>
        /// 网络控制器
        /// </summary>
        private NetController nc;

        /// <summary>
        /// 获取会话对象
        /// </summary>
        private NetState NetState { get { return nc.NetState; } }

        public BarrageChatController(NetController net)
        {
            nc = net;
            // The handler object is not kept here; its work is the registration done in its
            // constructor.
            new ControllerPacketHandler(net, this);
        }


        public void SendMessage(string context, MessageColor color)
        {
            // Each pooled writer acquired here is handed back with ReleaseContent after Send.
            PacketWriter pw = PacketWriter.AcquireContent(2800);
            // Packet 2800 body: the text written with WriteUTF8Null, then the color as a single
            // byte.
            pw.WriteUTF8Null(context);
            pw.Write((byte)color);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);

        }

        /// <summary>
        /// 设置弹幕配置
        /// </summary>
        /// <param name="setting">弹幕配置</param>
        public void SetPlayerBarrageConfig(PlayerBarrageSet setting)
        {
            PacketWriter pw = PacketWriter.AcquireContent(2801);
            // Packet 2801 uses the same field layout as the incoming setting packet 2802.
            PlayerBarrageSetWriteProxy.Write(setting, pw);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }


        #endregion
    }
}
