/*
 * Requests three leaderboards from the server, plus a test fight against a player, and turns the
 * server's replies into stored data and events. Constructing the controller creates a nested
 * handler that registers readers for the three result packet types on the NetController's handler
 * table. Each reader parses a count-prefixed array of order records and hands it to the matching
 * override here. That override fills in hero rows from view templates, stores the list on
 * Model.Player and raises PlayerOrdersEvent, FriendOrdersEvent or FSOrdersEvent.
 */
using System;
using Adventure.Client.Entity;
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.PlayerOrders;
using Adventure.Client.Entity.Template;
using DogSE.Client.Core;
using DogSE.Client.Core.Net;
using DogSE.Client.Core.Task;
using System.Linq;

namespace Adventure.Client.Logic.Controller.PlayerOrder
{
	public class PlayerOrderController : BasePlayerOrderController
	{
		/// <summary>
		/// Source of Model; set only by the two-argument constructor, after the chained constructor
		/// has already registered packet handlers.
		/// </summary>
		private readonly GameController controller;

		private NetController	nc;

		/// <summary>
		/// Chains to the single-argument constructor first, so handlers are registered before
		/// controller is assigned; the result overrides reach Model through controller, so they
		/// need this constructor.
		/// </summary>
		public PlayerOrderController(GameController gc, NetController nc) : this(nc)
		{
			controller = gc;
		}

		private EntityModel Model
		{
			get { return controller.Model; }
		}

		internal override void OnGetPlayersLastOrderResult(Client.Entity.PlayerOrders.PlayerOrderData[] playerOrders)
		{
			for (int j = 0; j < playerOrders.Length; j++)
			{
				var orderdata = playerOrders[j];
				// Each hero entry's template is looked up by its index i in HeroIds; when one
				// exists its Row replaces the HeroRow read from the packet, otherwise the packet
				// value is kept.
				for (int i = 0; i < orderdata.HeroIds.Length; i++)
				{
					var herotl = Templates.GetHerosViewTemplate(i);
					if (herotl != null)
					{
						orderdata.HeroIds[i].HeroRow = herotl.Row;
					}
				}
			}

			// ToList copies the array into a new list, but the list and the event share the same
			// PlayerOrderData objects; an empty reply stores an empty list and still raises the
			// event.
			Model.Player.PlayerOrdersData1 = playerOrders.ToList();
            if (PlayerOrdersEvent != null)
            {
                PlayerOrdersEvent(this, new PlayerOrdersEventArgs() { PlayerOrders = playerOrders });
            }
		}

		internal override void OnGetFriendOrderResult(Client.Entity.PlayerOrders.PlayerOrderData[] playerOrders)
		{
			for (int j = 0; j < playerOrders.Length; j++)
			{
				var orderdata = playerOrders[j];
				for (int i = 0; i < orderdata.HeroIds.Length; i++)
				{
					var herotl = Templates.GetHerosViewTemplate(i);
					if (herotl != null)
					{
						orderdata.HeroIds[i].HeroRow = herotl.Row;
					}
				}
			}

			// Same steps as the players' board, stored in PlayerOrdersData2 and raised through
			// FriendOrdersEvent.
			Model.Player.PlayerOrdersData2 = playerOrders.ToList();
            if (FriendOrdersEvent != null)
            {
                FriendOrdersEvent(this, new PlayerOrdersEventArgs() { PlayerOrders = playerOrders });
            }
		}

		internal override void OnGetFSOrderResult(Client.Entity.PlayerOrders.PlayerOrderData[] playerOrders)
		{
			for (int j = 0; j < playerOrders.Length; j++)
			{
				var orderdata = playerOrders[j];
				for (int i = 0; i < orderdata.HeroIds.Length; i++)
				{
					var herotl = Templates.GetHerosViewTemplate(i);
					if (herotl != null)
					{
						orderdata.HeroIds[i].HeroRow = herotl.Row;
					}
				}
			}

			// Same steps again, stored in PlayerOrdersFS for FSOrdersEvent subscribers.
			Model.Player.PlayerOrdersFS = playerOrders.ToList();
            if (FSOrdersEvent != null)
            {
                FSOrdersEvent(this, new PlayerOrdersEventArgs() { PlayerOrders = playerOrders });
            }
		}

        public event EventHandler<PlayerOrdersEventArgs> PlayerOrdersEvent;

        public event EventHandler<PlayerOrdersEventArgs> FriendOrdersEvent;

        public event EventHandler<PlayerOrdersEventArgs> FSOrdersEvent;

		public PlayerOrderController(NetController net)
		{
			nc = net;

			// The instance is not stored; its constructor registers the three result handlers on
			// net.PacketHandlers, pointing them at this controller.
			new ControllerPacketHandler(net, this);
		}

		private NetState NetState
		{
			get { return nc.NetState; }
		}

		#region 发包
		/// <summary>
		/// 请求获取玩家排行榜信息
		/// </summary>
		public void GetPlayersLastOrder()
		{
            // Every request follows Acquire, write payload, Send, then Release; the three board
            // requests carry nothing beyond the packet type given to AcquireContent.
            PacketWriter w = PacketWriter.AcquireContent((ushort)PacketTypes.GET_PLAYERS_LAST_ORDER);
            NetState.Send(w);
            PacketWriter.ReleaseContent(w);
		}

