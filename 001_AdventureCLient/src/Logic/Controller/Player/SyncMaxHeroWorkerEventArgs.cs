/*
 * Carries one integer, MaxHeroWorker, as the event's only payload.
 */
using System;

namespace Adventure.Client.Logic.Controller.Player
{
	/// <summary>
	/// 同步最大英雄挂机数事件参数
	/// </summary>
	public class SyncMaxHeroWorkerEventArgs : EventArgs
	{
		public int MaxHeroWorker { get; set; }
	}
}
