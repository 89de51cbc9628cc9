/*
 * Holds a player's artifacts as two lists, one of artifact states and one of seal states, both
 * created empty by the Artifact constructor. ArtifactStatus and ArtifactSealStatus pair
 * server-style values (ids, status, level) with template objects whose setters are internal, so
 * only this assembly attaches them. CurrentSealTemplate works out the template for the current
 * level by searching SealTemplate, so it depends on SealTemplate having been attached first.
 */
using System.Collections.Generic;
using System.Linq;
using Adventure.Client.Entity.Template.Fight;
using Adventure.Client.Logic.Entity.Template.Fight;

namespace Adventure.Client.Entity.Hero {
    public class Artifact {
        public Artifact() {
            Status = new List<ArtifactStatus>();
            SealStatus = new List<ArtifactSealStatus>();
        }

        /// <summary>
        /// 圣物状态
        /// </summary>
        public List<ArtifactStatus> Status { get; private set; }

        /// <summary>
        /// 圣物封灵状态
        /// </summary>
        public List<ArtifactSealStatus> SealStatus { get; private set; }
    }

    public class ArtifactStatus {
        /// <summary>
        /// 圣物ID
        /// </summary>
        public int ArtifactId { get; set; }

        /// <summary>
        /// 圣物状态
        /// </summary>
        public ArtifactStatusType Status { get; set; }

        /// <summary>
        /// 圣物模板
        /// </summary>
        public ArtifactTemplate ArtifactTemplate { get; internal set; }

        /// <summary>
        /// 技能
        /// </summary>
        public Spell Spell { get; internal set; }
    }

    public class ArtifactSealStatus {
        /// <summary>
        /// 封灵ID
        /// </summary>
        public int SealId { get; set; }

        /// <summary>
        /// 是否已解锁
        /// </summary>
        public bool IsUnlock { get; set; }

        /// <summary>
        /// 封灵等级
        /// </summary>
        public int Level { get; set; }

        public int Count { get; set; }

        /// <summary>
        /// 封灵模板
        /// </summary>
        public ArtifactSeal[] SealTemplate { get; internal set; }

        /// <summary>
        /// 当前等级的模板
        /// </summary>
        public ArtifactSeal CurrentSealTemplate {
            get {
                // Returns the first entry whose Level equals Level, whatever its position, so with
                // templates for levels 1 to 5 and Level 3 it returns the level-3 entry. With no
                // match it returns the default value, and if SealTemplate is still null the LINQ
                // call throws ArgumentNullException.
                return SealTemplate.FirstOrDefault(o => o.Level == Level);
            }
        }
    }
}
