using System.Collections.Generic;
using DogSE.Library.Serialize;

namespace Adventure.Client.Entity.Template
{
    //地层模板
    public class MapLayerTemplate
    {
        /// <summary>
        ///  地层类型 配置关卡层数
        /// </summary>
        [CSVColumn("地层类型")]
        public int LayerId { get; set; }

        /// <summary>
        ///地面位置
        /// </summary>
        [CSVColumn("地层深度")]
        public int Depth { get; set; }

        /// <summary>
        /// 关卡名称
        /// </summary>
        [CSVColumn("名称")]
        public string Name { get; set; }

        /// <summary>
        /// 地砖类型列表
        /// </summary>
        [CSVColumn("地砖类型列表")]
        public List<int> TileTypeList { get; set; }

        /// <summary>
        /// 地砖数量上限比例
        /// </summary>
        [CSVColumn("地砖数量上限比例")]
        public List<int> TileCountTopList { get; set; }

        /// <summary>
        /// 地砖连续数量上限
        /// </summary>
        [CSVColumn("地砖连续数量上限")]
        public List<int> TileContinuationCountTop { get; set; }

        /// <summary>
        /// 矿石显示
        /// </summary>
        [CSVColumn("矿石显示列表")]
        public List<int> OreIdList { get; set; }
    }
}
