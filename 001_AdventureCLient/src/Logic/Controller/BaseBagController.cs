/*
 * Abstract receiver for bag and resource messages: item use, item and bag sync, resource totals,
 * grid unlocking and item-use times.
 */
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Item;

namespace Adventure.Client.Logic.Controller
{
    public abstract class BaseBagController
    {
        internal abstract void OnUseItemResult(UseItemResult result);

        internal abstract void OnSyncItems(SyncType type, GameItem[] items);

        internal abstract void OnSyncBag(int maxCount, int unlockLevel, GameItem[] items);

        /// <summary>
        /// One call carries every resource total at once, plus the ore, food and badge lists and
        /// the unlocked resource ids.
        /// </summary>
        internal abstract void OnSyncAllResouce(int money, int ingot, int fragment, int statue, int food, int detonator, int miningToolkit, ResouceItem[] ors, ResouceItem[] foods, ResouceItem[] badges, int[] unlockResIds);

        internal abstract void OnSyncResouce(int resId, int num);

        internal abstract void OnUnlockBagResult(OpenBagGridResult result, int maxCount, int unLockLevel);

        /// <summary>
        /// itemIds and usedTimes are parallel arrays, matched by index.
        /// </summary>
        internal abstract void OnGetUsedGameItemsResult(int[] itemIds, long[] usedTimes);
    }
}
