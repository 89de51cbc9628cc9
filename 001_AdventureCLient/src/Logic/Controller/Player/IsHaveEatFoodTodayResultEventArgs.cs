/*
 * Event data holding the status of whether food was eaten today.
 */
using System;
using Adventure.Client.Entity.Item;

namespace Adventure.Client.Logic.Controller.Player
{
	public class IsHaveEatFoodTodayResultEventArgs : EventArgs
	{
		public IsHaveEatFoodStatus Result { get; set; }
	}
}
