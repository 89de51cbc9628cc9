// Stand-in for the game's server: heroes (11xx): hiring, dismissing, work and rest, awakening, weapons.
using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Global;
using DogSE.Client.Core.Net;
using HeroEntity = Adventure.Client.Entity.Hero.Hero;

namespace GameServer
{
    /// <summary>
    /// Hero rules shared by the features: creating heroes from hero.csv, HP and experience as the
    /// client computes them, and the 1105 hero sync.
    /// </summary>
    public static class Heroes
    {
        public static HeroEntity Create(Account a, int templateId, bool isPlayer, string name)
        {
            var t = Templates.GetHeroTemplate(templateId);
            var h = new HeroEntity
            {
                HeroId = ++a.LastHeroId,
                HeroTemplateId = templateId,
                HeroTemplate = t,
                Name = name ?? (t != null ? t.Name : ""),
                Level = 1,
                IsPlayer = isPlayer,
                Quality = t != null ? t.QualityType : QualityType.White,
                AwakeCount = 1,
            };
            Recalc(h);
            a.Heroes.Add(h);
            return h;
        }

        /// <summary>LevelHP and MaxExp as the client's PlayerController computes them.</summary>
        public static void Recalc(HeroEntity h)
        {
            var t = Templates.GetHeroTemplate(h.HeroTemplateId);
            float weapon = 1f;
            if (h.WeaponLevel > 0)
            {
                int param = h.IsPlayer ? Templates.GetUpgradeArtifactCost(h.WeaponLevel)?.WeaponParam ?? 100
                                       : Templates.GetWeaponCost(h.WeaponLevel)?.WeaponParam ?? 100;
                weapon = param / 100.0f;
            }
            float awake = Templates.GetAwakeCost(h.AwakeCount)?.Param ?? 1f;
            h.LevelHP = t == null ? h.ItemHP : (int)(((t.BaseHP + h.Level * t.Coefficient) * awake + h.ItemHP) * weapon);
            h.MaxExp = NeedExp(h);
        }

        /// <summary>Experience the hero needs to pass its level (HeroLevel.csv row Level, column AwakeCount).</summary>
        public static int NeedExp(HeroEntity h)
        {
            if (h.Level < 1 || h.Level > Templates.HeroLevels.Count)
                return int.MaxValue;
            var exps = Templates.HeroLevels[h.Level - 1].Exps;
            return exps != null && h.AwakeCount >= 1 && h.AwakeCount <= exps.Length ? exps[h.AwakeCount - 1] : int.MaxValue;
        }

        /// <summary>Shares exp among the working heroes and levels them up; returns the ones that levelled.</summary>
        public static List<HeroEntity> GiveExp(Account a, long exp)
        {
            var levelled = new List<HeroEntity>();
            var working = a.Heroes.Where(o => o.IsOutFight).ToArray();
            if (exp < 1 || working.Length == 0)
                return levelled;
            double each = (double)exp / working.Length;
            foreach (var h in working)
            {
                h.Expf = Math.Min(h.Expf + each, int.MaxValue - 100);
                bool up = false;
                while (h.Level < Templates.HeroLevels.Count && h.Exp >= NeedExp(h))
                {
                    h.Level++;
                    up = true;
                }
                Recalc(h);
                if (up)
                    levelled.Add(h);
            }
            Sync(a, SyncHeroType.Update, working);
            return levelled;
        }

        public static int TeamHp(Account a)
        {
            return a.Heroes.Where(o => o.IsOutFight).Sum(o => o.HP);
        }

        public static void Write(PacketWriter w, HeroEntity h)
        {
            w.Write(h.HeroId);
            w.Write(h.HeroTemplateId);
            w.WriteUTF8Null(h.Name);
            w.Write(h.Level);
            w.Write(h.IsOutFight);
            w.Write(h.IsPlayer);
            w.Write(h.Exp);
            w.Write(h.MaxExp);
            w.Write((byte)h.Quality);
            w.Write(h.AwakeCount);
            w.Write(h.WeaponLevel);
            w.Write(h.WeaponAdvanceLevel);
            w.Write(h.Index);
            w.Write(h.LevelHP);
            w.Write(h.ItemHP);
        }

        /// <summary>1105: heroes added, updated or the whole list (First).</summary>
        public static void Sync(Account a, SyncHeroType type, IList<HeroEntity> heroes)
        {
            for (int i = 0; i < a.Heroes.Count; i++)
                a.Heroes[i].Index = i + 1;
            a.Send(1105, w =>
            {
                w.Write((byte)type);
                w.Write(heroes.Count);
                foreach (var h in heroes)
                    Write(w, h);
            });
        }

