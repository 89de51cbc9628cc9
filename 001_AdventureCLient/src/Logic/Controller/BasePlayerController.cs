/*
 * Abstract receiver for player state: work limits, menu unlocks, eating and buying food, strength,
 * guide records, box limits, shop records, gold bought with ingots, renaming and click rewards.
 */
using Adventure.Client.Entity.Character;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Item;
using Adventure.Client.Entity.UserGuids;

namespace Adventure.Client.Logic.Controller
{
    public abstract class BasePlayerController
    {
        /// <summary>
        /// Reports the hero work limit as a single number.
        /// </summary>
        internal abstract void OnSyncHeroWorkTop(int num);

        /// <summary>
        /// Reports one newly unlocked menu; the next handler syncs the whole list.
        /// </summary>
        internal abstract void OnUnLockMenu(int menuId);

        internal abstract void OnSyncUnlockMenus(MenuStatusItem[] menus);

        /// <summary>
        /// The eating result carries a strength value with it, which OnSyncStrength also reports on
        /// its own.
        /// </summary>
        internal abstract void OnEatFoodResult(EatFoodResult result, int strength);

        internal abstract void OnIsHaveEatFoodTodayResult(IsHaveEatFoodStatus result);

        internal abstract void OnSyncStrength(int strength);

        internal abstract void OnBuyFoodResult(BuyFoodResult result);

        /// <summary>
        /// foodIds and eatedTimes are parallel arrays matched by index, like the item-use times in
        /// the bag controller.
        /// </summary>
        internal abstract void OnGetEatedFoodsResult(int[] foodIds, long[] eatedTimes);

        internal abstract void OnSyncUserGuidRecords(GuidRecord[] records);

        /// <summary>
        /// Passes one number, addNum, for the game box limit.
        /// </summary>
        internal abstract void OnSyncGameBoxTopNum(int addNum);

        internal abstract void OnSyncShopBuyRecords(ShopBuyRecord[] records);

        /// <summary>
        /// 灌钻石的结果
        /// </summary>
        /// <param name="result"></param>
        internal abstract void OnGetGoldByIngotResult(IncreaseGoldCheatsResult result, int increaseGoldCheatsNum, int critTimes, int goldNum);

        /// <summary>
        /// 玩家改名的结果
        /// </summary>
        /// <param name="result"></param>
        /// <param name="newName"></param>
        internal abstract void OnPlayerRenameResult(RenameResultType result, string newName);

        /// <summary>
        /// 同步玩家点击的数据
        /// </summary>
        /// <param name="clickCount"></param>
        /// <param name="nextCount"></param>
        internal abstract void OnSyncClickData(int clickCount, int nextCount, SyncType type);

        /// <summary>
        /// 获取点击的奖励
        /// </summary>
        /// <param name="nextCount"></param>
        /// <param name="resId"></param>
        /// <param name="num"></param>
        internal abstract void OnGetClickReward(int nextCount, int resId, int num);
    }
}
