/*
 * Keeps the client's arena model in step with the server and sends arena requests. Each request
 * acquires a packet for one command, writes any argument, sends it on the NetController's
 * connection and releases it. Incoming results are decoded by the nested handler registered at
 * construction and passed to the controller's overrides. These update Model.Arena where needed and
 * then raise a matching event. Model reads through the game controller, so the two-argument
 * constructor must be used before any handler that touches Model runs.
 */
using System;
using System.Linq;
using Adventure.Client.Entity.Arean;
using DogSE.Client.Core;
using DogSE.Client.Core.Net;
using DogSE.Client.Core.Task;
using DogSE.Library.Time;

namespace Adventure.Client.Logic.Controller.Arena
{
    public class ArenaController : BaseArenaController
    {
        private readonly GameController controller;
        private readonly NetController nc;
        public ArenaController(GameController gc, NetController nc)
            : this(nc) {
            controller = gc;
        }
        Client.Entity.EntityModel Model { get { return controller.Model; } }
        /// <summary>
        /// This is a full refresh: the target list is replaced, not merged. The server sends
        /// remaining seconds, and one extra second is added before the value becomes an absolute
        /// time; for example, lessRefreshTime 30 gives NowTime plus 31 seconds.
        /// </summary>
        internal override void OnSyncArena(FightTarget[] targets, int lessRefreshTime, int challengeCount)
        {
            Model.Arena.Targets.Clear();
            Model.Arena.Targets.AddRange(targets);
            Model.Arena.ChallengeCount = challengeCount;
            Model.Arena.NextRefreshTime = OneServer.NowTime.AddSeconds(lessRefreshTime + 1);
            // The event carries no data; listeners read the updated Model.Arena instead.
            if (SyncArena != null)
                SyncArena(this, new SyncArenaEventArgs());
        }
        internal override void OnChallengeResult(ChallengeResult result, int playerId, bool isWin)
        {
            // The model changes only on Success. The matching target's IsWin is set, and
            // ChallengeCount rises by one even when no target with that id is in the list. The
            // event below fires for every result.
            if (result == Client.Entity.Arean.ChallengeResult.Success)
            {
                var target = Model.Arena.Targets.FirstOrDefault(o => o.PlayerId == playerId);
                if (target != null)
                    target.IsWin = isWin;
                Model.Arena.ChallengeCount++;

            }
            if (ChallengeResult != null)
                ChallengeResult.Invoke(this, new ChallengeResultEventArgs
                {
                    Result = result,
                    TargetPlayerId = playerId,
                    IsWin = isWin,
                });
        }
        internal override void OnRefreshArenaResult(RefreshArenaResult result)
        {
            // Only forwards the outcome; the model's target list is not touched here.
            if (RefreshArenaResult != null)
                RefreshArenaResult.Invoke(this, new RefreshArenaResultEventArgs
                {
                    Result = result,
                });
        }
        internal override void OnCanRecieveArenaRewardResult(ArenaRewardStatus[] rewardRecords)
        {
            // The received array itself is stored, and the same reference is handed to listeners,
            // so changes made by either side are seen by both.
            Model.Arena.RewardRecords = rewardRecords;
            if (CanRecieveArenaRewardResult != null)
                CanRecieveArenaRewardResult.Invoke(this, new CanRecieveArenaRewardResultEventArgs
                {
                    Result = rewardRecords,
                });
        }
        public event EventHandler<SyncArenaEventArgs> SyncArena;
        public event EventHandler<ChallengeResultEventArgs> ChallengeResult;
        public event EventHandler<RefreshArenaResultEventArgs> RefreshArenaResult;
        public event EventHandler<CanRecieveArenaRewardResultEventArgs> CanRecieveArenaRewardResult;
        public ArenaController(NetController net)
        {
            nc = net;
            new ControllerPacketHandler(net, this);
        }
        NetState NetState { get { return nc.NetState; } }
        public void OpenArena() {
            // Sends the command with an empty body.
            var msg = PacketWriter.AcquireContent(Cmd.CMD_OPEN_ARENA_REQUEST);
            NetState.Send(msg);
            // The packet is released only after Send and must not be used after release.
            PacketWriter.ReleaseContent(msg);
        }

        public void Challenge(int plaeyrId) {
            var msg = PacketWriter.AcquireContent(Cmd.CMD_CHALLENG_REQUEST);
            // The payload is the target's player id as one Int32.
            msg.Write(plaeyrId);
            NetState.Send(msg);
            PacketWriter.ReleaseContent(msg);
        }

