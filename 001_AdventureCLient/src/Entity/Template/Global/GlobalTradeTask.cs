/*
 * Holds the trade task settings: the extra reward resource id, the reset interval, the unlock cost
 * id and count, two icon ids and the unlock description. Each property reads its KeyValueItem on
 * every access, with no caching or range checks.
 */
namespace Adventure.Client.Entity.Template.Global
{
    /// <summary>
    /// Six properties return ints through GetInt, and only UnlockTradeTaskDescribe goes through
    /// GetString. The cost icon and reward icon use separate keys, built as 1001 and 1002 in code,
    /// so they can be changed independently. The reset interval is built as 50400 and returned with
    /// no unit conversion. The unlock cost resource id and count are both built with 1.
    /// </summary>
    public class GlobalTradeTask
    {
        /// <summary>
        /// 商会任务额外奖励Id
        /// </summary>
        public int OtherRewardResId { get { return otherRewardResIdItem.GetInt(); } }

        /// <summary>
        /// 商会任务刷新时间
        /// </summary>
        public int ResetTradeTaskTime { get { return resetTradeTaskTimeItem.GetInt(); } }

        /// <summary>
        /// 解锁商会消耗的道具ID
        /// </summary>
        public int UnlockTradeTaskCostResId { get { return unlockTradeTaskCostResIdItem.GetInt(); } }

        /// <summary>
        /// 解锁商会消耗的道具数量
        /// </summary>
        public int UnlockTradeTaskCostResCount { get { return unlockTradeTaskCostResCountItem.GetInt(); } }

        /// <summary>
        /// 商会消耗的道具图标
        /// </summary>
        public int TradeTaskCostResIconId { get { return tradeTaskCostResIconIdItem.GetInt(); } }

        /// <summary>
        /// 商会奖励的道具图标
        /// </summary>
        public int TradeTaskRewardResIconId { get { return tradeTaskRewardResIconIdItem.GetInt(); } }

        /// <summary>
        /// 解锁商会的文本描述
        /// </summary>
        public string UnlockTradeTaskDescribe { get { return unlockTradeTaskDescribeItem.GetString(); } }

        /// <summary>
        /// 商会任务额外奖励Id
        /// </summary>
        private readonly KeyValueItem otherRewardResIdItem = new KeyValueItem("商会任务.额外奖励资源id", 100);

        /// <summary>
        /// 商会任务刷新时间
        /// </summary>
        private readonly KeyValueItem resetTradeTaskTimeItem = new KeyValueItem("商会任务.任务重置时间间隔", 50400);

        /// <summary>
        /// 解锁商会消耗的道具ID
        /// </summary>
        private readonly KeyValueItem unlockTradeTaskCostResIdItem = new KeyValueItem("商会任务.解锁商会消耗的资源id", 1);

        /// <summary>
        /// 解锁商会消耗的道具数量
        /// </summary>
        private readonly KeyValueItem unlockTradeTaskCostResCountItem = new KeyValueItem("商会任务.解锁商会消耗的资源数量", 1);

        /// <summary>
        /// 商会消耗的道具图标
        /// </summary>
        private readonly KeyValueItem tradeTaskCostResIconIdItem = new KeyValueItem("商会任务.消耗的资源图标id", 1001);

        /// <summary>
        /// 商会奖励的道具图标
        /// </summary>
        private readonly KeyValueItem tradeTaskRewardResIconIdItem = new KeyValueItem("商会任务.奖励的资源图标id", 1002);

        /// <summary>
        /// 解锁商会的文本描述
        /// </summary>
        private readonly KeyValueItem unlockTradeTaskDescribeItem = new KeyValueItem("商会任务.解锁商会的文本描述", "");
    }
}
