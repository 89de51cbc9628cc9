/*
 * Defines one game level from a CSV row and implements ILevelTemplate. It shares its icon, layer,
 * background colour and decoration fields with RiftTemplate and SceneTemplate. EvnetIds is the
 * column of event ids, while Events holds GameLevelEvent objects and has no column of its own.
 */
using System.Collections.Generic;
using DogSE.Library.Serialize;
using DogSE.Library.Log;
using System.Xml.Serialization;
using System.IO.Compression;
using Adventure.Client.Entity.Rift;

namespace Adventure.Client.Entity.Template
{
    public class GameLevelTemplate : ILevelTemplate
    {
        [CSVColumn("关卡ID")]
        public int Id { get; set; }

        [CSVColumn("关卡名称")]
        public string Title { get; set; }

        /// <summary>
        /// No CSVColumn attribute, so the column binding leaves it unset; only the ids in EvnetIds
        /// come from the table.
        /// </summary>
        public GameLevelEvent[] Events { get; set; }

        [CSVColumn("事件ID队列")]
        public List<int> EvnetIds { get; set; }

        /// <summary>
        /// Duration before the level's chest becomes available, in seconds as the Sec suffix and
        /// column name indicate.
        /// </summary>
        [CSVColumn("宝箱需要时间")]
        public int ActiveGameBoxSec { get; set; }     //宝箱时间

        [CSVColumn("每秒产出金币")]
        public int MoneyPer { get; set; }     //每秒产出金币

        [CSVColumn("每秒产出经验")]
        public int ExpPer { get; set; }     //每秒产出经验

        [CSVColumn("需要战力")]
        public int MinHP { get; set; }

        [CSVColumn("图标ID")]
        public string IconId { get; set; }

        /// <summary>
        /// Layer1 to Layer4 carry no column attribute, so, like Events, they are not named by the
        /// CSV binding.
        /// </summary>
        public int Layer1 { get; set; }

        public int Layer2 { get; set; }

        public int Layer3 { get; set; }

        public int Layer4 { get; set; }

        [CSVColumn("怪物模型队列")]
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
