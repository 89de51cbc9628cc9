/*
 * Event data carrying one menu status item for a menu-unlock event.
 */
using System;
using Adventure.Client.Entity.Character;

namespace Adventure.Client.Logic.Controller.Player
{
	public class UnlockMenuEventArgs : EventArgs
	{
		public MenuStatusItem MenuItem { get; set; }
	}
}