        /// <summary>
        /// Hero templates a player can be given: neither a create-character hero nor a monster (the
        /// NPC model of a level's fight event).
        /// </summary>
        public static List<Adventure.Client.Logic.Entity.Template.Fight.Hero> Pool(Func<Adventure.Client.Logic.Entity.Template.Fight.Hero, bool> filter)
        {
            var player = GlobalTemplate.Player.PlayerHero;
            var monsters = new HashSet<int>(Templates.GameLevels.Where(o => o.Events != null).SelectMany(o => o.Events).Where(o => o.Type == GameLevelEventType.Fight).Select(o => o.HeroTemplateId));
            return Templates.Heros.Where(o => !player.Contains(o.Id) && !monsters.Contains(o.Id) && filter(o)).ToList();
        }
    }

    class HeroFeature : IFeature
    {
        Server server;

        public void Register(Server server)
        {
            this.server = server;
            server.Register(1100, Employ);
            server.Register(1102, (s, a, r) => UnEmploy(a, r.ReadInt32()));
            server.Register(1121, UnEmployMany);
            server.Register(1118, (s, a, r) => SyncEmploy(a));
            server.Register(1104, ResetIndex);
            server.Register(1106, (s, a, r) => Work(a, r.ReadInt32()));
            server.Register(1107, (s, a, r) => { foreach (var id in ReadIds(r)) Work(a, id); });
            server.Register(1108, (s, a, r) => Rest(a, r.ReadInt32()));
            server.Register(1109, (s, a, r) => { foreach (var id in ReadIds(r)) Rest(a, id); });
            server.Register(1114, Awake);
            server.Register(1116, UpgradeWeapon);
            server.Register(1123, AdvanceWeapon);
            server.LoginPushes.Add(s =>
            {
                SyncEmploy(s.Account);
                s.Send(1405, w => w.Write(s.Account.MaxWorker));
            });
        }

        static int[] ReadIds(PacketReader r)
        {
            var ids = new int[r.ReadInt32()];
            for (int i = 0; i < ids.Length; i++)
                ids[i] = r.ReadInt32();
            return ids;
        }

        /// <summary>Hire cost per EmployType index: global "hero initial hire cost" table.</summary>
        static int Cost(EmployType type)
        {
            var costs = GlobalTemplate.Hero.InitialEmployCost;
            return (int)type < costs.Length ? costs[(int)type] : 0;
        }

        /// <summary>Resource paid for a hire type: money, a crest badge, or ingots.</summary>
        static int CostRes(EmployType type)
        {
            switch (type)
            {
                case EmployType.Money: return Adventure.Client.Entity.Character.ResourceType.Money;
                case EmployType.HunLuan: return Adventure.Client.Entity.Character.ResourceType.HunLuanCrest;
                case EmployType.HuiHuang: return Adventure.Client.Entity.Character.ResourceType.HuiHuangCrest;
                case EmployType.LvDong: return Adventure.Client.Entity.Character.ResourceType.LvDongCrest;
                default: return Adventure.Client.Entity.Character.ResourceType.Ingot;
            }
        }

        static void SyncEmploy(Account a)
        {
            var types = new[] { EmployType.Money, EmployType.HunLuan, EmployType.HuiHuang, EmployType.LvDong, EmployType.Diamond, EmployType.ManyDiamond };
            int free = Math.Max(0, (int)(a.NextFreeIngotEmploy - DateTime.Now).TotalSeconds);
            a.Send(1119, w =>
            {
                w.Write(types.Length);
                foreach (var t in types)
                    w.Write((int)t);
                w.Write(types.Length);
                foreach (var t in types)
                    w.Write(Cost(t));
                w.Write(free);
                w.Write(free);
            });
        }

