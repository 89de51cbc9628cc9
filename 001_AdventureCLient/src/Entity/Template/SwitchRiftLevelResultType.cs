/*
 * Results of switching rift levels; codes 2 and 3 separate an unfinished current rift from a
 * target that cannot be chosen.
 */
using DogSE.Client.Core.Protocol;

namespace Adventure.Client.Entity.Template
{
    public enum SwitchRiftLevelResultType
    {
        [NetReturnDescription("成功")]
        Success = 0,
        [NetReturnDescription("失败")]
        Fail = 1,
        [NetReturnDescription("当前关卡未完成")]
        CurrentRiftNotFinish=2,
        [NetReturnDescription("不能切换到目标关卡")]
        CannotSwitchTargetRift = 3,
    }
}
