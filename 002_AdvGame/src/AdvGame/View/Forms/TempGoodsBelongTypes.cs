namespace AdvGame.View.Forms
{
	/// <summary>
	/// 临时物品所属类型
	/// </summary>
	public enum TempGoodsBelongTypes
	{
		/// <summary>
		/// 金币
		/// </summary>
		Coin = 0x00,

		/// <summary>
		/// 钻石
		/// </summary>
		Diamond = 0x01,

		/// <summary>
		/// 食物
		/// </summary>
		Food = 0x02,

		/// <summary>
		/// 英雄
		/// </summary>
		Hero = 0x03,

		/// <summary>
		/// 背包
		/// </summary>
		Bag = 0x04,

		/// <summary>
		/// 神器
		/// </summary>
		Artifact = 0x05,

        /// <summary>
        /// 无
        /// </summary>
        None = 0x09,
    }
}
