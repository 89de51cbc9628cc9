/*
 * Results of resetting a rift; here Success also carries a description, and codes 2 and 3 separate
 * missing currency from no resets left.
 */
using DogSE.Client.Core.Protocol;

namespace Adventure.Client.Entity.Template
{
    public enum ResetRiftResultType
    {
        [NetReturnDescription("成功")]
        Success = 0,
        [NetReturnDescription("失败")]
        Fail = 1,
        [NetReturnDescription("缺少血钻")]
        LessIgnot=2,
        [NetReturnDescription("缺少重置次数")]
        LessResetTime=3
    }
}
