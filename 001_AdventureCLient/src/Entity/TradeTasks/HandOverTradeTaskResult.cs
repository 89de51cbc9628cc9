/*
 * Results of handing over a trade task order; HasHandOver and HasRecieve share one description, so
 * both show the same message to the player.
 */
using DogSE.Client.Core.Protocol;

namespace Adventure.Client.Entity.TradeTasks
{
    public enum HandOverTradeTaskResult
    {
        [NetReturnDescription("成功！")]
        Success = 0,
        [NetReturnDescription("失败！")]
        Fail = 1,
        [NetReturnDescription("该订单尚未完成！")]
        NotEnough = 2,
        [NetReturnDescription("该订单奖励已经领取过了！")]
        HasHandOver = 3,
        [NetReturnDescription("该订单奖励已经领取过了！")]
        HasRecieve = 4,
        [NetReturnDescription("找不到商会任务！")]
        NotFind = 5
    }
}
