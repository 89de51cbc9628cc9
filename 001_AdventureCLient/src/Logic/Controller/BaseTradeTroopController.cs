/*
 * Callbacks that TradeTroopController's nested packet handler calls on this base type after it
 * decodes packets 3003, 3002, 3005, 3007 and 3008, one packet per method.
 */
using Adventure.Client.Entity.TradeTroop;
namespace Adventure.Client.Logic.Controller
{
    public abstract class BaseTradeTroopController
    {
        internal abstract void OnSyncTradeTroopData(PlayerTroop troops);
        internal abstract void OnTradeResult(TradeResultTypes result, TroopType type, int id);
        internal abstract void OnRefreshTroopResult(RefreshTradeTroopResultTypes result, TroopType type, int currentCount);
        internal abstract void OnUnlockTroopResult(UnlockTroopResultTypes result);
        internal abstract void OnRefreshRandomTroop(TroopType type);
    }
}
