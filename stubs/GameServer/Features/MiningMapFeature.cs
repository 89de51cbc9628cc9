// Stand-in for the game's server: the mining map and its workshop (21xx).
using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.Achievements;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Fight;
using Adventure.Client.Entity.Mining;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Global;
using DogSE.Client.Core.Net;

namespace GameServer
{
    /// <summary>
    /// The mine opens at the middle of the top row. Each cell's tile is drawn by weight from the
    /// MapLayer row of its depth (the row); cells within sight (GlobalMiningMap.DefaultSight plus
    /// the bought sight) of a dug cell are seen. Digging a cell next to a dug one costs one pick
    /// use (and the tile's own resource); a tile holding an ore (its relation id) is dug for its
    /// DigCostTime at the pick's level and then picked up for RelationNum of the ore, any other
    /// tile opens at once; a statue tile (relation id = the statue resource) is fought instead.
    /// Pick uses come back one per MiningPickRecoverSpeed seconds up to the pick's DigNum plus
    /// the bought and VIP tops. Workshop projects cost picks and detonators and give their reward
    /// ids, EstimationRewardNum each, after their time; one runs at a time plus one per bought
    /// queue. Prices are the shop rows the game shows (1007 for a new mine). A boss of the Boss
    /// table comes, in id order, once the mine is as deep and the statue level as high as it asks:
    /// on its tile (a tile whose relation id is the boss) near its place (x from the entrance
    /// column) for its LifeTime; it is fought like a statue and leaves tile 99. A fight on a cell
    /// with neither answers BossOverTime.
    /// </summary>
    class MiningMapFeature : IFeature
    {
        const int ResetShopId = 1007, MaxBuy = 99, CoolingSec = 60, StrengthPerStatueLevel = 1000;
        Server server;

        static int W { get { return Math.Min(256, GlobalTemplate.MiningMap.MiningMapWidth); } }
        static int H { get { return Math.Min(256, GlobalTemplate.MiningMap.MiningMapHeight); } }

