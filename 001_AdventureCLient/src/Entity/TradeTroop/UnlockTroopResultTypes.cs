/*
 * Results of unlocking a trade troop; Fail and NotEnoughIngot carry the same texts as in
 * RefreshTradeTroopResultTypes.
 */
using DogSE.Client.Core.Protocol;

namespace Adventure.Client.Entity.TradeTroop
{
    public enum UnlockTroopResultTypes
    {
        Success = 0,
        [NetReturnDescription("贸易队.刷新贸易队失败")]
        Fail = 1,
        [NetReturnDescription("贸易队.刷新元宝不足")]
        NotEnoughIngot = 2,
        [NetReturnDescription("贸易队.已经解锁")]
        IsUnlock = 3,
        [NetReturnDescription("贸易队.vip等级不够")]
        VipNotEnough = 4,
    }
}
