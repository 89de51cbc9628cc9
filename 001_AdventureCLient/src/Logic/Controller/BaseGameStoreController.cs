/*
 * Abstract receiver for purchase results and the ids of new store items.
 */
using Adventure.Client.Entity.GameStores;

namespace Adventure.Client.Logic.Controller
{
    public abstract class BaseGameStoreController
    {
        internal abstract void OnBuyGoodsResult(ShopResult result);

        internal abstract void OnNewStoreItems(int[] newItems);
    }
}
