using Adventure.Client.Entity.Common;
using DogSE.Library.Serialize;
using DogSE.Library.Util;
using System.Collections.Generic;

namespace Adventure.Client.Logic.Entity.Template.Fight
{
    /// <summary>
    /// 英雄模板
    /// </summary>
    public class Hero
    {
        /// <summary>
        /// Each property maps to the CSV column named in its attribute, so the header text must
        /// match exactly.
        /// </summary>
        [CSVColumn("ID")]
        /// <summary>
        /// 英雄ID
        /// </summary>
        public int Id { get; set; }

        [CSVColumn("名字")]
        /// <summary>
        /// 名字
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 技能id
        /// </summary>
        public int SpellId
        {
            get
            {
                // Reading this property replaces a null SpellIds with an empty list, so the getter
                // writes to the object.
                if (SpellIds == null)
                    SpellIds = new List<int>();
                // An empty list yields 0, the same value that marks "none" for other ids in these
                // templates.
                if (SpellIds.Count == 0)
                    return 0;
                // Only the first entry of SpellIds is exposed as the single spell id.
                return SpellIds[0];
            }
        }

        /// <summary>
        /// 0 means no combination skill; HeroExtend returns null for it.
        /// </summary>
        [CSVColumn("组合技能ID")]
        /// <summary>
        /// 联合技
        /// </summary>
        public int CombinationSpllId { get; set; }

        /// <summary>
        /// Can come back empty, and SpellId handles that case.
        /// </summary>
        [CSVColumn("技能ID列表")]
        /// <summary>
        /// 技能id
        /// </summary>
        public List<int> SpellIds { get; set; }

        [CSVColumn("模型ID")]
        /// <summary>
        /// 模型ID
        /// </summary>
        public int IconId { get; set; }

        /// <summary>
        /// The column text has to map to a QualityType member when the table is loaded.
        /// </summary>
        [CSVColumn("品质")]
        /// <summary>
        /// 品质
        /// </summary>
        public QualityType QualityType { get; set; }

        [CSVColumn("职业")]
        /// <summary>
        /// 职业
        /// </summary>
        public string Profession { get; set; }

        [CSVColumn("种族")]
        /// <summary>
        /// 种族
        /// </summary>
        public string Ethnicity { get; set; }

        [CSVColumn("性别")]
        /// <summary>
        /// 性别
        /// </summary>
        public string Sex { get; set; }

        [CSVColumn("描述")]
        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Despite the name BaseHP, the column holds the base combat power value.
        /// </summary>
        [CSVColumn("基础战力")]
        /// <summary>
        /// 基础战力
        /// </summary>
        public int BaseHP { get; set; }

        /// <summary>
        /// Read from the column for the awakening count limit.
        /// </summary>
        [CSVColumn("觉醒次数上限")]
        /// <summary>
        /// 觉醒次数上限
        /// </summary>
        public int AwakeCount { get; set; }

        /// <summary>
        /// A float column, unlike the integer stats around it.
        /// </summary>
        [CSVColumn("成长系数")]
        /// <summary>
        /// 成长系数
        /// </summary>
        public float Coefficient { get; set; }

        [CSVColumn("荣誉碎片")]
        /// <summary>
        /// 荣誉碎片
        /// </summary>
        public int HonorDebris { get; set; }

        [CSVColumn("获奖感言")]
        /// <summary>
        /// 获奖感言
        /// </summary>
        public string AcceptanceSpeech { get; set; }

        /// <summary>
        /// These four weapon advance bonuses line up with the spell's first-strike, defence, dodge
        /// and king counts.
        /// </summary>
        [CSVColumn("武器进阶先攻")]
        /// <summary>
        /// 武器进阶先攻
        /// </summary>
        public int WeaponAdvance_XianGong { get; set; }

        [CSVColumn("武器进阶防御")]
        /// <summary>
        /// 武器进阶防御
        /// </summary>
        public int WeaponAdvance_FangYu { get; set; }

        [CSVColumn("武器进阶闪避")]
        /// <summary>
        /// 武器进阶闪避
        /// </summary>
        public int WeaponAdvance_ShanBi { get; set; }

        [CSVColumn("武器进阶王者")]
        /// <summary>
        /// 武器进阶王者
        /// </summary>
        public int WeaponAdvance_WangZhe { get; set; }
    }

}