		/// <summary>
		/// 请求对某个英雄进行试练
		/// </summary>
		/// <param name="playerId"></param>
		public void RequestTestFight(int playerId)
		{
            PacketWriter w = PacketWriter.AcquireContent((ushort)PacketTypes.REQUEST_TEST_FIGHT);
            // The only payload is the target player's id as one Int32.
            w.Write(playerId);
            NetState.Send(w);
            PacketWriter.ReleaseContent(w);
		}

		/// <summary>
		/// 请求好友榜信息
		/// </summary>
		public void GetFriendOrder()
		{
            PacketWriter w = PacketWriter.AcquireContent((ushort)PacketTypes.GET_FRIENDS_ORDER);
            NetState.Send(w);
            PacketWriter.ReleaseContent(w);
		}

		/// <summary>
		/// 获取帮会排行榜
		/// </summary>
		public void GetFSOrder()
		{
            PacketWriter w = PacketWriter.AcquireContent((ushort)PacketTypes.GET_FS_ORDER);
            NetState.Send(w);
            PacketWriter.ReleaseContent(w);
		}
		#endregion

		/// <summary>
		/// 处理方法对象
		/// </summary>
		private class ControllerPacketHandler
		{
			#region 构成
			private BasePlayerOrderController module;
			public ControllerPacketHandler(NetController net, BasePlayerOrderController logic)
			{
				PacketHandlerManager = net.PacketHandlers;
				module = logic;

				PacketHandlerManager.Register((ushort)PacketTypes.GET_PLAYERS_LAST_ORDER_RESULT, OnGetPlayersLastOrderResult);
				PacketHandlerManager.Register((ushort)PacketTypes.GET_FRIENDS_ORDER_RESULT, OnGetFriendOrderResult);
				PacketHandlerManager.Register((ushort)PacketTypes.GET_FS_ORDER_RESULT, OnGetFSOrderResult);
			}

			public PacketHandlersBase PacketHandlerManager { get; set; }
			#endregion

			#region 包处理
			private void OnGetPlayersLastOrderResult(NetState netstate, PacketReader reader)
			{
				// Reply layout: an Int32 count, then that many order records; a count of 0 gives
				// an empty array, and a negative count makes the array allocation throw.
				int count = reader.ReadInt32();

				PlayerOrderData[] orders = new PlayerOrderData[count];
				for (int i = 0; i < count; i++)
				{
					orders[i] = PlayerOrderDataReadProxy.Read(reader);
				}

				module.OnGetPlayersLastOrderResult(orders);
			}

			private void OnGetFriendOrderResult(NetState netstate, PacketReader reader)
			{
				int count = reader.ReadInt32();

				var orders = new PlayerOrderData[count];
				for (int i = 0; i < count; i++)
				{
					orders[i] = PlayerOrderDataReadProxy.Read(reader);
				}

				module.OnGetFriendOrderResult(orders);
			}

			private void OnGetFSOrderResult(NetState netstate, PacketReader reader)
			{
				int count = reader.ReadInt32();

				var orders = new PlayerOrderData[count];
				for (int i = 0; i < count; i++)
				{
					orders[i] = PlayerOrderDataReadProxy.Read(reader);
				}
				module.OnGetFSOrderResult(orders);
			}

			private class HeroSomeIdsReadProxy
			{
				public static HeroSomeIds Read(PacketReader reader)
				{
					var ids = new HeroSomeIds();
					// Three Int32s in this fixed order: hero id, model id, row.
					ids.HeroId = reader.ReadInt32();
					ids.HeroModelId = reader.ReadInt32();
					ids.HeroRow = reader.ReadInt32();
					return ids;
				}
			}

			private class PlayerOrderDataReadProxy
			{
				public static PlayerOrderData Read(PacketReader reader)
				{
					var data = new PlayerOrderData();
					// Fields are read strictly in the server's write order; inserting, removing or
					// reordering a read shifts every field after it.
					data.PlayerId = reader.ReadInt32();
					data.AlasName = reader.ReadUTF8String();

					data.Level = reader.ReadInt32();
					data.Hp = reader.ReadInt32();
					data.XianGong = reader.ReadInt32();
					data.ShanBi = reader.ReadInt32();
					data.FangYu = reader.ReadInt32();
					data.WangZhe = reader.ReadInt32();

					data.ArtfcatWeaponId = reader.ReadInt32();
					data.ArtfcatWeaponName = reader.ReadUTF8String();
					data.PlayerIconId = reader.ReadInt32();//头像
					data.OutFightHerosInfo = reader.ReadUTF8String();


					// Nested count-prefixed list: an Int32 count followed by that many three-Int32
					// HeroSomeIds entries.
					int count = reader.ReadInt32();

					var herosids = new HeroSomeIds[count];
					for (int j = 0; j < count; j++)
					{
						herosids[j] = HeroSomeIdsReadProxy.Read(reader);
					}
					data.HeroIds = herosids;
					data.IsFriend = reader.ReadBoolean();

					// One byte cast to PlatformTypes; values without a named member are kept as
					// the raw number.
					data.From = (PlatformTypes) reader.ReadByte();
					data.Intimacy = reader.ReadInt32();

					return data;
				}
			}
			#endregion
		}
	}

    public class PlayerOrdersEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the same array that was passed to the override, not the stored list.
        /// </summary>
        public PlayerOrderData[] PlayerOrders { get; internal set; }
    }
}
