/*
 * Keeps the player's achievement records in EntityModel in step with the server and lets UI code
 * query them. Outgoing requests are written as packets with ids from the Net enum. The nested
 * ControllerPacketHandler registers for the reply ids, parses each packet and calls the internal
 * overrides on this object. A sync reply replaces every record, an update packet merges changes
 * into the existing ones, and a reward reply is only forwarded. Each step raises its event only
 * when someone is subscribed. Query methods filter Model.Player.AchievementRecords by template
 * type or by CollectPoint condition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity;
using Adventure.Client.Entity.Achievements;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Template;
using Adventure.Client.Logic.Controller.Achievement;
using DogSE.Client.Core;
using DogSE.Client.Core.Net;
using DogSE.Client.Core.Task;

namespace Adventure.Client.Logic.Controller.Achievement
{
    public class AchievementController : BaseAchievementController
    {
        #region event
        public event EventHandler<EventArgs> SyncAchievementsEvent;
        public event EventHandler<UpdateAchievementEventArgs> UpdateAchievementEvent;
        public event EventHandler<ChangeAchievementEventArgs> NewAchievementEvent;
        public event EventHandler<ChangeAchievementEventArgs> FinishAchievementEvent;
        public event EventHandler<RecieveAchievementsEventArgs> RecieveAchievementsEvent;
        #endregion

        #region constructor
        /// <summary>
        /// Source of Model; only the two-argument constructor assigns it, so an instance built with
        /// just a NetController throws NullReferenceException on any Model access.
        /// </summary>
        private readonly GameController controller;
        /// <summary>
        /// Id saved by RecieveAchievementReward for GetLastRecieveLog; 0 until the first call.
        /// </summary>
        private int lastRecieveAchievementTemplateId;

        /// <summary>
        /// Chains to the NetController constructor first, which stores the connection and registers
        /// packet handlers, then stores the game controller.
        /// </summary>
        public AchievementController(GameController gc, NetController nc) : this(nc)
        {
            controller = gc;
        }

        private EntityModel Model
        {
            get { return controller.Model; }
        }

        #endregion

        #region Handler Logic

        /// <summary>
        /// Full replacement: all records are cleared before the received ones are added, each with
        /// its template looked up by TemplateId. A null array leaves the list empty, and duplicate
        /// TemplateIds are kept as separate entries. The two refresh times are stored, then
        /// SyncAchievementsEvent fires if anyone subscribed.
        /// </summary>
        internal override void OnSyncAchievementsResult(AchievementLog[] achievements, DateTime nextRefreshDayAchievementTime, DateTime nextRefreshWeekAchievementTime)
        {
            Model.Player.AchievementRecords.Clear();

            if (achievements != null) {
                foreach (var AchievementLog in achievements) {
                    AchievementLog.Template = Templates.GetAchievementTemplate(AchievementLog.TemplateId);
                    Model.Player.AchievementRecords.Add(AchievementLog);
                }
            }

            Model.Player.NextRefreshDayAchievementTime = nextRefreshDayAchievementTime;
            Model.Player.NextRefreshWeekAchievementTime = nextRefreshWeekAchievementTime;

            if (SyncAchievementsEvent != null) {
                SyncAchievementsEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Remembers the id before sending so GetLastRecieveLog can report it; calling
        /// RecieveAchievements directly skips this.
        /// </summary>
        public void RecieveAchievementReward(int achievementTemplateId)
        {
            lastRecieveAchievementTemplateId = achievementTemplateId;
            RecieveAchievements(achievementTemplateId);
        }

        /// <summary>
        /// Returns null if no template matches the remembered id, including before any reward
        /// request, when the id is still 0, unless a template uses Id 0.
        /// </summary>
        public AchievementTemplate GetLastRecieveLog()
        {
            return Templates.AchievementTemplate.FirstOrDefault(o => o.Id == lastRecieveAchievementTemplateId);
        }

        /// <summary>
        /// Only forwards the result to subscribers; no record is changed here.
        /// </summary>
        internal override void OnRecieveAchievementsResult(RecieveAchievementsResult result)
        {
            if (RecieveAchievementsEvent != null) {
                RecieveAchievementsEvent(this, new RecieveAchievementsEventArgs() { Result = result });
            }
        }

        /// <summary>
        /// Merges pushed changes into the stored records by TemplateId. A known record keeps its
        /// object and template and gets the new status and count, and the count difference is
        /// logged: stored 3 and received 5 gives 2. An unknown record gets its template and is
        /// appended. If the record list is null, nothing is merged and no event fires.
        /// </summary>
        internal override void OnUpdateAchievement(AchievementLog[] achievementLogs)
        {
            var changeData = new List<AchievementLog>();
            var newData = new List<AchievementLog>();
            var finishData = new List<AchievementLog>();
            var changCountData = new List<int>();
            if (Model.Player.AchievementRecords != null) {
                foreach (var achievement in achievementLogs) {
                    // If duplicates exist, FirstOrDefault matches only the first record with this
                    // TemplateId.
                    var log = Model.Player.AchievementRecords.FirstOrDefault(o => o.TemplateId == achievement.TemplateId);

                    if (log != null) {
                        // Taken before TotalCount is overwritten; changCountData stays
                        // index-aligned with changeData.
                        changCountData.Add(achievement.TotalCount - log.TotalCount);
                        log.Status = achievement.Status;
                        log.TotalCount = achievement.TotalCount;
                        changeData.Add(log);
                        // A finished record appears both in the change list and in the finish
                        // list.
                        if (log.Status == AchievementStatus.Finish) finishData.Add(log);
                    }
                    else {
                        // New records are reported only through NewAchievementEvent, whatever
                        // their status.
                        achievement.Template = Templates.GetAchievementTemplate(achievement.TemplateId);
                        Model.Player.AchievementRecords.Add(achievement);
                        newData.Add(achievement);
                    }
                }
            }


            // Events fire in the order update, new, finish, each only when it has subscribers and
            // a non-empty list.
            if (UpdateAchievementEvent != null && changeData.Count > 0)
                UpdateAchievementEvent(this, new UpdateAchievementEventArgs() { UpdateData = changeData.ToArray(), ChangeCount = changCountData.ToArray() });

            if (NewAchievementEvent != null && newData.Count > 0)
                NewAchievementEvent(this, new ChangeAchievementEventArgs() { UpdateData = newData.ToArray() });

            if (FinishAchievementEvent != null && finishData.Count > 0)
                FinishAchievementEvent(this, new ChangeAchievementEventArgs() { UpdateData = finishData.ToArray() });

        }

        #endregion

        #region constructor
        /// <summary>
        /// Registers this controller's packet handlers on the connection; the handler object is not
        /// kept in a field.
        /// </summary>
        public AchievementController(NetController net)
        {
            nc = net;
            new ControllerPacketHandler(net, this);
        }
        #endregion

        #region Request
        /// <summary>
        /// RequestAchievements and RecieveAchievements are sent; AchievementResult,
        /// RecieveAchievementsResult and UpdateAchievement are the incoming ids registered below.
        /// </summary>
        private enum Net : ushort
        {
            RequestAchievements = 2201,
            AchievementResult = 2202,
            RecieveAchievements = 2203,
            RecieveAchievementsResult = 2204,
            UpdateAchievement = 2205,
        }

        private NetController nc;
        private NetState NetState
        {
            get { return nc.NetState; }
        }
        public void GetAchievements()
        {
            // The request has no body beyond its id, and the content buffer is released after
            // Send.
            var content = PacketWriter.AcquireContent((ushort)Net.RequestAchievements);
            NetState.Send(content);
            PacketWriter.ReleaseContent(content);
        }

        public void RecieveAchievements(int achievementId)
        {
            var content = PacketWriter.AcquireContent((ushort)Net.RecieveAchievements);
            // The body is the single int id.
            content.Write(achievementId);
            NetState.Send(content);
            PacketWriter.ReleaseContent(content);
        }

        #endregion

        #region Get Achievement

        /// <summary>
        /// Returns one list per collect-point slot, each sorted by OrderId. Arena yields two lists
        /// indexed by the int values of Courage and Champion, which therefore must be 0 and 1. The
        /// other handled modules yield one list at index 0. Returns null for any other module or
        /// when the record list is null.
        /// </summary>
        public List<AchievementLog>[] GetAchievementsForArtifact(ArtifactModuleTypes module)
        {
            List<AchievementLog>[] result = null;
            if (Model.Player.AchievementRecords != null) {
                IEnumerable<AchievementLog> achievementLogs;
                switch (module) {
                    case ArtifactModuleTypes.Arena:
                        result = new List<AchievementLog>[2];
                        achievementLogs = Model.Player.AchievementRecords.Where(o => o.ConditionType == ConditionTypes.CollectPoint && o.ConditionId == (int)CollectPointTypes.Courage);
                        result[(int)CollectPointTypes.Courage] = achievementLogs.OrderBy(o => o.OrderId).ToList();

                        achievementLogs = Model.Player.AchievementRecords.Where(o => o.ConditionType == ConditionTypes.CollectPoint && o.ConditionId == (int)CollectPointTypes.Champion);
                        result[(int)CollectPointTypes.Champion] = achievementLogs.OrderBy(o => o.OrderId).ToList();
                        break;
                    case ArtifactModuleTypes.Mining:
                        result = new List<AchievementLog>[1];
                        achievementLogs = Model.Player.AchievementRecords.Where(o => o.ConditionType == ConditionTypes.CollectPoint && o.ConditionId == (int)CollectPointTypes.Strength);
                        result[0] = achievementLogs.OrderBy(o => o.OrderId).ToList();
                        break;
                    case ArtifactModuleTypes.Friends:
                        result = new List<AchievementLog>[1];
                        achievementLogs = Model.Player.AchievementRecords.Where(o => o.ConditionType == ConditionTypes.CollectPoint && o.ConditionId == (int)CollectPointTypes.Friends);
                        result[0] = achievementLogs.OrderBy(o => o.OrderId).ToList();
                        break;
                    case ArtifactModuleTypes.UpgradeWeapon:
                        result = new List<AchievementLog>[1];
                        achievementLogs = Model.Player.AchievementRecords.Where(o => o.ConditionType == ConditionTypes.CollectPoint && o.ConditionId == (int)CollectPointTypes.Forge);
                        result[0] = achievementLogs.OrderBy(o => o.OrderId).ToList();
                        break;

                    default:
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Single-list variant: Arena1 and Arena2 pick Courage and Champion separately. Lists keep
        /// record order without sorting by OrderId, and an empty list, never null, is returned for
        /// other modules or a null record list.
        /// </summary>
        public List<AchievementLog> GetAchievementsForArtifact2(ArtifactModuleTypes module)
        {
            if (Model.Player.AchievementRecords != null) {
                switch (module) {
                    case ArtifactModuleTypes.Arena1:
                        return GetAchievementsForArtifact(CollectPointTypes.Courage);
                    case ArtifactModuleTypes.Arena2:
                        return GetAchievementsForArtifact(CollectPointTypes.Champion);
                    case ArtifactModuleTypes.Mining:
                        return GetAchievementsForArtifact(CollectPointTypes.Strength);
                    case ArtifactModuleTypes.Friends:
                        return GetAchievementsForArtifact(CollectPointTypes.Friends);

                    case ArtifactModuleTypes.UpgradeWeapon:
                        return GetAchievementsForArtifact(CollectPointTypes.Forge);

                    default:
                        break;
                }
            }
            return new List<AchievementLog>();
        }

        /// <summary>
        /// Filters CollectPoint records whose ConditionId equals the enum's int value; the caller
        /// checks that the record list is not null.
        /// </summary>
        private List<AchievementLog> GetAchievementsForArtifact(CollectPointTypes type)
        {
            return Model.Player.AchievementRecords.Where(o => o.ConditionType == ConditionTypes.CollectPoint && o.ConditionId == (int)type).ToList();
        }

        /// <summary>
        /// These filters read Template on every record, so a record without a template throws; each
        /// call returns a new array.
        /// </summary>
        public AchievementLog[] GetDayAchievements()
        {
            return Model.Player.AchievementRecords.Where(o => o.Template.AchievementType == AchievementTypes.DayCircle).ToArray();
        }

        public AchievementLog[] GetOnceAchievements()
        {
            return Model.Player.AchievementRecords.Where(o => o.Template.AchievementType == AchievementTypes.Once).ToArray();
        }

        public AchievementLog[] GetManyDayCircleAchievements()
        {
            return Model.Player.AchievementRecords.Where(o => o.Template.AchievementType == AchievementTypes.ManyDayCircle1).ToArray();
        }

        /// <summary>
        /// True as soon as a non-Artifact record is Finish; Artifact-type records are skipped, and
        /// an empty list gives false.
        /// </summary>
        public bool CanGetAchievement()
        {
            foreach (var achievementLog in Model.Player.AchievementRecords) {
                if (achievementLog.Template.AchievementType == AchievementTypes.Artifact) continue;
                if (achievementLog.Status == AchievementStatus.Finish) return true;
            }
            return false;
        }
        #endregion

        #region Register Packet Handler

        /// <summary>
        /// Registers one reader per incoming id and hands the parsed values to the
        /// BaseAchievementController overrides.
        /// </summary>
        private class ControllerPacketHandler
        {
            private BaseAchievementController module;

            public ControllerPacketHandler(NetController net, BaseAchievementController logic)
            {
                PacketHandlerManager = net.PacketHandlers;
                module = logic;

                PacketHandlerManager.Register((ushort)Net.AchievementResult, OnSyncAchievementsResult);
                PacketHandlerManager.Register((ushort)Net.RecieveAchievementsResult, OnRecieveAchievementsResult);
                PacketHandlerManager.Register((ushort)Net.UpdateAchievement, OnUpdateAchievement);
            }

            public PacketHandlersBase PacketHandlerManager { get; set; }

            private void OnSyncAchievementsResult(NetState netstate, PacketReader reader)
            {
                // Layout: int32 count, that many records, then two int64 tick values for the day
                // and week refresh times; a count of 0 gives an empty array.
                var achievementLogsLength = reader.ReadInt32();
                var achievements = new AchievementLog[achievementLogsLength];
                for (int i = 0; i < achievementLogsLength; i++) {
                    achievements[i] = AchievementLogReadProxy.Read(reader);
                }
                // DateTime(long) takes the value as 100-nanosecond ticks from DateTime.MinValue,
                // with Kind Unspecified.
                var nextRefreshDayAchievementTime = new DateTime(reader.ReadLong64());
                var nextRefreshWeekAchievementTime = new DateTime(reader.ReadLong64());
                module.OnSyncAchievementsResult(achievements, nextRefreshDayAchievementTime, nextRefreshWeekAchievementTime);
            }

            private void OnRecieveAchievementsResult(NetState netstate, PacketReader reader)
            {
                // One byte cast straight to RecieveAchievementsResult.
                var result = (RecieveAchievementsResult)reader.ReadByte();
                module.OnRecieveAchievementsResult(result);
            }

            private void OnUpdateAchievement(NetState netstate, PacketReader reader)
            {
                // Same record list layout as the sync packet, without the trailing refresh times.
                var achievementLogsLength = reader.ReadInt32();
                var achievements = new AchievementLog[achievementLogsLength];
                for (int i = 0; i < achievementLogsLength; i++) {
                    achievements[i] = AchievementLogReadProxy.Read(reader);
                }
                module.OnUpdateAchievement(achievements);
            }

            private class AchievementLogReadProxy
            {
                /// <summary>
                /// Record layout: int32 TemplateId, int32 TotalCount, one byte Status; Template is
                /// left null for the controller to fill.
                /// </summary>
                public static AchievementLog Read(PacketReader reader)
                {
                    var achievementLog = new AchievementLog();
                    achievementLog.TemplateId = reader.ReadInt32();
                    achievementLog.TotalCount = reader.ReadInt32();
                    achievementLog.Status = (AchievementStatus)reader.ReadByte();
                    return achievementLog;
                }
            }
        }
        #endregion

    }
}
