/*
 * Results of trading for a temple hero; Fail and NoFindHero show the same description, while
 * IsTrade and NotTradeNum cover daily limits.
 */
using DogSE.Client.Core.Protocol;

namespace Adventure.Client.Entity.Temples
{
    public enum TradeTempleHeroResult
    {
        Success = 0,
        [NetReturnDescription("兑换失败")]
        Fail = 1,
        [NetReturnDescription("碎片不足")]
        LessRes = 2,
        [NetReturnDescription("兑换失败")]
        NoFindHero = 3,
        [NetReturnDescription("今天已经兑换过英雄")]
        IsTrade = 4,
        [NetReturnDescription("今天没有兑换次数")]
        NotTradeNum = 5
    }
}
