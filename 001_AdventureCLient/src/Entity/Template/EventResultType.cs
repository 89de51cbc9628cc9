/*
 * Result codes for triggering an adventure event, where 0 is success and the other values name why
 * the trigger was refused; most failure members carry a NetReturnDescription message text.
 */
using DogSE.Client.Core.Protocol;

namespace Adventure.Client.Entity.Template
{
    public enum EventResultType
    {
        /// <summary>
        /// Success and NeedOpenBox are the only members without a description attribute.
        /// </summary>
        Success = 0,
        [NetReturnDescription("触发冒险事件失败")]
        Fail = 1,
        [NetReturnDescription("缺少物品")]
        LessItem = 2,
        [NetReturnDescription("体力不足")]
        LessStrength = 3,
        [NetReturnDescription("资源不足")]
        LessRes = 4,
        [NetReturnDescription("触发冒险事件失败2")]
        WaitingFight = 5,
        [NetReturnDescription("背包已满")]
        BagIsFull = 6,
        [NetReturnDescription("你已经执行过冒险事件")]
        IsTouch = 7,
        [NetReturnDescription("冒险事件未激活（需要等待一会）")]
        NotActive = 8,
        [NetReturnDescription("战斗冷却总")]
        Cooling = 9,
        [NetReturnDescription("战斗失败")]
        FightLost =10,
        //宝箱需要先打开
        NeedOpenBox = 11,
    }
}
