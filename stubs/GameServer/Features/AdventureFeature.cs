// Stand-in for the game's server: adventure (12xx): levels, level events, game boxes, speed adventure.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Fight;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Global;
using DogSE.Client.Core.Net;
using HeroEntity = Adventure.Client.Entity.Hero.Hero;

namespace GameServer
{
    /// <summary>
    /// Level progress kept on the server by the same rules the client's PlayerController applies
    /// each second: strength pays full-rate seconds, the rest run at half rate; event and box
    /// progress grow with every second.
    /// </summary>
    public static class Adventures
    {
        /// <summary>What one stretch of adventure time earned.</summary>
        public class Gain
        {
            public int Seconds;
            public bool HadStrength;
            public int Money;
            public long Exp;
            public List<HeroEntity> Levelled = new List<HeroEntity>();
        }

        public static GameLevel NewLevel(GameLevelTemplate t)
        {
            return new GameLevel
            {
                GameLevelId = t.Id,
                CompleteEvent = new AdventureEventStatus[Math.Max(3, t.Events == null ? 0 : t.Events.Length)],
                IsUnlock = true,
                IsNew = true,
            };
        }

        public static GameLevel Current(Account a)
        {
            return a.Levels.FirstOrDefault(o => o.GameLevelId == a.CurrentLevelId);
        }

        public static int MaxBoxes(Account a)
        {
            return a.GameBoxTop + GlobalTemplate.Adventure.MaxBox + a.Vip.AddGameBoxCount;
        }

        /// <summary>Counts the time since the last count on the current level.</summary>
        public static Gain Advance(Account a)
        {
            var now = DateTime.Now;
            int sec = (int)(now - a.LevelRefresh).TotalSeconds;
            return sec < 1 ? new Gain() : Run(a, sec, now);
        }

        /// <summary>Runs sec seconds of the current level (also used by speed adventure).</summary>
        public static Gain Run(Account a, int sec, DateTime refresh)
        {
            var gain = new Gain { Seconds = sec, HadStrength = a.Strength > 0 };
            a.LevelRefresh = refresh;
            var level = Current(a);
            var t = level == null ? null : Templates.GetGameLevelTemplate(level.GameLevelId);
            if (t == null || t.MinHP > Heroes.TeamHp(a))
                return gain;
            int full = Math.Min(a.Strength, sec);
            int half = sec - full;
            a.Strength -= full;
            gain.Money = t.MoneyPer * full + t.MoneyPer * half / 2;
            gain.Exp = (long)t.ExpPer * full + (long)t.ExpPer * half / 2;
            a.Money += gain.Money;
            var events = t.Events ?? new GameLevelEvent[0];
            level.EventProgress += sec;
            for (int i = 0; i < events.Length && i < level.CompleteEvent.Length; i++)
                if (level.CompleteEvent[i] == AdventureEventStatus.UnActive && level.EventProgress > events[i].ActiveEventSec)
                {
                    level.EventProgress -= events[i].ActiveEventSec;
                    level.CompleteEvent[i] = AdventureEventStatus.Active;
                }
            if (level.BoxCount < MaxBoxes(a) && t.ActiveGameBoxSec > 0)
            {
                level.GameBoxProgress += sec;
                while (level.GameBoxProgress > t.ActiveGameBoxSec && level.BoxCount < MaxBoxes(a))
                {
                    level.GameBoxProgress -= t.ActiveGameBoxSec;
                    level.BoxCount++;
                    if (level.BoxCount >= MaxBoxes(a))
                        level.GameBoxProgress = t.ActiveGameBoxSec;
                }
            }
            gain.Levelled = Heroes.GiveExp(a, gain.Exp);
            return gain;
        }

        public static void Write(PacketWriter w, GameLevel l)
        {
            w.Write(l.GameLevelId);
            w.Write(l.CompleteEvent.Length);
            foreach (var e in l.CompleteEvent)
                w.Write((byte)e);
            w.Write(l.EventProgress);
            w.Write(l.GameBoxProgress);
            w.Write(l.BoxCount);
            w.Write(l.IsUnlock);
            w.Write(l.IsNew);
        }

