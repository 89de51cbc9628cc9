/*
 * Client side of the trade-troop feature. Requests go out as 3000 (open), 3001 (trade), 3004
 * (refresh) and 3006 (unlock), and the nested handler decodes 3003 (full sync), 3002, 3005, 3007
 * and the server-pushed 3008. Overrides write into Model.Player.TradeTroop, finding a troop by its
 * TroopType with FirstOrDefault, and then raise the matching event. Construction follows the
 * trade-task controller: the net-only constructor registers handlers, and the two-argument one
 * also stores the GameController that supplies Model.
 */
using DogSE.Client.Core.Net;
using DogSE.Client.Core.Task;
using Adventure.Client.Entity.TradeTroop;
using System;
using Adventure.Client.Entity;
using System.Linq;

namespace Adventure.Client.Logic.Controller.TradeTroop
{
    public class TradeTroopController : BaseTradeTroopController
    {
        #region Field
        /// <summary>
        /// Supplies Model, and is set only by the two-argument constructor.
        /// </summary>
        private readonly GameController controller;

        /// <summary>
        /// Shares its name with its argument type. It is raised for packet 3008 without any model
        /// change.
        /// </summary>
        public event EventHandler<RefreshRandomTroops> RefreshRandomTroops;

        /// <summary>
        /// Carries no data, so handlers read Model.Player.TradeTroop after a sync.
        /// </summary>
        public event EventHandler<EventArgs> SyncTradeTroopDataEvent;
        public event EventHandler<TradeEventArgs> TradeResult;
        public event EventHandler<RefreshTroopEventArgs> RefreshTroopResult;
        public event EventHandler<UnlockTroopEventArgs> UnlockTroopResult;
        #endregion

        public TradeTroopController(GameController gc, DogSE.Client.Core.NetController nc)
            : this(nc)
        {
            controller = gc;
        }

        #region Properties
        private EntityModel Model
        {
            get { return controller.Model; }
        }
        #endregion

       /// <summary>
       /// Replaces the whole troop set, so earlier references to Troop or TradeItem objects stop
       /// reflecting the model.
       /// </summary>
       internal override void OnSyncTradeTroopData(PlayerTroop troops)
        {
            Model.Player.TradeTroop = troops;

            if (SyncTradeTroopDataEvent != null)
            {
                SyncTradeTroopDataEvent(this, new EventArgs());
            }
        }

        internal override void OnTradeResult(TradeResultTypes result, TroopType type, int itemId)
        {
            if (result == TradeResultTypes.Success)
            {
                // Uses the first troop of the matching type. If the troop or the item cannot be
                // found, the update is skipped and the event below is still raised.
                Troop temp = Model.Player.TradeTroop.Troops.FirstOrDefault(o => o.Type == type);
                if (temp != null)
                {  
                   // For example, a successful trade of item 12 in a troop sets IsTrade on that
                   // troop's item whose Id is 12.
                   TradeItem itemTemp= temp.Items.FirstOrDefault(o => o.Id == itemId);
                   if (itemTemp != null) itemTemp.IsTrade = true;
                }
            }

            if (TradeResult != null)
            {
                // The item id and type are passed even when the trade failed, so the UI can tell
                // which entry the result concerns.
                TradeResult(this, new TradeEventArgs { Result = result,ChangeItemID=itemId,Type=type });
            }
        }

        internal override void OnRefreshTroopResult(RefreshTradeTroopResultTypes result, TroopType type, int currentCount)
        {
            // RepeatOperation is handled like Success, so in both cases the server's count
            // replaces the local refresh count.
            if (result ==RefreshTradeTroopResultTypes.Success||result== RefreshTradeTroopResultTypes.RepeatOperation)
            {
                Troop temp = Model.Player.TradeTroop.Troops.FirstOrDefault(o => o.Type == type);
                temp.RefreshCount = currentCount;
            }

            
            if (RefreshTroopResult != null)
            {
                RefreshTroopResult(this, new RefreshTroopEventArgs { Result = result,Type=type });
            }
        }

        /// <summary>
        /// Changes nothing in the model; only subscribers learn the result.
        /// </summary>
        internal override void OnUnlockTroopResult(UnlockTroopResultTypes result)
        {
            if (UnlockTroopResult != null)
            {
                UnlockTroopResult(this, new UnlockTroopEventArgs { Result = result });
            }
        }

        /// <summary>
        /// A server push for one troop type that carries only that type and leaves the model
        /// unchanged.
        /// </summary>
        internal override void OnRefreshRandomTroop(TroopType type)
        {
            if (this.RefreshRandomTroops != null)
            {
                this.RefreshRandomTroops(this, new RefreshRandomTroops { TroopType=type});
            }
        }
        #region Packet Api
        /// <summary>
        /// Registers the reply handlers on the shared net controller. The handler object lives on
        /// only through the delegates it registers.
        /// </summary>
        public TradeTroopController(DogSE.Client.Core.NetController net)
        {
            nc = net;
            new ControllerPacketHandler(net, this);
        }

        private DogSE.Client.Core.NetController nc;

        private DogSE.Client.Core.Net.NetState NetState
        {
            get
            {
                return nc.NetState;
            }
        }

