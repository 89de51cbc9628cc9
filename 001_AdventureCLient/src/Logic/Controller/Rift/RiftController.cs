/*
 * Keeps the player's rift state in the shared entity model up to date from server packets and
 * exposes rift actions as outgoing packets. The constructor taking a GameController chains to the
 * network constructor, which registers a nested packet handler. The GameController is stored
 * afterwards and supplies Model, which the sync and reset callbacks write into. Sync packets
 * update the model without raising events, while switch, event and reset results are forwarded to
 * subscribers. Nested read proxies decode nested structures: a player record contains a level, and
 * a level contains a counted list of events.
 */
using System;
using System.Collections.Generic;
using Adventure.Client.Entity.Rift;
using Adventure.Client.Entity.Template;
using DogSE.Client.Core;
using DogSE.Client.Core.Net;
using DogSE.Client.Core.Task;
using DogSE.Library.Log;

namespace Adventure.Client.Logic.Controller.Rift {
    public class RiftController : BaseRiftController {

        private readonly GameController controller;

        private DogSE.Client.Core.NetController nc;

        /// <summary>
        /// Handler registration happens in the chained constructor before controller is assigned;
        /// Model is only read later, when a packet callback runs.
        /// </summary>
        public RiftController(GameController gc, DogSE.Client.Core.NetController nc)
            : this(nc) {
            controller = gc;
        }

        /// <summary>
        /// Resolves to the GameController's model on each access rather than caching it.
        /// </summary>
        private Adventure.Client.Entity.EntityModel Model {
            get { return controller.Model; }
        }

        #region overrideFunctions

        public event EventHandler<RiftEventResultEventArgs> RiftResultEvent;
        public event EventHandler<ResetRiftResultEventArgs> ResetRiftResultEvent;
        public event EventHandler<SwitchRiftLevelEventArgs> SwitchRiftLevelEvent;

        /// <summary>
        /// Copies the current level, reset count and next refresh time into the existing model
        /// object instead of replacing it, so references held elsewhere to Model.PlayerGameRift
        /// keep seeing the update. The packet's Id is not copied. A null record leaves the model
        /// untouched.
        /// </summary>
        internal override void OnSyncGameRiftData(PlayerGameRift riftData) {
            if (riftData != null) {
                Model.PlayerGameRift.CurrentRiftGameLevel = riftData.CurrentRiftGameLevel;
                Model.PlayerGameRift.AlreadyResetRiftNum = riftData.AlreadyResetRiftNum;
                Model.PlayerGameRift.NextRefreshTime = riftData.NextRefreshTime;
            }
        }

        /// <summary>
        /// Replaces only the current level; a null level is ignored.
        /// </summary>
        internal override void OnSyncCurrentRiftData(RiftGameLevel riftLevel) {
            if (riftLevel != null) {
                Model.PlayerGameRift.CurrentRiftGameLevel = riftLevel;
            }
        }

        internal override void OnSwitchCurrentRiftLevelResult(
            SwitchRiftLevelResultType result) {
            if (this.SwitchRiftLevelEvent != null) {
                this.SwitchRiftLevelEvent(this, new SwitchRiftLevelEventArgs { Result = result });
            }
        }

        internal override void OnRiftEventResult(RiftEventResultType result, int riftLevelId, int eventId) {
            if (this.RiftResultEvent != null) {
                this.RiftResultEvent(this,
                    new RiftEventResultEventArgs
                    {
                        Result = result,
                        RiftLevelId = riftLevelId,
                        EventId = eventId
                    });
            }
        }

        /// <summary>
        /// Updates the stored reset count only when the server reports a positive value, so a zero
        /// leaves the previous count in place. The event is raised whether or not the model
        /// changed.
        /// </summary>
        internal override void OnResetGameRiftDataResult(
            ResetRiftResultType result, int alreadyResetNum) {

            if (alreadyResetNum > 0) {
                Model.PlayerGameRift.AlreadyResetRiftNum = alreadyResetNum;
            }

            if (ResetRiftResultEvent != null) {
                ResetRiftResultEvent(this, new ResetRiftResultEventArgs { Result = result });
            }
        }

        #endregion

        /// <summary>
        /// Stores the connection before creating the handler, whose constructor registers five
        /// packet ids with net.PacketHandlers.
        /// </summary>
        public RiftController(NetController net) {
            nc = net;
            new ControllerPacketHandler(net, this);
        }

        private NetState NetState {
            get { return nc.NetState; }
        }

        #region sendPacket