        /// <summary>1201: every level, the current one, the progress time and today's speed-ups.</summary>
        public static void SyncAll(Account a)
        {
            a.Send(1201, w =>
            {
                w.Write(a.Levels.Count);
                foreach (var l in a.Levels)
                    Write(w, l);
                w.Write(a.CurrentLevelId);
                w.Write(a.LevelRefresh.Ticks);
                w.Write(a.SpeedAdventureCount);
            });
        }

        /// <summary>1208: the current level with the HP of its events.</summary>
        public static void SyncCurrent(Account a)
        {
            var l = Current(a);
            if (l == null)
                return;
            var events = Templates.GetGameLevelTemplate(l.GameLevelId)?.Events ?? new GameLevelEvent[0];
            a.Send(1208, w =>
            {
                Write(w, l);
                w.Write(events.Length);
                foreach (var e in events)
                {
                    w.Write(e.Id);
                    w.Write((byte)e.Type);
                    w.Write(e.ActiveEventSec);
                    w.Write(e.HeroTemplateId);
                    w.Write(e.HP);
                    w.Write(e.CostFood);
                    w.Write(e.ItemId);
                    w.Write(e.ResId);
                    w.Write(e.Num);
                }
            });
        }

        /// <summary>
        /// A level is cleared by its last event (the boss): the menus whose unlock condition names
        /// the level ("1-1" of "... 1-1") open, and the next level of GameLevel.csv is unlocked
        /// (1207 and a 1700 reward).
        /// </summary>
        public static void Clear(Account a, GameLevel level)
        {
            var title = Templates.GetGameLevelTemplate(level.GameLevelId)?.Title ?? "";
            var code = Regex.Match(title, @"\d+-\d+$").Value;
            if (code.Length > 0)
                foreach (var m in Templates.MenuTemplate.Where(o => Regex.Match(o.UnlockCondition ?? "", @"\d+-\d+").Value == code))
                    a.UnlockMenu(m.MenuId);
            int i = Templates.GameLevels.FindIndex(o => o.Id == level.GameLevelId);
            if (i < 0 || i + 1 >= Templates.GameLevels.Count)
                return;
            var t = Templates.GameLevels[i + 1];
            if (a.Levels.Any(o => o.GameLevelId == t.Id))
                return;
            var l = NewLevel(t);
            a.Levels.Add(l);
            a.Send(1207, w => Write(w, l));
            Rewards.Send(a, false, new[] { new ViewReward { Type = RewardEventType.UnlockGameLevel, Param1 = t.Id } }, t.Title);
        }
    }

    class AdventureFeature : IFeature
    {
        Server server;

        public void Register(Server server)
        {
            this.server = server;
            server.Register(1200, SelectLevel);
            server.Register(1203, AdventureEvent);
            server.Register(1205, OpenBox);
            server.Register(1209, (s, a, r) =>
            {
                r.ReadInt32();
                int left = Math.Max(0, (int)Math.Ceiling((a.FightCoolingUntil - DateTime.Now).TotalSeconds));
                s.Send(1210, w => w.Write(left));
            });
            server.Register(1211, Speed);
            server.CharacterCreated.Add(a =>
            {
                var first = Templates.GameLevels.FirstOrDefault();
                if (first == null)
                    return;
                a.Levels.Add(Adventures.NewLevel(first));
                a.CurrentLevelId = first.Id;
                a.LevelRefresh = DateTime.Now;
            });
            server.LoginPushes.Add(s => Adventures.SyncAll(s.Account));
            server.Disconnected.Add(a => Adventures.Advance(a));
        }

        static void SelectLevel(Session s, Account a, PacketReader r)
        {
            int id = r.ReadInt32();
            var l = a.Levels.FirstOrDefault(o => o.GameLevelId == id);
            if (l != null && l.IsUnlock)
            {
                Adventures.Advance(a);
                a.CurrentLevelId = id;
                l.IsNew = false;
            }
            Adventures.SyncCurrent(a);
        }

