/*
 * Results of unlocking a temple; Success has no description, and LessRes reports too little gold.
 */
using DogSE.Client.Core.Protocol;

namespace Adventure.Client.Entity.Temples
{
    public enum UnlockTempleResult
    {
        Success = 0,
        [NetReturnDescription("解锁失败")]
        Fail = 1,
        [NetReturnDescription("金币不足")]
        LessRes = 2,
    }
}
