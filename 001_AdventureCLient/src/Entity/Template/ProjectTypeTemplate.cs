using System.Collections.Generic;
using DogSE.Library.Serialize;

namespace Adventure.Client.Entity.Template
{
    /// <summary>
    /// Defines one dig project type from CSV: where it may be built (minimum dig depth and soil
    /// layer type), how long construction takes, what it costs in pickaxe uses and detonators,
    /// which rewards it grants, and an estimated number of reward shares. Every column is read as a
    /// plain value or list, and nothing is computed here.
    /// </summary>
    public class ProjectTypeTemplate 
    {
        /// <summary>
        /// ID
        /// </summary>
        [CSVColumn("工程id")]
        public int ProjectId { get; set; }

        /// <summary>
        /// Display name of the project.
        /// </summary>
        [CSVColumn("工程名称")]
        public string ProjectName { get; set; }

        /// <summary>
        /// 最低挖掘深度
        /// </summary>
        [CSVColumn("最低挖掘深度")]
        public int MinDigDepth { get; set; }

        /// <summary>
        /// Soil layer type the project sits in; compare MapLayerTemplate.LayerId, which is read
        /// from a column named 地层类型.
        /// </summary>
        [CSVColumn("所在地层类型")]
        public int SoillayerType { get; set; }

        /// <summary>
        /// 施工时间
        /// </summary>
        [CSVColumn("施工时间")]
        public int CostTime { get; set; }

        /// <summary>
        /// 消耗矿稿次数
        /// </summary>
        [CSVColumn("消耗矿稿次数")]
        public int CostMiningPickNum { get; set; }

        /// <summary>
        /// 消耗雷管数量
        /// </summary>
        [CSVColumn("消耗雷管数量")]
        public int CostDetonatorNum { get; set; }

        /// <summary>
        /// 奖励ID
        /// </summary>
        [CSVColumn("奖励id列表")]
        public List<int> RewardIds { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        [CSVColumn("描述")]
        public string Describe { get; set; }

        /// <summary>
        /// 图标id
        /// </summary>
        [CSVColumn("图标id")]
        public string IconId { get; set; }

        /// <summary>
        /// 估算奖励次数（类型1 需求的常量）
        /// </summary>
        [CSVColumn("估算奖励份数")]
        public int EstimationRewardNum { get; set; }    

        /// <summary>
        /// Project level, read from the 等级 column.
        /// </summary>
        [CSVColumn("等级")]
        public int Level { get; set; }

    }
}
