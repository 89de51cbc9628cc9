using System;
using Adventure.Client.Entity.Character;
using Adventure.Client.Logic.Module.Player;

namespace Adventure.Client.Logic.Controller.Player
{
	public class SyncUnlockMenusEventArgs : EventArgs
	{
		public MenuStatusItem[] MenuItems { get; set; }
	}
}