        public void RefreshArena(bool useIngot)
        {
            var msg = PacketWriter.AcquireContent(Cmd.CMD_REFRESH_ARENA_REQUEST);
            // The payload is a single boolean.
            msg.Write(useIngot);
            NetState.Send(msg);
            PacketWriter.ReleaseContent(msg);
        }

        public void RecieveArenaReward(int starIndex)
        {
            var msg = PacketWriter.AcquireContent(Cmd.CMD_RECIEVE_ARENA_REWARD_REQUEST);
            // The payload is the star index as one Int32.
            msg.Write(starIndex);
            NetState.Send(msg);
            PacketWriter.ReleaseContent(msg);
        }

        class ControllerPacketHandler
        {
            public PacketHandlersBase PacketHandlerManager { get; set; }
            private BaseArenaController module;
            public ControllerPacketHandler(NetController net, BaseArenaController logic)
            {
                PacketHandlerManager = net.PacketHandlers;
                module = logic;
                // Four commands are registered, one per decoder below.
                PacketHandlerManager.Register(Cmd.CMD_SYNC_ARENA, OnSyncArena);
                PacketHandlerManager.Register(Cmd.CMD_CHALLENG_RESULT, OnChallengeResult);
                PacketHandlerManager.Register(Cmd.CMD_REFRESH_ARENA_RESULT, OnRefreshArenaResult);
                PacketHandlerManager.Register(Cmd.CMD_CAN_RECIEVE_ARENA_REWARD_RESULT, OnCanRecieveArenaRewardResult);
            }
            void OnSyncArena(NetState netstate, PacketReader reader)
            {
                // Layout: target count, that many targets, seconds until refresh, then challenge
                // count.
                int cnt = reader.ReadInt32();
                FightTarget[] targets = new FightTarget[cnt];
                for (int i = 0; i < cnt; i++)
                {
                    targets[i] = FightTargetReadProxy.Read(reader);
                }
                int lessRefreshTime = reader.ReadInt32();
                int challengeCount = reader.ReadInt32();
                module.OnSyncArena(targets, lessRefreshTime, challengeCount);
            }

            void OnChallengeResult(NetState netstate, PacketReader reader)
            {
                // The byte is cast straight to the enum, so a value with no named member still
                // passes through.
                ChallengeResult result = (ChallengeResult)reader.ReadByte();
                int playerId = reader.ReadInt32();
                bool isWin = reader.ReadBoolean();
                module.OnChallengeResult(result, playerId, isWin);
            }

            void OnRefreshArenaResult(NetState netstate, PacketReader reader)
            {
                RefreshArenaResult result = (RefreshArenaResult)reader.ReadByte();
                module.OnRefreshArenaResult(result);
            }

            void OnCanRecieveArenaRewardResult(NetState netstate, PacketReader reader)
            {
                // Layout: count, then one byte per reward entry, each cast to ArenaRewardStatus;
                // an entry's array index is its position on the wire.
                int cnt = reader.ReadInt32();
                ArenaRewardStatus[] rewards = new ArenaRewardStatus[cnt];
                for (int i = 0; i < cnt; i++)
                {
                    rewards[i] = (ArenaRewardStatus)reader.ReadByte();
                }
                module.OnCanRecieveArenaRewardResult(rewards);
            }

            class FightTargetReadProxy
            {
                public static FightTarget Read(PacketReader reader)
                {
                    // Each target is read as Int32 id, UTF-8 name, Int32 icon, boolean win flag
                    // and Int32 HP, in this order.
                    FightTarget target = new FightTarget();
                    target.PlayerId = reader.ReadInt32();
                    target.PlayerName = reader.ReadUTF8String();
                    target.IconId = reader.ReadInt32();
                    target.IsWin = reader.ReadBoolean();
                    target.HP = reader.ReadInt32();
                    return target;
                }
            }
        }
    }
    public class SyncArenaEventArgs : EventArgs
    {
    }

    public class ChallengeResultEventArgs : EventArgs
    {
        /// <summary>
        /// The setters are internal, so only this assembly fills the args; subscribers only read
        /// them.
        /// </summary>
        public ChallengeResult Result { get; internal set; }
        public int TargetPlayerId { get; internal set; }
        public bool IsWin { get; internal set; }
    }

    public class RefreshArenaResultEventArgs : EventArgs
    {
        public RefreshArenaResult Result { get; internal set; }
    }

    public class CanRecieveArenaRewardResultEventArgs : EventArgs
    {
        public ArenaRewardStatus[] Result { get; internal set; }
    }
}
