using DogSE.Client.Core.Protocol;



namespace Adventure.Client.Entity.Adventure
{
    /// <summary>
    /// 事件状态
    /// </summary>
    public enum AdventureEventStatus
    {
        /// <summary>
        /// UnActive 0, Active 1, Finish 2, matching the values in GameLevel.CompleteEvent.
        /// </summary>
        UnActive,
        Active,
        Finish
    }

    public enum SpeedAdventureResult
    {
        /// <summary>
        /// Success is 0; failures map to the messages in their NetReturnDescription.
        /// </summary>
        Success,
        /// <summary>
        /// 快速冒险失败
        /// </summary>
        [NetReturnDescription("快速冒险失败")]
        Fail,
        /// <summary>
        /// 金币不足
        /// </summary>
        [NetReturnDescription("血钻不足")]
        NoIngot,
        /// <summary>
        /// 快速冒险的次数不够
        /// </summary>
        [NetReturnDescription("今天可加速次数已用完")]
        CountNotEnougch,
        /// <summary>
        /// 战力不足
        /// </summary>
        [NetReturnDescription("战力不足")]
        NoEnoughHp,
    }
}
