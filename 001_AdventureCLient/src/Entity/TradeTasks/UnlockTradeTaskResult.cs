/*
 * Results of unlocking a trade task; each member, Success included, carries a description text.
 */
using DogSE.Client.Core.Protocol;

namespace Adventure.Client.Entity.TradeTasks
{
    public enum UnlockTradeTaskResult
    {
        [NetReturnDescription("成功！")]
        Success = 0,
        [NetReturnDescription("失败！")]
        Fail = 1,
        [NetReturnDescription("资源不足！")]
        NotEnough = 2,
        [NetReturnDescription("已经解锁过！")]
        HasUnlock = 3
       
    }
}