        void AdventureEvent(Session s, Account a, PacketReader r)
        {
            int eventId = r.ReadInt32();
            Adventures.Advance(a);
            var l = Adventures.Current(a);
            var events = l == null ? null : Templates.GetGameLevelTemplate(l.GameLevelId)?.Events;
            // The prompts send the event's place in the level (0, 1, 2), not its template id.
            int i = events == null || eventId < 0 || eventId >= events.Length ? -1 : eventId;
            var ev = i < 0 ? null : events[i];
            var result = EventResultType.Success;
            var item = ev == null ? null : a.Items.FirstOrDefault(o => o.TemplateId == ev.ItemId);
            if (ev == null || i >= l.CompleteEvent.Length)
                result = EventResultType.Fail;
            else if (l.CompleteEvent[i] == AdventureEventStatus.Finish)
                result = EventResultType.IsTouch;
            else if (l.CompleteEvent[i] == AdventureEventStatus.UnActive)
                result = EventResultType.NotActive;
            else if (ev.Type == GameLevelEventType.Fight && DateTime.Now < a.FightCoolingUntil)
                result = EventResultType.Cooling;
            else if (a.Strength < ev.CostFood)
                result = EventResultType.LessStrength;
            else if (ev.Type == GameLevelEventType.Item && (item == null || item.Num < Math.Max(1, ev.Num)))
                result = EventResultType.LessItem;
            else if (ev.Type == GameLevelEventType.Res && a.GetRes(ev.ResId) < ev.Num)
                result = EventResultType.LessRes;
            else if (ev.Type == GameLevelEventType.Fight)
            {
                var right = new FightTeam { DefaultHp = ev.HP, Models = new[] { ev.HeroTemplateId }, SpellIds = new int[0], Name = ev.Title ?? "" };
                var fight = Fights.Run(server, Fights.TeamOf(a), right);
                Fights.Send(s, FightType.EventFight, fight);
                if (!fight.IsLeftWin)
                {
                    a.FightCoolingUntil = DateTime.Now.AddSeconds(60);
                    result = EventResultType.FightLost;
                }
            }
            if (result == EventResultType.Success)
            {
                if (ev.CostFood > 0)
                    a.SetRes(ResourceType.Strength, a.Strength - ev.CostFood);
                if (ev.Type == GameLevelEventType.Item)
                    Items.Take(a, item, Math.Max(1, ev.Num));
                if (ev.Type == GameLevelEventType.Res)
                    a.TakeRes(ev.ResId, ev.Num);
                l.CompleteEvent[i] = AdventureEventStatus.Finish;
            }
            int levelId = l == null ? a.CurrentLevelId : l.GameLevelId;
            s.Send(1204, w => { w.Write((byte)result); w.Write(levelId); w.Write(eventId); });
            // A completed event pays its time at the level's rates, shown in the event reward window (1700).
            var lt = result == EventResultType.Success ? Templates.GetGameLevelTemplate(levelId) : null;
            if (lt != null)
                Rewards.Give(a, new[] { new ViewReward { Type = RewardEventType.Property, Param1 = ResourceType.Money, Param2 = lt.MoneyPer * ev.ActiveEventSec },
                    new ViewReward { Type = RewardEventType.Exp, Param1 = ResourceType.Exp, Param2 = lt.ExpPer * ev.ActiveEventSec } }, ev.Context ?? "");
            if (result == EventResultType.Success && i == events.Length - 1)
                Adventures.Clear(a, l);
            // A level's closing fight is its boss (首领): it counts for the kill-boss achievements.
            if (result == EventResultType.Success && i == events.Length - 1 && ev.Type == GameLevelEventType.Fight)
                Achievements.Progress(a, Adventure.Client.Entity.Achievements.ConditionTypes.KillBoss, ev.HeroTemplateId, 1);
            Adventures.SyncCurrent(a);
        }

