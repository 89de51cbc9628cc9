namespace AdvGame.View.Components
{
    /// <summary>
    /// 进度条类型
    /// </summary>
    public enum CProgressBarType
    {
        /// <summary>
        /// 自左至右
        /// </summary>
        LeftToRight,

        /// <summary>
        /// 自右至左
        /// </summary>
        RightToLeft,
    }
}
