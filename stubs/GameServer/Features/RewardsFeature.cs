// Stand-in for the game's server: rewards (17xx): reward notices and the general (pending) rewards.
using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Arean;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Template;
using DogSE.Client.Core.Net;

namespace GameServer
{
    /// <summary>
    /// Gives rewards (Param1 = resource, item or hero id, Param2 = amount, as the game shows them)
    /// and tells the client (1700).
    /// </summary>
    public static class Rewards
    {
        /// <summary>The reward table (Reward.csv), read at start: the reward ids GM getreward names.</summary>
        public static Reward[] Table = new Reward[0];

        public static void Write(PacketWriter w, ViewReward v)
        {
            w.Write((byte)v.Type);
            w.Write(v.Param1);
            w.Write(v.Param2);
        }

        /// <summary>1700: the reward list shown to the player.</summary>
        public static void Send(Account a, bool isRes, IList<ViewReward> rewards, string context)
        {
            a.Send(1700, w =>
            {
                w.Write(isRes);
                w.Write(rewards.Count);
                foreach (var v in rewards)
                    Write(w, v);
                w.WriteUTF8Null(context);
            });
        }

        /// <summary>Applies rewards and sends them (1700).</summary>
        public static void Give(Account a, IList<ViewReward> rewards, string context)
        {
            foreach (var v in rewards)
                Apply(a, v);
            Send(a, rewards.All(o => o.Type == RewardEventType.Property), rewards, context);
        }

        /// <summary>Applies one reward to the account, sending the state changes it makes.</summary>
        public static void Apply(Account a, ViewReward v)
        {
            switch (v.Type)
            {
                case RewardEventType.Property:
                case RewardEventType.RandProperty:
                    a.AddRes(v.Param1, v.Param2);
                    break;
                case RewardEventType.Item:
                    Items.Add(a, v.Param1, v.Param2);
                    break;
                case RewardEventType.Exp:
                    Heroes.GiveExp(a, v.Param2);
                    break;
                case RewardEventType.HP:
                    var p = a.Heroes.FirstOrDefault(o => o.IsPlayer);
                    if (p == null)
                        break;
                    p.ItemHP += v.Param2;
                    Heroes.Recalc(p);
                    Heroes.Sync(a, SyncHeroType.Update, new[] { p });
                    a.Send(1120, w => { w.Write((byte)AddHpType.Event); w.Write(p.HeroId); w.Write(v.Param2); });
                    break;
                case RewardEventType.Hero:
                    if (Templates.GetHeroTemplate(v.Param1) != null)
                        Heroes.Sync(a, SyncHeroType.Add, new[] { Heroes.Create(a, v.Param1, false, null) });
                    break;
                case RewardEventType.UnlockGameLevel:
                    var t = Templates.GetGameLevelTemplate(v.Param1);
                    if (t != null && !a.Levels.Any(o => o.GameLevelId == t.Id))
                    {
                        var l = Adventures.NewLevel(t);
                        a.Levels.Add(l);
                        a.Send(1207, w => Adventures.Write(w, l));
                    }
                    break;
                case RewardEventType.UnlockMenu:
                    a.UnlockMenu(v.Param1);
                    break;
                case RewardEventType.AddHeroWorkTop:
                    a.MaxWorker += v.Param1;
                    a.Send(1405, w => w.Write(a.MaxWorker));
                    break;
                case RewardEventType.UnlockArtifact:
                    var art = a.Artifacts.Where(o => o.ArtifactId == v.Param1 && o.Status == ArtifactStatusType.Lock).ToList();
                    art.ForEach(o => o.Status = ArtifactStatusType.UnLock);
                    ArenaFeature.SyncArtifacts(a, SyncType.Update, art);
                    break;
                case RewardEventType.AddMiningPickLevel:
                    if (a.Mining == null)
                        break;
                    a.Mining.PickLevel = Math.Min(a.Mining.PickLevel + v.Param1, Templates.MiningPickTemplate.Max(o => o.Level));
                    MiningMapFeature.SendBase(a.Mining, a);
                    break;
                case RewardEventType.AddGameBoxNumTop:
                    a.GameBoxTop += v.Param1;
                    a.Send(1415, w => w.Write(a.GameBoxTop));
                    break;
            }
        }

        /// <summary>Queues a reward for the player to collect with GetGeneralReward (1702 tells the count).</summary>
        public static void AddPending(Account a, ViewReward v)
        {
            a.PendingRewards.Add(v);
            a.Send(1702, w => w.Write(a.PendingRewards.Count));
        }
    }

    class RewardsFeature : IFeature
    {
        public void Register(Server server)
        {
            server.Register(1701, (s, a, r) =>
            {
                var list = a.PendingRewards.ToList();
                a.PendingRewards.Clear();
                if (list.Count > 0)
                    Rewards.Give(a, list, "");
                s.Send(1702, w => w.Write(a.PendingRewards.Count));
            });
            server.LoginPushes.Add(s => s.Send(1702, w => w.Write(s.Account.PendingRewards.Count)));
        }
    }
}
