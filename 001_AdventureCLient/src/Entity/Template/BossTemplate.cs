using DogSE.Library.Serialize;

namespace Adventure.Client.Entity.Template
{
    /// <summary>
    /// Boss模板
    /// </summary>
    public class BossTemplate
    {
        /// <summary>
        /// Boss Id
        /// </summary>
        [CSVColumn("BossId")]
        public int BossId { get; set; }
      
        /// <summary>
        /// 名称
        /// </summary>
        [CSVColumn("名称")]
        public string BossName { get; set; }
      
        /// <summary>
        /// 图标ID
        /// </summary>
        [CSVColumn("图标ID")]
        public string IconId { get; set; }

        /// <summary>
        /// 副本Id
        /// </summary>
        [CSVColumn("副本Id")]
        public int BattlefieldId { get; set; }

        /// <summary>
        /// 开采最低深度
        /// </summary>
        [CSVColumn("开采最低深度")]
        public int MinDigDepth { get; set; }

        /// <summary>
        /// 巨魔雕像最低等级
        /// </summary>
        [CSVColumn("巨魔雕像最低等级")]
        public int MinStatueLevel { get; set; }

        /// <summary>
        /// 坐标x
        /// </summary>
        [CSVColumn("坐标x")]
        public int X { get; set; }

        /// <summary>
        /// 坐标y
        /// </summary>
        [CSVColumn("坐标y")]
        public int Y { get; set; }

        /// <summary>
        /// 随机半径
        /// </summary>
        [CSVColumn("随机半径")]
        public int RandomRadius { get; set; }

        /// <summary>
        /// 存续时间
        /// </summary>
        [CSVColumn("存续时间")]
        public int LifeTime { get; set; }

        /// <summary>
        /// 增加巨魔出现的概率数
        /// </summary>
        [CSVColumn("增加巨魔出现的概率数")]
        public int AddStatueRate { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        [CSVColumn("描述")]
        public string Describe { get; set; }

        /// <summary>
        /// 模型id
        /// </summary>
        [CSVColumn("模型id")]
        public string ModelId { get; set; }
    }
}