        /// <summary>
        /// Sends opcode 3000 with an empty body.
        /// </summary>
        public void Open()
        {
            PacketWriter pw = PacketWriter.AcquireContent(3000);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        /// <summary>
        /// Writes the type as one byte, then the item id. The 3002 reply echoes both, and
        /// OnTradeResult uses them to find the item.
        /// </summary>
        public void Trade(TroopType type,int id)
        {
            PacketWriter pw = PacketWriter.AcquireContent(3001);
            pw.Write((byte)type);
            pw.Write(id);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        /// <summary>
        /// Sends the client's refresh count with the type. The 3005 reply carries the server's
        /// count, which OnRefreshTroopResult writes into the troop.
        /// </summary>
        public void RefreshTroop(TroopType type,int clientCount)
        {
            PacketWriter pw = PacketWriter.AcquireContent(3004);
            pw.Write((byte)type);
            pw.Write(clientCount);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        /// <summary>
        /// The 3007 reply carries only a result byte, with no type.
        /// </summary>
        public void UnlockTroop(TroopType type)
        {
            PacketWriter pw = PacketWriter.AcquireContent(3006);
            pw.Write((byte)type);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        private class ControllerPacketHandler
        {
            #region Construction
            private BaseTradeTroopController module;

            public ControllerPacketHandler(DogSE.Client.Core.NetController net, BaseTradeTroopController logic)
            {
                PacketHandlerManager = net.PacketHandlers;
                module = logic;

                // 3002 answers Trade, 3005 answers RefreshTroop and 3007 answers UnlockTroop,
                // while 3003 and 3008 carry synced or pushed data.
                this.PacketHandlerManager.Register(3003, OnSyncTradeTroopData);
                this.PacketHandlerManager.Register(3002, OnTradeResult);
                this.PacketHandlerManager.Register(3005, OnRefreshTroopResult);
                this.PacketHandlerManager.Register(3007, OnUnlockTroopResult);
                this.PacketHandlerManager.Register(3008, OnRefreshRandomTroop);
            }
            #endregion

            public DogSE.Client.Core.Task.PacketHandlersBase PacketHandlerManager
            {
                get;
                set;
            }

            private void OnSyncTradeTroopData(NetState netstate, PacketReader reader)
            {
                var data = PlayerTroopReadProxy.Read(reader);
                module.OnSyncTradeTroopData(data);
            }

            /// <summary>
            /// Layout: result byte, troop type byte, then the 32-bit item id.
            /// </summary>
            private void OnTradeResult(NetState netstate, PacketReader reader)
            {
                var res = (TradeResultTypes)reader.ReadByte();
                var type = (TroopType)reader.ReadByte();
                int orignalID = reader.ReadInt32();
                module.OnTradeResult(res, type, orignalID);
            }

            /// <summary>
            /// Layout: result byte, troop type byte, then the server's 32-bit refresh count.
            /// </summary>
            private void OnRefreshTroopResult(NetState netstate, PacketReader reader)
            {
                var res = (RefreshTradeTroopResultTypes)reader.ReadByte();
                var type = (TroopType)reader.ReadByte();
                int count = reader.ReadInt32();
                module.OnRefreshTroopResult(res, type, count);
            }

            private void OnUnlockTroopResult(NetState netstate, PacketReader reader)
            {
                var res = (UnlockTroopResultTypes)reader.ReadByte();
                module.OnUnlockTroopResult(res);
            }

            private void OnRefreshRandomTroop(NetState netstate, PacketReader reader)
            {
                var type = (TroopType)reader.ReadByte();
                module.OnRefreshRandomTroop(type);
            }


            /// <summary>
            /// Reads one tradable item. The field order (id, cost resource, original and current
            /// cost, reward type byte, reward id, amount, traded flag, discount as a float) must
            /// match the sender exactly.
            /// </summary>
            private static class TradeItemReadProxy
            {
                #region Public Methods and Operators

                public static TradeItem Read(PacketReader reader)
                {
                    var data = new TradeItem();
                    data.Id = reader.ReadInt32();
                    data.CostResId = reader.ReadInt32();
                    data.OriginalCostNum = reader.ReadInt32();
                    data.CostNum = reader.ReadInt32();
                    data.RewardType = (Client.Entity.Template.RewardEventType)(reader.ReadByte());
                    data.RewardId = reader.ReadInt32();
                    data.Num = reader.ReadInt32();
                    data.IsTrade = reader.ReadBoolean();
                    data.Discount = reader.ReadFloat();
                    return data;
                }
                #endregion
            }
            /// <summary>
            /// Reads one troop's fixed fields, including two tick-based times, then an item count
            /// and that many items. A count of 0 yields an empty array.
            /// </summary>
            private static class TroopReadProxy
            {
                public static Troop Read(PacketReader reader)
                {
                    var data = new Troop();
                    data.Type = (TroopType)reader.ReadByte();
                    data.IsUnlock = reader.ReadBoolean();
                    data.RefreshCount = reader.ReadInt32();
                    data.NextRefreshTime = new DateTime(reader.ReadLong64());
                    data.TroopLeaveTime = new DateTime(reader.ReadLong64());
                    int itemcount = reader.ReadInt32();
                    var items = new TradeItem[itemcount];
                    for (int i = 0; i < itemcount; i++)
                    {
                        items[i] = TradeItemReadProxy.Read(reader);
                    }
                    data.Items = items;
                    return data;
                }
            }

            /// <summary>
            /// The top level of the sync packet is a troop count followed by that many troops, each
            /// of which holds its own item list.
            /// </summary>
            private static class PlayerTroopReadProxy
            {
                public static PlayerTroop Read(PacketReader reader)
                {
                    var data = new PlayerTroop();

                    int troopcount = reader.ReadInt32();
                    var troops = new Troop[troopcount];
                    for (int i = 0; i < troopcount; i++)
                    {
                        troops[i] = TroopReadProxy.Read(reader);
                    }
                    data.Troops = troops;
                    return data;
                }
            }
        }
        #endregion

    }
}
