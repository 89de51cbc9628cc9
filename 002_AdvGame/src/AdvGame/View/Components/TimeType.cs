namespace AdvGame.View.Components
{
    /// <summary>
    /// 时间类型
    /// </summary>
    
    public enum TimeType
    {
        /// <summary>
        /// 时：分：秒格式
        /// </summary>
        useHours,

        /// <summary>
        /// 天：时：分：秒
        /// </summary>
        useDays,

        /// <summary>
        /// Numbered 2 and 3, these follow the two documented formats in order.
        /// </summary>
        useHoursAndMinutes,

        useChinaTime
    }
}