        public void Register(Server server)
        {
            this.server = server;
            server.Register(2104, (s, a, r) => SyncMap(M(a), a));
            server.Register(2110, (s, a, r) =>
            {
                bool useIngot = r.ReadBoolean();
                var m = M(a);
                var result = ResetMiningMapResult.Success;
                if (useIngot && !a.TakeRes(ResourceType.Ingot, FeatureHelpers.ShopPrice(ResetShopId)))
                    result = ResetMiningMapResult.NotEnough;
                else if (!useIngot && DateTime.Now < m.LastReset.AddSeconds(GlobalTemplate.MiningMap.MiningMapResetDelayTime))
                    result = ResetMiningMapResult.Cooling;
                if (result == ResetMiningMapResult.Success)
                    NewMine(a, m);
                s.Send(2111, w => w.Write((byte)result));
                if (result == ResetMiningMapResult.Success)
                    SyncMap(m, a);
            });
            server.Register(2128, PreDigTest);
            server.Register(2100, Dig);
            server.Register(2102, PickOre);
            server.Register(2106, (s, a, r) =>
            {
                var m = M(a);
                var t = m.Digging.NodeId < 0 ? null : Templates.GetTileTemplate(m.Digging.NodeId);
                int left = t == null ? 0 : DigTime(m, t) - (int)((DateTime.Now.Ticks - m.Digging.StartTime) / TimeSpan.TicksPerSecond);
                int need = left <= 0 ? 0 : (left + GlobalTemplate.MiningMap.DetonatorEqueTime - 1) / Math.Max(1, GlobalTemplate.MiningMap.DetonatorEqueTime);
                var result = need == 0 ? UseDetonatorResult.NotFind : !a.TakeRes(ResourceType.Detonator, need) ? UseDetonatorResult.LessDetonator : UseDetonatorResult.Success;
                if (result == UseDetonatorResult.Success)
                    m.Digging.StartTime -= TimeSpan.FromSeconds(need * GlobalTemplate.MiningMap.DetonatorEqueTime).Ticks;
                s.Send(2107, w => { w.Write((byte)result); w.Write(need); });
                if (result == UseDetonatorResult.Success)
                    SendBase(m, a);
            });
            server.Register(2112, (s, a, r) =>
            {
                byte x = r.ReadByte(), y = r.ReadByte();
                var m = M(a);
                var t = Templates.GetTileTemplate(Tile(m, x, y));
                var result = t == null || t.OpenNeedResId != ResourceType.Detonator || Check(m, x, y) != DigResult.Normal ? UseDetonatorResult.NotFind
                           : !a.TakeRes(ResourceType.Detonator, t.OpenNeedResNum) ? UseDetonatorResult.LessDetonator
                           : UseDetonatorResult.Success;
                if (result == UseDetonatorResult.Success)
                    OpenCell(m, a, x, y);
                s.Send(2113, w => w.Write((byte)result));
            });
            server.Register(2108, (s, a, r) =>
            {
                var m = M(a);
                var result = UseMiningToolkitResult.LessMiningToolkit;
                if (a.TakeRes(ResourceType.MiningToolkit, 1))
                {
                    result = UseMiningToolkitResult.Success;
                    m.PickNum += GlobalTemplate.MiningMap.MiningToolkitAddNum;
                }
                s.Send(2109, w => { w.Write((byte)result); w.Write(m.PickNum); });
                SendBase(m, a);
            });
            server.Register(2114, FightMonster);
            server.Register(2116, (s, a, r) =>
            {
                int resId = r.ReadInt32(), num = r.ReadInt32();
                var res = Templates.GetResouceTemplate(resId) as ResouceTemplate;
                Buy(s, a, res == null ? null : Templates.GetShopTemplate(res.ShopId), resId, num);
            });
            server.Register(2136, (s, a, r) =>
            {
                int shopId = r.ReadInt32(), num = r.ReadInt32();
                Buy(s, a, Templates.GetShopTemplate(shopId), ResourceType.MiningToolkit, num);
            });
            server.Register(2120, (s, a, r) =>
            {
                int num = r.ReadInt32();
                var m = M(a);
                var res = Templates.GetResouceTemplate(ResourceType.MiningPickTop) as ResouceTemplate;
                var result = num <= 0 || num > MaxBuy ? BuyMiningPickTopResult.Fail
                           : !a.TakeRes(ResourceType.Ingot, num * FeatureHelpers.ShopPrice(res == null ? 0 : res.ShopId)) ? BuyMiningPickTopResult.LessIngot
                           : BuyMiningPickTopResult.Success;
                if (result == BuyMiningPickTopResult.Success)
                    m.BuyPickTop += num;
                s.Send(2121, w => { w.Write((byte)result); w.Write(LevelTop(m)); w.Write(m.BuyPickTop); });
            });
            server.Register(2122, (s, a, r) =>
            {
                int shopId = r.ReadInt32();
                var m = M(a);
                var shop = Templates.GetShopTemplate(shopId);
                var result = shop == null ? BuyDigQueueResult.Fail
                           : m.DigQueueIds.Contains(shopId) ? BuyDigQueueResult.HasOverTop
                           : !a.TakeRes(ResourceType.Ingot, shop.ShopPrice) ? BuyDigQueueResult.LessRes
                           : BuyDigQueueResult.Success;
                if (result == BuyDigQueueResult.Success)
                    m.DigQueueIds.Add(shopId);
                s.Send(2123, w => { w.Write((byte)result); WriteInts(w, m.DigQueueIds); });
            });
            server.Register(2124, AddProxy);
            server.Register(2126, (s, a, r) =>
            {
                int id = r.ReadInt32();
                var m = M(a);
                var p = m.Proxies.FirstOrDefault(o => o.ProjectId == id);
                var t = Templates.GetProjectTypeTemplate(id);
                var result = p == null || t == null ? GetDiggingProxyResult.NotFind
                           : (DateTime.Now.Ticks - p.StartTime) / TimeSpan.TicksPerSecond < t.CostTime ? GetDiggingProxyResult.Digging
                           : GetDiggingProxyResult.Success;
                if (result == GetDiggingProxyResult.Success)
                {
                    m.Proxies.Remove(p);
                    Rewards.Give(a, ProjectRewards(t), t.ProjectName);
                }
                s.Send(2127, w => { w.Write((byte)result); w.Write(id); });
            });
            server.Register(2134, (s, a, r) =>
            {
                var t = Templates.GetProjectTypeTemplate(r.ReadInt32());
                s.Send(2135, w =>
                {
                    WriteInts(w, t == null || t.RewardIds == null ? new List<int>() : t.RewardIds);
                    w.Write(t == null ? 0 : t.EstimationRewardNum);
                });
            });
        }

