/*
 * Client side of the trade-task feature. The public methods send requests 2401, 2403, 2405 and
 * 2407, and the nested ControllerPacketHandler decodes replies 2402, 2404, 2406 and 2408 and calls
 * the matching override. Each override updates Model.Player.TradeTasks where the result allows and
 * then raises its event, so subscribers read a model that is already updated. The net-only
 * constructor wires sending and receiving. The two-argument constructor chains to it and then
 * stores the GameController that supplies Model, which every override that touches the model
 * needs.
 */
using Adventure.Client.Entity.TradeTasks;
using DogSE.Client.Core.Net;
using DogSE.Client.Core.Task;
using System;

namespace Adventure.Client.Logic.Controller.TradeTask
{
    /// <summary>
    /// Carries only the result; on success the new orders are already in Model when the event
    /// fires.
    /// </summary>
    public class ReCreateOrdersEventArgs : EventArgs
    {
        public ReCreateOrdersResult Result { get; internal set; }
    }

    /// <summary>
    /// TaskIndex is the index the server echoes back. Values 1 to 3 address Orders[TaskIndex - 1],
    /// and 4 stands for the extra reward.
    /// </summary>
    public class HandOverTradeTaskEventArgs : EventArgs
    {
        public HandOverTradeTaskResult Result { get; internal set; }
        public int TaskIndex { get; internal set; }
    }

    /// <summary>
    /// Carries only the result, because the unlock reply changes nothing in Model here.
    /// </summary>
    public class UnlockTradeTaskEventArgs : EventArgs
    {
        /// <summary>
        /// 结果
        /// </summary>
        public UnlockTradeTaskResult Result { get; internal set; }
    }

    public class TradeTaskController :BaseTradeTaskController
    {
        #region Field
        /// <summary>
        /// Source of Model. It is set only by the two-argument constructor, so an instance built
        /// with the net-only constructor cannot run any override that touches Model.
        /// </summary>
        private readonly GameController controller;
        /// <summary>
        /// Raised after a full sync replaces the orders. The arguments are empty, so handlers read
        /// Model.Player.TradeTasks.
        /// </summary>
        public event EventHandler<EventArgs> TradeOrdersEvent;

        public event EventHandler<ReCreateOrdersEventArgs> ReCreateOrdersEvent;

        public event EventHandler<HandOverTradeTaskEventArgs> HandOverTradeTaskEvent;

        public event EventHandler<UnlockTradeTaskEventArgs> UnlockTradeTaskEvent;
        #endregion

        /// <summary>
        /// Chains to the net-only constructor, so the packet handlers are registered before
        /// controller is assigned.
        /// </summary>
        public TradeTaskController(GameController gc, DogSE.Client.Core.NetController nc)
            : this(nc)
        {
            controller = gc;
        }

        #region Properties
        /// <summary>
        /// Read through the GameController at each access, so a replaced Model is seen at once.
        /// </summary>
        private Adventure.Client.Entity.EntityModel Model
        {
            get { return controller.Model; }
        }
        #endregion
        #region Packet
        /// <summary>
        /// Replaces the whole orders object without merging, so any reference to the old
        /// TradeOrders goes stale.
        /// </summary>
        internal override void OnSyncOrdersResult(TradeOrders orders)
        {

            Model.Player.TradeTasks = orders;
            if (TradeOrdersEvent != null) { TradeOrdersEvent(this, new EventArgs()); }
        }

        #region Recreate
        internal override void OnReCreateOrdersResult(ReCreateOrdersResult result,TradeOrders orders)
        {
            // Only Success stores the orders. On any other result the previous orders stay, even
            // though the handler still decoded an orders block from the packet.
            if (result == ReCreateOrdersResult.Success)
            {
                Model.Player.TradeTasks = orders;
            }

            if (ReCreateOrdersEvent != null)
            {
                ReCreateOrdersEvent(this, new ReCreateOrdersEventArgs { Result = result });
            }
        }
        #endregion

        #region HandOverTradeTask
        internal override void OnHandOverTradeTaskResult(HandOverTradeTaskResult result, int taskIndex)
        {
            if (result == HandOverTradeTaskResult.Success)
            {
                // Index 4 marks the extra reward as received. Otherwise the index is 1-based, so
                // taskIndex 2 sets Orders[1].Status, and the value must lie between 1 and the
                // order count.
                if (taskIndex == 4)
                {
                    Model.Player.TradeTasks.IsRecieveOtherReward = true;
                }
                else
                {
                    Model.Player.TradeTasks.Orders[taskIndex - 1].Status = OrderStatus.Recieve;
                }
            }

            // Raised for every result, including failures, after any model update.
            if (HandOverTradeTaskEvent != null)
            {
                HandOverTradeTaskEvent(this, new HandOverTradeTaskEventArgs{Result=result,TaskIndex=taskIndex });
            }
        }
        #endregion

        #region UnlockQueue
        /// <summary>
        /// Changes no model state; it only forwards the result to subscribers.
        /// </summary>
        internal override void OnUnlockTradeTaskResult(UnlockTradeTaskResult result)
        {
            if (UnlockTradeTaskEvent != null)
            {
                UnlockTradeTaskEvent(this, new UnlockTradeTaskEventArgs { Result = result });
            }
        }
        #endregion
        #endregion

        #region Packet Api
        /// <summary>
        /// Registers reply handlers on the shared net controller. The handler object is kept in no
        /// field; only the delegates passed to Register refer to it.
        /// </summary>
        public TradeTaskController(DogSE.Client.Core.NetController net)
        {
            nc = net;
            new ControllerPacketHandler(net, this);
        }

