using System;
using Adventure.Client.Entity.Hero;

namespace Adventure.Client.Logic.Controller.Player
{
	/// <summary>
	/// 英雄升级事件参数
	/// </summary>
	public class HeroLevelUpEventArgs : EventArgs
	{
		/// <summary>
		/// 升级英雄信息
		/// </summary>
		public Client.Entity.Hero.Hero Hero { get; internal set; }
		
		/// <summary>
		/// 增加的HP
		/// </summary>
		public int AddHP { get; set; }
	}
}