        static int Key(int x, int y)
        {
            return x * 256 + y;
        }

        static int LevelTop(MiningState m)
        {
            var t = Templates.GetMiningPickTemplate(m.PickLevel);
            return t == null ? 0 : t.DigNum;
        }

        static int MaxPick(Account a, MiningState m)
        {
            return LevelTop(m) + m.BuyPickTop + a.Vip.AddMiningDigCount;
        }

        /// <summary>The account's mine, made on first use, with the pick uses recovered by now.</summary>
        MiningState M(Account a)
        {
            var m = a.Mining;
            if (m == null)
            {
                a.Mining = m = new MiningState { PickLevel = GlobalTemplate.MiningMap.InitMiningPickLevel, PickRecovered = DateTime.Now };
                NewMine(a, m);
                m.PickNum = MaxPick(a, m);
            }
            var step = TimeSpan.FromSeconds(Math.Max(1, GlobalTemplate.MiningMap.MiningPickRecoverSpeed));
            int max = MaxPick(a, m);
            while (m.PickRecovered + step <= DateTime.Now)
            {
                m.PickRecovered += step;
                if (m.PickNum < max)
                    m.PickNum++;
            }
            return m;
        }

        void NewMine(Account a, MiningState m)
        {
            m.Seed = server.Random.Next();
            m.Open.Clear();
            m.Visible.Clear();
            m.Digging = new DiggingBlockNode { NodeId = -1, X = (byte)(W / 2) };
            m.MaxDepth = 0;
            m.LastReset = DateTime.Now;
            m.Boss = new BossNode();
            Open(m, W / 2, 0);
        }

        /// <summary>The tile of a cell: 0 when dug, else drawn from its depth's layer.</summary>
        static int Tile(MiningState m, int x, int y)
        {
            if (m.Open.Contains(Key(x, y)))
                return 0;
            if (m.Boss.BossId > 0 && m.Boss.X == x && m.Boss.Y == y)
                return BossAlive(m) ? m.Boss.TileId : 99;
            var layer = Templates.GetMapLayerTemplateEx(y);
            if (layer == null || layer.TileTypeList == null || layer.TileTypeList.Count == 0)
                return 0;
            var rnd = new Random(m.Seed ^ Key(x, y) * 7919);
            var weights = layer.TileCountTopList ?? new List<int>();
            int total = layer.TileTypeList.Select((t, i) => i < weights.Count ? weights[i] : 1).Sum();
            int pick = rnd.Next(Math.Max(1, total));
            for (int i = 0; i < layer.TileTypeList.Count; i++)
            {
                pick -= i < weights.Count ? weights[i] : 1;
                if (pick < 0)
                    return layer.TileTypeList[i];
            }
            return layer.TileTypeList[0];
        }

        static bool IsOre(TileTemplate t)
        {
            return t != null && t.RelationNum > 0 && t.RelationId >= ResourceType.OreMin && t.RelationId <= ResourceType.OreMax;
        }

        static bool IsStatue(TileTemplate t)
        {
            return t != null && t.RelationId == ResourceType.Statue;
        }

        static bool IsBoss(TileTemplate t)
        {
            return t != null && t.RelationType == (int)RelationTypes.Boss;
        }

        static bool BossAlive(MiningState m)
        {
            return m.Boss.Status == BossStatus.Occur && Templates.IsBoss(m.Boss.BossId)
                && DateTime.Now.Ticks - m.Boss.OccurTime < Templates.GetBossTemplate(m.Boss.BossId).LifeTime * TimeSpan.TicksPerSecond;
        }