        private DogSE.Client.Core.NetController nc;

        /// <summary>
        /// Read from nc at each send, so requests go over whatever connection nc holds at that
        /// moment.
        /// </summary>
        private DogSE.Client.Core.Net.NetState NetState
        {
            get
            {
                return nc.NetState;
            }
        }

        /// <summary>
        /// Sends an empty request. The 2402 reply arrives later through OnSyncOrdersResult, and
        /// nothing here pairs it with this call.
        /// </summary>
        public void SyncOrders()
        {
            // Every request method follows the same steps: acquire a writer for the opcode, write
            // the body, send it, and release it right after Send, so the writer must not be kept.
            PacketWriter pw = PacketWriter.AcquireContent(2401);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        /// <summary>
        /// The flag is the whole body. The 2404 reply carries the result followed by a complete
        /// orders block.
        /// </summary>
        public void ReCreateOrders(bool useIngot)
        {
            PacketWriter pw = PacketWriter.AcquireContent(2403);
            pw.Write(useIngot);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        /// <summary>
        /// Uses the same 1-based convention as the reply, with 4 for the extra reward.
        /// </summary>
        public void HandOverTradeTask(int taskIndex)
        {
            PacketWriter pw = PacketWriter.AcquireContent(2405);
            pw.Write(taskIndex);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        public void UnlockTradeTaskRequest()
        {
            PacketWriter pw = PacketWriter.AcquireContent(2407);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }

        /// <summary>
        /// Decodes raw packets in the field order the server writes them and forwards the values to
        /// the controller through its base type.
        /// </summary>
        private class ControllerPacketHandler
        {
            #region Construction
            private BaseTradeTaskController module;

            public ControllerPacketHandler(DogSE.Client.Core.NetController net, BaseTradeTaskController logic)
            {
                PacketHandlerManager = net.PacketHandlers;
                module = logic;

                // Each reply opcode is its request opcode plus one: 2401 gets 2402, 2403 gets
                // 2404, and so on.
                this.PacketHandlerManager.Register(2402, OnSyncOrdersResult);
                this.PacketHandlerManager.Register(2404, OnReCreateOrdersResult);
                this.PacketHandlerManager.Register(2406, OnHandOverTradeTaskResult);
                this.PacketHandlerManager.Register(2408, OnUnlockTradeTaskResult);



            }
            #endregion

            public DogSE.Client.Core.Task.PacketHandlersBase PacketHandlerManager
            {
                get;
                set;
            }


            private void OnSyncOrdersResult(NetState netstate, PacketReader reader)
            {

                TradeOrders result = TradeOrdersReadProxy.Read(reader);
                module.OnSyncOrdersResult(result);
            }

            /// <summary>
            /// The result byte comes first, then an orders block, which is always decoded whatever
            /// the result is.
            /// </summary>
            private void OnReCreateOrdersResult(NetState netstate, PacketReader reader)
            {
                var result = (ReCreateOrdersResult)reader.ReadByte();
                var orders= TradeOrdersReadProxy.Read(reader);
                module.OnReCreateOrdersResult( result, orders);
            }

            /// <summary>
            /// One result byte followed by a 32-bit task index.
            /// </summary>
            private void OnHandOverTradeTaskResult(NetState netstate, PacketReader reader)
            {
                var result = (HandOverTradeTaskResult)reader.ReadByte();
                int taskIndex = reader.ReadInt32();
                module.OnHandOverTradeTaskResult(result, taskIndex);
            }

            private void OnUnlockTradeTaskResult(NetState netstate, PacketReader reader)
            {
                var result = (UnlockTradeTaskResult)reader.ReadByte();
                module.OnUnlockTradeTaskResult(result);
            }


            /// <summary>
            /// Reads one order as four 32-bit integers and then two bytes, 18 bytes in all, in a
            /// fixed order that must match the sender.
            /// </summary>
            private static class TradeOrderReadProxy
            {
                public static TradeOrder Read(PacketReader reader)
                {
                    var data = new TradeOrder();
                    data.NeedResId = reader.ReadInt32();
                    data.NeedResCount = reader.ReadInt32();
                    data.RewardResId = reader.ReadInt32();
                    data.RewardResCount = reader.ReadInt32();
                    data.TaskSize = (TaskSizes)reader.ReadByte();
                    data.Status = (OrderStatus)reader.ReadByte();
                    return data;
                }
            }

            /// <summary>
            /// Layout: Id, an order count, that many orders, the extra reward's resource id and
            /// count, its received flag, and the next refresh time. A count of 3 consumes 54 bytes
            /// of orders, and a negative count makes the array allocation throw OverflowException.
            /// </summary>
            private static class TradeOrdersReadProxy
            {
                public static TradeOrders Read(PacketReader reader)
                {
                    var data = new TradeOrders();
                    data.Id = reader.ReadInt32();
                    int ordercount = reader.ReadInt32();
                    var orders = new TradeOrder[ordercount];
                    for (int i = 0; i < ordercount; i++)
                    {
                        orders[i] = TradeOrderReadProxy.Read(reader);
                    }
                    data.Orders = orders;
                    data.OtherRewardResId = reader.ReadInt32();
                    data.OtherRewardResCount = reader.ReadInt32();
                    data.IsRecieveOtherReward = reader.ReadBoolean();
                    // The 64-bit value is used as DateTime ticks (100-nanosecond units since year
                    // 1), which gives a time with Kind Unspecified.
                    data.NextRefreshTime = new DateTime(reader.ReadLong64());
                    return data;
                }
            }
        }
        #endregion
    }
}
