/*
 * Tracks a player's hero list and works out team figures from it each time they are read.
 * CurrentOutHeroCount and MaxHP both walk Heros and look only at heroes with IsOutFight set, so
 * neither is stored. MaxHP adds each such hero's HP and skips null entries. For example, with
 * three heroes of which two are out with HP 100 and 250, the count is 2 and MaxHP is 350.
 * MaxWorker is a plain setting and is not checked against the count here.
 */
using System.Collections.Generic;
using Adventure.Client.Logic.Entity.Template.Fight;
using System.Linq;

namespace Adventure.Client.Entity.Hero {
    public class HeroTeam {
        public HeroTeam() {
            Heros = new List<Entity.Hero.Hero>();
        }
        /// <summary>
        /// 英雄列表
        /// </summary>
        public List<Entity.Hero.Hero> Heros { get; private set; }

        /// <summary>
        /// 出战的英雄数量
        /// </summary>
        public int CurrentOutHeroCount {
            get {
                int count = 0;
                for (int i = 0; i < Heros.Count; i++) {
                    if (Heros[i].IsOutFight) {
                        count++;
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// 最大可出战
        /// </summary>
        public int MaxWorker { get; set; }

        /// <summary>
        /// 最大生命
        /// </summary>
        public int MaxHP {
            get {
                int hp = 0;
                for (int i = 0; i < Heros.Count; i++) {
                    var hero = Heros[i];
                    if (hero != null && hero.IsOutFight) {
                        hp += hero.HP;
                    }
                }
                return hp;
            }
        }

        public Hero MainHero
        {
            // First hero with IsPlayer set, or null if none is; if several are flagged, list order
            // decides.
            get { return Heros.FirstOrDefault(o => o.IsPlayer); }
        }

        public int XianGong { get; set; }
        public int FangYu { get; set; }
        public int ShanBi { get; set; }
        public int WangZhe { get; set; }
    }
}
