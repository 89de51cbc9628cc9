namespace AdvGame.View.Forms
{
    /// <summary>
    /// 对话窗体的风格
    /// </summary>
    public enum PopupStyle
    {
        /// <summary>
        /// 确定
        /// </summary>
        OK,

        /// <summary>
        /// 取消
        /// </summary>
        Cannecl,

        /// <summary>
        /// 确定取消
        /// </summary>
        OKCannecl
    }
}
