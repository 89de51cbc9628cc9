/*
 * Event data reporting a gold-increase result, its crit count and the gold added.
 */
using System;
using Adventure.Client.Entity.Item;

namespace Adventure.Client.Logic.Controller.Player
{
	public class IncreaseGoldCheatsEventEventArgs : EventArgs
	{
		public IncreaseGoldCheatsResult Result { get; set; }

		public int CritTimes { get; set; }

		public int IncreaseGoldNum { get; internal set; }
	}
}
