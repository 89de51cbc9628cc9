/*
 * Results of a rift event; values 0 to 10 line up by name and number with EventResultType, while
 * 11 here is AllLevelsFinish where EventResultType uses 11 for NeedOpenBox. Every member has a
 * NetReturnDescription.
 */
using DogSE.Client.Core.Protocol;

namespace Adventure.Client.Entity.Template
{
    public enum RiftEventResultType
    {
        [NetReturnDescription("成功")]
        Success = 0,
        [NetReturnDescription("失败")]
        Fail = 1,
        [NetReturnDescription("缺少道具")]
        LessItem = 2,
        [NetReturnDescription("饱足度不够")]
        LessStrength = 3,
        [NetReturnDescription("缺少资源")]
        LessRes = 4,
        [NetReturnDescription("等待战斗结果")]
        WaitingFight = 5,
        [NetReturnDescription("背包已满")]
        BagIsFull = 6,
        [NetReturnDescription("已经触发过")]
        IsTouch = 7,
        [NetReturnDescription("没有激活")]
        NotActive = 8,
        [NetReturnDescription("冷却中")]
        Cooling = 9,
        [NetReturnDescription("战斗失败")]
        FightLost=10,
        [NetReturnDescription("所有秘境已通过")]
        AllLevelsFinish =11
    }
}
