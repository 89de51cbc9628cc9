/*
 * Carries one box count, which only code in this assembly can set.
 */
using System;

namespace Adventure.Client.Logic.Controller.Player
{
	/// <summary>
	/// 更新左上角宝箱个数结果事件参数
	/// </summary>
	public class UpdateGameBoxTopNumEventArgs : EventArgs
	{
		public int GameBoxTopNum { get; internal set; }
	}
}
