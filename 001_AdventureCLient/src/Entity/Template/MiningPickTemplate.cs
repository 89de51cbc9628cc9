/*
 * Describes one pickaxe level read from CSV. It holds the pick's name, how many digs it allows,
 * its icon id and a description. Level is the id column of each row.
 */
using DogSE.Library.Serialize;
using System.Xml.Serialization;
using System.IO.Compression;
using DogSE.Library.Log;


namespace Adventure.Client.Entity.Template
{
    /// <summary>
    /// 镐子模板
    /// </summary>
    public class MiningPickTemplate
    {
        /// <summary>
        /// 镐子级别
        /// </summary>
        [CSVColumn("矿镐等级")]
        public int Level { get; set; }

        /// <summary>
        /// 镐子名称
        /// </summary>
        [CSVColumn("矿镐名称")]
        public string Alias { get; set; }

        /// <summary>
        /// 镐子使用次数
        /// </summary>
        [CSVColumn("挖掘次数")]
        public int DigNum { get; set; }

        /// <summary>
        /// 图标ID
        /// </summary>
        [CSVColumn("图标id")]
        public string IconId { get; set; }

        /// <summary>
        /// Free description text, read from the 描述 column.
        /// </summary>
        [CSVColumn("描述")]
        public string Description { get; set; }
    }
}