        /// <summary>Brings the next boss the mine is ready for (2115); true when one came.</summary>
        bool NextBoss(Account a, MiningState m)
        {
            if (BossAlive(m))
                return false;
            var b = Templates.BossTemplate.Where(o => o.BossId > m.Boss.BossId && o.MinDigDepth <= m.MaxDepth && o.MinStatueLevel <= m.StatueLevel).OrderBy(o => o.BossId).FirstOrDefault();
            var tile = b == null ? null : Templates.TileTemplates.FirstOrDefault(o => IsBoss(o) && o.RelationId == b.BossId);
            if (tile == null)
                return false;
            int x = Math.Max(0, Math.Min(W - 1, W / 2 + b.X + server.Random.Next(-b.RandomRadius, b.RandomRadius + 1)));
            int y = Math.Max(1, Math.Min(H - 1, b.Y + server.Random.Next(-b.RandomRadius, b.RandomRadius + 1)));
            if (m.Open.Contains(Key(x, y)) || m.Digging.NodeId >= 0 && m.Digging.X == x && m.Digging.Y == y)
                return false;
            m.Boss = new BossNode { BossId = b.BossId, TileId = tile.TypeId, X = (byte)x, Y = (byte)y, Status = BossStatus.Occur, OccurTime = DateTime.Now.Ticks };
            a.Send(2115, w => WriteBoss(w, m.Boss));
            return true;
        }

        static int DigTime(MiningState m, TileTemplate t)
        {
            var times = t.DigCostTime;
            return times == null || times.Length == 0 ? 0 : times[Math.Max(0, Math.Min(m.PickLevel, times.Length) - 1)];
        }

        /// <summary>Opens a cell and sees the cells around it; returns the cells that changed.</summary>
        static List<int> Open(MiningState m, int x, int y)
        {
            m.Open.Add(Key(x, y));
            m.MaxDepth = Math.Max(m.MaxDepth, y);
            return See(m, x, y);
        }

        static List<int> See(MiningState m, int x, int y)
        {
            var seen = new List<int> { Key(x, y) };
            int sight = GlobalTemplate.MiningMap.DefaultSight + m.ExpandSight;
            for (int i = Math.Max(0, x - sight); i <= Math.Min(W - 1, x + sight); i++)
                for (int j = Math.Max(0, y - sight); j <= Math.Min(H - 1, y + sight); j++)
                    if (m.Visible.Add(Key(i, j)))
                        seen.Add(Key(i, j));
            m.Visible.Add(Key(x, y));
            return seen;
        }

        /// <summary>Whether a cell may be dug now (the checks before its own costs).</summary>
        static DigResult Check(MiningState m, int x, int y)
        {
            if (x >= W || y >= H || !m.Visible.Contains(Key(x, y)))
                return DigResult.NotFind;
            if (m.Open.Contains(Key(x, y)))
                return DigResult.HasDigged;
            if (!new[] { Key(x - 1, y), Key(x + 1, y), Key(x, y - 1), Key(x, y + 1) }.Any(k => m.Open.Contains(k)))
                return DigResult.HasNoLink;
            if (Templates.GetTileTemplate(Tile(m, x, y)) == null)
                return DigResult.CannotDig;
            return DigResult.Normal;
        }

        bool DiggingDone(MiningState m)
        {
            var t = Templates.GetTileTemplate(m.Digging.NodeId);
            return t == null || (DateTime.Now.Ticks - m.Digging.StartTime) / TimeSpan.TicksPerSecond >= DigTime(m, t);
        }

        static int StatueCost(MiningState m)
        {
            return 1 + m.StatueCount * GlobalTemplate.MiningMap.StatueMiningPickNum;
        }

        int StatueStrength(Account a, MiningState m)
        {
            return Math.Max(1, Heroes.TeamHp(a) * (m.StatueLevel + 2) / 2);
        }

        int BossStrength(Account a, MiningState m)
        {
            return Math.Max(1, Heroes.TeamHp(a) * (m.Boss.BossId + 1) / 2);
        }

        /// <summary>The strength a fight on the mine costs: the boss's or the next statue level's.</summary>
        static int FightCost(MiningState m, bool boss)
        {
            return StrengthPerStatueLevel * (boss ? m.Boss.BossId : m.StatueLevel + 1);
        }

