// Stand-in for the game's server: chamber of commerce orders (24xx).
using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Global;
using Adventure.Client.Entity.TradeTasks;
using DogSE.Client.Core.Net;

namespace GameServer
{
    /// <summary>
    /// The chamber of commerce opens its menu (TradeHouse) for GlobalTradeTask's unlock cost. It
    /// offers three orders, small, middle and large: 5, 10 and 15 of an ore of the mining layers,
    /// paid in gold at 100 per ore and size; handing over all three earns the extra reward
    /// (GlobalTradeTask.OtherRewardResId, one per five ores asked). New orders come every
    /// GlobalTradeTask.ResetTradeTaskTime seconds, or at once for the price of shop row 1005.
    /// </summary>
    class TradeTaskFeature : IFeature
    {
        const int OreStep = 5, GoldPerOre = 100, RefreshShopId = 1005;
        Server server;

        public void Register(Server server)
        {
            this.server = server;
            server.Register(2401, (s, a, r) =>
            {
                if (a.TradeOrders == null || a.TradeOrders.NextRefreshTime <= DateTime.Now)
                    NewOrders(a);
                s.Send(2402, w => Write(w, a));
            });
            // The orders reach the client at login, before the chamber of commerce reads them.
            server.LoginPushes.Add(s => server.Handlers[2401](s, null));
            server.Register(2403, (s, a, r) =>
            {
                bool useIngot = r.ReadBoolean();
                var result = ReCreateOrdersResult.Success;
                if (!a.IsMenuOpen(MenuTypes.TradeHouse))
                    result = ReCreateOrdersResult.Fail;
                else if (useIngot && !a.TakeRes(ResourceType.Ingot, FeatureHelpers.ShopPrice(RefreshShopId)))
                    result = ReCreateOrdersResult.NotEnough;
                else if (!useIngot && a.TradeOrders != null && a.TradeOrders.NextRefreshTime > DateTime.Now)
                    result = ReCreateOrdersResult.Cooling;
                if (result == ReCreateOrdersResult.Success || a.TradeOrders == null)
                    NewOrders(a);
                s.Send(2404, w => { w.Write((byte)result); Write(w, a); });
            });
            server.Register(2405, (s, a, r) =>
            {
                int index = r.ReadInt32();
                var result = HandOver(a, index);
                s.Send(2406, w => { w.Write((byte)result); w.Write(index); });
            });
            server.Register(2407, (s, a, r) =>
            {
                var t = GlobalTemplate.TradeTask;
                var result = a.IsMenuOpen(MenuTypes.TradeHouse) ? UnlockTradeTaskResult.HasUnlock
                           : !a.TakeRes(t.UnlockTradeTaskCostResId, t.UnlockTradeTaskCostResCount) ? UnlockTradeTaskResult.NotEnough
                           : UnlockTradeTaskResult.Success;
                if (result == UnlockTradeTaskResult.Success)
                    a.UnlockMenu((int)MenuTypes.TradeHouse);
                s.Send(2408, w => w.Write((byte)result));
            });
        }

        void NewOrders(Account a)
        {
            var ores = Templates.MapLayerTemplates.Where(o => o.OreIdList != null).SelectMany(o => o.OreIdList).Distinct().ToList();
            if (ores.Count == 0)
                ores.Add(ResourceType.OreMin);
            var orders = new List<TradeOrder>();
            foreach (TaskSizes size in Enum.GetValues(typeof(TaskSizes)))
            {
                int need = OreStep * (int)size;
                orders.Add(new TradeOrder
                {
                    NeedResId = ores[server.Random.Next(ores.Count)], NeedResCount = need,
                    RewardResId = ResourceType.Money, RewardResCount = need * GoldPerOre * (int)size, TaskSize = size,
                });
            }
            a.TradeOrders = new TradeOrders
            {
                Id = (a.TradeOrders == null ? 0 : a.TradeOrders.Id) + 1,
                Orders = orders.ToArray(),
                OtherRewardResId = GlobalTemplate.TradeTask.OtherRewardResId,
                OtherRewardResCount = orders.Sum(o => o.NeedResCount) / OreStep,
                NextRefreshTime = DateTime.Now.AddSeconds(GlobalTemplate.TradeTask.ResetTradeTaskTime),
            };
        }

        /// <summary>Orders; an order the player can pay for now shows as Finish.</summary>
        static void Write(PacketWriter w, Account a)
        {
            var t = a.TradeOrders;
            w.Write(t.Id);
            w.Write(t.Orders.Length);
            foreach (var o in t.Orders)
            {
                w.Write(o.NeedResId);
                w.Write(o.NeedResCount);
                w.Write(o.RewardResId);
                w.Write(o.RewardResCount);
                w.Write((byte)o.TaskSize);
                w.Write((byte)(o.Status == OrderStatus.None && a.GetRes(o.NeedResId) >= o.NeedResCount ? OrderStatus.Finish : o.Status));
            }
            w.Write(t.OtherRewardResId);
            w.Write(t.OtherRewardResCount);
            w.Write(t.IsRecieveOtherReward);
            w.Write(t.NextRefreshTime.Ticks);
        }

        /// <summary>Index 1 to 3 hands over that order; 4 takes the extra reward.</summary>
        static HandOverTradeTaskResult HandOver(Account a, int index)
        {
            var t = a.TradeOrders;
            if (t == null || !a.IsMenuOpen(MenuTypes.TradeHouse))
                return HandOverTradeTaskResult.Fail;
            if (index == (int)HandOverTradeTaskTypes.Others)
            {
                if (t.IsRecieveOtherReward)
                    return HandOverTradeTaskResult.HasRecieve;
                if (t.Orders.Any(o => o.Status != OrderStatus.Recieve))
                    return HandOverTradeTaskResult.NotEnough;
                t.IsRecieveOtherReward = true;
                Rewards.Give(a, new[] { new ViewReward { Type = RewardEventType.Property, Param1 = t.OtherRewardResId, Param2 = t.OtherRewardResCount } }, "");
                return HandOverTradeTaskResult.Success;
            }
            if (index < 1 || index > t.Orders.Length)
                return HandOverTradeTaskResult.NotFind;
            var order = t.Orders[index - 1];
            if (order.Status == OrderStatus.Recieve)
                return HandOverTradeTaskResult.HasHandOver;
            if (!a.TakeRes(order.NeedResId, order.NeedResCount))
                return HandOverTradeTaskResult.NotEnough;
            order.Status = OrderStatus.Recieve;
            Rewards.Give(a, new[] { new ViewReward { Type = RewardEventType.Property, Param1 = order.RewardResId, Param2 = order.RewardResCount } }, "");
            return HandOverTradeTaskResult.Success;
        }
    }
}
