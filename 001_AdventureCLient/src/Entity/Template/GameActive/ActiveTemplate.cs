using System.Collections.Generic;

using DogSE.Library.Serialize;
using Adventure.Client.Entity.GameActive;

namespace Adventure.Client.Entity.Template.GameActive {
    /// <summary>
    /// 活动原型
    /// </summary>
    public class ActiveTemplate {
        /// <summary>
        /// 活动ID
        /// </summary>
        [CSVColumn("活动id")]
        public int Id { get; set; }

        /// <summary>
        /// 活动名称
        /// </summary>
        [CSVColumn("活动名称")]
        public string Name { get; set; }

        /// <summary>
        /// 活动描述
        /// </summary>
        [CSVColumn("活动描述")]
        public string Describes { get; set; }

        /// <summary>
        /// 活动图标ID
        /// </summary>
        [CSVColumn("活动图标id")]
        public string ActiveIconId { get; set; }

        /// <summary>
        /// 活动推荐图片ID
        /// </summary>
        [CSVColumn("活动推荐图片id")]
        public string ActiveImageId { get; set; }

        /// <summary>
        /// 活动达成条件类型
        /// </summary>
        [CSVColumn("活动达成条件类型")]
        public ActiveConditionTypes ConditionType { get; set; }

        /// <summary>
        /// 当ConditionType为间隔条件时的相关属性，单位分钟
        /// </summary>
        [CSVColumn("间隔时间条件.单位分钟")]
        public int ConditionIntervalTime { get; set; } 

        /// <summary>
        /// 送礼有效次数
        /// </summary>
        [CSVColumn("送礼有效次数")]
        public int MaxJoinTimes { get; set; }

        /// <summary>
        /// 活动要求物资id列表
        /// </summary>
        [CSVColumn("所需物资id列表")]
        public List<int> ConditionResIds { get; set; }

        /// <summary>
        /// 活动要求物资数量列表
        /// </summary>
        [CSVColumn("所需物资数量列表")]
        public List<int> ConditionResCounts { get; set; }

        /// <summary>
        /// 开始日期
        /// </summary>
        [CSVColumn("开始日期")]
        public string StartTime { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        [CSVColumn("结束日期")]
        public string EndTime { get; set; }

        /// <summary>
        /// 是否在商店月卡页显示
        /// </summary>
        [CSVColumn("是否在商店月卡页显示")]
        public bool IsShowInShop { get; set; }

        /// <summary>
        /// 是否在充值页显示
        /// </summary>
        [CSVColumn("是否在充值页显示")]
        public bool IsShowInRecharge { get; set; }

        /// <summary>
        /// 是否在活动页显示
        /// </summary>
        [CSVColumn("是否在活动页显示")]
        public bool IsShowInActive { get; set; }

        /// <summary>
        /// 是否在奖励页显示
        /// </summary>
        [CSVColumn("是否在奖励页显示")]
        public bool IsShowInReward { get; set; }

        /// <summary>
        /// 充值模板ID
        /// </summary>
        [CSVColumn("充值模板id")]
        public int RechargeTemplateId { get; set; }

        /// <summary>
        /// 不激活则不显示
        /// </summary>
        [CSVColumn("不激活则不显示")]
        public bool NoneActiveNotShow { get; set; }

        /// <summary>
        /// 活动图标上的闪金效果
        /// </summary>
        [CSVColumn("闪金效果")]
        public int FlashGold { get; set; }
    }
}
