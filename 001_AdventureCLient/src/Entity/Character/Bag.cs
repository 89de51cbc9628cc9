/*
 * Models a player's bag: a capacity, a list of GameItem entries with template data and new flags,
 * an unlock level, a toolkit count and per-item last-use records; IsFull compares the item count
 * with the capacity.
 */
using System;
using System.Collections.Generic;


namespace Adventure.Client.Entity.Character
{
    public class Bag
    {
        public Bag()
        {
            // Items has a private setter, so this empty list is the one callers fill.
            Items = new List<GameItem>();
        }

        /// <summary>
        /// 背包容量
        /// </summary>
        public int MaxCount { get; set; }

        /// <summary>
        /// 物品列表
        /// </summary>
        public List<GameItem> Items { get; private set; }

    
    

        /// <summary>
        /// 已经解锁的等级
        /// </summary>
        public int UnlockLevel { get; set; }

        /// <summary>
        /// 玩具
        /// </summary>
        public int MiningToolkitNum { get; set; }

        /// <summary>
        /// 使用过得道具
        /// </summary>
        public List<UsedGameItem> UsedGameItems { get; set; }

        public bool HasNewItem { get; set; }

        public bool IsFull
        {
            get
            {
                // Counts entries, not Num, so ten stacks of 5 with MaxCount 10 read as full; with
                // MaxCount 0, even an empty bag reads as full.
                return Items.Count >= MaxCount;
            }
        }
    }

    public class GameItem
    {
        public int Id { get; set; }

        public int TemplateId { get; set; }

        public int Num { get; set; }

        public Template.ItemTemplate Template { get; set; }

        public bool IsNew { get; set; }
    }

    public class UsedGameItem
    {
        public int ItemId { get; set; }

        public DateTime LastUseTime { get; set; }
    }

}
