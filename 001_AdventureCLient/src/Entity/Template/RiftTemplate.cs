/*
 * Defines a rift level from CSV and implements ILevelTemplate like GameLevelTemplate. Its random
 * name prefixes and suffixes, random events and random rewards are read as raw string lists.
 * RiftEvents, RiftEventWeightList, rewardIdList and rewardWeightList sit beside those columns
 * without attributes, so the column binding does not fill them.
 */
using System.Collections.Generic;
using DogSE.Library.Serialize;

namespace Adventure.Client.Entity.Template
{
    //秘境
    public class RiftTemplate : ILevelTemplate
    {
        [CSVColumn("秘境ID")]
        public int Id { get; set; }

        [CSVColumn("随机名前缀")]
        public List<string> TitleFront { get; set; }

        [CSVColumn("随机名后缀")]
        public List<string> TitleBehind { get; set; }

        [CSVColumn("随机事件")]
        public List<string> RandEventList { get; set; }
        /// <summary>
        /// Event objects and their weights are kept apart from the RandEventList strings; neither
        /// property is named by a column.
        /// </summary>
        public RiftEventTemplate[] RiftEvents { get; set; }
        public List<int> RiftEventWeightList { get; set; }

        [CSVColumn("随机奖励列表")]
        public List<string> RandRewardList { get; set; }
        public List<int> rewardIdList { get; set; }
        public List<int> rewardWeightList { get; set; }

        [CSVColumn("图标ID")]
        public string IconId { get; set; }

        /// <summary>
        /// As in GameLevelTemplate, Layer1 to Layer4 have no column attribute.
        /// </summary>
        public int Layer1 { get; set; }

        public int Layer2 { get; set; }

        public int Layer3 { get; set; }

        public int Layer4 { get; set; }

        [CSVColumn("随机挨打怪物")]
        public List<int> HeroIconId { get; set; }

        [CSVColumn("背景顶部颜色")]
        public string BackgroundTopColor { get; set; }

        [CSVColumn("背景底部颜色")]
        public string BackgroundButtonColor { get; set; }

        [CSVColumn("装饰物ID_1")]
        public int Style1 { get; set; }

        [CSVColumn("装饰物ID_2")]
        public int Style2 { get; set; }

        [CSVColumn("装饰物ID_3")]
        public int Style3 { get; set; }

        [CSVColumn("装饰物ID_4")]
        public int Style4 { get; set; }

    }
}
