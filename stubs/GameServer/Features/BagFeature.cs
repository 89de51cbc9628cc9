// Stand-in for the game's server: the bag (13xx): items, using items, unlocking bag rows, resources sync.
using System;
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Item;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Global;
using DogSE.Client.Core.Net;

namespace GameServer
{
    /// <summary>
    /// Bag rules shared by the features: items stack by template, one bag cell per template.
    /// </summary>
    public static class Items
    {
        public static bool IsFull(Account a)
        {
            return a.Items.Count >= a.BagMax;
        }

        static void Sync(Account a, SyncType type, GameItem item)
        {
            a.Send(1302, w =>
            {
                w.Write((byte)type);
                w.Write(1);
                Write(w, item);
            });
        }

        public static void Write(PacketWriter w, GameItem item)
        {
            w.Write(item.Id);
            w.Write(item.TemplateId);
            w.Write(item.Num);
        }

        /// <summary>Adds num of an item template (1302 Add or Update); false when the template is unknown or the bag is full.</summary>
        public static bool Add(Account a, int templateId, int num)
        {
            if (Templates.GetItemTemplate(templateId) == null || num < 1)
                return false;
            var item = a.Items.FirstOrDefault(o => o.TemplateId == templateId);
            if (item != null)
            {
                item.Num += num;
                Sync(a, SyncType.Update, item);
                return true;
            }
            if (IsFull(a))
                return false;
            item = new GameItem { Id = ++a.LastItemId, TemplateId = templateId, Num = num };
            a.Items.Add(item);
            Sync(a, SyncType.Add, item);
            return true;
        }

        /// <summary>Takes num of the item (1302 Update, or Remove when none is left).</summary>
        public static void Take(Account a, GameItem item, int num)
        {
            item.Num -= num;
            if (item.Num > 0)
                Sync(a, SyncType.Update, item);
            else
            {
                a.Items.Remove(item);
                Sync(a, SyncType.Remove, item);
            }
        }
    }

    class BagFeature : IFeature
    {
        public void Register(Server server)
        {
            server.Register(1300, UseItem);
            server.Register(1345, UseAllDebris);
            server.Register(1341, UnlockBag);
            server.Register(1343, (s, a, r) => s.Send(1344, w =>
            {
                w.Write(a.UsedItems.Count);
                foreach (var k in a.UsedItems.Keys)
                    w.Write(k);
                w.Write(a.UsedItems.Count);
                foreach (var v in a.UsedItems.Values)
                    w.Write(v.Ticks);
            }));
            server.CharacterCreated.Add(a => a.BagMax = GlobalTemplate.Bag.MaxCount);
            server.LoginPushes.Add(s => SyncAll(s.Account));
        }

        /// <summary>1304 every resource, then 1303 the bag.</summary>
        static void SyncAll(Account a)
        {
            a.Send(1304, w =>
            {
                w.Write(a.Money);
                w.Write(a.Ingot);
                w.Write(a.Fragment);
                w.Write(a.Statue);
                w.Write(a.Strength);
                w.Write(a.Detonator);
                w.Write(a.MiningToolkit);
                foreach (int min in new[] { ResourceType.OreMin, ResourceType.FoodMin, ResourceType.BadgesMin })
                {
                    var list = a.OtherRes.Where(o => o.Key >= min && o.Key <= min + 50).ToList();
                    w.Write(list.Count);
                    foreach (var o in list)
                    {
                        w.Write(o.Key);
                        w.Write(o.Value);
                    }
                }
                w.Write(a.UnlockResIds.Count);
                foreach (var id in a.UnlockResIds)
                    w.Write(id);
            });
            a.Send(1303, w =>
            {
                w.Write(a.BagMax);
                w.Write(a.BagUnlockLevel);
                w.Write(a.Items.Count);
                foreach (var i in a.Items)
                    Items.Write(w, i);
            });
        }

        /// <summary>Hero fragments (ItemType2.Fragment) that make one hero.</summary>
        const int HeroPieces = 10;

