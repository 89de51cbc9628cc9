/*
 * Event data carrying the outcome of eating food and a strength value.
 */
using System;
using Adventure.Client.Entity.Item;

namespace Adventure.Client.Logic.Controller.Player
{
	public class EatFoodResultEventArgs : EventArgs
	{
		public EatFoodResult Result { get; set; }

		public int Strength { get; set; }
	}
}
