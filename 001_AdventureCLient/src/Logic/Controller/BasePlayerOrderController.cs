/*
 * Abstract receiver for player order lists: players' latest orders, friends' orders and FS orders,
 * each as a PlayerOrderData array.
 */
using Adventure.Client.Entity.PlayerOrders;

namespace Adventure.Client.Logic.Controller
{
    public abstract class BasePlayerOrderController
    {
        internal abstract void OnGetPlayersLastOrderResult(PlayerOrderData[] playerOrders);

        internal abstract void OnGetFriendOrderResult(PlayerOrderData[] playerOrders);

        internal abstract void OnGetFSOrderResult(PlayerOrderData[] playerOrders);
    }
}
