// Stand-in for the game's server: recharge and VIP (ids of the client's PacketDefine). No payment is
// made here: the server only issues payment parameters; an order is paid only when Recharges.Complete
// is called (by a test or an operator), as the billing side would after a real payment.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Recharge;
using Adventure.Client.Entity.Template;
using Adventure.Client.Logic.Controller.Recharge;

namespace GameServer
{
    public partial class Account
    {
        public List<RechargeItem> Recharges { get; } = new List<RechargeItem>();
        /// <summary>Orders issued by GetRechargeParam and not paid yet: order id to recharge template id.</summary>
        public Dictionary<string, int> RechargeOrders { get; } = new Dictionary<string, int>();
        public FirstRechargeStatus FirstRecharge { get; set; }
        public HashSet<int> VipRewardsGot { get; } = new HashSet<int>();
    }

    /// <summary>
    /// Recharge rules: orders, payment completion, VIP level from the ingots recharged (viplevel.csv),
    /// first-recharge and VIP level rewards.
    /// </summary>
    public static class Recharges
    {
        /// <summary>
        /// The stand-in's first-recharge gift (no table holds it): a hero, then twelve rewards, as
        /// FrmFirstRecharge lays them out.
        /// </summary>
        public static readonly ViewReward[] FirstRechargeRewards =
        {
            new ViewReward { Type = RewardEventType.Hero, Param1 = 2006, Param2 = 1 },
            new ViewReward { Type = RewardEventType.Property, Param1 = ResourceType.Money, Param2 = 20000 },
            new ViewReward { Type = RewardEventType.Item, Param1 = 1001, Param2 = 2 },
            new ViewReward { Type = RewardEventType.Item, Param1 = 1002, Param2 = 2 },
            new ViewReward { Type = RewardEventType.Item, Param1 = 1005, Param2 = 10 },
            new ViewReward { Type = RewardEventType.Property, Param1 = ResourceType.Fragment, Param2 = 50 },
            new ViewReward { Type = RewardEventType.Property, Param1 = ResourceType.Detonator, Param2 = 20 },
            new ViewReward { Type = RewardEventType.Property, Param1 = ResourceType.Statue, Param2 = 1 },
            new ViewReward { Type = RewardEventType.Property, Param1 = 202, Param2 = 5 },
            new ViewReward { Type = RewardEventType.Property, Param1 = 205, Param2 = 5 },
            new ViewReward { Type = RewardEventType.Property, Param1 = 103, Param2 = 10 },
            new ViewReward { Type = RewardEventType.Property, Param1 = 109, Param2 = 5 },
            new ViewReward { Type = RewardEventType.Property, Param1 = 301, Param2 = 1 },
        };

        /// <summary>The stand-in's VIP level gift: gold and detonator boxes growing with the level.</summary>
        public static ViewReward[] VipRewards(int level)
        {
            return new[]
            {
                new ViewReward { Type = RewardEventType.Property, Param1 = ResourceType.Money, Param2 = 10000 * level },
                new ViewReward { Type = RewardEventType.Item, Param1 = 1002, Param2 = level },
            };
        }

        /// <summary>Why the template cannot be bought now (the client's own rules), or null.</summary>
        public static string CannotBuy(Account a, RechargeTemplate t)
        {
            if (t.LimitBuyTimes > 0 && a.Recharges.Count(o => o.RechargeTemplateId == t.Id) >= t.LimitBuyTimes)
                return "充值.已达限购次数";
            var active = a.Actives.FirstOrDefault(o => o.TemplateId == t.ActiveTemplateId && o.HasTrigged);
            var at = Templates.GetActiveTemplate(t.ActiveTemplateId);
            if (t.MinLeftDayTimesForBuy > 0 && active != null && at != null && at.MaxJoinTimes - active.HasJoinTimes > t.MinLeftDayTimesForBuy)
                return "充值.活动未到期";
            return null;
        }

        /// <summary>
        /// Pays an issued order: ingots, VIP level, first-recharge status and the actives tied to the
        /// template, each sent to the client; then the recharge result (3306).
        /// </summary>
        public static RechargeResultTypes Complete(Account a, string orderId)
        {
            int templateId;
            var t = a.RechargeOrders.TryGetValue(orderId, out templateId) ? Templates.GetRechargeTemplate(templateId) : null;
            var result = t == null ? RechargeResultTypes.NotFind : CannotBuy(a, t) != null ? RechargeResultTypes.Closing : RechargeResultTypes.Success;
            a.RechargeOrders.Remove(orderId);
            if (result == RechargeResultTypes.Success)
            {
                a.Recharges.Add(new RechargeItem { RechargeTemplateId = t.Id, RechargeDate = DateTime.Now.Ticks });
                a.AddRes(ResourceType.Ingot, t.BuyReward);
                a.TotalRechargeIngot += t.BuyReward;
                a.VipLevel = Templates.VipLevelTemplate.Where(o => o.RechargeIngot <= a.TotalRechargeIngot).Select(o => o.VipLevel).DefaultIfEmpty(0).Max();
                SendVip(a);
                if (a.FirstRecharge == FirstRechargeStatus.NoRecharge)
                {
                    a.FirstRecharge = FirstRechargeStatus.NoReceiveReward;
                    SendFirstRecharge(a);
                }
                GameActives.OnRecharge(a, t);
            }
            a.Send((ushort)PacketDefine.RechargeResult, w =>
            {
                w.Write(t == null ? templateId : t.Id);
                w.Write((byte)result);
            });
            return result;
        }

