namespace AdvGame.View.Forms.Quest
{
	/// <summary>
	/// MyBase is fixed at 0, and the rest follow as 1 to 3.
	/// </summary>
	public enum ReturnWhere
	{
        /// <summary>
        /// 大本营
        /// </summary>
		MyBase = 0,

        /// <summary>
        /// 活动
        /// </summary>
		Activity,

        /// <summary>
        /// 冒险
        /// </summary>
		Adv,

        /// <summary>
        /// 好友
        /// </summary>
		Friends
	}
}
