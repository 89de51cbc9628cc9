/*
 * A client-side game store controller that sends buy requests (packet 2002) and open-store
 * requests (packet 2005) over the connection. It also receives buy results (2003) and new-item
 * lists (2004) through a nested handler that registers itself at construction. Buy results are
 * passed on as an event. New item ids are kept in an array until the store is opened, and then the
 * array is cleared. The two-argument constructor chains to the one-argument one, so packet
 * handlers are registered before the game controller is stored.
 */
using System;

using DogSE.Client.Core;
using DogSE.Client.Core.Net;
using DogSE.Client.Core.Task;
using Adventure.Client.Entity;
using Adventure.Client.Entity.GameStores;

namespace Adventure.Client.Logic.Controller.GameStore
{
    public class GameStoreController : BaseGameStoreController
    {
        readonly GameController controller;
        NetController nc;

        public GameStoreController(GameController gc, NetController nc):this(nc)
        {
            controller = gc;
        }

        EntityModel Model
        {
            get { return controller.Model; }
        }

        internal override void OnBuyGoodsResult(ShopResult result)
        {
            // The null check keeps a result that arrives with no subscribers from throwing.
            if (BuyGoodsResultEvent != null)
                BuyGoodsResultEvent(this, new BuyGoodsResultEventArgs { Result = result });
        }

        internal override void OnNewStoreItems(int[] newItems)
        {
            // A newer list replaces any list that has not been cleared yet; the two are not
            // merged.
            m_newItems = newItems;
        }

        public int GetNewStoreItemCount()
        {
            return m_newItems.Length;
        }

        public void OpenGameStoreForm()
        {
            // Example: after a 2004 packet with 3 ids, the first call sends 2005 and resets the
            // count to 0, and a second call sends nothing until another list arrives.
            if (m_newItems.Length != 0)
            {
                OpenGameStore();
                m_newItems = new int[0];
            }
        }

        public event EventHandler<BuyGoodsResultEventArgs> BuyGoodsResultEvent;

        /// <summary>
        /// Starts empty so Length is safe to read before any 2004 packet arrives.
        /// </summary>
        private int[] m_newItems = new int[0];

        public GameStoreController(NetController net)
        {
            nc = net;
            // The handler instance is not stored; its methods are reached only through their
            // registrations with net.PacketHandlers.
            new ControllerPacketHandler(net, this);
        }

        NetState NetState
        {
            get
            {
                return nc.NetState;
            }
        }

        public void BuyGoodsRequest(int templateId, int num)
        {
            PacketWriter c = PacketWriter.AcquireContent(2002);
            // The write order fixes the payload layout: template id, then quantity, each as an
            // int.
            c.Write(templateId);
            c.Write(num);
            NetState.Send(c);
            // Each pooled writer is released right after sending and must not be used after
            // release.
            PacketWriter.ReleaseContent(c);
        }

        public void OpenGameStore()
        {
            // The open-store request carries no payload.
            PacketWriter c = PacketWriter.AcquireContent(2005);
            NetState.Send(c);
            PacketWriter.ReleaseContent(c);
        }

        class ControllerPacketHandler
        {
            public ControllerPacketHandler(NetController net, BaseGameStoreController logic)
            {
                this.PacketHandlerManager = net.PacketHandlers;
                this.module = logic;
                PacketHandlerManager.Register(2003, OnBuyGoodsResult);
                PacketHandlerManager.Register(2004, OnNewStoreItems);
            }

            public PacketHandlersBase PacketHandlerManager { get; set; }

            private BaseGameStoreController module;

            void OnBuyGoodsResult(NetState netstate, PacketReader reader)
            {
                // The result arrives as a single byte and is cast to ShopResult.
                ShopResult result = (ShopResult)reader.ReadByte();
                module.OnBuyGoodsResult(result);
            }

            void OnNewStoreItems(NetState netstate, PacketReader reader)
            {
                // The layout is an int count followed by that many int ids; a count of 0 yields an
                // empty array.
                int count = reader.ReadInt32();
                int[] items = new int[count];
                for (int i = 0; i < count; i++)
                {
                    items[i] = reader.ReadInt32();
                }
                module.OnNewStoreItems(items);
            }
        }
    }

    public class BuyGoodsResultEventArgs : EventArgs
    {
        public ShopResult Result { get; internal set; }
    }
}
