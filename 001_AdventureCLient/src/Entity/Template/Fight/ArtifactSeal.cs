/*
 * Describes one row of the artifact seal table. Each property is filled from the CSV column named
 * in its attribute. A row is identified by its seal id and level, and it ties back to an artifact
 * through AritfactId. It also carries the points needed to reach the next level and the power
 * bonus it grants.
 */
using DogSE.Library.Serialize;

namespace Adventure.Client.Entity.Template.Fight
{
    #region 裘利的群星（神器对应的封印）

    public class ArtifactSeal
    {
        [CSVColumn("封印ID")]
        public int SealId { get; set; }

        [CSVColumn("封印等级")]
        public int Level { get; set; }

        [CSVColumn("奖励战力")]
        public int AddHP { get; set; }

        [CSVColumn("图标ID")]
        public int IconId { get; set; }

        [CSVColumn("名字")]
        public string Name { get; set; }

        [CSVColumn("描述")]
        public string Description { get; set; }

        [CSVColumn("神器ID")]
        public int AritfactId { get; set; }

        [CSVColumn("升级需要的点数")]
        public int UpdateCount { get; set; }
    }
    #endregion
}