        /// <summary>
        /// The body is two Int32 values in order: the rift id, then the event id.
        /// </summary>
        public void TriggerRiftEvent(int RiftId, int event_id) {
            PacketWriter pw = PacketWriter.AcquireContent(0xc1d);
            pw.Write(RiftId);
            pw.Write(event_id);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        /// <summary>
        /// The body is the ingot value followed by the target reset count, both Int32.
        /// </summary>
        public void ResetGameRiftData(int ingot, int TargetResetRiftNum) {
            PacketWriter pw = PacketWriter.AcquireContent(0xc1e);
            pw.Write(ingot);
            pw.Write(TargetResetRiftNum);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }
        
        public void SwitchCurrentRiftLevel(int TargetRiftId) {
            // Uses the same packet id, 0xc24, as the switch-result handler registered below.
            PacketWriter pw = PacketWriter.AcquireContent(0xc24);
            pw.Write(TargetRiftId);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        #endregion

        #region packetHandler
        private class ControllerPacketHandler {

            private BaseRiftController module;

            public ControllerPacketHandler(NetController net, BaseRiftController logic) {
                this.PacketHandlerManager = net.PacketHandlers;
                module = logic;

                this.PacketHandlerManager.Register(0xc1f, this.OnSyncGameRiftData);
                this.PacketHandlerManager.Register(0xc23, this.OnSyncCurrentRiftData);
                this.PacketHandlerManager.Register(0xc24, this.OnSwitchCurrentRiftLevelResult);
                this.PacketHandlerManager.Register(0xc21, this.OnRiftEventResult);
                this.PacketHandlerManager.Register(0xc22, this.OnResetGameRiftDataResult);
            }

            public PacketHandlersBase PacketHandlerManager { get; set; }

            /// <summary>
            /// Each handler reads its packet fully and in field order before calling the
            /// controller's override.
            /// </summary>
            private void OnSyncGameRiftData(NetState netstate, PacketReader reader) {
                var riftData = PlayerGameRiftReadProxy.Read(reader);
                module.OnSyncGameRiftData(riftData);
            }

            private void OnSyncCurrentRiftData(NetState netstate, PacketReader reader) {
                var currentRiftData = RiftGameLevelReadProxy.Read(reader);
                module.OnSyncCurrentRiftData(currentRiftData);
            }

            private void OnSwitchCurrentRiftLevelResult(NetState netstate, PacketReader reader) {
                var result = (SwitchRiftLevelResultType) reader.ReadByte();
                module.OnSwitchCurrentRiftLevelResult(result);
            }

            /// <summary>
            /// Wire layout: a result byte, the rift level id, then the event id.
            /// </summary>
            private void OnRiftEventResult(NetState netstate, PacketReader reader) {
                var result = (RiftEventResultType)reader.ReadByte();
                var RiftId = reader.ReadInt32();
                var event_id = reader.ReadInt32();
                module.OnRiftEventResult(result, RiftId, event_id);
            }

            /// <summary>
            /// Wire layout: a result byte, then the reset count as Int32. How a zero count is
            /// treated is decided in the override.
            /// </summary>
            private void OnResetGameRiftDataResult(NetState netstate, PacketReader reader) {
                var result = (ResetRiftResultType) reader.ReadByte();
                var alreadyResetNum = reader.ReadInt32();
                module.OnResetGameRiftDataResult(result, alreadyResetNum);
            }

            private class RiftEventReadProxy {
                public static RiftEvent Read
                (PacketReader reader) {
                    var entity = new RiftEvent();
                    entity.Id = reader.ReadInt32();
                    entity.EventId = reader.ReadInt32();
                    entity.RewardId = reader.ReadInt32();
                    entity.IsFinished = reader.ReadBoolean();
                    entity.Hp = reader.ReadInt32();
                    return entity;
                }

            }

            /// <summary>
            /// Layout: id, UTF-8 name, color id, scene id, an Int32 event count, then that many
            /// events. A count of zero gives an empty but non-null EventList.
            /// </summary>
            private class RiftGameLevelReadProxy {
                public static RiftGameLevel Read
                (PacketReader reader) {
                    var entity = new RiftGameLevel();
                    entity.Id = reader.ReadInt32();
                    entity.GameLevelName = reader.ReadUTF8String();
                    entity.RiftColorId = reader.ReadInt32();
                    entity.SceneId = reader.ReadInt32();

                    entity.EventList = new List<RiftEvent>();
                    var riftevent_count = reader.ReadInt32();
                    for (var i = 0; i < riftevent_count; i++) {
                        var riftevent = RiftEventReadProxy.Read(reader);
                        entity.EventList.Add(riftevent);
                    }

                    return entity;
                }
            }

            /// <summary>
            /// The embedded level is read in the middle of the record, so the remaining fields
            /// follow the level's variable-length event list.
            /// </summary>
            private class PlayerGameRiftReadProxy {
                public static PlayerGameRift Read
                (PacketReader reader) {
                    var entity = new PlayerGameRift();
                    entity.Id = reader.ReadInt32();
                    entity.CurrentRiftGameLevel = RiftGameLevelReadProxy.Read(reader);
                    entity.AlreadyResetRiftNum = reader.ReadInt32();
                    // The Int64 is used as DateTime ticks, that is 100-nanosecond units from
                    // 0001-01-01, with an unspecified kind.
                    entity.NextRefreshTime = new DateTime(reader.ReadLong64());
                    return entity;
                }
            }
        }



        #endregion

    }


    #region EventArgs

    /// <summary>
    /// Uses public fields rather than properties. RiftLevelId holds the rift id read from the
    /// packet.
    /// </summary>
    public class RiftEventResultEventArgs : System.EventArgs {
        public RiftEventResultType Result;
        public int RiftLevelId;
        public int EventId;
    }

    public class ResetRiftResultEventArgs : System.EventArgs {
        public ResetRiftResultType Result;
    }

    public class SwitchRiftLevelEventArgs : System.EventArgs {
        public SwitchRiftLevelResultType Result;
    }

    #endregion
}
