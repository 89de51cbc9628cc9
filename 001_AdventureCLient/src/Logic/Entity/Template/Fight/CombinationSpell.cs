using DogSE.Library.Serialize;
using System.Collections.Generic;

namespace Adventure.Client.Logic.Entity.Template.Fight
{
    /// <summary>
    /// 英雄联合必杀技
    /// </summary>
    public class CombinationSpell
    {
        /// <summary>
        /// Each property maps to the CSV column named in its attribute, so the header text must
        /// match exactly.
        /// </summary>
        [CSVColumn("ID")]
        /// <summary>
        /// 必杀id
        /// </summary>
        public int Id { get; set; }

        [CSVColumn("名称")]
        /// <summary>
        /// 联合技名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Read together with HeroNumList by position: the hero at index i is paired with the
        /// number at index i.
        /// </summary>
        [CSVColumn("英雄列表")]
        /// <summary>
        /// 英雄列表
        /// </summary>
        public List<int> HeroList { get; set; }

        [CSVColumn("英雄数量列表")]
        /// <summary>
        /// 英雄数量列表
        /// </summary>
        public List<int> HeroNumList { get; set; }

        /// <summary>
        /// Only the id comes from the CSV; Spell is set by the assembly's own loading code.
        /// </summary>
        [CSVColumn("关联的技能id")]
        /// <summary>
        /// 技能id
        /// </summary>
        public int SpellId { get; set; }

        /// <summary>
        /// 技能
        /// </summary>
        public Spell Spell { get; internal set; }
    }
}
