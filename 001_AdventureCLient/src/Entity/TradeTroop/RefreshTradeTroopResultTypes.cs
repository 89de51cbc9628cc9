/*
 * Results of refreshing a trade troop; Success alone has no description, and RepeatOperation is 3.
 */
using DogSE.Client.Core.Protocol;

namespace Adventure.Client.Entity.TradeTroop
{
    public enum RefreshTradeTroopResultTypes
    {
        Success = 0,
        [NetReturnDescription("贸易队.刷新贸易队失败")]
        Fail = 1,
        [NetReturnDescription("贸易队.刷新元宝不足")]
        NotEnoughIngot =2,
        [NetReturnDescription("贸易队.重复刷新")]
        RepeatOperation = 3
    }
}