        public static void SendVip(Account a)
        {
            a.Send((ushort)PacketDefine.SyncVipLevel, w => { w.Write(a.VipLevel); w.Write(a.TotalRechargeIngot); });
            var levels = Templates.VipLevelTemplate.Where(o => o.VipLevel > 0).ToList();
            a.Send((ushort)PacketDefine.SyncVipLevelRewardStatus, w =>
            {
                w.Write(levels.Count);
                foreach (var l in levels)
                {
                    w.Write(l.VipLevel);
                    w.Write(a.VipRewardsGot.Contains(l.VipLevel));
                    var rewards = VipRewards(l.VipLevel);
                    w.Write(rewards.Length);
                    foreach (var v in rewards)
                        Rewards.Write(w, v);
                }
            });
        }

        public static void SendFirstRecharge(Account a)
        {
            a.Send((ushort)PacketDefine.SyncFirstRechargeStatus, w =>
            {
                w.Write((byte)a.FirstRecharge);
                w.Write(FirstRechargeRewards.Length);
                foreach (var v in FirstRechargeRewards)
                    Rewards.Write(w, v);
            });
        }

        /// <summary>True when every item of the rewards fits in the bag.</summary>
        public static bool Fits(Account a, IEnumerable<ViewReward> rewards)
        {
            var newItems = rewards.Where(o => o.Type == RewardEventType.Item).Select(o => o.Param1)
                .Where(id => !a.Items.Any(i => i.TemplateId == id)).Distinct().Count();
            return a.Items.Count + newItems <= a.BagMax;
        }
    }

    class RechargeFeature : IFeature
    {
        public void Register(Server server)
        {
            server.Register((ushort)PacketDefine.ReceiveFirstRecharge, (s, a, r) =>
            {
                var result = ReceiveFirstRechargeResult.Success;
                if (a.FirstRecharge == FirstRechargeStatus.NoRecharge)
                    result = ReceiveFirstRechargeResult.NoRechagrge;
                else if (a.FirstRecharge == FirstRechargeStatus.Receive)
                    result = ReceiveFirstRechargeResult.IsReceive;
                else if (!Recharges.Fits(a, Recharges.FirstRechargeRewards))
                    result = ReceiveFirstRechargeResult.BagFull;
                else
                {
                    a.FirstRecharge = FirstRechargeStatus.Receive;
                    Rewards.Give(a, Recharges.FirstRechargeRewards, "首充奖励");
                }
                s.Send((ushort)PacketDefine.ReceiveFirstRechargeResult, w => w.Write((byte)result));
            });
            server.Register((ushort)PacketDefine.GetRechargeParam, (s, a, r) =>
            {
                var t = Templates.GetRechargeTemplate(r.ReadInt32());
                float price = r.ReadFloat();
                string channel = r.ReadUTF8String();
                string error = null;
                if (t == null)
                    error = "充值参数错误，请重新进入游戏。";
                else if (price != t.Price && price != (int)t.Price)
                    error = "充值.价格错误";
                else
                    error = Recharges.CannotBuy(a, t);
                string info = error;
                if (error == null)
                {
                    var orderId = a.PlayerId + "-" + Guid.NewGuid().ToString("N");
                    a.RechargeOrders[orderId] = t.Id;
                    info = string.Format(CultureInfo.InvariantCulture, "orderId={0}&playerId={1}&productId={2}&price={3}&channel={4}&title={5}",
                        orderId, a.PlayerId, t.AppstoreProductId, t.Price, channel, t.SdkTitle);
                }
                s.Send((ushort)PacketDefine.GetRechargeParamResult, w =>
                {
                    w.WriteUTF8Null(info);
                    w.Write(error == null ? t.Id : 0);
                    w.Write(t == null ? price : t.Price);
                });
            });
            server.Register((ushort)PacketDefine.GetVipReward, (s, a, r) =>
            {
                int level = r.ReadInt32();
                var result = GetVipLevelRewardResult.Success;
                if (level < 1 || Templates.GetVipLevelTemplate(level) == null)
                    result = GetVipLevelRewardResult.Fail;
                else if (level > a.VipLevel)
                    result = GetVipLevelRewardResult.NoEnoughRechagrge;
                else if (a.VipRewardsGot.Contains(level))
                    result = GetVipLevelRewardResult.IsReceive;
                else if (!Recharges.Fits(a, Recharges.VipRewards(level)))
                    result = GetVipLevelRewardResult.Fail;
                else
                {
                    a.VipRewardsGot.Add(level);
                    Rewards.Give(a, Recharges.VipRewards(level), "VIP奖励");
                }
                s.Send((ushort)PacketDefine.SyncVipRewardResult, w => { w.Write((byte)result); w.Write(level); });
            });
            server.LoginPushes.Add(s =>
            {
                var a = s.Account;
                s.Send((ushort)PacketDefine.SyncRechargeRecords, w =>
                {
                    w.Write(a.Recharges.Count);
                    foreach (var o in a.Recharges)
                    {
                        w.Write(o.RechargeTemplateId);
                        w.Write(o.RechargeDate);
                    }
                });
                Recharges.SendFirstRecharge(a);
                Recharges.SendVip(a);
            });
        }
    }
}