        /// <summary>
        /// Each box gives money worth a tenth of the box time at the level's rate, and one random
        /// consumable or junk item when the bag has room.
        /// </summary>
        void OpenBox(Session s, Account a, PacketReader r)
        {
            int num = r.ReadInt32();
            Adventures.Advance(a);
            var l = Adventures.Current(a);
            var t = l == null ? null : Templates.GetGameLevelTemplate(l.GameLevelId);
            var result = OpenBoxResult.Success;
            var rewards = new List<ViewReward>();
            int open = l == null ? 0 : Math.Min(Math.Max(num, 1), l.BoxCount);
            if (t == null || open < 1)
                result = OpenBoxResult.WaitTime;
            else if (Items.IsFull(a))
                result = OpenBoxResult.BagIsFull;
            else
            {
                l.BoxCount -= open;
                rewards = Open(server, a, t, open);
            }
            s.Send(1206, w =>
            {
                w.Write((byte)result);
                w.Write(result == OpenBoxResult.Success ? open : 0);
                w.Write(rewards.Count);
                foreach (var v in rewards)
                    Rewards.Write(w, v);
            });
            Adventures.SyncCurrent(a);
        }

        /// <summary>Opens boxes of a level and gives what they hold: money, and a consumable or junk item while the bag has room.</summary>
        static List<ViewReward> Open(Server server, Account a, GameLevelTemplate t, int open)
        {
            var rewards = new List<ViewReward>();
            var pool = Templates.Items.Where(o => o.ItemType2 != ItemType2.Fragment).ToList();
            for (int k = 0; k < open; k++)
            {
                rewards.Add(new ViewReward { Type = RewardEventType.Property, Param1 = ResourceType.Money, Param2 = Math.Max(1, t.MoneyPer * t.ActiveGameBoxSec / 10) });
                if (pool.Count > 0 && !Items.IsFull(a))
                    rewards.Add(new ViewReward { Type = RewardEventType.Item, Param1 = pool[server.Random.Next(pool.Count)].Id, Param2 = 1 });
            }
            foreach (var v in rewards)
                Rewards.Apply(a, v);
            return rewards;
        }

        /// <summary>
        /// Speed adventure: up to the VIP row's daily count, pays today's ingot price and runs two
        /// hours of the current level at once; the boxes those hours fill are opened at once.
        /// </summary>
        static void Speed(Session s, Account a, PacketReader r)
        {
            a.RollDay();
            var costs = GlobalTemplate.Adventure.SpeedAdventureCost;
            int cost = costs.Length == 0 ? 0 : costs[Math.Min(a.SpeedAdventureCount, costs.Length - 1)];
            var t = Templates.GetGameLevelTemplate(a.CurrentLevelId);
            var result = SpeedAdventureResult.Success;
            if (t == null)
                result = SpeedAdventureResult.Fail;
            else if (a.SpeedAdventureCount >= a.Vip.DayofSpeedAdventure || a.SpeedAdventureCount >= costs.Length)
                result = SpeedAdventureResult.CountNotEnougch;
            else if (a.Ingot < cost)
                result = SpeedAdventureResult.NoIngot;
            else if (Heroes.TeamHp(a) < t.MinHP)
                result = SpeedAdventureResult.NoEnoughHp;
            s.Send(1212, w => w.Write((byte)result));
            if (result != SpeedAdventureResult.Success)
                return;
            Adventures.Advance(a);
            a.TakeRes(ResourceType.Ingot, cost);
            a.SpeedAdventureCount++;
            int before = Heroes.TeamHp(a);
            int strength = a.Strength;
            var level = Adventures.Current(a);
            int boxes = level == null ? 0 : level.BoxCount;
            var gain = Adventures.Run(a, 7200, a.LevelRefresh);
            boxes = level == null ? 0 : level.BoxCount - boxes;
            if (boxes > 0)
                level.BoxCount -= boxes;
            var boxRewards = boxes > 0 ? Open(s.Server, a, t, boxes) : new List<ViewReward>();
            a.Strength = strength;
            a.SetRes(ResourceType.Money, a.Money);
            int after = Heroes.TeamHp(a);
            s.Send(1213, w =>
            {
                w.Write((int)gain.Exp);
                w.Write(gain.Money);
                w.Write(boxes);
                w.Write(boxRewards.Count);
                foreach (var v in boxRewards)
                    Rewards.Write(w, v);
                w.Write(before);
                w.Write(after);
                w.Write(gain.Levelled.Count);
                foreach (var h in gain.Levelled)
                    w.Write(h.HeroId);
            });
            Adventures.SyncCurrent(a);
        }
    }
}
