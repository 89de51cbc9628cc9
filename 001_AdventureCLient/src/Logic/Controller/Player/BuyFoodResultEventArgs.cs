using System;
using Adventure.Client.Entity.Item;

namespace Adventure.Client.Logic.Controller.Player
{
	/// <summary>
	/// 购买食物结果事件参数
	/// </summary>
	public class BuyFoodResultEventArgs : EventArgs
	{
		/// <summary>
		/// 返回购买状态结果
		/// </summary>
		public BuyFoodResult Result { get; set; }
	}
}
