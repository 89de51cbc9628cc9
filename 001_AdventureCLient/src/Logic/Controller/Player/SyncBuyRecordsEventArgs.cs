/*
 * Event data carrying a list of shop buy records, settable only inside this assembly.
 */
using System;
using System.Collections.Generic;
using Adventure.Client.Entity.Character;

namespace Adventure.Client.Logic.Controller.Player
{
	public class SyncBuyRecordsEventArgs : EventArgs
	{
		public List<ShopBuyRecord> BuyRecords { get; internal set; }
	}
}