        void PreDigTest(Session s, Account a, PacketReader r)
        {
            byte x = r.ReadByte(), y = r.ReadByte();
            var m = M(a);
            var result = Check(m, x, y);
            var t = Templates.GetTileTemplate(Tile(m, x, y));
            bool boss = result == DigResult.Normal && IsBoss(t);
            bool fight = result == DigResult.Normal && IsStatue(t) || boss;
            int cooling = (int)Math.Max(0, (m.FightCoolingUntil - DateTime.Now).TotalSeconds);
            s.Send(2129, w =>
            {
                w.Write((byte)result);
                w.Write(x);
                w.Write(y);
                w.Write(boss ? BossStrength(a, m) : fight ? StatueStrength(a, m) : 0);
                w.Write(fight ? FightCost(m, boss) : 0);
                w.Write(cooling);
            });
        }

        void Dig(Session s, Account a, PacketReader r)
        {
            byte x = r.ReadByte(), y = r.ReadByte();
            bool onlyExpand = r.ReadBoolean();
            var m = M(a);
            var result = Check(m, x, y);
            var t = Templates.GetTileTemplate(Tile(m, x, y));
            if (result == DigResult.Normal)
            {
                if (m.Digging.NodeId >= 0)
                    result = DiggingDone(m) ? DigResult.WaitPickup : DigResult.Digging;
                else if (IsStatue(t) || IsBoss(t))
                    result = DigResult.WillFight;
                else if (t.OpenNeedResId > 0 && a.GetRes(t.OpenNeedResId) < t.OpenNeedResNum)
                    result = DigResult.NeedBump;
                else if (m.PickLevel < t.MiningPickLevel)
                    result = DigResult.MiningPickLevelLess;
                else if (m.PickNum < 1)
                    result = DigResult.LessMiningPickNum;
            }
            var changed = new List<int>();
            if (result == DigResult.Normal)
            {
                m.PickNum--;
                if (t.OpenNeedResId > 0)
                    a.TakeRes(t.OpenNeedResId, t.OpenNeedResNum);
                if (onlyExpand || !IsOre(t))
                {
                    result = DigResult.OnlyExpandSight;
                    changed = Open(m, x, y);
                }
                else
                {
                    m.Digging = new DiggingBlockNode { NodeId = t.TypeId, X = x, Y = y, StartTime = DateTime.Now.Ticks };
                    changed = See(m, x, y);
                }
            }
            s.Send(2101, w =>
            {
                w.Write((byte)result);
                w.Write(changed.Count);
                foreach (var k in changed)
                {
                    int cx = k / 256, cy = k % 256, tile = Tile(m, cx, cy);
                    w.Write((byte)tile);
                    w.Write((byte)cx);
                    w.Write((byte)cy);
                    var layer = Templates.GetMapLayerTemplateEx(cy);
                    w.Write((byte)(layer == null ? 0 : layer.LayerId));
                    w.Write(IsOre(Templates.GetTileTemplate(tile)));
                    w.Write(true);
                    w.Write(k != Key(x, y));
                }
                WriteDigging(w, m);
                w.Write(m.MaxDepth);
            });
            if (changed.Count > 0)
                SendBase(m, a);
            if (changed.Count > 0 && NextBoss(a, m))
                SyncMap(m, a);
        }

        void PickOre(Session s, Account a, PacketReader r)
        {
            byte x = r.ReadByte(), y = r.ReadByte();
            var m = M(a);
            var d = m.Digging;
            var result = d.NodeId < 0 || d.X != x || d.Y != y ? PickOreResult.NotFind : !DiggingDone(m) ? PickOreResult.Digging : PickOreResult.Success;
            int resId = 0, num = 0;
            if (result == PickOreResult.Success)
            {
                var t = Templates.GetTileTemplate(d.NodeId);
                resId = t.RelationId;
                num = t.RelationNum;
                m.Digging.NodeId = -1;
                Open(m, x, y);
            }
            // The new total goes before the resource sync: the client shows the gain as the total
            // less what its bag still holds.
            s.Send(2103, w => { w.Write(resId); w.Write(a.GetRes(resId) + num); w.Write((byte)result); });
            if (result == PickOreResult.Success)
            {
                a.AddRes(resId, num);
                Achievements.Progress(a, ConditionTypes.Collect, resId, num);
                SendNode(a, x, y, 0);
                SendBase(m, a);
            }
        }

