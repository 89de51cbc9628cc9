namespace  AdvGame.View.Forms.GameActive.Components {
	/// <summary>
	/// 奖励组件状态
	/// </summary>
	public enum RewardGetState {
		/// <summary>
		/// 不能领取
		/// </summary>
		NotCanGet,

		/// <summary>
		/// 可以领取
		/// </summary>
		CanGet,

		/// <summary>
		/// 已经领取
		/// </summary>
		IsGet,

		/// <summary>
		/// 链接领取
		/// </summary>
		Link,
	}
}
