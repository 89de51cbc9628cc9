/*
 * Abstract receiver for hero messages: hiring and dismissal, work and rest, awakening, hero sync,
 * HP gains, and weapon upgrade and advance.
 */
using Adventure.Client.Entity.Hero;

namespace Adventure.Client.Logic.Controller
{
    public abstract class BaseHeroController
    {
        internal abstract void OnEmployResult(EmployResult result, int[] newHeroIds);

        internal abstract void OnUnEmployResult(UnEmployResult result, int heroId);

        /// <summary>
        /// Dismissing many heroes reports one result plus the ids that succeeded.
        /// </summary>
        internal abstract void OnUnEmployManyHerosResult(UnEmployResult result, int[] successHeroIds);

        /// <summary>
        /// type and cost are parallel arrays, followed by two remaining-seconds counts.
        /// </summary>
        internal abstract void OnSyncEmployRequestResult(int[] type, int[] cost, int leftSecond, int nextFreeIngotEmployleftSec);

        internal abstract void OnWorkResult(WorkResult result, int heroId);

        internal abstract void OnRestResult(RestResult result, int heroId);

        internal abstract void OnAwakeResult(AwakeResult result, int heroId, int addHp);

        /// <summary>
        /// Uses the entity Hero, not the template Hero of the same name.
        /// </summary>
        internal abstract void OnSyncHero(SyncHeroType type, Client.Entity.Hero.Hero[] hero);

        internal abstract void OnHeroHpAdd(AddHpType type, int heroId, int addHp);

        internal abstract void OnUpgradeWeaponResult(UpgradeWeaponResult result, int heroId, int addHP);

        internal abstract void OnAdvanceWeaponResult(AdvanceWeaponResult result, int heroId, int advanceWeaponLv);
    }
}
