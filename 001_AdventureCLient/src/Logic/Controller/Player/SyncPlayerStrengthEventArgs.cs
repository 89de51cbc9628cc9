/*
 * Event data carrying the player's strength value as one integer.
 */
using System;

namespace Adventure.Client.Logic.Controller.Player
{
	public class SyncPlayerStrengthEventArgs : EventArgs
	{
		public int Strength { get; set; }
	}
}