        void Employ(Session s, Account a, PacketReader r)
        {
            var type = (EmployType)r.ReadByte();
            r.ReadInt32(); // FrmEmploy writes the price it shows (or 0), not a count: the price is taken from the table
            // ManyDiamond (十连抽) hires ten for one price; every other type hires one.
            int count = type == EmployType.ManyDiamond ? 10 : 1;
            var result = EmployResult.Success;
            var pool = Heroes.Pool(o => type != EmployType.Money || o.QualityType <= QualityType.Blue);
            int cost = Cost(type);
            if (pool.Count == 0 || type > EmployType.ManyDiamond && type != EmployType.FreeIngotEmploy)
                result = EmployResult.Fail;
            else if (type == EmployType.FreeIngotEmploy)
            {
                if (DateTime.Now < a.NextFreeIngotEmploy)
                    result = EmployResult.NotFreeIngotEmployTime;
                else
                    a.NextFreeIngotEmploy = DateTime.Now.AddDays(1);
            }
            else if (!a.TakeRes(CostRes(type), cost))
                result = EmployResult.NoEnough;
            var hired = new List<HeroEntity>();
            if (result == EmployResult.Success)
            {
                for (int i = 0; i < count; i++)
                    hired.Add(Heroes.Create(a, pool[server.Random.Next(pool.Count)].Id, false, null));
                var gain = GlobalTemplate.Hero.EmployGetCost;
                a.AddRes(Adventure.Client.Entity.Character.ResourceType.Fragment, ((int)type < gain.Length ? gain[(int)type] : 1) * count);
                Heroes.Sync(a, SyncHeroType.Add, hired);
                foreach (var h in hired.Where(o => o.Quality >= QualityType.Gold))
                    Announce.Broadcast(server, string.Format("{0} hired {1}", a.PlayerName, h.Name));
            }
            s.Send(1101, w =>
            {
                w.Write((byte)result);
                w.Write(hired.Count);
                foreach (var h in hired)
                    w.Write(h.HeroId);
            });
            SyncEmploy(a);
        }

        static UnEmployResult CanDismiss(HeroEntity h)
        {
            if (h == null)
                return UnEmployResult.NoFindHero;
            if (h.IsPlayer)
                return UnEmployResult.IsPlayer;
            if (h.IsOutFight)
                return UnEmployResult.IsOutFight;
            return UnEmployResult.Success;
        }

        /// <summary>Removes the hero and pays its honour fragments (hero.csv).</summary>
        static void Dismiss(Account a, HeroEntity h)
        {
            a.Heroes.Remove(h);
            a.AddRes(Adventure.Client.Entity.Character.ResourceType.Fragment, Templates.GetHeroTemplate(h.HeroTemplateId)?.HonorDebris ?? 0);
        }

        static void UnEmploy(Account a, int heroId)
        {
            var h = a.Heroes.FirstOrDefault(o => o.HeroId == heroId);
            var result = CanDismiss(h);
            if (result == UnEmployResult.Success)
                Dismiss(a, h);
            a.Send(1103, w => { w.Write((byte)result); w.Write(heroId); });
        }

        static void UnEmployMany(Session s, Account a, PacketReader r)
        {
            var result = UnEmployResult.Success;
            var done = new List<int>();
            foreach (var id in ReadIds(r))
            {
                var h = a.Heroes.FirstOrDefault(o => o.HeroId == id);
                var one = CanDismiss(h);
                if (one == UnEmployResult.Success)
                {
                    Dismiss(a, h);
                    done.Add(id);
                }
                else if (result == UnEmployResult.Success)
                    result = one;
            }
            s.Send(1122, w =>
            {
                w.Write((byte)result);
                w.Write(done.Count);
                foreach (var id in done)
                    w.Write(id);
            });
        }

        static void ResetIndex(Session s, Account a, PacketReader r)
        {
            var ids = ReadIds(r).ToList();
            var ordered = a.Heroes.OrderBy(o => ids.Contains(o.HeroId) ? ids.IndexOf(o.HeroId) : int.MaxValue).ToList();
            a.Heroes.Clear();
            a.Heroes.AddRange(ordered);
            for (int i = 0; i < a.Heroes.Count; i++)
                a.Heroes[i].Index = i + 1;
        }

        static void Work(Account a, int heroId)
        {
            var h = a.Heroes.FirstOrDefault(o => o.HeroId == heroId);
            var result = WorkResult.Success;
            if (h == null)
                result = WorkResult.NoFindHero;
            else if (h.IsOutFight)
                result = WorkResult.HasWork;
            else if (a.Heroes.Count(o => o.IsOutFight) >= a.MaxWorker + a.Vip.AddWorker)
                result = WorkResult.ToMuchWorker;
            else
            {
                Adventures.Advance(a);
                h.IsOutFight = true;
            }
            a.Send(1110, w => { w.Write((byte)result); w.Write(heroId); });
        }

        static void Rest(Account a, int heroId)
        {
            var h = a.Heroes.FirstOrDefault(o => o.HeroId == heroId);
            var result = RestResult.Success;
            if (h == null)
                result = RestResult.NoFindHero;
            else if (!h.IsOutFight)
                result = RestResult.HasRest;
            else if (a.Heroes.Count(o => o.IsOutFight) <= 1)
                result = RestResult.NeedLessOne;
            else
            {
                Adventures.Advance(a);
                h.IsOutFight = false;
            }
            a.Send(1112, w => { w.Write((byte)result); w.Write(heroId); });
        }

