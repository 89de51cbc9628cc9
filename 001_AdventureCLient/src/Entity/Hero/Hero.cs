using System;

using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Template.Fight;
using Adventure.Client.Logic.Entity.Template.Fight;

namespace Adventure.Client.Entity.Hero {
    /// <summary>
    /// Inside this class the name Hero means this type, which is why the template property spells
    /// out Logic.Entity.Template.Fight.Hero.
    /// </summary>
    public class Hero {
        /// <summary>
        /// 英雄编号
        /// </summary>
        public int HeroId { get; set; }

        /// <summary>
        /// 所属的模板
        /// </summary>
        public int HeroTemplateId { get; set; }

        /// <summary>
        /// 英雄模板
        /// </summary>
        public Logic.Entity.Template.Fight.Hero HeroTemplate { get; set; }

        /// <summary>
        /// 英雄名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 等级
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// 英雄编队状态
        /// </summary>
        public bool IsOutFight { get; set; }

        /// <summary>
        /// 是否为玩家英雄
        /// </summary>
        public bool IsPlayer { get; set; }

        /// <summary>
        /// 当前经验
        /// </summary>
        public int Exp {
            // Exp is Expf truncated toward zero, so Expf 12.9 reads as 12. Setting Exp stores a
            // whole number, dropping any fraction Expf had.
            get { return (int)Expf; }
            set { Expf = value; }
        }

        /// <summary>
        /// 当前经验
        /// </summary>
        public double Expf { get; set; }

        /// <summary>
        /// 当前最大经验
        /// </summary>
        public int MaxExp { get; set; }

        public QualityType Quality { get; set; }

        /// <summary>
        /// 编队中的下标
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 最终生命值
        /// </summary>
        public int HP {
            // HP is exactly LevelHP, and HeroTeam.MaxHP sums this value.
            get { return LevelHP; }
        }

        /// <summary>
        /// 英雄的图标ID
        /// </summary>
        public int IconId {
            // Yields 0 until HeroTemplate is attached, instead of throwing.
            get { if (HeroTemplate != null) return HeroTemplate.IconId; else return 0; }
        }

        public int LevelHP { get; set; }

        public int ItemHP { get; set; }

        /// <summary>
        /// 升星总共升到了第几星
        /// </summary>
        public int AwakeCount { get; set; }

        /// <summary>
        /// 武器等级
        /// </summary>
        public int WeaponLevel { get; set; }

        /// <summary>
        /// 英雄武器强化的等级
        /// </summary>
        public int WeaponAdvanceLevel { get; set; }
    }
}
