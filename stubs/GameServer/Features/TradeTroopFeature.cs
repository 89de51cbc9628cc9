// Stand-in for the game's server: trade troops (caravans, 30xx).
using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Global;
using Adventure.Client.Entity.TradeTroop;
using DogSE.Client.Core.Net;

namespace GameServer
{
    public partial class Account
    {
        public List<Troop> Troops { get; } = new List<Troop>();
    }

    /// <summary>
    /// Caravans: the general one is open to all, the advanced and royal ones are bought with ingots
    /// from a VIP level (GlobalData 贸易队.*). Each brings six goods a day, paid in ores: the general
    /// one sells gold, the advanced one ingots, the royal one heroes. The goods change at midnight
    /// or when refreshed for ingots (the price grows with the day's refreshes).
    /// </summary>
    class TradeTroopFeature : IFeature
    {
        Server server;

        public void Register(Server server)
        {
            this.server = server;
            server.Register(3000, (s, a, r) =>
            {
                foreach (var t in Troops(a).Where(o => o.IsUnlock && o.NextRefreshTime <= DateTime.Now))
                {
                    t.RefreshCount = 0;
                    Fill(a, t);
                    s.Send(3008, w => w.Write((byte)t.Type));
                }
                Sync(a);
            });
            server.Register(3001, Trade);
            server.Register(3004, Refresh);
            server.Register(3006, Unlock);
            server.LoginPushes.Add(s => Sync(s.Account));
        }

        List<Troop> Troops(Account a)
        {
            if (a.Troops.Count == 0)
                foreach (var type in new[] { TroopType.General, TroopType.Advanced, TroopType.Royal })
                {
                    var t = new Troop { Type = type, IsUnlock = type == TroopType.General, Items = new TradeItem[0] };
                    a.Troops.Add(t);
                    if (t.IsUnlock)
                        Fill(a, t);
                }
            return a.Troops;
        }

        void Fill(Account a, Troop t)
        {
            var ores = Templates.Resouces.Where(o => o.Id >= ResourceType.OreMin && o.Id <= ResourceType.OreMax).ToList();
            var heroes = Heroes.Pool(o => true);
            var items = new List<TradeItem>();
            for (int i = 1; i <= 6; i++)
            {
                var ore = ores[server.Random.Next(ores.Count)];
                int num = (int)t.Type * 5 + server.Random.Next(10);
                float discount = server.Random.Next(3) == 0 ? 0.8f : 1f;
                var item = new TradeItem
                {
                    Id = i,
                    CostResId = ore.Id,
                    OriginalCostNum = num,
                    CostNum = (int)Math.Ceiling(num * discount),
                    Discount = discount,
                    RewardType = RewardEventType.Property,
                    RewardId = t.Type == TroopType.General ? ResourceType.Money : ResourceType.Ingot,
                    Num = (int)Math.Max(1, num * ore.UpgradeWeaponCost * (t.Type == TroopType.General ? 500 : 5)),
                };
                if (t.Type == TroopType.Royal && heroes.Count > 0)
                {
                    item.RewardType = RewardEventType.Hero;
                    item.RewardId = heroes[server.Random.Next(heroes.Count)].Id;
                    item.Num = 1;
                }
                items.Add(item);
            }
            t.Items = items.ToArray();
            t.NextRefreshTime = t.TroopLeaveTime = DateTime.Today.AddDays(1);
        }

        void Sync(Account a)
        {
            var troops = Troops(a);
            a.Send(3003, w =>
            {
                w.Write(troops.Count);
                foreach (var t in troops)
                {
                    w.Write((byte)t.Type);
                    w.Write(t.IsUnlock);
                    w.Write(t.RefreshCount);
                    w.Write(t.NextRefreshTime.Ticks);
                    w.Write(t.TroopLeaveTime.Ticks);
                    w.Write(t.Items.Length);
                    foreach (var i in t.Items)
                    {
                        w.Write(i.Id);
                        w.Write(i.CostResId);
                        w.Write(i.OriginalCostNum);
                        w.Write(i.CostNum);
                        w.Write((byte)i.RewardType);
                        w.Write(i.RewardId);
                        w.Write(i.Num);
                        w.Write(i.IsTrade);
                        w.Write(i.Discount);
                    }
                }
            });
        }