        /// <summary>Awakening pays the AwakeCost.csv row of the current awake count, the one FrmAwake shows (money and statues).</summary>
        static void Awake(Session s, Account a, PacketReader r)
        {
            int heroId = r.ReadInt32();
            var h = a.Heroes.FirstOrDefault(o => o.HeroId == heroId);
            var t = h == null ? null : Templates.GetHeroTemplate(h.HeroTemplateId);
            var cost = h == null ? null : Templates.GetAwakeCost(h.AwakeCount);
            var result = AwakeResult.Success;
            int addHp = 0;
            if (h == null || t == null)
                result = AwakeResult.NoFindHero;
            else if (h.AwakeCount >= t.AwakeCount || cost == null)
                result = AwakeResult.MaxAwake;
            else if (a.GetRes(Adventure.Client.Entity.Character.ResourceType.Money) < cost.Money || a.Statue < cost.Statue)
                result = AwakeResult.NoEnough;
            else
            {
                a.TakeRes(Adventure.Client.Entity.Character.ResourceType.Money, cost.Money);
                a.TakeRes(Adventure.Client.Entity.Character.ResourceType.Statue, cost.Statue);
                int old = h.HP;
                h.AwakeCount++;
                Heroes.Recalc(h);
                addHp = h.HP - old;
                Heroes.Sync(a, SyncHeroType.Update, new[] { h });
            }
            s.Send(1115, w => { w.Write((byte)result); w.Write(heroId); w.Write(addHp); });
        }

        /// <summary>
        /// Weapon upgrade pays UpgradeWeaponCost.csv of the next level; it succeeds with the row's
        /// success rate plus one point per ingot offered (the ingots are paid either way).
        /// </summary>
        void UpgradeWeapon(Session s, Account a, PacketReader r)
        {
            int heroId = r.ReadInt32();
            int ingot = r.ReadInt32();
            var h = a.Heroes.FirstOrDefault(o => o.HeroId == heroId);
            var cost = h == null ? null : Templates.GetWeaponCost(h.WeaponLevel + 1);
            var result = UpgradeWeaponResult.Success;
            int addHp = 0;
            if (h == null)
                result = UpgradeWeaponResult.NoFindHero;
            else if (cost == null)
                result = UpgradeWeaponResult.HasFullLevel;
            else if (!a.HasRes(cost.NeedResourceIdList, cost.NeedResourceCountList))
                result = UpgradeWeaponResult.LessRes;
            else if (ingot < 0 || a.Ingot < ingot)
                result = UpgradeWeaponResult.LessIngot;
            else
            {
                a.TakeRes(cost.NeedResourceIdList, cost.NeedResourceCountList);
                a.TakeRes(Adventure.Client.Entity.Character.ResourceType.Ingot, ingot);
                if (server.Random.Next(100) < cost.SuccessRate + ingot)
                {
                    int old = h.HP;
                    h.WeaponLevel++;
                    Heroes.Recalc(h);
                    addHp = h.HP - old;
                    Heroes.Sync(a, SyncHeroType.Update, new[] { h });
                }
                else
                    result = UpgradeWeaponResult.Fail;
            }
            s.Send(1116, w => { w.Write((byte)result); w.Write(heroId); w.Write(addHp); });
        }

        /// <summary>Weapon advance (to level 1) needs a full weapon and the global advance resources.</summary>
        static void AdvanceWeapon(Session s, Account a, PacketReader r)
        {
            int heroId = r.ReadInt32();
            r.ReadInt32();
            var h = a.Heroes.FirstOrDefault(o => o.HeroId == heroId);
            var ids = GlobalTemplate.WeaponAdvance.AdvanceWeapon_ResIdList;
            var nums = GlobalTemplate.WeaponAdvance.AdvanceWeapon_NumList;
            var result = AdvanceWeaponResult.Success;
            if (h == null)
                result = AdvanceWeaponResult.NoFindHero;
            else if (h.WeaponAdvanceLevel >= 1)
                result = AdvanceWeaponResult.Fail;
            else if (Templates.GetWeaponCost(h.WeaponLevel + 1) != null)
                result = AdvanceWeaponResult.HasNotFullLevel;
            else if (!a.HasRes(ids, nums))
                result = AdvanceWeaponResult.LessRes;
            else
            {
                a.TakeRes(ids, nums);
                h.WeaponAdvanceLevel = 1;
            }
            int level = h == null ? 0 : h.WeaponAdvanceLevel;
            s.Send(1123, w => { w.Write((byte)result); w.Write(heroId); w.Write(level); });
        }
    }
}
