namespace AdvGame.View.Components
{
    /// <summary>
    /// 滚动条类型
    /// </summary>
    public enum ScrollBarType
    {
        /// <summary>
        /// 水平
        /// </summary>
        Horizontal,

        /// <summary>
        /// 纵向
        /// </summary>
        Vertical
    }
}
