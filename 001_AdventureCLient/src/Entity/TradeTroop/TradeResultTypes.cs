/*
 * Results of a trade troop exchange; Fail and NotFindItem share one description, so both look the
 * same to the user.
 */
using DogSE.Client.Core.Protocol;

namespace Adventure.Client.Entity.TradeTroop
{
    public enum TradeResultTypes
    {
        Success = 0,
        [NetReturnDescription("交易失败")]
        Fail = 1,
        [NetReturnDescription("交易失败")]
        NotFindItem=2,
        [NetReturnDescription("贸易队.已经兑换货物")]
        IsTrade =3,
        [NetReturnDescription("贸易队.兑换货物的资源不足")]
        NotEnoughResouce = 4
    }
}
