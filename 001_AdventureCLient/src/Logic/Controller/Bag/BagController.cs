/*
 * Keeps the client's copy of the player's bag and resources in step with the server and lets game
 * code query them. Outgoing calls such as UseItem or UnlockBag write an opcode plus any arguments
 * and send it. The nested ControllerPacketHandler registers reply opcodes, reads each payload in a
 * fixed field order, and forwards the decoded values to the matching override on this class. Those
 * overrides change the shared Bag and Res objects reached through the GameController's model, then
 * raise events so other code can react. Queries like GetResouce and IsExistResources read only
 * that local state and send nothing.
 */
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Item;
using Adventure.Client.Entity.Template;
using DogSE.Client.Core;
using DogSE.Client.Core.Net;
using DogSE.Client.Core.Task;
using DogSE.Library.Log;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Adventure.Client.Logic.Controller.Bag
{
    public class BagController : BaseBagController
    {
        /// <summary>
        /// Source of the connection state used by every outgoing request.
        /// </summary>
        NetController nc;
        /// <summary>
        /// Set only by the two-argument constructor. Model, ItemBag and Resouce all go through it,
        /// so an instance built with the one-argument constructor alone cannot reach bag or
        /// resource state.
        /// </summary>
        private readonly GameController controller;

        public BagController(NetController net)
        {
            this.nc = net;
            // Creating the handler registers the reply callbacks on the net's handler table. The
            // instance is not stored here; its methods are handed to Register.
            new ControllerPacketHandler(net, this);
        }

        NetState NetState
        {
            get { return nc.NetState; }
        }


        public void UseItem(int itemId, int num)
        {
            // The payload is the item id followed by the count, both written as Int32.
            PacketWriter pw = PacketWriter.AcquireContent((ushort)1300);
            pw.Write(itemId);
            pw.Write(num);
            NetState.Send(pw);
            // Each AcquireContent is paired with ReleaseContent after Send, so the writer must not
            // be touched after this line.
            PacketWriter.ReleaseContent(pw);
        }

        public void UseAllDebris()
        {
            // Sends the opcode with no payload.
            PacketWriter pw = PacketWriter.AcquireContent((ushort)1345);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        /// <summary>
        /// Decodes server replies. Every handler must read fields in exactly the order the server
        /// wrote them, since a wrong count or type shifts every later read in the packet.
        /// </summary>
        private class ControllerPacketHandler
        {
            public PacketHandlersBase PacketHandlerManager { get; set; }
            BaseBagController module;

            private class GameItemReadProxy
            {
                /// <summary>
                /// Reads three Int32 values: id, template id and count. Template is left unset here
                /// and is filled in later by UpdateItemTemplate.
                /// </summary>
                public static GameItem Read(PacketReader reader)
                {
                    GameItem item = new GameItem();
                    item.Id = reader.ReadInt32();
                    item.TemplateId = reader.ReadInt32();
                    item.Num = reader.ReadInt32();
                    return item;
                }
            }

            private class ResouceItemReadProxy
            {
                /// <summary>
                /// Reads an Int32 resource id followed by an Int32 count.
                /// </summary>
                public static ResouceItem Read(PacketReader reader)
                {
                    ResouceItem item = new ResouceItem();
                    item.ResId = reader.ReadInt32();
                    item.Num = reader.ReadInt32();
                    return item;
                }
            }

            public ControllerPacketHandler(NetController net, BaseBagController logic)
            {
                PacketHandlerManager = net.PacketHandlers;
                module = logic;
                // Registers one decoder per reply opcode, and each of them forwards to module, the
                // controller passed in.
                this.PacketHandlerManager.Register((ushort)1301, OnUseItemResult);
                this.PacketHandlerManager.Register((ushort)1302, OnSyncItems);
                this.PacketHandlerManager.Register((ushort)1303, OnSyncBag);
                this.PacketHandlerManager.Register((ushort)1304, OnSyncAllResouce);
                this.PacketHandlerManager.Register((ushort)1305, OnSyncResouce);
                this.PacketHandlerManager.Register((ushort)1342, OnUnlockBagResult);
                this.PacketHandlerManager.Register((ushort)1344, OnGetUsedGameItemsResult); 
            }

            private void OnUseItemResult(NetState netstate, PacketReader reader)
            {
                UseItemResult result = (UseItemResult)reader.ReadByte();
                module.OnUseItemResult(result);
            }

            private void OnSyncItems(NetState netstate, PacketReader reader)
            {
                SyncType type = (SyncType)reader.ReadByte();
                // A count prefix comes before the items, and each item is three Int32 values.
                int count = reader.ReadInt32();
                GameItem[] items = new GameItem[count];
                for (int i = 0; i < count; i++)
                {
                    items[i] = GameItemReadProxy.Read(reader);
                }
                module.OnSyncItems(type, items);
            }

            private void OnSyncBag(NetState netstate, PacketReader reader)
            {
                // Bag capacity and unlock level come before the counted item list.
                int maxCount = reader.ReadInt32();
                int unLockLevel = reader.ReadInt32();
                int count = reader.ReadInt32();
                GameItem[] items = new GameItem[count];
                for (int i = 0; i < count; i++)
                {
                    items[i] = GameItemReadProxy.Read(reader);
                }
                module.OnSyncBag(maxCount, unLockLevel, items);
            }


            private void OnSyncAllResouce(NetState netstate, PacketReader reader)
            {
                // Seven scalar totals come first in this order. They are followed by three counted
                // lists of resource id and count pairs for ores, foods and badges, then a counted
                // list of plain ids.
                int money = reader.ReadInt32();
                int ingot = reader.ReadInt32();
                int fragment = reader.ReadInt32();
                int statue = reader.ReadInt32();
                int food = reader.ReadInt32();
                int detonator = reader.ReadInt32();
                int toolkit = reader.ReadInt32();
                int oreCount = reader.ReadInt32();
                ResouceItem[] ors = new ResouceItem[oreCount];
                for (int i = 0; i < oreCount; i++)
                {
                    ors[i] = ResouceItemReadProxy.Read(reader);
                }

                int restureCount = reader.ReadInt32();
                ResouceItem[] foods = new ResouceItem[restureCount];
                for (int i = 0; i < restureCount; i++)
                {
                    foods[i] = ResouceItemReadProxy.Read(reader);
                }
                int badgeCount =reader.ReadInt32();
                ResouceItem[] badges =new ResouceItem[badgeCount];
                for (int i = 0; i < badgeCount; i++)
                {
                    badges[i]=ResouceItemReadProxy.Read(reader);
                }

                 int unlockResIdsCount = reader.ReadInt32();
                int[] unlockResIds = new int[unlockResIdsCount];
                for (int i = 0; i < unlockResIdsCount; i++)
                {
                    unlockResIds[i]=reader.ReadInt32();
                }

                module.OnSyncAllResouce(money, ingot, fragment, statue, 
                    food, detonator, toolkit, ors, foods,badges,unlockResIds);
            }

            private void OnSyncResouce(NetState netstate, PacketReader reader)
            {
                int resId = reader.ReadInt32();
                int num = reader.ReadInt32();
                module.OnSyncResouce(resId, num);
            }

            private void OnUnlockBagResult(NetState netstate, PacketReader reader)
            {
                OpenBagGridResult result = (OpenBagGridResult)reader.ReadByte();
                int maxCount = reader.ReadInt32();
                int unlockLevel = reader.ReadInt32();
                module.OnUnlockBagResult(result, maxCount, unlockLevel);
            }

            private void OnGetUsedGameItemsResult(NetState netstate, PacketReader reader)
            {
                // The payload holds two separately counted arrays, item ids and then Int64
                // timestamps, which the override pairs by index.
                int idCount = reader.ReadInt32();
                int[] ids = new int[idCount];
                for (int i = 0; i < idCount; i++)
                {
                    ids[i] = reader.ReadInt32();
                }
                int times = reader.ReadInt32();
                long[] useTimes = new long[times];
                for (int i = 0; i < times; i++)
                {
                    useTimes[i] = reader.ReadLong64();
                }
                module.OnGetUsedGameItemsResult(ids,useTimes);
            }
        }

        public void UnlockBag()
        {
            PacketWriter pw = PacketWriter.AcquireContent((ushort)1341);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        public void GetUsedGameItems()
        {
            PacketWriter pw = PacketWriter.AcquireContent((ushort)1343);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        public BagController(GameController gc,NetController nc):this(nc)
        {
            controller = gc;
        }


        Client.Entity.EntityModel Model
        {
            get
            {
                return controller.Model;
            }
        }

        public Client.Entity.Character.Bag ItemBag
        {
            get
            {
                return Model.Bag;
            }
        }

        public Client.Entity.Character.Res Resouce
        {
            get
            {
                return Model.Res;
            }
        }

        /// <summary>
        /// Bag size and level are stored only on success, but the event fires for every result and
        /// carries the server's values either way.
        /// </summary>
        internal override void OnUnlockBagResult(OpenBagGridResult result, int maxCount, int unLockLevel)
        {
            if (result == OpenBagGridResult.Success)
            { 
               this.Model.Bag.UnlockLevel = unLockLevel;
                this.Model.Bag.MaxCount = maxCount;
            }
            if (UnlockBagResultEvent != null)
            {
                UnlockBagResultEvent(this, new UnlockBagResultEventArgs() { Result = result, MaxCount = maxCount, UnlockLevel = unLockLevel });
            }
        }


        internal override void OnUseItemResult(UseItemResult result)
        {
            EventHandler<UseItemEventArgs> handler = UseItemReturn;
            if (handler != null)
            {
                handler(this, new UseItemEventArgs() { Result = result });
            }
        }

        /// <summary>
        /// Applies an incremental item change. After any type, the mining-toolkit total is
        /// recomputed from the whole bag.
        /// </summary>
        internal override void OnSyncItems(SyncType type, GameItem[] items)
        {
            switch (type)
            {
                case SyncType.Add:
                    // Items whose template id is not in Templates.Items are dropped here, so they
                    // never enter the bag or the event.
                    GameItem[] newItems = UpdateItemTemplate(items);
                    newItems.ToList().ForEach(o => o.IsNew = true);     
                    if (newItems.Length > 0)
                    {
                        this.ItemBag.HasNewItem = true; 
                        foreach (var i in newItems)
                            this.ItemBag.Items.Insert(0, i);
                        CallItemChangeEvent(type, newItems);
                    }
                    break;
                case SyncType.Remove:
                    List<GameItem> removeList = new List<GameItem>();
                    foreach (GameItem item in items)
                    {
                        // Matches by instance id, not template id. Ids the bag does not hold are
                        // ignored and left out of the event.
                        GameItem gi = this.ItemBag.Items.FirstOrDefault(o => o.Id == item.Id);
                        if (gi != null)
                        {
                            removeList.Add(gi);
                            this.ItemBag.Items.Remove(gi);
                        }
                    }
                    if (removeList.Count > 0)
                    {
                        // The event carries the local instances that were removed, not the
                        // server's copies.
                        CallItemChangeEvent(type, removeList.ToArray());
                    }
                    break;
                case SyncType.Update:
                    foreach (GameItem item in items)
                    {
                        GameItem gi = this.ItemBag.Items.FirstOrDefault(o => o.Id == item.Id);
                        if (gi != null)
                        {
                            // A rise in count marks the item as new and moves it to the front. A
                            // drop or an equal count only updates Num in place.
                            if (item.Num > gi.Num)
                            {
                                gi.IsNew = true;
                                this.ItemBag.HasNewItem = true; 
                                this.ItemBag.Items.Remove(gi);
                                this.ItemBag.Items.Insert(0, gi);

                            }
                            gi.Num = item.Num;
                        }
                    }
                    // Unlike Add and Remove, this always fires, with the server's array, including
                    // ids not found locally.
                    CallItemChangeEvent(type, items.ToArray());
                    break;
            }

            // Sums Num over items whose template's ExType is MiningToolkit; for example, stacks of
            // 3 and 2 give 5. Every item in the bag needs Template set, which UpdateItemTemplate
            // does for items added through this class.
            int num = 0;
            foreach (GameItem item in Model.Bag.Items)
            {
                if (item.Template.ExType == ItemTypeEx.MiningToolkit)
                    num += item.Num;
            }
            Model.Bag.MiningToolkitNum = num;
        }

        /// <summary>
        /// Copies the delegate to a local before the null check so the same value is tested and
        /// invoked.
        /// </summary>
        private void CallItemChangeEvent(SyncType type, GameItem[] items)
        {
            EventHandler<ItemChangeEvnetArgs> handler = ItemChange;
            if (handler != null)
            {
                handler(this, new ItemChangeEvnetArgs() { Type = type, Items = items });
            }
        }

        /// <summary>
        /// Finds each item's template by linear search over Templates.Items, logs and skips misses,
        /// and sets Template on the original objects it keeps.
        /// </summary>
        private GameItem[] UpdateItemTemplate(GameItem[] items)
        {
            List<GameItem> gis = new List<GameItem>();

            foreach (GameItem item in items)
            {
                ItemTemplate template = Templates.Items.FirstOrDefault(o => o.Id == item.TemplateId);
                if (template == null)
                {
                    Logs.Error("not find item templateId={0}", item.TemplateId);
                    continue;
                }
                item.Template = template;
                gis.Add(item);
            }
            return gis.ToArray();
        }

        /// <summary>
        /// Replaces the bag wholesale from a snapshot. It raises no event.
        /// </summary>
        internal override void OnSyncBag(int maxCount, int unlockLevel, GameItem[] items)
        {
            this.ItemBag.MaxCount = maxCount;
            this.ItemBag.UnlockLevel = unlockLevel;

            // Existing items, along with their IsNew flags, are discarded.
            this.ItemBag.Items.Clear();
            this.ItemBag.Items.AddRange(UpdateItemTemplate(items));

            int num = 0;
            foreach (GameItem item in this.ItemBag.Items)
            {
                if (item.Template.ExType == ItemTypeEx.MiningToolkit)
                {
                    num += item.Num;
                }
            }
            Model.Bag.MiningToolkitNum = num;
        }

        /// <summary>
        /// Overwrites every resource field from a full snapshot. The three lists and UnlockResIds
        /// are replaced by new lists rather than merged, and no event is raised.
        /// </summary>
        internal override void OnSyncAllResouce(int money, int ingot, int fragment,
            int statue,int food, int detonator, int miningToolkit, ResouceItem[] ors,
            ResouceItem[] foods,ResouceItem[] badges,int[] unlockResIds)
        {
            Resouce.Money = money;
            Resouce.Ingot = ingot;
            Resouce.Statue = statue;
            // The food total is stored as Strength.
            Resouce.Strength = food;
            Resouce.Fragments = fragment;
            Resouce.Detonator = detonator;
            Resouce.MiningToolkit = miningToolkit;
            Resouce.Ores = ors.ToList();
            Resouce.Foods = foods.ToList();
            Resouce.Badges = badges.ToList();
            Resouce.UnlockResIds=unlockResIds.ToList();
        }

        /// <summary>
        /// Maps a resource id to the held amount. Ids 1, 2, 3, 5, 6 and 7 are scalar fields, while
        /// ids 100–150 are ores, 200–250 are foods and 300–350 are badges, each looked up in its
        /// list.
        /// </summary>
        public int GetResouce(int resId)
        {
            if (resId == 1) return Resouce.Money;
            else if (resId == 2) return Resouce.Ingot;
            else if (resId == 3) return Resouce.Fragments;
            else if (resId == 5) return Resouce.Statue;
            else if (resId == 6) return Resouce.Detonator;
            else if (resId == 7) return Resouce.MiningToolkit;
            else if (resId >= 100 && resId <= 150)
            {
                // An in-range id missing from its list falls through to return 0, for example 120
                // with no ore entry.
                var ore = Resouce.Ores.FirstOrDefault(o => o.ResId == resId);
                if (ore != null) return ore.Num;
            }
            else if (resId >= 200 && resId <= 250)
            {
                var food = Resouce.Foods.FirstOrDefault(o => o.ResId == resId);
                if (food != null) return food.Num;
            }
            else if (resId >= 300 && resId <= 350)
            {
                var badge = Resouce.Badges.FirstOrDefault(o => o.ResId == resId);
                if (badge != null) return badge.Num;
            }
            else
            {
                // Any other id, such as 4 or 160, returns -1, which callers can tell apart from a
                // zero count.
                return -1;
            }

            return 0;
        }


        /// <summary>
        /// Applies one resource change. Only ores and statues get added to UnlockResIds.
        /// </summary>
        internal override void OnSyncResouce(int resId, int num)
        {
            // Unlike the snapshot sync, this adds new list entries for ores, foods and badges it
            // has not seen before.
            if (resId == 1)
            {
                Resouce.Money = num;
                // Money also raises MoneyChange with the stored value, before the general event.
                EventHandler<MoneyChangeEventArgs> handler = MoneyChange;
                if (handler != null)
                {
                    handler(this, new MoneyChangeEventArgs() { Money = Resouce.Money });
                }
            }
            else if (resId == 2)
            {
                Resouce.Ingot = num;
            }
            else if (resId == 3)
            {
                Resouce.Fragments = num;
            }
            else if (resId == 5)
            {
                Resouce.Statue = num;
                if (!Resouce.UnlockResIds.Contains(resId)) Resouce.UnlockResIds.Add(resId);
            }
            else if (resId == 6)
            {
                Resouce.Detonator = num;
            }
            else if (resId == 7)
            {
                Resouce.MiningToolkit = num;
            }
            else if (resId >= 100 && resId <= 150)
            {
                var ore = Resouce.Ores.FirstOrDefault(o => o.ResId == resId);
                if (ore != null)
                {
                    ore.Num = num;
                }
                else
                {
                    Resouce.Ores.Add(new ResouceItem() { ResId = resId, Num = num });
                }
                if (!Resouce.UnlockResIds.Contains(resId)) Resouce.UnlockResIds.Add(resId);
            }
            else if (resId >= 200 && resId <= 250)
            {
                var food = Resouce.Foods.FirstOrDefault(o => o.ResId == resId);
                if (food != null)
                {
                    food.Num = num;
                }
                else
                {
                    Resouce.Foods.Add(new ResouceItem() { ResId = resId, Num = num });
                }
                // Foods raise FoodChangeEvent in addition to SyncResouceEvent.
                EventHandler<FoodChangeEventArgs> handler = FoodChangeEvent;
                if (handler != null)
                {
                    handler(this, new FoodChangeEventArgs() { ResId = resId, Num = num });
                }
            }
            else if (resId >= 300 && resId <= 350)
            {
                var badge = Resouce.Badges.FirstOrDefault(o => o.ResId == resId);
                if (badge != null)
                {
                    badge.Num = num;
                }
                else
                {
                    Resouce.Badges.Add(new ResouceItem() { ResId = resId, Num = num });
                }
            }

            // Fires for every id, including ones no branch matched (e.g. 4 or 999), which change
            // nothing.
            if (SyncResouceEvent != null)
            {
                SyncResouceEvent(this, new SyncResouceEventArgs() { ResId = resId, Num = num });
            }
        }

        /// <summary>
        /// Pairs ids and times by index, so usedTimes must be at least as long as itemIds. The list
        /// on the bag is replaced, not merged.
        /// </summary>
        internal override void OnGetUsedGameItemsResult(int[] itemIds, long[] usedTimes)
        {
            List<UsedGameItem> usedItems = new List<UsedGameItem>();
            for (int i = 0; i < itemIds.Length; i++)
            {
                usedItems.Add(new UsedGameItem()
                {
                    ItemId = itemIds[i],
                    LastUseTime = new DateTime(usedTimes[i])
                });
            }
            Model.Bag.UsedGameItems = usedItems;
            if (GetUsedItemsResultEvent != null)
            {
                GetUsedItemsResultEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Unlike GetResouce, ids other than the six scalar ones are searched in foods, then ores,
        /// then badges, with no range check. An id found nowhere returns false, even when num is 0
        /// or below.
        /// </summary>
        public bool IsExistResource(int resTemplateId, int num)
        {
            if (resTemplateId == 1)
            {
                return Resouce.Money >= num;
            }
            else if (resTemplateId == 2)
            {
                return Resouce.Ingot >= num;
            }
            else if (resTemplateId == 3)
            {
                return Resouce.Fragments >= num;
            }
            else if (resTemplateId == 5)
            {
                return Resouce.Statue >= num;
            }
            else if (resTemplateId == 6)
            {
                return Resouce.Detonator >= num;
            }
            else if (resTemplateId == 7)
            {
                return Resouce.MiningToolkit >= num;
            }
            else
            {
                var food = Resouce.Foods.FirstOrDefault(o => o.ResId == resTemplateId);
                if (food != null)
                {
                    return food.Num >= num;
                }
                else
                {
                    var ore = Resouce.Ores.FirstOrDefault(o => o.ResId == resTemplateId);
                    if (ore != null)
                    {
                        return ore.Num >= num;
                    }
                    else
                    {
                        var badge = Resouce.Badges.FirstOrDefault(o => o.ResId == resTemplateId);
                        if (badge != null)
                        {
                            return badge.Num >= num;
                        }
                    }
                }
            }


            return false;
        }


        /// <summary>
        /// Requires two non-null arrays of equal length. It checks the pairs in order, returns
        /// false at the first shortfall, and returns true for empty arrays.
        /// </summary>
        public bool IsExistResources(int[] resIds, int[] nums)
        {
            if (resIds == null)
            {
                throw new ArgumentNullException("resIds");
            }

            if (nums == null)
            {
                throw new ArgumentNullException("nums");
            }

            if (resIds.Length != nums.Length)
            {
                throw new Exception("Resouce id length <> num length");
            }

            for (int i = 0; i < resIds.Length; i++)
            {
                int resId = resIds[i];
                int num = nums[i];

                if (!IsExistResource(resId, num))
                    return false;
            }

            return true;
        }


        /// <summary>
        /// MoneyChange and FoodChangeEvent fire only from OnSyncResouce, and ItemChange only from
        /// OnSyncItems.
        /// </summary>
        public event EventHandler<MoneyChangeEventArgs> MoneyChange;
        public event EventHandler<ItemChangeEvnetArgs> ItemChange;
        public event EventHandler<SyncResouceEventArgs> SyncResouceEvent;
        public event EventHandler<UseItemEventArgs> UseItemReturn;
        public event EventHandler<FoodChangeEventArgs> FoodChangeEvent;
        public event EventHandler<UnlockBagResultEventArgs> UnlockBagResultEvent;
        public event EventHandler<EventArgs> GetUsedItemsResultEvent;

        /// <summary>
        /// Compares template ids, unlike the sync code, which matches instance ids. The count is
        /// ignored, so any stack is enough.
        /// </summary>
        public bool HasGameItem(int itemTemplateId)
        {
            foreach (var item in ItemBag.Items)
            {
                if (item.TemplateId == itemTemplateId)
                {
                    return true;
                }
            }
            return false;
        }

        public bool HasUpgradeWeaponGoods(int weaponLevel)
        {
            // The next level is capped at the number of WeaponCost entries. With 10 entries, level
            // 9 asks for 10, and level 12 is also clamped to 10.
            int length = Templates.WeaponCost.Count;
            int nextLevel = weaponLevel + 1;
            if (nextLevel >= length)
                nextLevel = length;

            var data = Templates.GetWeaponCost(nextLevel);
            
            return IsExistResources(data.NeedResourceIdList.ToArray(), data.NeedResourceCountList.ToArray());
        }

        /// <summary>
        /// Runs the same local update and events as a server sync, but nothing is sent to the
        /// server.
        /// </summary>
        public void ClientReSyncResource(int resId, int resCount)
        {
            OnSyncResouce(resId, resCount);
        }
    }
}
