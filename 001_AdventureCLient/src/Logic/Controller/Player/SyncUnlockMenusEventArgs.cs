/*
 * Event data carrying an array of menu status items to synchronize.
 */
using System;
using Adventure.Client.Entity.Character;

namespace Adventure.Client.Logic.Controller.Player
{
	public class SyncUnlockMenusEventArgs : EventArgs
	{
		public MenuStatusItem[] MenuItems { get; set; }
	}
}
