/*
 * Results of refreshing a temple; Success has no description, and LessIngot reports too few
 * ingots.
 */
using DogSE.Client.Core.Protocol;

namespace Adventure.Client.Entity.Temples
{
    public enum RefreshTempleResult
    {
        Success = 0,
        [NetReturnDescription("解锁失败")]
        Fail = 1,
        [NetReturnDescription("元宝不足")]
        LessIngot = 2,
    }
}