        /// <summary>
        /// Uses num of an item as Item.csv says: ten hero fragments make one hero; a mining toolkit
        /// adds GlobalData's dig count to the mine (refused before the mine is made); junk (Debris)
        /// pays Param1 money and Param2 hero exp a unit; another consumable gives Param2 of resource
        /// Param1 a unit (resource 15 is hero exp); one naming no resource cannot be used.
        /// </summary>
        static void UseItem(Session s, Account a, PacketReader r)
        {
            int itemId = r.ReadInt32();
            int num = r.ReadInt32();
            var item = a.Items.FirstOrDefault(o => o.Id == itemId);
            var t = item == null ? null : Templates.GetItemTemplate(item.TemplateId);
            var result = UseItemResult.Success;
            var pool = Heroes.Pool(o => true);
            if (item == null || t == null || num < 1 || item.Num < num)
                result = UseItemResult.NotFindItem;
            else if (t.ItemType2 == ItemType2.Fragment)
            {
                if (item.Num < HeroPieces * num)
                    result = UseItemResult.NotEnoughFragment;
                else if (pool.Count == 0)
                    result = UseItemResult.Fail;
                else
                {
                    Items.Take(a, item, HeroPieces * num);
                    var heroes = Enumerable.Range(0, num).Select(k => Heroes.Create(a, pool[s.Server.Random.Next(pool.Count)].Id, false, null)).ToList();
                    Heroes.Sync(a, SyncHeroType.Add, heroes);
                }
            }
            else if (t.ExType == ItemTypeEx.MiningToolkit)
            {
                if (a.Mining == null)
                    result = UseItemResult.Fail;
                else
                {
                    Items.Take(a, item, num);
                    a.Mining.PickNum += GlobalTemplate.MiningMap.MiningToolkitAddNum * num;
                    MiningMapFeature.SendBase(a.Mining, a);
                }
            }
            else if (t.ItemType2 == ItemType2.Debris || t.Param1 > 0)
            {
                Items.Take(a, item, num);
                Pay(a, t, num);
            }
            else
                result = UseItemResult.Fail;
            if (result == UseItemResult.Success)
                a.UsedItems[t.Id] = DateTime.Now;
            s.Send(1301, w => w.Write((byte)result));
        }

        /// <summary>What num units of a used item pay (see UseItem).</summary>
        static void Pay(Account a, ItemTemplate t, int num)
        {
            if (t.ItemType2 == ItemType2.Debris)
            {
                a.AddRes(ResourceType.Money, t.Param1 * num);
                Heroes.GiveExp(a, (long)t.Param2 * num);
            }
            else
                Rewards.Apply(a, new ViewReward { Type = t.Param1 == ResourceType.Exp ? RewardEventType.Exp : RewardEventType.Property, Param1 = t.Param1, Param2 = t.Param2 * num });
        }

        /// <summary>Uses every junk item at once; the bag and resource changes (1302, 1305) are the reply.</summary>
        static void UseAllDebris(Session s, Account a, PacketReader r)
        {
            foreach (var item in a.Items.ToArray())
            {
                var t = Templates.GetItemTemplate(item.TemplateId);
                if (t?.ItemType2 == ItemType2.Debris)
                {
                    int num = item.Num;
                    Items.Take(a, item, num);
                    Pay(a, t, num);
                }
            }
        }

        /// <summary>
        /// Opens the next bag row: UnlockBagCost.csv when the client has loaded it, else 4 cells for
        /// 1000 money times the next level, up to 10 levels.
        /// </summary>
        static void UnlockBag(Session s, Account a, PacketReader r)
        {
            var costs = Templates.BagCost;
            int next = a.BagUnlockLevel + 1;
            var row = costs?.FirstOrDefault(o => o.UnlockLevel == next);
            var result = OpenBagGridResult.Success;
            var resIds = row != null ? row.CostResId : new List<int> { ResourceType.Money };
            var nums = row != null ? row.CostResNum : new List<int> { 1000 * next };
            if (costs != null && costs.Count > 0 ? row == null : next > 10)
                result = OpenBagGridResult.HasOverTop;
            else if (!a.HasRes(resIds, nums))
                result = OpenBagGridResult.LessRes;
            else
            {
                a.TakeRes(resIds, nums);
                a.BagUnlockLevel = next;
                a.BagMax += row != null ? row.UnlockCount : 4;
            }
            s.Send(1342, w => { w.Write((byte)result); w.Write(a.BagMax); w.Write(a.BagUnlockLevel); });
        }
    }
}
