/*
 * Results of recreating trade orders; every member has a description, and Cooling and NotEnough
 * separate a cooldown from a lack of ingots.
 */
using DogSE.Client.Core.Protocol;

namespace Adventure.Client.Entity.TradeTasks
{
    public enum ReCreateOrdersResult
    {
        [NetReturnDescription("成功！")]
        Success = 0,
        [NetReturnDescription("失败！")]
        Fail = 1,
        [NetReturnDescription("没找到订单模板数据！")]
        NotFind = 2,
        [NetReturnDescription("商会订单冷却中！")]
        Cooling = 3,
        [NetReturnDescription("没有足够的元宝刷新订单！")]
        NotEnough = 4,
    }
}
