/*
 * Plain data for trade troops: PlayerTroop lists troops, each with lock, refresh and leave state
 * and the items on offer. All arrays start null.
 */
using System;
using Adventure.Client.Entity.Template;

namespace Adventure.Client.Entity.TradeTroop
{
    public class PlayerTroop
    {
        public Troop[] Troops { get; set; }
    }
    public class Troop
    {
        public TroopType Type { get; set; }
        public bool IsUnlock { get; set; }
        public int RefreshCount { get; set; }
        public DateTime NextRefreshTime { get; set; }
        public DateTime TroopLeaveTime { get; set; }
        public TradeItem[] Items { get; set; }
    }

    public class TradeItem
    {
        public int Id { get; set; }
        public int CostResId { get; set; }
        /// <summary>
        /// OriginalCostNum, CostNum and Discount are stored side by side; nothing here derives one
        /// from the others.
        /// </summary>
        public int OriginalCostNum { get; set; }
        public int CostNum { get; set; }
        public RewardEventType RewardType { get; set; }
        public int RewardId { get; set; }
        public int Num { get; set; }
        public bool IsTrade { get; set; }
        public float Discount { get; set; }
    }
}
