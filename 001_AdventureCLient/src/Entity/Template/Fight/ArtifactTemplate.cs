/*
 * Holds one row of the artifact table. Each property is filled from the CSV column named in its
 * attribute. UnlockText keeps the unlock condition as plain text rather than as parsed values.
 */
using DogSE.Library.Serialize;

namespace Adventure.Client.Entity.Template.Fight
{
    #region 神器

    public class ArtifactTemplate
    {
        [CSVColumn("ID")]
        public int Id { get; set; }

        [CSVColumn("技能ID")]
        public int SpellId { get; set; }

        [CSVColumn("名字")]
        public string Name { get; set; }

        [CSVColumn("描述")]
        public string Description { get; set; }

        [CSVColumn("图标")]
        public int IconId { get; set; }

        [CSVColumn("解锁条件")]
        public string UnlockText { get; set; }
    }
    #endregion
}
