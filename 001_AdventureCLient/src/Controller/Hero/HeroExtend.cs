/*
 * Extension helpers over the shared Templates tables. GetHeroExpPre turns a hero's experience into
 * a 0–1 progress fraction for its current level, and can write Level back. The two
 * GetCombinationSpellTemplate overloads find a combination spell by id, from a hero or from a hero
 * template, and return null when there is none.
 */
using Adventure.Client.Entity.Hero;
using Adventure.Client.Entity.Template;
using Adventure.Client.Entity.Template.Fight;
using Adventure.Client.Logic.Entity.Template.Fight;
using System;
using System.Linq;

namespace Adventure.Client.Controller.Hero
{
    public static class HeroExtend
    {
        /// <summary>
        /// 得到英雄升级当前经验百分比
        /// </summary>
        /// <param name="hero"></param>
        /// <returns></returns>
        public static float GetHeroExpPre(this Entity.Hero.Hero hero)
        {
            if (hero.Exp == 0)
                return 0.0f;

            // Caps Level at the table size so the row lookup below stays in range; this changes
            // the hero object itself.
            if (hero.Level >= Templates.HeroLevels.Count)
            {
                hero.Level = Templates.HeroLevels.Count;
            }

            // Level and AwakeCount are used as 1-based indexes: the row is picked by level, the
            // column by awakening count.
            int levelExp = Templates.HeroLevels[hero.Level - 1].Exps[hero.AwakeCount - 1];
            if (hero.Exp >= levelExp)
                return 1.0f;

            double l = (levelExp - hero.Expf);
            int g = levelExp;

            // Above level 1 the thresholds are treated as cumulative, so the span of this level is
            // its threshold minus the previous one.
            if (hero.Level > 1)
                g = Templates.HeroLevels[hero.Level - 1].Exps[hero.AwakeCount - 1] - Templates.HeroLevels[hero.Level - 2].Exps[hero.AwakeCount - 1];

            // Example: thresholds 100 and 250, Level 2, Expf 190: l = 60, g = 150, d = 90 / 150 =
            // 0.6.
            double d = (g - l) / g;

            if (d > 1)
                return 1.0f;

            return (float)d;
        }

        /// <summary>
        /// 得到英雄联合技的模板
        /// </summary>
        /// <param name="hero"></param>
        /// <returns></returns>
        public static CombinationSpell GetCombinationSpellTemplate(this Entity.Hero.Hero hero)
        {
            // Id 0 means no combination spell, so null is returned without a lookup or a log.
            if (hero.HeroTemplate.CombinationSpllId == 0)
                return null;

            var c = Templates.CombinationSpells.FirstOrDefault(o => o.Id == hero.HeroTemplate.CombinationSpllId);

            if (c == null)
            {
                DogSE.Library.Log.Logs.Error(string.Format("not find CombinationSpells {0} from {1}", hero.HeroTemplate.CombinationSpllId, hero.HeroTemplate.Name));
                return null;
            }

            return c;
        }

        /// <summary>
        /// 从模板得到英雄联合技
        /// </summary>
        /// <param name="template"></param>
        /// <returns></returns>
        public static CombinationSpell GetCombinationSpellTemplate(this Adventure.Client.Logic.Entity.Template.Fight.Hero template)
        {
            if (template.CombinationSpllId == 0)
                return null;

            var c = Templates.CombinationSpells.FirstOrDefault(o => o.Id == template.CombinationSpllId);

            if (c == null)
            {
                DogSE.Library.Log.Logs.Error(string.Format("not find CombinationSpells {0} from {1}", template.CombinationSpllId, template.Name));
                return null;
            }

            return c;
        }
    }
}