        void Trade(Session s, Account a, PacketReader r)
        {
            var type = (TroopType)r.ReadByte();
            int id = r.ReadInt32();
            var t = Troops(a).FirstOrDefault(o => o.Type == type);
            var item = t == null ? null : t.Items.FirstOrDefault(o => o.Id == id);
            var result = TradeResultTypes.Success;
            if (t == null || !t.IsUnlock || !a.IsMenuOpen(MenuTypes.TradeTroop))
                result = TradeResultTypes.Fail;
            else if (item == null)
                result = TradeResultTypes.NotFindItem;
            else if (item.IsTrade)
                result = TradeResultTypes.IsTrade;
            else if (a.GetRes(item.CostResId) < item.CostNum)
                result = TradeResultTypes.NotEnoughResouce;
            else
            {
                a.TakeRes(item.CostResId, item.CostNum);
                item.IsTrade = true;
                Rewards.Give(a, new[] { new ViewReward { Type = item.RewardType, Param1 = item.RewardId, Param2 = item.Num } }, "贸易队");
            }
            s.Send(3002, w => { w.Write((byte)result); w.Write((byte)type); w.Write(id); });
        }

        void Refresh(Session s, Account a, PacketReader r)
        {
            var type = (TroopType)r.ReadByte();
            int count = r.ReadInt32();
            var t = Troops(a).FirstOrDefault(o => o.Type == type);
            var prices = GlobalTemplate.TradeTroop.RefreshTradeTroopIngot;
            var result = RefreshTradeTroopResultTypes.Success;
            if (t == null || !t.IsUnlock || prices.Length == 0)
                result = RefreshTradeTroopResultTypes.Fail;
            else if (count != t.RefreshCount)
                result = RefreshTradeTroopResultTypes.RepeatOperation;
            else if (!a.TakeRes(ResourceType.Ingot, prices[Math.Min(t.RefreshCount, prices.Length - 1)]))
                result = RefreshTradeTroopResultTypes.NotEnoughIngot;
            else
            {
                t.RefreshCount++;
                Fill(a, t);
            }
            s.Send(3005, w => { w.Write((byte)result); w.Write((byte)type); w.Write(t == null ? 0 : t.RefreshCount); });
            if (result == RefreshTradeTroopResultTypes.Success)
                Sync(a);
        }

        void Unlock(Session s, Account a, PacketReader r)
        {
            var type = (TroopType)r.ReadByte();
            var t = Troops(a).FirstOrDefault(o => o.Type == type);
            var g = GlobalTemplate.TradeTroop;
            int vip = type == TroopType.Advanced ? g.AdvancedUnlockVipLevel : g.RoyalUnlockVipLevel;
            int price = type == TroopType.Advanced ? g.AdvancedUnlockIngot : g.RoyalUnlockIngot;
            var result = UnlockTroopResultTypes.Success;
            if (t == null || type == TroopType.General)
                result = t != null && t.IsUnlock ? UnlockTroopResultTypes.IsUnlock : UnlockTroopResultTypes.Fail;
            else if (t.IsUnlock)
                result = UnlockTroopResultTypes.IsUnlock;
            else if (a.VipLevel < vip)
                result = UnlockTroopResultTypes.VipNotEnough;
            else if (!a.TakeRes(ResourceType.Ingot, price))
                result = UnlockTroopResultTypes.NotEnoughIngot;
            else
            {
                t.IsUnlock = true;
                Fill(a, t);
            }
            s.Send(3007, w => w.Write((byte)result));
            if (result == UnlockTroopResultTypes.Success)
                Sync(a);
        }
    }
}
