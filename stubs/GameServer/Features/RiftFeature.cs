// Stand-in for the game's server: the rift (31xx; the client writes the ids in hex, 0xc1d..0xc24).
using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Fight;
using Adventure.Client.Entity.Rift;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Global;
using DogSE.Client.Core.Net;

namespace GameServer
{
    public partial class Account
    {
        public RiftGameLevel Rift { get; set; }
        public int RiftResets { get; set; }
        public DateTime RiftRefresh { get; set; }
    }

    /// <summary>
    /// Rift levels follow Rift.csv in order; each has three events drawn by weight from the row's
    /// events (RiftEvent.csv) with a resource reward drawn from its reward list. An event costs its
    /// stamina and, by type, an item or a resource, or a won fight; when all three are done the
    /// player switches to the next level. Resets (back to the first level) cost ingots
    /// (GlobalData 秘境.*), a few a day, counted again each day from the reset hour.
    /// </summary>
    class RiftFeature : IFeature
    {
        Server server;

        public void Register(Server server)
        {
            this.server = server;
            server.Register(0xc1d, Trigger);
            server.Register(0xc1e, Reset);
            server.Register(0xc24, (s, a, r) =>
            {
                int target = r.ReadInt32();
                var level = Current(a);
                var result = SwitchRiftLevelResultType.Success;
                if (level.EventList.Any(o => !o.IsFinished))
                    result = SwitchRiftLevelResultType.CurrentRiftNotFinish;
                else if (target != level.Id + 1 || !Templates.GameRiftLevels.Any(o => o.Id == target))
                    result = SwitchRiftLevelResultType.CannotSwitchTargetRift;
                else
                    a.Rift = NewLevel(a, target);
                s.Send(0xc24, w => w.Write((byte)result));
                SendLevel(a);
            });
            server.LoginPushes.Add(s => SendAll(s.Account));
        }

        static int Pick(Random random, List<string> weighted)
        {
            var pairs = (weighted ?? new List<string>()).Select(o => o.Split(':')).Where(o => o.Length == 2)
                .Select(o => new[] { int.Parse(o[0]), int.Parse(o[1]) }).ToList();
            int roll = random.Next(Math.Max(1, pairs.Sum(o => o[1])));
            foreach (var p in pairs)
                if ((roll -= p[1]) < 0)
                    return p[0];
            return pairs.Count > 0 ? pairs[0][0] : 0;
        }

        RiftGameLevel NewLevel(Account a, int id)
        {
            var t = Templates.GameRiftLevels.First(o => o.Id == id);
            var level = new RiftGameLevel
            {
                Id = t.Id,
                GameLevelName = (t.TitleFront.Count > 0 ? t.TitleFront[server.Random.Next(t.TitleFront.Count)] : "") + "."
                    + (t.TitleBehind.Count > 0 ? t.TitleBehind[server.Random.Next(t.TitleBehind.Count)] : ""),
                RiftColorId = int.TryParse(t.IconId, out int color) ? color : t.Id,
                SceneId = t.Id,
                EventList = new List<RiftEvent>(),
            };
            for (int i = 0; i < 3; i++)
                level.EventList.Add(new RiftEvent
                {
                    Id = i,
                    EventId = Pick(server.Random, t.RandEventList),
                    RewardId = Pick(server.Random, t.RandRewardList),
                    Hp = Math.Max(500, Heroes.TeamHp(a) * (60 + 20 * t.Id) / 100),
                });
            return level;
        }

        RiftGameLevel Current(Account a)
        {
            return a.Rift ?? (a.Rift = NewLevel(a, Templates.GameRiftLevels.Min(o => o.Id)));
        }

        static void WriteLevel(PacketWriter w, RiftGameLevel l)
        {
            w.Write(l.Id);
            w.WriteUTF8Null(l.GameLevelName);
            w.Write(l.RiftColorId);
            w.Write(l.SceneId);
            w.Write(l.EventList.Count);
            foreach (var e in l.EventList)
            {
                w.Write(e.Id);
                w.Write(e.EventId);
                w.Write(e.RewardId);
                w.Write(e.IsFinished);
                w.Write(e.Hp);
            }
        }

        void SendLevel(Account a)
        {
            var l = Current(a);
            a.Send(0xc23, w => WriteLevel(w, l));
        }

