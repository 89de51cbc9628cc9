/*
 * Keeps the client's artifact and seal model in step with the server and sends artifact requests.
 * Each request writes one Int32 into a packet for its command, sends it and releases it. The
 * nested handler registered at construction decodes five server commands and calls the
 * controller's overrides. The three result callbacks raise events, and equip also changes which
 * artifact is in use. The two sync callbacks either replace the model lists and attach templates
 * (First) or copy changed fields onto existing entries (Update). Handlers that touch Model need
 * the game controller, so the two-argument constructor must be used.
 */
using System;
using System.Linq;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Fight;
using DogSE.Client.Core;
using DogSE.Client.Core.Net;
using DogSE.Client.Core.Task;
using DogSE.Library.Log;
using DogSE.Library.Time;

namespace Adventure.Client.Logic.Controller.Artifact
{
    public class ArtifactController : BaseArtifactController
    {
        private readonly NetController nc;
        private readonly GameController controller;
        public ArtifactController(NetController net) {
            nc = net;
            // Registration happens here; with the two-argument constructor, the game controller is
            // assigned only after this returns.
            new ControllerPacketHandler(net, this);
        }
        NetState NetState { get { return nc.NetState; } }
        public void UnlockArtifactSeal(int sealId)
        {
            var msg = PacketWriter.AcquireContent(Cmd.CMD_UNLOCK_ARTIFACT_SEAL_REQUEST);
            // The payload is the seal id as one Int32.
            msg.Write(sealId);
            NetState.Send(msg);
            PacketWriter.ReleaseContent(msg);
        }

        public void EquipArtifact(int artifactId)
        {
            var msg = PacketWriter.AcquireContent(Cmd.CMD_EQUIP_ARTIFACT_REQUEST);
            // The payload is the artifact id as one Int32.
            msg.Write(artifactId);
            NetState.Send(msg);
            PacketWriter.ReleaseContent(msg);
        }

        public void UpgradeArtifact(int ingot)
        {
            var msg = PacketWriter.AcquireContent(Cmd.CMD_UPGRADE_ARTIFACT_REQUEST);
            // The payload is the ingot value as one Int32.
            msg.Write(ingot);
            NetState.Send(msg);
            PacketWriter.ReleaseContent(msg);
        }

        /// <summary>
        /// Only the three result commands raise events; the two sync commands update the model
        /// silently.
        /// </summary>
        public event EventHandler<UnlockArtifactSealEventArgs> UnlockArtifactSealResult;
        public event EventHandler<EquipArtifactResultEventArgs> EquipArtifactResult;
        public event EventHandler<UpgradeArtifactResultEventArgs> UpgradeArtifactResult;

        public ArtifactController(GameController gc, NetController nc)
            : this(nc) {
            controller = gc;
        }
        Client.Entity.EntityModel Model { get { return controller.Model; } }

        internal override void OnUnlockArtifactSealResult(UnlockArtifactSealResult result)
        {
            // The model is not changed here; seal fields are written only by
            // OnSyncArtifactSealStatus.
            if (UnlockArtifactSealResult != null)
                UnlockArtifactSealResult(this, new UnlockArtifactSealEventArgs
                {
                    Result = result,
                });
        }

        /// <summary>
        /// The local model is updated only on Success. The previously used artifact
        /// goes back to UnLock before the new one is marked Use, so at most one entry ends up as Use
        /// when the id is found.
        /// </summary>
        internal override void OnEquipArtifactResult(EquipArtifactResult result, int artifactId)
        {
            if (result == Client.Entity.Hero.EquipArtifactResult.Success)
            {
                // Worked case: re-equipping artifact 5 while 5 is in use first resets it to
                // UnLock, then finds it again and sets it back to Use. An id that is not in the
                // list leaves no artifact in use.
                var prev = Model.Artifact.Status.FirstOrDefault(o => o.Status == ArtifactStatusType.Use);
                if (prev != null)
                    prev.Status = ArtifactStatusType.UnLock;
                var newArtifact = Model.Artifact.Status.FirstOrDefault(o => o.ArtifactId == artifactId);
                if (newArtifact != null)
                    newArtifact.Status = ArtifactStatusType.Use;
            }

            // Raised for every result, after the model update on Success.
            if (EquipArtifactResult != null)
                EquipArtifactResult(this, new EquipArtifactResultEventArgs
                {
                    Result = result,
                });
        }

        internal override void OnUpgradeArtifactResult(UpgradeArtifactResult result, int addHP)
        {
            // AddHP goes to listeners only; nothing in the model changes here.
            if (UpgradeArtifactResult != null)
                UpgradeArtifactResult(this, new UpgradeArtifactResultEventArgs
                {
                    Result = result,
                    AddHP = addHP,
                });
        }

        internal override void OnSyncArtifactStatus(SyncType type, ArtifactStatus[] status)
        {
            // First replaces the whole list and Update only patches entries already present; any
            // other SyncType value changes nothing.
            if (type == SyncType.First)
            {
                Model.Artifact.Status.Clear();
                Model.Artifact.Status.AddRange(status);
                // ArtifactStatus is a reference type, so filling templates after AddRange changes
                // the same objects held in the model list.
                foreach (var s in status)
                {
                    var t = Templates.Artifacts.FirstOrDefault(o => o.Id == s.ArtifactId);
                    // If no template matches, ArtifactTemplate and Spell stay unset for that entry
                    // and nothing is logged.
                    if (t != null)
                    {
                        s.ArtifactTemplate = t;
                        s.Spell = Templates.GetSpellTemplate(t.SpellId);
                        // A missing spell is logged, but the entry is kept with Spell left null.
                        if (s.Spell == null)
                        {
                            Logs.Error(string.Format("artifact spell not find. artifact = {0} spellId = {1}",
                                                     s.ArtifactId, t.SpellId));
                        }
                    }
                }
            }
            if (type == SyncType.Update)
            {
                // Only Status is copied, so templates attached during First survive. Ids not
                // already in the list are ignored, so an Update cannot add artifacts.
                foreach (var s in status)
                {
                    var legacy = Model.Artifact.Status.FirstOrDefault(o => o.ArtifactId == s.ArtifactId);
                    if (legacy != null)
                        legacy.Status = s.Status;
                }
            }
        }

