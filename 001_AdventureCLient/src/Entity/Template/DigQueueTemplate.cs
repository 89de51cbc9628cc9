using System.Collections.Generic;
using DogSE.Library.Log;
using DogSE.Library.Serialize;

namespace Adventure.Client.Entity.Template
{
    /// <summary>
    /// 矿坑队列模板类
    /// </summary>
    public class DigQueueTemplate
    {
        /// <summary>
        /// 队列级别
        /// </summary>
        [CSVColumn("队列等级")]
        public int QueueLevel { get; set; }

        /// <summary>
        /// 消耗例表
        /// </summary>
        [CSVColumn("开启所需资源id列表")]
        public List<int> CostResIds { get; set; }

        /// <summary>
        /// 队列费用列表
        /// </summary>
        [CSVColumn("开启所需资源数量列表")]
        public List<int> CostResNums { get; set; }
    }
}
