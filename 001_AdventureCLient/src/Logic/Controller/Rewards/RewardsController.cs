/*
 * Turns reward packets from the server into .NET events and sends the request for the general
 * reward. The constructor creates a nested handler that registers two packet ids with the
 * connection's dispatcher. Each handler parses its packet and calls the matching override on this
 * controller. An override raises its public event only when something is subscribed. Reward lists
 * longer than six are split into several events of at most six rewards each.
 */
using System.Collections.Generic;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.Template;
using DogSE.Client.Core;
using DogSE.Client.Core.Net;
using DogSE.Client.Core.Task;

namespace Adventure.Client.Logic.Controller.Rewards {
    public class RewardsController : BaseRewardsController {

        private DogSE.Client.Core.NetController nc;

        #region overrideFunctions

        public event System.EventHandler<RewardResultEventArgs> RewardResultsEvent;
        /// <summary>
        /// Delivers rewards in batches of six. For example, 14 rewards raise three events with 6, 6
        /// and 2 items, each carrying the same IsRes and context. Exactly 6 rewards take the else
        /// branch and pass the original array unchanged. 12 rewards raise two full events and
        /// nothing trailing.
        /// </summary>
        internal override void OnRewardResults(bool isRes, ViewReward[] rewards, string context) {
            if (null != RewardResultsEvent) {
                if (rewards.Length > 6) {
                    var temp = new List<ViewReward>();
                    foreach (var reward in rewards) {
                        temp.Add(reward);
                        // ToArray runs before Clear, so each event gets its own array and clearing
                        // the buffer for the next batch does not empty arrays already handed to
                        // subscribers.
                        if (temp.Count >= 6) {
                            RewardResultsEvent(this, new RewardResultEventArgs
                                                     {
                                                         IsRes = isRes,
                                                         ViewRewards = temp.ToArray(),
                                                         Context = context
                                                     });
                            temp.Clear();
                        }
                    }

                    // Flushes the final partial batch. It is skipped when the reward count was an
                    // exact multiple of six.
                    if (temp.Count > 0)
                        RewardResultsEvent(this, new RewardResultEventArgs
                                                     {
                                                         IsRes = isRes,
                                                         ViewRewards = temp.ToArray(),
                                                         Context = context
                                                     });
                }
                else {
                    RewardResultsEvent(this, new RewardResultEventArgs
                                                 {
                                                     IsRes = isRes,
                                                     ViewRewards = rewards,
                                                     Context = context
                                                 });
                }
            }
        }

        public event System.EventHandler<SyncGeneralRewardEventArgs> SyncGeneralReward;

        /// <summary>
        /// The count is passed through as read from the packet; nothing is stored on the
        /// controller.
        /// </summary>
        internal override void OnSyncGeneralReward(int count) {
            if (null != SyncGeneralReward) SyncGeneralReward(this, new SyncGeneralRewardEventArgs {
                Count = count
            });
        }

        #endregion

        public RewardsController(NetController net) {
            nc = net;
            // The handler object is not stored here; its constructor does the registration with
            // net.PacketHandlers.
            new ControllerPacketHandler(net, this);
        }

        private NetState NetState {
            get { return nc.NetState; }
        }

        #region sendPacket

        /// <summary>
        /// Sends a request with an empty body. The content writer is released after Send, so it
        /// must not be used again afterwards.
        /// </summary>
        public void GetGeneralReward() {
            PacketWriter pw = PacketWriter.AcquireContent(0x6a5);
            NetState.Send(pw);
            PacketWriter.ReleaseContent(pw);
        }
        #endregion

        #region packetHandler
        private class ControllerPacketHandler {
            private BaseRewardsController module;

            public ControllerPacketHandler(NetController net, BaseRewardsController logic) {

                this.PacketHandlerManager = net.PacketHandlers;
                module = logic;

                this.PacketHandlerManager.Register(1700, this.OnRewardResults);
                this.PacketHandlerManager.Register(1702, this.OnSyncGeneralReward);
            }

            public PacketHandlersBase PacketHandlerManager { get; set; }

            /// <summary>
            /// Reads in wire order: a boolean flag, an Int32 count, that many rewards, then a UTF-8
            /// context string. A count of zero yields an empty array, which still reaches
            /// OnRewardResults.
            /// </summary>
            private void OnRewardResults(NetState netstate, PacketReader reader) {
                var isRes = reader.ReadBoolean();
                var length = reader.ReadInt32();
                var viewRewards = new ViewReward[length];
                for (var i = 0; i < length; i++) {
                    viewRewards[i] = ViewRewardReadProxy.Read(reader);
                }

                var context = reader.ReadUTF8String();

                module.OnRewardResults(isRes, viewRewards, context);
            }

            private void OnSyncGeneralReward(NetState netstate, PacketReader reader) {
                var result = reader.ReadInt32();
                module.OnSyncGeneralReward(result);
            }

            private class ViewRewardReadProxy {
                /// <summary>
                /// Each reward is one byte cast to RewardEventType followed by two Int32
                /// parameters; this order must match the sender.
                /// </summary>
                public static ViewReward Read(PacketReader reader) {
                    var entity = new ViewReward();
                    entity.Type = (RewardEventType)reader.ReadByte();
                    entity.Param1 = reader.ReadInt32();
                    entity.Param2 = reader.ReadInt32();
                    return entity;
                }
            }
        }

        #endregion

    }


    #region EventArgs

    public class RewardResultEventArgs : System.EventArgs {
        public bool IsRes { get; set; }
        public ViewReward[] ViewRewards { get; set; }
        public string Context { get; set; }
    }



    public class SyncGeneralRewardEventArgs : System.EventArgs {
        public int Count { get; internal set; }
    }

    #endregion
}
