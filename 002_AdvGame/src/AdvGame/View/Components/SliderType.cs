namespace AdvGame.View.Components
{
    /// <summary>
    /// 进度表类型
    /// </summary>
    public enum SliderType
    {
        /// <summary>
        /// 快速
        /// </summary>
        Fast,

        /// <summary>
        /// 渐进
        /// </summary>
        Gradually
    }
}
