/*
 * Event data for a rename attempt: its result type and the new name.
 */
using System;
using Adventure.Client.Entity.Character;

namespace Adventure.Client.Logic.Controller.Player
{
	public class PlayerRenameEventEventArgs : EventArgs
	{
		public RenameResultType Result { get; set; }

		public string NewName { get; set; }
	}
}
