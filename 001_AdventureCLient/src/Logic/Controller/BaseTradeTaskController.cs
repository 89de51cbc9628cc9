/*
 * Callbacks that TradeTaskController's nested packet handler calls on this base type after it
 * decodes reply packets 2402, 2404, 2406 and 2408.
 */
using Adventure.Client.Entity.TradeTasks;
namespace Adventure.Client.Logic.Controller
{
    
    public abstract class BaseTradeTaskController
    {
        internal abstract void OnSyncOrdersResult(TradeOrders orders);
        internal abstract void OnReCreateOrdersResult(ReCreateOrdersResult result, TradeOrders orders);
        internal abstract void OnHandOverTradeTaskResult(HandOverTradeTaskResult result, int taskIndex);
        internal abstract void OnUnlockTradeTaskResult(UnlockTradeTaskResult result);
    }
}
