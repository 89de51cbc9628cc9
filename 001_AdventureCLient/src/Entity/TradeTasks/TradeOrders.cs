/*
 * Holds a set of trade orders, each trading a needed resource for a reward, plus one extra reward
 * with its received flag and a refresh time.
 */
using System;
using Adventure.Client.Entity.Achievements;

namespace Adventure.Client.Entity.TradeTasks
{
    public class TradeOrders
    {

        public TradeOrders()
        {
            // Starts with an empty array, so loops over Orders see zero items rather than null
            // before any orders are set.
            this.Orders = new TradeOrder[0];
        }

        public int Id { get; set; }
        public TradeOrder[] Orders { get; set; }
        public int OtherRewardResId { get; set; }
        public int OtherRewardResCount { get; set; }
        public bool IsRecieveOtherReward { get; set; }
        public DateTime NextRefreshTime { get; set; }

    }

    public class TradeOrder
    {
        public int NeedResId { get; set; }
        public int NeedResCount { get; set; }
        public int RewardResId { get; set; }
        public int RewardResCount { get; set; }
        public TaskSizes TaskSize { get; set; }
        public OrderStatus Status { get; set; }
    }

}
