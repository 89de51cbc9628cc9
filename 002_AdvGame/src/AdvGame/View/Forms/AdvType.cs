namespace AdvGame.View.Forms
{
    /// <summary>
    /// AdV类型
    /// </summary>
    public enum AdvType
    {
        /// <summary>
        /// Adv is 0, so it is the default type.
        /// </summary>
        Adv,
        Rift
    }
}
