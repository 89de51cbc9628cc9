/*
 * Resource holdings of a player: single counts for money, ingots and other currencies, lists of
 * ResouceItem entries for ores, foods and badges, and unlocked resource ids; EatedFood and
 * ShopBuyRecord keep timed records per id.
 */
using System;
using System.Collections.Generic;


namespace Adventure.Client.Entity.Character
{
    public class Res
    {
        /// <summary>
        /// Ores, Foods and Badges start empty; UnlockResIds gets no list here and is null until
        /// assigned.
        /// </summary>
        public Res()
        {
            Ores = new List<ResouceItem>();
            Foods = new List<ResouceItem>();
            Badges = new List<ResouceItem>();
        }

        public int Id { get; set; }

        /// <summary>
        /// 金钱
        /// </summary>
        public int Money { get; set; }

        /// <summary>
        /// 元宝
        /// </summary>
        public int Ingot { get; set; }

        /// <summary>
        /// 雕像
        /// </summary>
        public int Statue { get; set; }

        /// <summary>
        /// 雷管
        /// </summary>
        public int Detonator { get; set; }

        /// <summary>
        /// 贝里
        /// </summary>
        public int MiningToolkit { get; set; }

        /// <summary>
        /// 体力
        /// </summary>
        public int Strength { get; set; }

        /// <summary>
        /// 神魂
        /// </summary>
        public int Fragments { get; set; }

        public List<ResouceItem> Ores { get; set; }

        public List<ResouceItem> Foods { get; set; }

        public List<ResouceItem> Badges { get; set; }

        public List<int> UnlockResIds { get; set; }

    }




    /// <summary>
    /// Pairs a resource id with an amount; Ores, Foods and Badges in Res all use this same shape.
    /// </summary>
    public class ResouceItem
    {
        public int ResId { get; set; }

        public int Num { get; set; }
    }



    public class EatedFood
    {
        public int FoodId { get; set; }

        /// <summary>
        /// 品尝时间
        /// </summary>
        public DateTime LastEatTime { get; set; }
    }



    /// <summary>
    /// 商店购买记录
    /// </summary>
    public class ShopBuyRecord
    {
        public int ShopId { get; set; }

        /// <summary>
        /// Date of the purchase, read together with BuyCount for that shop entry.
        /// </summary>
        public DateTime BuyDate { get; set; }

        public int BuyCount { get; set; }

    }
}
