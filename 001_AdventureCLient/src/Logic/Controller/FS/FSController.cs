/*
 * Client logic for the FS ranking and challenge feature. Public methods send requests as packets
 * with fixed ids through the NetController's NetState. The nested ControllerPacketHandler
 * registers decoders for reply ids on the same NetController, turns each packet into entities and
 * calls the matching internal override. Each override updates the shared Model.FSPlayer, which it
 * reaches through the GameController, and then raises a public event. The chained constructor
 * registers the handlers before controller is assigned, and Model needs controller to be set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DogSE.Client.Core.Net;
using DogSE.Client.Core.Task;
using Adventure.Client.Entity;
using Adventure.Client.Entity.FS;
using DogSE.Client.Core;
using Adventure.Client.Entity.Common;
using Adventure.Client.Logic.Controller.FS;

namespace Adventure.Client.Logic.Controller.FS
{
    /// <summary>
    /// 竞技场相关逻辑
    /// </summary>
    public partial class FSController : BaseFSController
    {
        /// <summary>
        /// Supplies the NetState used for every send, and the packet handler registry the decoders
        /// attach to.
        /// </summary>
        private NetController nc;

        /// <summary>
        /// The handler instance is not kept in a field. It is created only so that it registers its
        /// reply callbacks with net.PacketHandlers.
        /// </summary>
        public FSController(NetController net)
        {
            this.nc = net;
            new ControllerPacketHandler(net, this);
        }
        
        /// <summary>
        /// Read through nc on each call, so a send uses whatever NetState nc holds at that moment.
        /// </summary>
        private NetState NetState
        {
            get { return this.nc.NetState; }
        }

        /// <summary>
        /// 开启竞技场
        /// </summary>
        public void OpenFS()
        {
            // Request 2900 has no body. Each request acquires a writer, sends it and releases it
            // at once, so a writer must not be reused after ReleaseContent.
            PacketWriter pw = PacketWriter.AcquireContent(2900);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        /// <summary>
        /// 挑战 
        /// </summary>
        /// <param name="rank">排名</param>
        public void Challenge(int rank)
        {
            PacketWriter pw = PacketWriter.AcquireContent(2902);
            // The body is a single int32 rank. The server must read this layout.
            pw.Write(rank);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        /// <summary>
        /// 刷新竞技场玩家列表
        /// </summary>
        public void RefreshFSPlayer()
        {
            PacketWriter pw = PacketWriter.AcquireContent(2904);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        public void RecieveFSRankReward()
        {
            // Request 2906 is sent with an empty body.
            PacketWriter pw = PacketWriter.AcquireContent(2906);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }
        
        /// <summary>
        /// 增加挑战次数
        /// </summary>
        public void AddChallengeNum()
        {
            // Request 2908 is sent with an empty body. On a Success reply, OnAddChallengeNumResult
            // overwrites both counts in the model.
            PacketWriter pw = PacketWriter.AcquireContent(2908);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        /// <summary>
        /// 获取挑战战报奖励
        /// </summary>
        /// <param name="logId">战报ID</param>
        public void GetChallengeLogReward(int logId)
        {
            PacketWriter pw = PacketWriter.AcquireContent(2911);
            // The logId should be a LogId from BeChallengeLogs, because
            // OnGetChallengeLogRewardResult marks the log with that same id.
            pw.Write(logId);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

    }

    partial class FSController
    {
        /// <summary>
        /// 转换基类
        /// </summary>
        public FSController(GameController gc, NetController nc)
            : this(nc) 
        {
            // Runs after this(nc), so the packet handlers are already registered when controller
            // is set.
            this.controller = gc;
        }

        readonly GameController controller;

        /// <summary>
        /// Resolved through controller on every access. All the result handlers below depend on it,
        /// so the two-argument constructor is needed before they run.
        /// </summary>
        EntityModel Model
        {
            get { return this.controller.Model; }
        }

        /// <summary>
        /// Returns true when at least one log has IsGetReward false. tag starts true, turns false
        /// at the first unclaimed log, and is then negated. For example, [claimed, unclaimed,
        /// claimed] stops at index 1 and returns true. An empty list returns false.
        /// </summary>
        public bool CanGetDefenceReward()
        {
            var logs = this.Model.FSPlayer.BeChallengeLogs;
            bool tag = true;
            for (int i = 0; i < logs.Count; i++)
            {
                if (logs[i].IsGetReward == false)
                {
                    tag = false;
                    break;
                }
            }
            return !tag;
        }

        //竞技场信息
        internal override void OnSyncFS(FSPlayer fsPlayer)
        {
            // Fields are copied one by one into the existing FSPlayer instead of replacing it, so
            // code holding Model.FSPlayer keeps seeing current data. BeChallengeLogs is not
            // touched here.
            this.Model.FSPlayer.Rank = fsPlayer.Rank;
            this.Model.FSPlayer.HeightRank = fsPlayer.HeightRank;
            this.Model.FSPlayer.TodayBuyAddChallengeCount = fsPlayer.TodayBuyAddChallengeCount;
            this.Model.FSPlayer.CurrnetRewardRank = fsPlayer.CurrnetRewardRank;
            this.Model.FSPlayer.NextGetRankRewardTime = fsPlayer.NextGetRankRewardTime;
            this.Model.FSPlayer.LessChallengeCount = fsPlayer.LessChallengeCount;
            this.Model.FSPlayer.IsGetRankReward = fsPlayer.IsGetRankReward;

            this.Model.FSPlayer.FightPlayers.Clear();
            // Sorted ascending by Rank. For example, received ranks 15, 3, 8 are stored as 3, 8,
            // 15.
            this.Model.FSPlayer.FightPlayers.AddRange(fsPlayer.FightPlayers.OrderBy(o=>o.Rank));

            // Raised with empty args, so subscribers read the updated Model.FSPlayer directly.
            if (this.SyncFSData != null)
                SyncFSData(this, EventArgs.Empty);

        }

        internal override void OnSyncChallengeLogs(SyncType type, FSChallengeLog[] logs)
        {
            // First replaces the whole log list with what was received.
            if (type == SyncType.First)
            {
                this.Model.FSPlayer.BeChallengeLogs.Clear();
                this.Model.FSPlayer.BeChallengeLogs.AddRange(logs);
            }
            else if (type == SyncType.Add)
            {
                // The list is capped at 20. At exactly 20 entries, index 19 (the oldest) is
                // removed, then the new log is inserted at the front, which leaves 20. Only
                // logs[0] is taken from an Add sync, so the array must hold at least one entry.
                int ChallengeLogCount = 20;
                if (this.Model.FSPlayer.BeChallengeLogs.Count >= ChallengeLogCount)
                {
                    this.Model.FSPlayer.BeChallengeLogs.RemoveAt(ChallengeLogCount - 1);
                }
                this.Model.FSPlayer.BeChallengeLogs.Insert(0, logs[0]);
            }

            // Any other SyncType leaves the model unchanged, but the event is still raised.
            // Subscribers get the raw received array, not the model list.
            if (this.SyncChallengeLogs != null)
                this.SyncChallengeLogs(this, new SyncChallengeLogsEventArgs()
                {
                    SyncType = type,
                    Logs = logs
                });
        }

        internal override void OnChallengeResult(ChallengeResult result, int rank, bool isWin)
        {
            // Only Success uses a challenge and stores the rank sent by the server. isWin does not
            // affect the model and is only passed on.
            if (result == ChallengeResult.Success)
            {
                this.Model.FSPlayer.LessChallengeCount--;
                this.Model.FSPlayer.Rank = rank;
            }
            if (this.ChallengeRet != null)
                this.ChallengeRet(this, new ChallengeResultEventArgs()
                {
                    Result = result,
                    IsWin = isWin
                });
        }

        internal override void OnRefreshFSPlayerResult(RefreshFSResult result, FightTarget[] targets)
        {
            // The list is replaced whatever the result is. The event carries the unsorted array as
            // received, while the model holds the sorted copy.
            this.Model.FSPlayer.FightPlayers.Clear();
            this.Model.FSPlayer.FightPlayers.AddRange(targets.OrderBy(o => o.Rank));
            if (this.RefreshFSPlayerRet != null)
                this.RefreshFSPlayerRet(this, new RefreshFSPlayerResultEventArgs()
                {
                    Result = result,
                    Targets = targets
                });
        }

        internal override void OnAddChallengeNumResult(AddChallengeNumResult result,int lessChallengeCount,int todayBuyAddCount)
        {
            // On Success both counts are overwritten with the server's absolute values, not
            // incremented locally.
            if (result == AddChallengeNumResult.Success)
            {
                this.Model.FSPlayer.TodayBuyAddChallengeCount = todayBuyAddCount;
                this.Model.FSPlayer.LessChallengeCount = lessChallengeCount;
            }
            if (this.AddChallengeNumRet != null)
                this.AddChallengeNumRet(this, new AddChallengeNumResultEventArgs()
                {
                    Result = result
                });
        }

        internal override void OnUpdateMaxRank(int rank, int oldHightRank, int getIngot)
        {
            // HeightRank takes the new rank unconditionally. oldHightRank and getIngot are only
            // forwarded to subscribers.
            this.Model.FSPlayer.HeightRank = rank;

            if (this.UpdateMaxRank != null)
                this.UpdateMaxRank(this, new UpdateMaxRankEventArgs
                {
                    OldHightRank = oldHightRank,
                    Rank = rank,
                    GetIngot = getIngot
                });
        }

        /// <summary>
        /// Every event in this class is raised after its handler has updated the model, so
        /// subscribers see the new state.
        /// </summary>
        public event EventHandler<ChallengeResultEventArgs> ChallengeRet;

        public event EventHandler<RefreshFSPlayerResultEventArgs> RefreshFSPlayerRet;

        public event EventHandler<SyncChallengeLogsEventArgs> SyncChallengeLogs;

        public event EventHandler SyncFSData;

        public event EventHandler<AddChallengeNumResultEventArgs> AddChallengeNumRet;

        public event EventHandler<UpdateMaxRankEventArgs> UpdateMaxRank;
        
        internal override void OnGetChallengeLogRewardResult(GetChallengeLogRewardResultType result, int logId)
        {
            if (result == GetChallengeLogRewardResultType.Success)
            {
                // If no log has this LogId, for example because it was trimmed by the 20-entry
                // cap, the model is unchanged but the event is still raised.
                FSChallengeLog log = this.Model.FSPlayer.BeChallengeLogs
                    .FirstOrDefault(o => o.LogId == logId);
                if (log != null)
                {
                    log.IsGetReward = true;
                }
            }
            if (this.GetChallengeLogRewardRet != null)
                this.GetChallengeLogRewardRet(this, new GetChallengeLogRewardEventArgs
                {
                   Result = result, LogId = logId
                });
        }

        public event EventHandler<GetChallengeLogRewardEventArgs> GetChallengeLogRewardRet;

        public event EventHandler<RecieveFSRankRewardResultEventArgs> RecieveFSRankRewardRet;
        
        internal override void OnRecieveFSRankRewardResult(RecieveFSRankRewardResultType result)
        {
            // Only Success sets the flag. Here nothing clears it; only OnSyncFS overwrites it from
            // server data.
            if (result == RecieveFSRankRewardResultType.Success)
                this.Model.FSPlayer.IsGetRankReward = true;
            if (this.RecieveFSRankRewardRet != null)
                this.RecieveFSRankRewardRet(this, new RecieveFSRankRewardResultEventArgs()
                {
                    Result = result
                });
        }

        /// <summary>
        /// Decodes replies and forwards them to BaseFSController overrides. A new reply type needs
        /// both a Register call and a decoder here, plus an override in the controller.
        /// </summary>
        class ControllerPacketHandler
        {
            public ControllerPacketHandler(NetController net, BaseFSController logic)
            {
                this.PacketHandlerManager = net.PacketHandlers;
                this.module = logic;

                // Eight reply ids, each bound to one decoder method below.
                PacketHandlerManager.Register(2901, OnSyncFS);
                PacketHandlerManager.Register(2913, OnSyncChallengeLogs);
                PacketHandlerManager.Register(2903, OnChallengeResult);
                PacketHandlerManager.Register(2905, OnRefreshFSPlayerResult);
                PacketHandlerManager.Register(2910, OnAddChallengeNumResult);
                PacketHandlerManager.Register(2912, OnGetChallengeLogRewardResult);
                PacketHandlerManager.Register(2914, OnUpdateMaxRank);
                PacketHandlerManager.Register(2907, OnRecieveFSRankRewardResult);
            }

            public PacketHandlersBase PacketHandlerManager { get; set; }

            private BaseFSController module;

            #region 数据包处理

            /// <summary>
            /// Each decoder reads fields in the exact order the server wrote them. Any mismatch
            /// shifts every later field.
            /// </summary>
            private void OnSyncFS(NetState netstate, PacketReader reader)
            {
                FSPlayer fsPlayer = FSPlayerReadProxy.Read(reader);

                module.OnSyncFS(fsPlayer);
            }

            private void OnSyncChallengeLogs(NetState netstate, PacketReader reader)
            {
                // The layout is a byte sync type, an int32 count, then count log records. A count
                // of 0 gives an empty array. A negative count makes the array allocation throw.
                var syncType = (SyncType)reader.ReadByte();
                int count = reader.ReadInt32();
                FSChallengeLog[] logs = new FSChallengeLog[count];
                for (int i = 0; i < count; i++)
                {
                    logs[i] = FSChallengeLogReadProxy.Read(reader);
                }
                module.OnSyncChallengeLogs(syncType, logs);
            }

            private void OnChallengeResult(NetState netstate, PacketReader reader)
            {
                // The layout is a byte result, an int32 rank and a boolean win flag.
                var result = (ChallengeResult)reader.ReadByte();
                var rank = reader.ReadInt32();
                var isWin = reader.ReadBoolean();
                module.OnChallengeResult(result, rank, isWin);
            }

            private void OnRefreshFSPlayerResult(NetState netstate, PacketReader reader)
            {
                // The layout is a byte result, an int32 count, then count target records.
                var result = (RefreshFSResult)reader.ReadByte();
                int count = reader.ReadInt32();
                FightTarget[] targets = new FightTarget[count];
                for (int i = 0; i < count; i++)
                {
                    targets[i] = FightTargetReadProxy.Read(reader);
                }
                module.OnRefreshFSPlayerResult(result, targets);
            }

            private void OnAddChallengeNumResult(NetState netstate, PacketReader reader)
            {
                // The layout is a byte result, then the int32 remaining challenge count and the
                // int32 count bought today.
                var result = (AddChallengeNumResult)reader.ReadByte();
                var lessChallengeCount = reader.ReadInt32();
                var todayBuyAddCount = reader.ReadInt32();
                module.OnAddChallengeNumResult(result, lessChallengeCount, todayBuyAddCount);
            }

            private void OnGetChallengeLogRewardResult(NetState netstate, PacketReader reader)
            {
                var result = (GetChallengeLogRewardResultType)reader.ReadByte();
                int logId = reader.ReadInt32();
                module.OnGetChallengeLogRewardResult(result, logId);
            }

            private void OnUpdateMaxRank(NetState netstate, PacketReader reader)
            {
                // Three int32 values, read in the order rank, old highest rank, ingot amount.
                int rank = reader.ReadInt32();
                var oldHightRank = reader.ReadInt32();
                var getIngot = reader.ReadInt32();

                module.OnUpdateMaxRank(rank, oldHightRank, getIngot);
            }

            private void OnRecieveFSRankRewardResult(NetState netstate, PacketReader reader)
            {
                // The body is a single result byte.
                var result = (RecieveFSRankRewardResultType)reader.ReadByte();

                module.OnRecieveFSRankRewardResult(result);
            }

            #endregion

            #region 数据包读取器

            /// <summary>
            /// Reads one FightTarget as int32 id, UTF-8 name, int32 icon, int32 HP and int32 rank.
            /// FSPlayerReadProxy reuses it for its nested list.
            /// </summary>
            class FightTargetReadProxy
            {
                public static FightTarget Read(PacketReader reader)
                {
                    FightTarget target = new FightTarget();

                    target.PlayerId = reader.ReadInt32();
                    target.PlayerName = reader.ReadUTF8String();
                    target.IconId = reader.ReadInt32();
                    target.HP = reader.ReadInt32();
                    target.Rank = reader.ReadInt32();

                    return target;
                }
            }

            class FSPlayerReadProxy
            {
                public static FSPlayer Read(PacketReader reader)
                {
                    FSPlayer fsPlayer = new FSPlayer();

                    // The order here differs from the copy order in OnSyncFS. This read order is
                    // the wire order. The target list follows, and the reward time comes last.
                    fsPlayer.HeightRank = reader.ReadInt32();
                    fsPlayer.Rank = reader.ReadInt32();
                    fsPlayer.LessChallengeCount = reader.ReadInt32();
                    fsPlayer.TodayBuyAddChallengeCount = reader.ReadInt32();
                    fsPlayer.IsGetRankReward = reader.ReadBoolean();
                    fsPlayer.CurrnetRewardRank = reader.ReadInt32();

                    fsPlayer.FightPlayers= new List<FightTarget>();
                    int count = reader.ReadInt32();
                    for (int i = 0; i < count; i++)
                    {
                        FightTarget target = FightTargetReadProxy.Read(reader);
                        fsPlayer.FightPlayers.Add(target);
                    }

                    // The int64 value is passed to DateTime(long) as ticks. For example, 0 yields
                    // DateTime.MinValue.
                    fsPlayer.NextGetRankRewardTime = new DateTime(reader.ReadLong64());

                    return fsPlayer;
                }
            }

            /// <summary>
            /// Reads one log as int32 LogId, int32 PlayerId, UTF-8 name, int32 icon, bool win,
            /// int32 level, int32 before and after ranks, bool reward flag, and an int64 tick time.
            /// </summary>
            class FSChallengeLogReadProxy
            {
                public static FSChallengeLog Read(PacketReader reader)
                {
                    FSChallengeLog log = new FSChallengeLog();

                    log.LogId = reader.ReadInt32();
                    log.PlayerId = reader.ReadInt32();
                    log.Name=reader.ReadUTF8String();
                    log.IconId = reader.ReadInt32();
                    log.ChallengeWin = reader.ReadBoolean();
                    log.Level = reader.ReadInt32();
                    log.BeforeRank = reader.ReadInt32();
                    log.AfterRank = reader.ReadInt32();
                    log.IsGetReward = reader.ReadBoolean();
                    log.LogTime = new DateTime(reader.ReadLong64());

                    return log;
                }
            }

            #endregion
        }

    }
}