        /// <summary>
        /// A statue fight costs strength by the statue level and, when won, the extra pick uses of
        /// the statues beaten so far; it opens the cell, gives the statue and raises the level.
        /// </summary>
        void FightMonster(Session s, Account a, PacketReader r)
        {
            byte x = r.ReadByte(), y = r.ReadByte();
            var m = M(a);
            var t = Templates.GetTileTemplate(Tile(m, x, y));
            bool boss = IsBoss(t);
            int cost = FightCost(m, boss);
            var result = FightMonsterResult.Success;
            if (!IsStatue(t) && !boss)
                result = FightMonsterResult.BossOverTime;
            else if (Check(m, x, y) != DigResult.Normal || !boss && m.PickNum < StatueCost(m))
                result = FightMonsterResult.Fail;
            else if (m.FightCoolingUntil > DateTime.Now)
                result = FightMonsterResult.Cooling;
            else if (!a.TakeRes(ResourceType.Strength, cost))
                result = FightMonsterResult.LessFood;
            if (result == FightMonsterResult.Success)
            {
                var left = Fights.TeamOf(a);
                int model;
                int.TryParse(boss ? Templates.GetBossTemplate(m.Boss.BossId).ModelId : "", out model);
                var right = new FightTeam { DefaultHp = boss ? BossStrength(a, m) : StatueStrength(a, m), Models = new[] { boss ? model : GlobalTemplate.MiningMap.StatueModelId }, SpellIds = new int[0], Name = t.Description ?? "" };
                var fight = Fights.Run(server, left, right);
                Fights.Send(s, boss ? FightType.MiningBoss : FightType.MiningMonster, fight);
                if (fight.IsLeftWin && boss)
                {
                    m.Boss.Status = BossStatus.Killed;
                    SendNode(a, x, y, 99);
                    Achievements.Progress(a, ConditionTypes.KillBoss, m.Boss.BossId, 1);
                }
                else if (fight.IsLeftWin)
                {
                    m.PickNum -= StatueCost(m);
                    m.StatueCount++;
                    m.StatueLevel++;
                    Open(m, x, y);
                    a.AddRes(t.RelationId, Math.Max(1, t.RelationNum));
                    a.Send(2131, w => { w.Write(m.StatueLevel); w.Write(m.StatueCount); });
                    SendNode(a, x, y, 0);
                    Achievements.Progress(a, ConditionTypes.KillStatue, 0, 1);
                    Achievements.Progress(a, ConditionTypes.KillLevelStatue, m.StatueLevel, 1);
                }
                else
                    m.FightCoolingUntil = DateTime.Now.AddSeconds(CoolingSec);
            }
            int left2 = (int)Math.Max(0, (m.FightCoolingUntil - DateTime.Now).TotalSeconds);
            s.Send(2119, w => { w.Write((byte)result); w.Write(left2); });
            SendBase(m, a);
            if (result == FightMonsterResult.Success && NextBoss(a, m))
                SyncMap(m, a);
        }

        /// <summary>2117: buys num lots of a shop row, each giving the row's Num of the resource.</summary>
        static void Buy(Session s, Account a, ShopTemplate shop, int resId, int num)
        {
            var result = shop == null ? BuyDigToolsResult.NotFindTools
                       : !shop.IsInShop ? BuyDigToolsResult.CanNotBuy
                       : num <= 0 ? BuyDigToolsResult.Fail
                       : num > MaxBuy ? BuyDigToolsResult.TooLong
                       : !a.TakeRes(ResourceType.Ingot, shop.ShopPrice * num) ? BuyDigToolsResult.LessIngot
                       : BuyDigToolsResult.Success;
            if (result == BuyDigToolsResult.Success)
                a.AddRes(resId, Math.Max(1, shop.Num) * num);
            s.Send(2117, w => w.Write((byte)result));
        }

