using DogSE.Library.Serialize;
using System.Collections.Generic;

namespace Adventure.Client.Entity.Template.Fight
{
    /// <summary>
    /// Bag unlock cost per unlock count; CostResId and CostResNum pair up by index, so both lists
    /// need the same length.
    /// </summary>
    public class UnLockBagCost
    {
        /// <summary>
        /// 开启次数
        /// </summary>
        [CSVColumn("开启次数")]
        public int UnlockLevel { get; set; }

        /// <summary>
        /// 开启格子数
        /// </summary>
        [CSVColumn("开启格子数")]
        public int UnlockCount { get; set; }

        /// <summary>
        /// 开启背包 消耗资源类型
        /// </summary>
        [CSVColumn("资源类型")]
        public List<int> CostResId { get; set; }

        /// <summary>
        /// 开启背包 消耗资源数量
        /// </summary>
        [CSVColumn("资源数量")]
        public List<int> CostResNum { get; set; }
    }
}
