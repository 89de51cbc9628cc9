/*
 * Holds one row of the mining tile table. Each property is filled from the CSV column named in its
 * attribute.
 */
using DogSE.Library.Serialize;

namespace Adventure.Client.Entity.Template
{
    #region 地砖配置

    public class TileTemplate
    {
        [CSVColumn("地砖类型id")]
        public int TypeId { get; set; }
        [CSVColumn("图标")]
        public string IconId { get; set; }
        [CSVColumn("开采需消耗的资源id")]
        public int OpenNeedResId { get; set; }
        [CSVColumn("开采需消耗的资源数量")]
        public int OpenNeedResNum { get; set; }
        /// <summary>
        /// DigCostTime is an int array, while RewardIds is a List&lt;int&gt;. The two collection
        /// columns use different .NET types.
        /// </summary>
        [CSVColumn("开采耗时")]
        public int[] DigCostTime { get; set; }
        [CSVColumn("开采后可获得的奖励id列表")]
        public System.Collections.Generic.List<int> RewardIds { get; set; }
        /// <summary>
        /// RelationType, RelationId and RelationNum are three separate columns, each read as an
        /// int.
        /// </summary>
        [CSVColumn("关联类型")]
        public int RelationType { get; set; }
        [CSVColumn("关联id")]
        public int RelationId { get; set; }
        [CSVColumn("关联的矿数量")]
        public int RelationNum { get; set; }
        /// <summary>
        /// Holds the lowest pick level needed for this tile, per its column header.
        /// </summary>
        [CSVColumn("所需矿镐最低等级")]
        public int MiningPickLevel { get; set; }
        [CSVColumn("描述")]
        public string Description { get; set; }
        [CSVColumn("增加的挖掘点")]
        public int AddDigPoint { get; set; }
    }
    #endregion
}