        void AddProxy(Session s, Account a, PacketReader r)
        {
            int id = r.ReadInt32();
            var m = M(a);
            var t = Templates.GetProjectTypeTemplate(id);
            var result = t == null ? AddDiggingProxyResult.Fail
                       : m.MaxDepth < t.MinDigDepth ? AddDiggingProxyResult.LessDigDepth
                       : m.Proxies.Count >= 1 + m.DigQueueIds.Count ? AddDiggingProxyResult.LessDiggingQueue
                       : m.PickNum < t.CostMiningPickNum ? AddDiggingProxyResult.LessMiningPickNum
                       : a.GetRes(ResourceType.Detonator) < t.CostDetonatorNum ? AddDiggingProxyResult.LessDetonator
                       : AddDiggingProxyResult.Success;
            long start = DateTime.Now.Ticks;
            if (result == AddDiggingProxyResult.Success)
            {
                m.PickNum -= t.CostMiningPickNum;
                a.TakeRes(ResourceType.Detonator, t.CostDetonatorNum);
                m.Proxies.Add(new DiggingProxy { ProjectId = id, StartTime = start });
            }
            s.Send(2125, w => { w.Write((byte)result); w.Write(id); w.Write(start); });
            if (result == AddDiggingProxyResult.Success)
                SendBase(m, a);
        }

        static List<ViewReward> ProjectRewards(ProjectTypeTemplate t)
        {
            return (t.RewardIds ?? new List<int>()).Select(id => new ViewReward
            {
                Type = Templates.IsResource(id) ? RewardEventType.Property : RewardEventType.Item,
                Param1 = id,
                Param2 = Math.Max(1, t.EstimationRewardNum),
            }).ToList();
        }

        static void WriteInts(PacketWriter w, IList<int> list)
        {
            w.Write(list.Count);
            foreach (var i in list)
                w.Write(i);
        }

        static void WriteDigging(PacketWriter w, MiningState m)
        {
            w.Write(m.Digging.NodeId);
            w.Write(m.Digging.X);
            w.Write(m.Digging.Y);
            w.Write(m.Digging.StartTime);
        }

        static void WriteBoss(PacketWriter w, BossNode b)
        {
            w.Write(b.BossId);
            w.Write(b.TileId);
            w.Write(b.X);
            w.Write(b.Y);
            w.Write((byte)b.Status);
            w.Write(b.OccurTime);
        }

        static void WriteBase(PacketWriter w, MiningState m, Account a)
        {
            w.Write(a.PlayerId);
            WriteDigging(w, m);
            w.Write(m.ExpandSight);
            w.Write(m.PickLevel);
            w.Write(LevelTop(m));
            w.Write(m.BuyPickTop);
            w.Write(m.PickNum);
            w.Write(m.MaxDepth);
            w.Write(m.LastReset.Ticks);
            w.Write(m.PickRecovered.Ticks);
            w.Write(m.StatueLevel);
            w.Write(m.StatueCount);
            WriteInts(w, m.DigQueueIds);
            WriteBoss(w, m.Boss);
            w.Write(m.Proxies.Count);
            foreach (var p in m.Proxies)
            {
                w.Write(p.ProjectId);
                w.Write(p.StartTime);
            }
        }

        internal static void SendBase(MiningState m, Account a)
        {
            a.Send(2130, w => WriteBase(w, m, a));
        }

        static void SendNode(Account a, byte x, byte y, byte tile)
        {
            a.Send(2118, w => { w.Write(x); w.Write(y); w.Write(true); w.Write(tile); });
        }

        void OpenCell(MiningState m, Account a, byte x, byte y)
        {
            Open(m, x, y);
            SendNode(a, x, y, 0);
            SendBase(m, a);
        }

        /// <summary>2105: the seen cells grouped by tile, then the mine's data.</summary>
        static void SyncMap(MiningState m, Account a)
        {
            var groups = m.Visible.GroupBy(k => Tile(m, k / 256, k % 256)).ToList();
            a.Send(2105, w =>
            {
                w.Write(groups.Count);
                foreach (var g in groups)
                {
                    w.Write(g.Key);
                    w.Write(g.Count());
                    foreach (var k in g)
                    {
                        w.Write((byte)(k / 256));
                        w.Write((byte)(k % 256));
                        w.Write(true);
                    }
                }
                WriteBase(w, m, a);
            });
        }
    }
}
