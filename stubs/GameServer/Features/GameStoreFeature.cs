// Stand-in for the game's server: the ingot store (20xx).
using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.GameStores;
using Adventure.Client.Entity.Template;
using DogSE.Client.Core.Net;

namespace GameServer
{
    public partial class Account
    {
        /// <summary>Store goods (Shop.csv ids) the player has been shown.</summary>
        public HashSet<int> SeenStoreItems { get; } = new HashSet<int>();
    }

    /// <summary>
    /// Store goods are Shop.csv rows sold in the store: the row's icon id names the resource or item
    /// sold (Num of it per unit) for ShopPrice ingots a unit, with an optional VIP level and a daily limit.
    /// </summary>
    class GameStoreFeature : IFeature
    {
        public void Register(Server server)
        {
            server.Register(2002, Buy);
            server.Register(2005, (s, a, r) =>
            {
                foreach (var t in Templates.ShopTemplate.Where(o => o.IsInShop))
                    a.SeenStoreItems.Add(t.Id);
                SendNewItems(a);
            });
            server.LoginPushes.Add(s => SendNewItems(s.Account));
        }

        static void SendNewItems(Account a)
        {
            var ids = Templates.ShopTemplate.Where(o => o.IsInShop && !a.SeenStoreItems.Contains(o.Id)).Select(o => o.Id).ToList();
            a.Send(2004, w =>
            {
                w.Write(ids.Count);
                foreach (var id in ids)
                    w.Write(id);
            });
        }

        /// <summary>Today's count bought of a store row.</summary>
        static ShopBuyRecord Today(Account a, int shopId)
        {
            var rec = a.BuyRecords.FirstOrDefault(o => o.ShopId == shopId);
            if (rec == null)
                a.BuyRecords.Add(rec = new ShopBuyRecord { ShopId = shopId, BuyDate = DateTime.Now });
            if (rec.BuyDate.Date != DateTime.Today)
            {
                rec.BuyDate = DateTime.Now;
                rec.BuyCount = 0;
            }
            return rec;
        }

        static void Buy(Session s, Account a, PacketReader r)
        {
            var t = Templates.GetShopTemplate(r.ReadInt32());
            int num = r.ReadInt32();
            int goodsId;
            var result = ShopResult.Success;
            if (t == null || !t.IsInShop || !int.TryParse(t.IconId, out goodsId))
                result = ShopResult.NoFindItem;
            else if (num < 1)
                result = ShopResult.Fail;
            else if (a.VipLevel < t.VipLevel)
                result = ShopResult.LessVip;
            else if (t.LimitBuyNum > 0 && Today(a, t.Id).BuyCount + num > t.LimitBuyNum)
                result = ShopResult.OverTop;
            else if (a.Ingot < t.ShopPrice * num)
                result = ShopResult.LessIngot;
            else if (!Templates.IsResource(goodsId) && !a.Items.Any(o => o.TemplateId == goodsId) && Items.IsFull(a))
                result = ShopResult.BugFull;
            else
            {
                a.TakeRes(ResourceType.Ingot, t.ShopPrice * num);
                Today(a, t.Id).BuyCount += num;
                var type = Templates.IsResource(goodsId) ? RewardEventType.Property : RewardEventType.Item;
                Rewards.Give(a, new[] { new ViewReward { Type = type, Param1 = goodsId, Param2 = t.Num * num } }, t.Name);
            }
            s.Send(2003, w => w.Write((byte)result));
        }
    }
}
