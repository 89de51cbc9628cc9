using DogSE.Library.Serialize;

namespace Adventure.Client.Logic.Entity.Template.Fight
{
    /// <summary>
    /// 技能
    /// </summary>
    public class Spell
    {
        /// <summary>
        /// Each property maps to the CSV column named in its attribute, so the header text must
        /// match exactly.
        /// </summary>
        [CSVColumn("ID")]
        /// <summary>
        /// 技能id
        /// </summary>
        public int Id { get; set; }

        [CSVColumn("名字")]
        /// <summary>
        /// 技能名称
        /// </summary>
        public string Name { get; set; }

        [CSVColumn("描述")]
        /// <summary>
        /// 技能描述
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The effect string is copied from the table as it stands, with no parsing in this class.
        /// </summary>
        [CSVColumn("准备阶段")]
        /// <summary>
        /// 开场执行的特效
        /// </summary>
        public string BeginEffect { get; set; }

        [CSVColumn("攻击阶段")]
        /// <summary>
        /// 攻击回合执行的技能特效
        /// </summary>
        public string AttackEffect { get; set; }

        [CSVColumn("恢复阶段")]
        /// <summary>
        /// 休息回合执行的特效
        /// </summary>
        public string RecoverEffect { get; set; }

        /// <summary>
        /// The four counts are plain integers read from their columns, with no range check.
        /// </summary>
        [CSVColumn("先攻数")]
        /// <summary>
        /// 先攻数
        /// </summary>
        public int FirstProp { get; set; }

        [CSVColumn("防御数")]
        /// <summary>
        /// 防御数
        /// </summary>
        public int DefenceProp { get; set; }

        [CSVColumn("闪避数")]
        /// <summary>
        /// 闪避数
        /// </summary>
        public int DodgeProp { get; set; }

        [CSVColumn("王者数")]
        /// <summary>
        /// 王者数
        /// </summary>
        public int KingProp { get; set; }

        /// <summary>
        /// Taken from the icon id column, like the other fields.
        /// </summary>
        [CSVColumn("图标id")]
        public int IconId { get; set; }
    }
}
