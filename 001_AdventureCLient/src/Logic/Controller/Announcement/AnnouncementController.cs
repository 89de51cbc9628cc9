/*
 * Receives the server's two announcement pushes and republishes them as .NET events. Building the
 * controller creates a nested handler that registers one callback per command on the
 * NetController's packet handlers. Each callback decodes its packet in wire order and calls the
 * matching override, which wraps the values in event args. No announcement state is kept, so a
 * push that arrives with no subscriber is dropped.
 */
using System;
using DogSE.Client.Core;
using DogSE.Client.Core.Net;
using DogSE.Client.Core.Task;

namespace Adventure.Client.Logic.Controller.Announcement {
    public class AnnouncementController : BaseAnnouncementController {
        private readonly GameController controller;
        private readonly NetController nc;
        public AnnouncementController(GameController gc, NetController nc)
            : this(nc) {
            controller = gc;
        }

        Client.Entity.EntityModel Model { get { return controller.Model; } }

        public event EventHandler<PushAnnouncementEventArgs> PushAnnouncementEvent;
        public event EventHandler<PushAnnouncementRichEventArgs> PushAnnouncementRichEvent;

        internal override void OnPushAnnouncement(string[] texts, string[] colors, int loopNumber,
                                                  bool isLeftDirection) {
            // Values pass through unchanged; texts and colors come from separate counts on the
            // wire, so their lengths are set independently.
            if (PushAnnouncementEvent != null) {
                PushAnnouncementEvent(this, new PushAnnouncementEventArgs {
                    Texts = texts,
                    Colors = colors,
                    LoopNumber = loopNumber,
                    IsLeftDirection = isLeftDirection,
                });
            }
        }

        internal override void OnPushAnnouncementRich(string text, int loopNumber, bool isLeftDirection) {
            if (PushAnnouncementRichEvent != null) {
                PushAnnouncementRichEvent(this, new PushAnnouncementRichEventArgs {
                    Text = text,
                    LoopNumber = loopNumber,
                    IsLeftDirection = isLeftDirection
                });
            }
        }

        public AnnouncementController(NetController net) {
            nc = net;
            // The instance is not stored here; its only role is the registrations made in its own
            // constructor.
            new ControllerPacketHandler(net, this);
        }
        NetState NetState { get { return nc.NetState; } }

        class ControllerPacketHandler {
            public PacketHandlersBase PacketHandlerManager { get; set; }
            private BaseAnnouncementController module;

            public ControllerPacketHandler(NetController net, BaseAnnouncementController logic) {
                PacketHandlerManager = net.PacketHandlers;
                module = logic;
                // Each command id maps to one decoder below, and each decoder must read fields in
                // exactly the order the server wrote them.
                PacketHandlerManager.Register(Cmd.CMD_PUSH_ANNOUNCEMENT, OnPushAnnouncement);
                PacketHandlerManager.Register(Cmd.CMD_PUSH_ANNOUNCEMENT_RICH, OnPushAnnouncementRich);
            }

            void OnPushAnnouncement(NetState netstate, PacketReader reader) {
                // Layout: text count, that many UTF-8 strings, color count, that many UTF-8
                // strings, loop count, direction flag. A count of 0 yields an empty array.
                var cnt = reader.ReadInt32();
                var texts = new string[cnt];
                for (var i = 0; i < cnt; i++) {
                    texts[i] = reader.ReadUTF8String();
                }
                var cnt1 = reader.ReadInt32();
                var colors = new string[cnt1];
                for (var i = 0; i < cnt1; i++) {
                    colors[i] = reader.ReadUTF8String();
                }
                var loopNumber = reader.ReadInt32();
                var isLeftDirection = reader.ReadBoolean();
                module.OnPushAnnouncement(texts, colors, loopNumber, isLeftDirection);
            }

            void OnPushAnnouncementRich(NetState netstate, PacketReader reader) {
                // Layout: one UTF-8 string, then loop count and direction flag; unlike the plain
                // push, no color list is sent.
                var text = reader.ReadUTF8String();
                var loopNumber = reader.ReadInt32();
                var isLeftDirection = reader.ReadBoolean();
                module.OnPushAnnouncementRich(text, loopNumber, isLeftDirection);
            }
        }
    }

    public class PushAnnouncementEventArgs : EventArgs {
        public string[] Texts { get; set; }
        public string[] Colors { get; set; }
        public int LoopNumber { get; set; }
        public bool IsLeftDirection { get; set; }
    }

    public class PushAnnouncementRichEventArgs : EventArgs {
        public string Text { get; set; }
        public int LoopNumber { get; set; }
        public bool IsLeftDirection { get; set; }
    }
}