        internal override void OnSyncArtifactSealStatus(SyncType type, ArtifactSealStatus[] status)
        {
            if (type == SyncType.First)
            {
                Model.Artifact.SealStatus.Clear();
                Model.Artifact.SealStatus.AddRange(status);
                foreach (var s in status)
                    s.SealTemplate = Templates.ArtifactSeals.Where(o => o.SealId == s.SealId).ToArray();
            }
            if (type == SyncType.Update)
            {
                foreach (var s in status)
                {
                    var legacy = Model.Artifact.SealStatus.FirstOrDefault(o => o.SealId == s.SealId);
                    if (legacy != null)
                    {
                        // Count, Level and IsUnlock are copied, while the SealTemplate set during
                        // First is kept.
                        legacy.Count = s.Count;
                        legacy.Level = s.Level;
                        legacy.IsUnlock = s.IsUnlock;
                    }
                }
            }
        }

        class ControllerPacketHandler
        {
            public PacketHandlersBase PacketHandlerManager { get; set; }
            private BaseArtifactController module;
            public ControllerPacketHandler(NetController net, BaseArtifactController logic)
            {
                PacketHandlerManager = net.PacketHandlers;
                module = logic;
                // Five commands are registered, one per decoder below.
                PacketHandlerManager.Register(Cmd.CMD_UNLOCK_ARTIFACT_SEAL_RESULT, OnUnlockArtifactSealResult);
                PacketHandlerManager.Register(Cmd.CMD_EQUIP_ARTIFACT_RESULT, OnEquipArtifactResult);
                PacketHandlerManager.Register(Cmd.CMD_UPGRADE_ARTIFACT_RESULT, OnUpgradeArtifactResult);
                PacketHandlerManager.Register(Cmd.CMD_SYNC_ARTIFACT_STATUS, OnSyncArtifactStatus);
                PacketHandlerManager.Register(Cmd.CMD_SYNC_ARTIFACT_SEAL_STATUS, OnSyncArtifactSealStatus);
            }

            void OnUnlockArtifactSealResult(NetState netstate, PacketReader reader)
            {
                UnlockArtifactSealResult result = (UnlockArtifactSealResult)reader.ReadByte();
                module.OnUnlockArtifactSealResult(result);
            }

            void OnEquipArtifactResult(NetState netstate, PacketReader reader)
            {
                EquipArtifactResult result = (EquipArtifactResult)reader.ReadByte();
                int artifactId = reader.ReadInt32();
                module.OnEquipArtifactResult(result, artifactId);
            }

            void OnUpgradeArtifactResult(NetState netstate, PacketReader reader)
            {
                UpgradeArtifactResult result = (UpgradeArtifactResult)reader.ReadByte();
                int addHP = reader.ReadInt32();
                module.OnUpgradeArtifactResult(result, addHP);
            }

            void OnSyncArtifactStatus(NetState netstate, PacketReader reader)
            {
                // Layout: sync type byte, count, then that many entries of Int32 id and status
                // byte.
                SyncType type = (SyncType)reader.ReadByte();
                int cnt = reader.ReadInt32();
                ArtifactStatus[] status = new ArtifactStatus[cnt];
                for (int i = 0; i < cnt; i++)
                {
                    status[i] = ArtifactStatusReadProxy.Read(reader);
                }
                module.OnSyncArtifactStatus(type, status);
            }

            void OnSyncArtifactSealStatus(NetState netstate, PacketReader reader)
            {
                // Layout: sync type byte, count, then entries of Int32 seal id, boolean unlock
                // flag, Int32 level and Int32 count.
                SyncType type = (SyncType)reader.ReadByte();
                int cnt = reader.ReadInt32();
                ArtifactSealStatus[] status = new ArtifactSealStatus[cnt];
                for (int i = 0; i < cnt; i++)
                {
                    status[i] = ArtifactSealStatusReadProxy.Read(reader);
                }
                module.OnSyncArtifactSealStatus(type, status);
            }

            class ArtifactStatusReadProxy
            {
                public static ArtifactStatus Read(PacketReader reader)
                {
                    ArtifactStatus status = new ArtifactStatus();
                    status.ArtifactId = reader.ReadInt32();
                    status.Status = (ArtifactStatusType)reader.ReadByte();
                    return status;
                }
            }

            class ArtifactSealStatusReadProxy
            {
                public static ArtifactSealStatus Read(PacketReader reader)
                {
                    ArtifactSealStatus status = new ArtifactSealStatus();
                    status.SealId = reader.ReadInt32();
                    status.IsUnlock = reader.ReadBoolean();
                    status.Level = reader.ReadInt32();
                    status.Count = reader.ReadInt32();
                    return status;
                }
            }
        }
    }

    public class UnlockArtifactSealEventArgs : EventArgs
    {
        public UnlockArtifactSealResult Result { get; set; }
    }

    public class EquipArtifactResultEventArgs : EventArgs
    {
        /// <summary>
        /// Only Result is carried; the artifact id read from the equip packet is not passed to
        /// listeners.
        /// </summary>
        public EquipArtifactResult Result { get; set; }
    }

    public class UpgradeArtifactResultEventArgs : EventArgs
    {
        public UpgradeArtifactResult Result { get; set; }
        public int AddHP { get; set; }
    }
}
