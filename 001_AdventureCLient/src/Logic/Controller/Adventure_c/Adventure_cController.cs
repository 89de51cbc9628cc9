/*
 * Client side of the adventure module: it sends requests for level selection, adventure events,
 * box opening, fight cooldown and speed adventure as numbered packets, and turns the server's
 * numbered replies into changes to the shared EntityModel and into .NET events for the UI. A
 * private packet handler registers one parser per reply id; each parser reads fields in a fixed
 * order and hands typed values to an override in this controller. The override updates
 * Model.PlayerGameLevel, where the sync methods do so, and then raises the matching event if
 * anything subscribed. Model and controller.Player are reachable only when the controller was
 * built through the two-argument constructor.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DogSE.Client.Core;
using DogSE.Client.Core.Net;
using DogSE.Client.Core.Task;
using Adventure.Client.Entity;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Adventure;

namespace Adventure.Client.Logic.Controller.Adventure_c
{
	/* -----------------------------------------------
	 * 客户端-奇遇模块
	 * -----------------------------------------------
	 */
    public class Adventure_cController : BaseAdventure_cController
    {
		private readonly GameController controller;
        private NetController nc;
		/// <summary>
		/// Chains to the network constructor first, so reply handlers are registered before
		/// controller is assigned; any reply handled in between would find controller unset.
		/// </summary>
		public Adventure_cController(GameController gc, NetController nc)
            : this(nc)
		{
			controller = gc;
		}
		
		/// <summary>
		/// Shortcut to the game controller's model; every sync override reads and writes player
		/// level state through it.
		/// </summary>
		private EntityModel Model
		{
			get { return controller.Model; }
		}
        #region 广播事件
        public event EventHandler<SpeedAdventureResultEventArgs> SpeedAdventureResult;
        public event EventHandler<SpeedAdventureRewardEventArgs> SpeedAdventureReward;
        public event EventHandler<AdventureEventResultEventArgs> AdventureEventResultEvent;
        public event EventHandler<ChangeGameLevelResultEventArgs> ChangeGameLevelRet;
        public event EventHandler<SyncGameLevelEventArgs> SyncGameLevelEvent;
        public event EventHandler<OpenGameBoxResultEventArgs> OpenGameBoxEvent;
        public event EventHandler<OpenGameLevelEventArgs> OpenGameLevelEvent;
        public event EventHandler<GetFightCoolingTimeEventArgs> GetFightCoolingTimeEvent;
        #endregion
        #region 广播事件实现
        /// <summary>
        /// Pure pass-through: the model is not touched, subscribers get the result and both ids as
        /// read from the packet.
        /// </summary>
        internal override void OnAdventureEventResult(EventResultType result, int gameLevelId, int eventId)
        {
            if (AdventureEventResultEvent != null)
                this.AdventureEventResultEvent(this, new AdventureEventResultEventArgs
                {
                    Result = result,
                    GameLevelId = gameLevelId,
                    EventId = eventId
                });
        }

        /// <summary>
        /// Runs the ordinary level sync first, then copies each event's HP into the Events of the
        /// template found for that level id. Events are paired by position, not by Id, and only up
        /// to the shorter array: 5 events from the server against 3 template events updates indexes
        /// 0 to 2 and drops the rest. A level with no template, or a template without events, gets
        /// only the ordinary sync.
        /// </summary>
        internal override void OnSyncCurrentGameLevel2(GameLevel levels, GameLevelEvent[] events)
        {
            OnSyncCurrentGameLevel(levels);
            GameLevelTemplate template = Templates.GetGameLevelTemplate(levels.GameLevelId);

            if (template == null || template.Events == null)
                return;

            int eventCount = Math.Min(events.Length, template.Events.Length);
            for (int i = 0; i < eventCount; i++)
            {
                template.Events[i].HP = events[i].HP;
            }
        }
        /// <summary>
        /// Merges one level into the player's level list and makes it the current level. The
        /// refresh time is stamped with the server clock, not with a value from the packet.
        /// </summary>
        internal override void OnSyncCurrentGameLevel(GameLevel levels)
        {
            Model.PlayerGameLevel.LastRefreshTime = DogSE.Library.Time.OneServer.NowTime;

            // Levels are matched by GameLevelId; an unmatched id is appended as the received
            // object itself.
            GameLevel level = Model.PlayerGameLevel.GameLevels.FirstOrDefault(o => o.GameLevelId == levels.GameLevelId);
            if (level != null)
            {
                level.EventProgress = levels.EventProgress;
                level.BoxCount = levels.BoxCount;
                // When the stored array has the same length, its elements are overwritten in
                // place, so anything already holding that array sees the new statuses; a different
                // length or a null stored array swaps in the received array instead.
                if (level.CompleteEvent != null && level.CompleteEvent.Length == levels.CompleteEvent.Length)
                {
                    for (int i = 0; i < levels.CompleteEvent.Length; i++)
                    {
                        level.CompleteEvent[i] = levels.CompleteEvent[i];
                    }
                }
                else
                {
                    level.CompleteEvent = levels.CompleteEvent;
                }
                level.GameBoxProgress = levels.GameBoxProgress;
                level.IsUnlock = levels.IsUnlock;
                level.IsNew = levels.IsNew;
            }
            else
            {
                Model.PlayerGameLevel.GameLevels.Add(levels);
                level = levels;
            }

            // The change event fires only when someone subscribed and the id actually differs:
            // current id 3, synced level 5 gives OldLevelId 3 and GameLevel set to the merged
            // entry. Without subscribers the current id is still updated below.
            if (ChangeGameLevelRet != null)
            {
                if (Model.PlayerGameLevel.CurrentGameLevelId != levels.GameLevelId)
                {
                    var oldLevelId = Model.PlayerGameLevel.CurrentGameLevelId;
                    Model.PlayerGameLevel.CurrentGameLevelId = levels.GameLevelId;
                    ChangeGameLevelRet(this, new ChangeGameLevelResultEventArgs
                    {
                        GameLevel = level,
                        OldLevelId = oldLevelId
                    });
                }
            }
            Model.PlayerGameLevel.CurrentGameLevelId = levels.GameLevelId;
            // The player is refreshed after every single-level sync, whether or not the level
            // changed.
            controller.Player.RefreshPlayer2(true);
        }
        /// <summary>
        /// Full replacement of the player's level state, unlike the per-level merge above: the list
        /// is rebuilt from the array, so earlier entries are discarded.
        /// </summary>
        internal override void OnSyncGameLevel(GameLevel[] gameLevels, int currentLevelId, long lastRefreshTime, int speedAdventureCont)
        {
            Model.PlayerGameLevel.GameLevels = gameLevels.ToList();
            Model.PlayerGameLevel.CurrentGameLevelId = currentLevelId;
            // The long is taken as DateTime ticks (100-nanosecond units), whereas the single-level
            // sync uses the server's current time.
            Model.PlayerGameLevel.LastRefreshTime = new DateTime(lastRefreshTime);
            Model.PlayerGameLevel.SpeedAdventureCont = speedAdventureCont;
            // The event and box flags the guides read are the last account's until the player is refreshed.
            controller.Player.RefreshPlayer2(true);

            // Subscribers receive the model's own list, not a copy, so changes they make land in
            // the model.
            if (SyncGameLevelEvent != null)
                this.SyncGameLevelEvent(this, new SyncGameLevelEventArgs
                {
                    Levels = Model.PlayerGameLevel.GameLevels,
                    CurLevelId = currentLevelId
                });
        }

        /// <summary>
        /// Nothing is stored; result, open count and rewards go straight to subscribers.
        /// </summary>
        internal override void OnOpenGameBoxResult(OpenBoxResult result, int openCount, ViewReward[] rewards)
        {
            if (OpenGameBoxEvent != null)
                this.OpenGameBoxEvent(this, new OpenGameBoxResultEventArgs
                {
                    Result = result,
                    Rewards = rewards,
                    OpenCount = openCount
                });
        }

        /// <summary>
        /// Appends without looking for an existing entry with the same GameLevelId, so a repeated
        /// packet for one level leaves two entries in the list.
        /// </summary>
        internal override void OnOpenGameLevel(GameLevel levels)
        {
            Model.PlayerGameLevel.GameLevels.Add(levels);
            if (OpenGameLevelEvent != null)
                this.OpenGameLevelEvent(this, new OpenGameLevelEventArgs
                {
                    Result = levels
                });
        }

        internal override void OnGetFightCoolingTimeResult(int leftTime)
        {
            if (GetFightCoolingTimeEvent != null)
                this.GetFightCoolingTimeEvent(this, new GetFightCoolingTimeEventArgs
                {
                    LeftTime = leftTime
                });
        }

        /// <summary>
        /// The counter is raised before the event, so handlers already see the new count; any
        /// result other than Success leaves it unchanged.
        /// </summary>
        internal override void OnSpeedAdventureResult(SpeedAdventureResult result)
        {
            if (result == Client.Entity.Adventure.SpeedAdventureResult.Success)
                Model.PlayerGameLevel.SpeedAdventureCont++;
            if (this.SpeedAdventureResult != null)
                this.SpeedAdventureResult(this, new SpeedAdventureResultEventArgs
                {
                    Result = result
                });
        }

        /// <summary>
        /// The hero lookup is done only when someone subscribed. Each id in AddLevelHeroIds is
        /// resolved against the current hero team, and ids with no matching hero are skipped: ids 4
        /// and 9 with only hero 4 in the team give an array holding one hero.
        /// </summary>
        internal override void OnSpeedAdventureReward(SpeedAdventureReward reward)
        {
            if (this.SpeedAdventureReward != null)
            {
                SpeedAdventureRewardEventArgs e = new SpeedAdventureRewardEventArgs { Reward = reward };
                List<Client.Entity.Hero.Hero> tmpList = new List<Client.Entity.Hero.Hero>();
                var heroList = Model.HeroTeam.Heros;
                foreach (var heroid in reward.AddLevelHeroIds)
                {
                    var hero = heroList.FirstOrDefault(o => o.HeroId == heroid);
                    if (hero != null) tmpList.Add(hero);
                }
                e.UpdateLevelHeros = tmpList.ToArray();
                this.SpeedAdventureReward(this, e);
            }
        }
        #endregion
        #region 控制器创建
        /// <summary>
        /// Stores the network controller used for sending and registers the reply parsers. The
        /// handler object is not kept in a field; the delegates registered with the network's
        /// handler table keep it reachable.
        /// </summary>
        public Adventure_cController(NetController net)
        {
            this.nc = net;
            new ControllerPacketHandler(net, this);
        }

        /// <summary>
        /// Read on every send, so each request goes out on whatever connection the network
        /// controller holds at that moment.
        /// </summary>
        private NetState NetState
        {
            get { return nc.NetState; }
        }
        #endregion
        #region 发送协议
        /// <summary>
        /// Every send follows the same pattern: take a pooled writer for the packet id, write the
        /// body, send, then give the writer back. The release must come after Send and the writer
        /// must not be used afterwards.
        /// </summary>
        public void SelectGameLevel(int levelId)
        {
            var p = PacketWriter.AcquireContent(1200);
            p.Write(levelId);
            this.NetState.Send(p);
            PacketWriter.ReleaseContent(p);
        }
        /// <summary>
        /// Body is the event id as a single int.
        /// </summary>
        public void AdventureEvent(int eventId)
        {
            var p = PacketWriter.AcquireContent(1203);
            p.Write(eventId);
            this.NetState.Send(p);
            PacketWriter.ReleaseContent(p);
        }
        /// <summary>
        /// Body is how many boxes to open.
        /// </summary>
        public void OpenGameBox(int num)
        {
            var p = PacketWriter.AcquireContent(1205);
            p.Write(num);
            this.NetState.Send(p);
            PacketWriter.ReleaseContent(p);
        }
        /// <summary>
        /// Body is the battle id; the remaining time arrives as a separate reply.
        /// </summary>
        public void GetFightCoolingTime(int battleId)
        {
            var p = PacketWriter.AcquireContent(1209);
            p.Write(battleId);
            this.NetState.Send(p);
            PacketWriter.ReleaseContent(p);
        }
        /// <summary>
        /// No body; the packet id alone is the request.
        /// </summary>
        public void SpeedAdventure()
        {
            var p = PacketWriter.AcquireContent(1211);
            this.NetState.Send(p);
            PacketWriter.ReleaseContent(p);
        }
        #endregion
        #region 解析协议
        /// <summary>
        /// Maps reply packet ids to parsers and calls the matching override through the base-class
        /// reference, so any BaseAdventure_cController subclass can receive them.
        /// </summary>
        private class ControllerPacketHandler
        {
            private BaseAdventure_cController module;
            public ControllerPacketHandler(NetController net, BaseAdventure_cController logic)
            {
                this.PacketHandlerManager = net.PacketHandlers;
                this.module = logic;
                // Each id gets exactly one parser here; the ids must match what the server sends,
                // or the reply is never parsed.
                this.PacketHandlerManager.Register(1201, OnSyncGameLevel);
                this.PacketHandlerManager.Register(1202, OnSyncCurrentGameLevel);
                this.PacketHandlerManager.Register(1208, OnSyncCurrentGameLevel2);
                this.PacketHandlerManager.Register(1207, OnOpenGameLevel);
                this.PacketHandlerManager.Register(1204, OnAdventureEventResult);
                this.PacketHandlerManager.Register(1206, OnOpenGameBoxResult);
                this.PacketHandlerManager.Register(1210, OnGetFightCoolingTimeResult);
                this.PacketHandlerManager.Register(1212, OnSpeedAdventureResult);
                this.PacketHandlerManager.Register(1213, OnSpeedAdventureReward);
            }

            public PacketHandlersBase PacketHandlerManager { get; set; }
            #region 协议解析
            /// <summary>
            /// Layout: a count, that many levels, then the current level id, the refresh time as a
            /// 64-bit value and the speed adventure count. A count of zero yields an empty array,
            /// which becomes an empty level list.
            /// </summary>
            private void OnSyncGameLevel(NetState netstate, PacketReader reader)
            {
                int count = reader.ReadInt32();
                GameLevel[] gameLevels = new GameLevel[count];
                for (int i = 0; i < count; ++i)
                {
                    gameLevels[i] = GameLevelReadProxy.Read(reader);
                }
                int currentLevelId = reader.ReadInt32();
                long lastRefreshTime = reader.ReadLong64();
                int empAdventureCont = reader.ReadInt32();
                module.OnSyncGameLevel(gameLevels, currentLevelId, lastRefreshTime, empAdventureCont);
            }

            private void OnSyncCurrentGameLevel(NetState netstate, PacketReader reader)
            {
                GameLevel result = GameLevelReadProxy.Read(reader);
                module.OnSyncCurrentGameLevel(result);
            }

            /// <summary>
            /// Layout: one level followed by a count-prefixed list of events.
            /// </summary>
            private void OnSyncCurrentGameLevel2(NetState netstate, PacketReader reader)
            {
                GameLevel levels = GameLevelReadProxy.Read(reader);
                int count = reader.ReadInt32();
                GameLevelEvent[] events = new GameLevelEvent[count];
                for (int i = 0; i < count; ++i)
                {
                    events[i] = GameLevelEventReadProxy.Read(reader);
                }
                module.OnSyncCurrentGameLevel2(levels, events);
            }

            private void OnOpenGameLevel(NetState netstate, PacketReader reader)
            {
                GameLevel result = GameLevelReadProxy.Read(reader);
                module.OnOpenGameLevel(result);
            }

            /// <summary>
            /// The result byte is cast straight to the enum; a byte with no named value still
            /// passes through.
            /// </summary>
            private void OnAdventureEventResult(NetState netstate, PacketReader reader)
            {
                EventResultType result = (EventResultType)reader.ReadByte();
                int gameLevelId = reader.ReadInt32();
                int eventId = reader.ReadInt32();
                module.OnAdventureEventResult(result, gameLevelId, eventId);
            }

            /// <summary>
            /// Result byte, open count, then a count-prefixed reward list.
            /// </summary>
            private void OnOpenGameBoxResult(NetState netstate, PacketReader reader)
            {
                OpenBoxResult result = (OpenBoxResult)reader.ReadByte();
                int openCount = reader.ReadInt32();
                int count = reader.ReadInt32();
                ViewReward[] rewards = new ViewReward[count];
                for (int i = 0; i < count; ++i)
                {
                    rewards[i] = ViewRewardReadProxy.Read(reader);
                }
                module.OnOpenGameBoxResult(result, openCount, rewards);
            }

            /// <summary>
            /// The single int is passed on as the time left.
            /// </summary>
            private void OnGetFightCoolingTimeResult(NetState netstate, PacketReader reader)
            {
                int result = reader.ReadInt32();
                module.OnGetFightCoolingTimeResult(result);
            }

            private void OnSpeedAdventureResult(NetState netstate, PacketReader reader)
            {
                SpeedAdventureResult result = (SpeedAdventureResult)reader.ReadByte();
                module.OnSpeedAdventureResult(result);
            }

            private void OnSpeedAdventureReward(NetState netstate, PacketReader reader)
            {
                SpeedAdventureReward reward = SpeedAdventureRewardReadProxy.Read(reader);
                module.OnSpeedAdventureReward(reward);
            }
            #endregion
            #region 自定义结构体的读取代理

            /// <summary>
            /// Reads one level: id, a count-prefixed array of status bytes, the three progress and
            /// count ints, then the unlock and new flags. Every reader here relies on this exact
            /// order, since one field out of place shifts all later reads.
            /// </summary>
            private class GameLevelReadProxy
            {
                public static GameLevel Read(PacketReader reader)
                {
                    GameLevel result = new GameLevel();
                    result.GameLevelId = reader.ReadInt32();
                    int count = reader.ReadInt32();
                    AdventureEventStatus[] completeEvent = new AdventureEventStatus[count];
                    for (int i = 0; i < count; ++i)
                    {
                        completeEvent[i] = (AdventureEventStatus)reader.ReadByte();
                    }
                    result.CompleteEvent = completeEvent;
                    result.EventProgress = reader.ReadInt32();
                    result.GameBoxProgress = reader.ReadInt32();
                    result.BoxCount = reader.ReadInt32();
                    result.IsUnlock = reader.ReadBoolean();
                    result.IsNew = reader.ReadBoolean();
                    return result;
                }
            }
            /// <summary>
            /// Reads a level event as an int id, a type byte and seven ints; only HP is used by the
            /// level sync above.
            /// </summary>
            private class GameLevelEventReadProxy
            {
                public static GameLevelEvent Read(PacketReader reader)
                {
                    GameLevelEvent result = new GameLevelEvent();
                    result.Id = reader.ReadInt32();
                    result.Type = (GameLevelEventType)reader.ReadByte();
                    result.ActiveEventSec = reader.ReadInt32();
                    result.HeroTemplateId = reader.ReadInt32();
                    result.HP = reader.ReadInt32();
                    result.CostFood = reader.ReadInt32();
                    result.ItemId = reader.ReadInt32();
                    result.ResId = reader.ReadInt32();
                    result.Num = reader.ReadInt32();
                    return result;
                }
            }
            /// <summary>
            /// A reward is a type byte and two ints whose meaning depends on the type.
            /// </summary>
            private class ViewRewardReadProxy
            {
                public static ViewReward Read(PacketReader reader)
                {
                    ViewReward result = new ViewReward();
                    result.Type = (RewardEventType)reader.ReadByte();
                    result.Param1 = reader.ReadInt32();
                    result.Param2 = reader.ReadInt32();
                    return result;
                }
            }
            /// <summary>
            /// Two count-prefixed arrays separated by fixed fields: exp, money and box count, then
            /// the box rewards, then HP before and after, then the ids of heroes that gained a
            /// level.
            /// </summary>
            private class SpeedAdventureRewardReadProxy
            {
                public static SpeedAdventureReward Read(PacketReader reader)
                {
                    SpeedAdventureReward result = new SpeedAdventureReward();
                    result.Exp = reader.ReadInt32();
                    result.Money = reader.ReadInt32();
                    result.OpenGameBoxCount = reader.ReadInt32();
                    int len = reader.ReadInt32();
                    var GameBoxRewards = new ViewReward[len];
                    for (int i = 0; i < len; i++)
                        GameBoxRewards[i] = ViewRewardReadProxy.Read(reader);
                    result.GameBoxRewards = GameBoxRewards;
                    result.BeforeHp = reader.ReadInt32();
                    result.AfterHp = reader.ReadInt32();
                    len = reader.ReadInt32();
                    var AddLevelHeroIds = new int[len];
                    for (int i = 0; i < len; i++)
                    {
                        AddLevelHeroIds[i] = reader.ReadInt32();
                    }
                    result.AddLevelHeroIds = AddLevelHeroIds;
                    return result;
                }
            }
            #endregion
        }
        #endregion
    }
    #region 事件参数定义
    /// <summary>
    /// Event data classes use internal setters, so only this assembly fills them and subscribers
    /// only read.
    /// </summary>
    public class AdventureEventResultEventArgs : EventArgs
    {
        public EventResultType Result { get; internal set; }
        public int GameLevelId { get; internal set; }
        public int EventId { get; internal set; }
    }
    public class SyncGameLevelEventArgs : EventArgs
    {
        public List<GameLevel> Levels { get; internal set; }
        public int CurLevelId { get; internal set; }
    }
    public class ChangeGameLevelResultEventArgs : EventArgs
    {
        public GameLevel GameLevel { get; internal set; }
        public int OldLevelId { get; internal set; }
    }
    public class OpenGameBoxResultEventArgs : EventArgs
    {
        public OpenBoxResult Result { get; internal set; }
        public ViewReward[] Rewards { get; internal set; }
        /// <summary>
        /// The only setter here that is public rather than internal.
        /// </summary>
        public int OpenCount { get; set; }
    }
    public class OpenGameLevelEventArgs : EventArgs
    {
        public GameLevel Result { get; internal set; }
    }
    public class GetFightCoolingTimeEventArgs : EventArgs
    {
        public int LeftTime { get; internal set; }
    }
    public class SpeedAdventureResultEventArgs : EventArgs
    {
        public SpeedAdventureResult Result { get; internal set; }
    }
    public class SpeedAdventureRewardEventArgs : EventArgs
    {
        public SpeedAdventureReward Reward { get; internal set; }
        /// <summary>
        /// Filled by the reward override with heroes found in the team; it can be shorter than the
        /// reward's id list.
        /// </summary>
        public Client.Entity.Hero.Hero[] UpdateLevelHeros { get; internal set; }
    }
    #endregion
}
