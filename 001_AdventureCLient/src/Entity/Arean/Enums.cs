using DogSE.Client.Core.Protocol;

namespace Adventure.Client.Entity.Arean
{
    /// <summary>
    /// 刷新竞技场的结果
    /// </summary>
    public enum RefreshArenaResult
    {
        /// <summary>
        /// Success is 0; the other members carry their message text through NetReturnDescription.
        /// </summary>
        Success,
        /// <summary>
        /// 刷新失败
        /// </summary>
        [NetReturnDescription("刷新失败")]
        Fail,
        /// <summary>
        /// 金币不足
        /// </summary>
        [NetReturnDescription("元宝不足")]
        NoIngot,
    }

    public enum ChallengeResult
    {
        /// <summary>
        /// Success is 0; values are positional and shared with the server.
        /// </summary>
        Success,
        /// <summary>
        /// 挑战失败
        /// </summary>
        [NetReturnDescription("挑战失败")]
        Fail,
        /// <summary>
        /// 已经挑战过
        /// </summary>
        [NetReturnDescription("已经挑战过")]
        IsChallenged,
        /// <summary>
        /// 没有挑战次数
        /// </summary>
        [NetReturnDescription("没有挑战次数")]
        NoChallengeCount,

        /// <summary>
        /// 没有找到被挑战的玩家
        /// </summary>
        [NetReturnDescription("没有找到被挑战的玩家")]
        NoFindPlayer
    }

    /// <summary>
    /// 竞技场领取奖励的状态
    /// </summary>
    public enum ArenaRewardStatus
    {
        /// <summary>
        /// 未激活
        /// </summary>
        UnActive,
        /// <summary>
        /// 已经激活
        /// </summary>
        Active,
        /// <summary>
        /// 已经领取
        /// </summary>
        Recieve
    }

}