        void SendAll(Account a)
        {
            RollDay(a);
            var l = Current(a);
            a.Send(0xc1f, w =>
            {
                w.Write(a.PlayerId);
                WriteLevel(w, l);
                w.Write(a.RiftResets);
                w.Write(a.RiftRefresh.Ticks);
            });
        }

        static void RollDay(Account a)
        {
            if (DateTime.Now < a.RiftRefresh)
                return;
            a.RiftResets = 0;
            var next = DateTime.Today.AddHours(GlobalTemplate.Rift.RiftResetTime);
            a.RiftRefresh = next > DateTime.Now ? next : next.AddDays(1);
        }

        void Trigger(Session s, Account a, PacketReader r)
        {
            int riftId = r.ReadInt32();
            int index = r.ReadInt32();
            var level = Current(a);
            var e = riftId == level.Id && index >= 0 && index < level.EventList.Count ? level.EventList[index] : null;
            var t = e == null ? null : Templates.GameRiftEvents.FirstOrDefault(o => o.Id == e.EventId);
            var item = t == null ? null : a.Items.FirstOrDefault(o => o.TemplateId == t.ItemId);
            var result = RiftEventResultType.Success;
            if (!a.IsMenuOpen(MenuTypes.Rift))
                result = RiftEventResultType.NotActive;
            else if (t == null)
                result = RiftEventResultType.Fail;
            else if (e.IsFinished)
                result = RiftEventResultType.IsTouch;
            else if (a.Strength < t.CostFood)
                result = RiftEventResultType.LessStrength;
            else if (t.ItemId > 0 && (item == null || item.Num < t.Num))
                result = RiftEventResultType.LessItem;
            else if (t.ResId > 0 && a.GetRes(t.ResId) < t.Num)
                result = RiftEventResultType.LessRes;
            else
            {
                a.TakeRes(ResourceType.Strength, t.CostFood);
                if (t.Type == GameLevelEventType.Fight)
                {
                    var hero = Templates.GetHeroTemplate(t.HeroTemplateId);
                    var monster = new FightTeam { DefaultHp = e.Hp, Models = hero == null ? new int[0] : new[] { hero.IconId }, SpellIds = new int[0], Name = t.Title };
                    var fight = Fights.Run(server, Fights.TeamOf(a), monster);
                    Fights.Send(s, FightType.EventFight, fight);
                    if (!fight.IsLeftWin)
                        result = RiftEventResultType.FightLost;
                }
                else if (item != null && t.ItemId > 0)
                    Items.Take(a, item, t.Num);
                else if (t.ResId > 0)
                    a.TakeRes(t.ResId, t.Num);
                if (result == RiftEventResultType.Success)
                {
                    e.IsFinished = true;
                    int num = e.RewardId == ResourceType.Money ? 2000 * level.Id : 5 * level.Id;
                    Rewards.Give(a, new[] { new ViewReward { Type = RewardEventType.Property, Param1 = e.RewardId, Param2 = num } }, t.Title);
                }
            }
            s.Send(0xc21, w => { w.Write((byte)result); w.Write(riftId); w.Write(index); });
            SendLevel(a);
        }

        void Reset(Session s, Account a, PacketReader r)
        {
            int ingot = r.ReadInt32();
            int target = r.ReadInt32();
            RollDay(a);
            var costs = GlobalTemplate.Rift.ResetRiftCostIngot;
            int cost = costs.Length == 0 ? 0 : costs[Math.Min(a.RiftResets, costs.Length - 1)];
            var result = ResetRiftResultType.Success;
            if (a.RiftResets >= GlobalTemplate.Rift.CanResetTimeEveryDay + a.Vip.ExtraResetRiftNum)
                result = ResetRiftResultType.LessResetTime;
            else if (target != a.RiftResets + 1 || ingot != cost)
                result = ResetRiftResultType.Fail;
            else if (!a.TakeRes(ResourceType.Ingot, cost))
                result = ResetRiftResultType.LessIgnot;
            else
            {
                a.RiftResets++;
                a.Rift = NewLevel(a, Templates.GameRiftLevels.Min(o => o.Id));
            }
            s.Send(0xc22, w => { w.Write((byte)result); w.Write(a.RiftResets); });
            if (result == ResetRiftResultType.Success)
                SendAll(a);
        }
    }
}
