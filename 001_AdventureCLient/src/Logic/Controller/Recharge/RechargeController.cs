/*
 * Client-side recharge and VIP logic. A nested handler registers callbacks for eight server
 * packets, reads each packet into typed values and passes them to the controller's override
 * methods. Those methods update the shared player model: recharge records, VIP level and total,
 * first-recharge status and VIP level rewards. They then raise events for listeners. Outgoing
 * requests, such as claiming the first-recharge reward, asking for recharge parameters or claiming
 * a VIP reward, are each built with a pooled PacketWriter, sent and then released. The Model
 * property reads through the GameController, so any method that uses it relies on the instance
 * having been built with the two-argument constructor.
 */
using System;
using DogSE.Client.Core;
using DogSE.Client.Core.Net;
using DogSE.Library.Util;
using Adventure.Client.Entity;
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.Recharge;
using System.Linq;

namespace Adventure.Client.Logic.Controller.Recharge
{
    /// <summary>
    /// 充值控制器
    /// </summary>
    public class RechargeController : BaseRechargeController
    {
        /// <summary>
        /// Supplies the shared EntityModel and the reward display. It is set only by the
        /// two-argument constructor.
        /// </summary>
        private readonly GameController controller;

        /// <summary>
        /// 创建RechargeController实例
        /// <param name="gc">游戏控制器</param>
        /// <param name="nc">网络控制器</param>
        /// </summary>
        public RechargeController(GameController gc, NetController nc)
            : this(nc)
        {
            // This runs after the chained constructor has already stored the NetController and
            // registered every packet handler.
            this.controller = gc;
        }
        
        /// <summary>
        /// 实体模型信息
        /// </summary>
        private EntityModel Model
        {
            get
            {
                // Read through the game controller on each access, so it always reflects the model
                // that controller currently holds.
                return this.controller.Model;
            }
        }

        /// <summary>
        /// 充值结果回调事件
        /// </summary>
        public event EventHandler<RechargeResultEventArgs> RechargeResultEvent;

        /// <summary>
        /// 充值记录同步事件
        /// </summary>
        public event EventHandler<EventArgs> SyncRechargeRecordsEvent;

        /// <summary>
        /// 领取首充结果事件
        /// </summary>
        public event EventHandler<ReceiveFirstRechargeResultEventArgs> ReceiveFirstRechargeResult;

        /// <summary>
        /// VIP等级奖励同步
        /// </summary>
        /// <param name="rewardStatus">VIP等级奖励状态</param>
        internal override void OnSyncVipLevelRewardStatus(VipLevelReward[] rewardStatus)
        {
            // The list is replaced as a whole, not merged, and is stored in ascending Level order;
            // for example, levels 3, 1, 2 are stored as 1, 2, 3.
            this.Model.Player.RechargeRecords.VipLevelRewards.Clear();
            this.Model.Player.RechargeRecords.VipLevelRewards.AddRange(rewardStatus.OrderBy(o => o.Level));
            // This loop walks the unsorted array, but the stored list holds the same objects, so
            // the ImageUrl set here shows through the list too.
            foreach (var reward in rewardStatus)
            {
                var template = Adventure.Client.Entity.Template.Templates.GetVipLevelTemplate(reward.Level);
                // A level with no template keeps whatever ImageUrl it already had.
                if (template != null)
                    reward.ImageUrl = template.VipRewardImage;
            }
        }

        /// <summary>
        /// 判断是否有VIP等级可领取
        /// </summary>
        /// <returns>没有为false，有为true</returns>
        public bool CanGetVipReward()
        {
            // Returns true at the first unclaimed reward whose level is at or below the player's
            // VIP level. For example, with VipLevel 3, level 1 claimed and level 2 unclaimed, the
            // result is true. An empty list gives false.
            foreach (var item in this.Model.Player.RechargeRecords.VipLevelRewards)
            {
                if (item.Level <= this.Model.Player.VipLevel && !item.IsGet)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// 是否显示领取项（所有未领取）
        /// </summary>
        public bool CanShowVipReward()
        {
            // Unlike CanGetVipReward, this ignores the level, so an unclaimed reward above the
            // player's current VIP level still makes this true.
            foreach (var item in this.Model.Player.RechargeRecords.VipLevelRewards)
            {
                if (item.IsGet == false)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// 判断是否有首冲奖励可领取
        /// </summary>
        public bool CanGetFirstReward()
        {
            // Only the NoReceiveReward state counts as claimable.
            return controller.Model.Player.RechargeRecords.FirstRechargeStatus ==
                   Client.Entity.Recharge.FirstRechargeStatus.NoReceiveReward;
        }

        /// <summary>
        /// 是否显示领取（有未领取时显示，全部领取后不显示）
        /// </summary>
        public bool CanShowFirstReward()
        {
            // Any status other than Receive keeps the entry visible.
            return controller.Model.Player.RechargeRecords.FirstRechargeStatus !=
                   Client.Entity.Recharge.FirstRechargeStatus.Receive;
        }

        /// <summary>
        /// Handles the server's reply to GetVipLevelReward. On success, the matching entry is
        /// marked IsGet and removed from the list, so CanShowVipReward and CanGetVipReward stop
        /// seeing it. The event fires for every result, including failures.
        /// </summary>
        internal override void OnGetVipLevelRewardResult(GetVipLevelRewardResult result, int vipLevel)
        {
            if (result == GetVipLevelRewardResult.Success)
            {
                var viprewrd = this.Model.Player.RechargeRecords.VipLevelRewards.FirstOrDefault(o => o.Level == vipLevel);
                // A success for a level not in the list changes nothing in the model but still
                // raises the event.
                if(viprewrd != null)
                {
                    viprewrd.IsGet = true;
                    this.Model.Player.RechargeRecords.VipLevelRewards.Remove(viprewrd);
                }
            }

            if (this.GetVipLevelRewardReturn != null)
                this.GetVipLevelRewardReturn(this, new GetVipLevelRewardResultEventArgs() { Result = result, VipLevel = vipLevel });
        }

        public event EventHandler<GetVipLevelRewardResultEventArgs> GetVipLevelRewardReturn;

        /// <summary>
        /// 实时充值量同步
        /// </summary>
        /// <param name="vipLevel">VIP等级</param>
        /// <param name="totalRechargeIngot">总充值的元宝量</param>
        internal override void OnSyncVipLevel(int vipLevel, int totalRechargeIngot)
        {
            // The level and total are overwritten outright. The template lookup result, which may
            // be null for an unknown level, is stored as is.
            this.Model.Player.VipLevel = vipLevel;
            this.Model.Player.RechargeRecords.TotalRecharge = totalRechargeIngot;
            this.Model.Player.VipLevelTemplate = Adventure.Client.Entity.Template.Templates.GetVipLevelTemplate(vipLevel);
        }

        /// <summary>
        /// The whole body, including the template lookup, is skipped when nothing subscribes to
        /// GetRechargeParamResult.
        /// </summary>
        internal override void OnGetRechargeParamResult(string pararmInfo, int templateId, float price)
        {
            if (this.GetRechargeParamResult != null)
            {
                GetRechargeParamResultEventARgs args = new GetRechargeParamResultEventARgs();

                // A template id of 0 means pararmInfo carries the server's error text. Otherwise
                // the template is looked up, and a missing template gives a translated error
                // instead. Only on success are ParamInfo and Template set, with ErrorMsg left
                // null.
                if (templateId.Equals(0))
                    args.ErrorMsg = pararmInfo;
                else
                {
                    var template = Adventure.Client.Entity.Template.Templates.GetRechargeTemplate(templateId);

                    if (template == null)
                        args.ErrorMsg = Lang.Trans("充值参数错误，请重新进入游戏。");
                    else
                    {
                        args.ParamInfo = pararmInfo;
                        args.Template = template;
                    }
                }

                this.GetRechargeParamResult(this, args);
            }
        }

        public event EventHandler<GetRechargeParamResultEventARgs> GetRechargeParamResult;

        /// <summary>
        /// 充值结果同步
        /// </summary>
        /// <param name="rechargeTemplateId">充值项模板ID</param>
        /// <param name="result">充值结果</param>
        internal override void OnRechargeResult(int rechargeTemplateId, RechargeResultTypes result)
        {
            // On success, a record is appended and stamped with the server clock, both as a
            // DateTime and as its Ticks, so it matches the tick format that synced records use.
            if (result == Client.Entity.Recharge.RechargeResultTypes.Success)
            {
                this.Model.Player.RechargeRecords.RechargeList.Add(new RechargeItem()
                {
                    RechargeTemplateId = rechargeTemplateId,
                    RechargeDateEx = DogSE.Library.Time.OneServer.NowTime,
                    RechargeDate = DogSE.Library.Time.OneServer.NowTime.Ticks
                });

                //给予奖励
                var template = Adventure.Client.Entity.Template.Templates.GetRechargeTemplate(rechargeTemplateId);
                // When the template is unknown, no reward is shown, but the record has already
                // been added and the event still fires.
                if (template != null)
                {
                    // The shown reward is one Property entry whose Param1 is 2 and whose Param2 is
                    // the template's BuyReward. It goes out with the translated success
                    // description.
                    controller.Rewards.OnRewardResults(true, new ViewReward[]
                    {
                        new ViewReward
                        {
                            Type = Adventure.Client.Entity.Template.RewardEventType.Property,
                            Param1 = 2,
                            Param2 = template.BuyReward
                        }
                    }, Lang.Trans("充值成功描述"));
                }
            }

            // Raised for every result, successful or not, after any model update.
            if (RechargeResultEvent != null)
            {
                RechargeResultEvent(this, new RechargeResultEventArgs()
               {
                   RechargeTemplateId = rechargeTemplateId,
                   Result = result
               });
            }
        }

        /// <summary>
        /// 充值记录同步
        /// </summary>
        /// <param name="rechares">充值记录列表</param>
        internal override void OnSyncRechargeRecords(RechargeItem[] rechares)
        {
            // A full replacement: a count of 0 empties the records. Records read by the sync
            // reader carry only RechargeTemplateId and RechargeDate ticks, with RechargeDateEx
            // left unset.
            this.Model.Player.RechargeRecords.RechargeList.Clear();
            this.Model.Player.RechargeRecords.RechargeList.AddRange(rechares);

            if (SyncRechargeRecordsEvent != null)
            {
                SyncRechargeRecordsEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 领取首充奖励结果
        /// </summary>
        /// <param name="result">结果</param>
        internal override void OnReceiveFirstRechargeResult(ReceiveFirstRechargeResult result)
        {
            // Only Success moves the status to Receive. Listeners are told about every result.
            if (result == Client.Entity.Recharge.ReceiveFirstRechargeResult.Success)
                this.Model.Player.RechargeRecords.FirstRechargeStatus = FirstRechargeStatus.Receive;

            if (ReceiveFirstRechargeResult != null)
                ReceiveFirstRechargeResult(this, new ReceiveFirstRechargeResultEventArgs() { Result = result });
        }

        /// <summary>
        /// 首充状态同步
        /// </summary>
        /// <param name="status">首充状态</param>
        /// <param name="rewards">首充奖励</param>
        internal override void OnSyncFirstRechargeStatus(FirstRechargeStatus status, ViewReward[] rewards)
        {
            // The status is always taken from the server. The reward array is replaced only when
            // the packet carries at least one reward, so an empty sync keeps the rewards shown
            // before.
            this.Model.Player.RechargeRecords.FirstRechargeStatus = status;
            if (rewards != null && rewards.Length > 0)
                m_firstRechargeReward = rewards;
        }

        /// <summary>
        /// 首充奖励内容
        /// </summary>
        private ViewReward[] m_firstRechargeReward = new ViewReward[0];

        /// <summary>
        /// 获取首冲奖励
        /// </summary>
        public ViewReward[] GetFirstRechargeReward()
        {
            // Returns the held array itself, not a copy, so a caller that changes its elements
            // changes the stored rewards.
            return this.m_firstRechargeReward;
        }

        /// <summary>
        /// 数据包处理实现
        /// </summary>
        private class ControllerPacketHandler
        {
            /// <summary>
            /// 充值逻辑模块
            /// </summary>
            private BaseRechargeController module;

            /// <summary>
            /// 创建ControllerPacketHandler实例
            /// <param name="net">网络控制器</param>
            /// <param name="logic">逻辑模块</param>
            /// </summary>
            public ControllerPacketHandler(NetController net, BaseRechargeController logic)
            {
                // Each Register call below maps a packet id, cast to ushort, to one reader method
                // here. That method parses the body and calls the matching override on module.
                this.PacketHandlerManager = net.PacketHandlers;

                this.module = logic;

                // Eight packet types are registered, one per reader method below.
                this.PacketHandlerManager.Register((ushort)PacketDefine.RechargeResult, this.OnRechargeResult);
                this.PacketHandlerManager.Register((ushort)PacketDefine.SyncRechargeRecords, this.OnSyncRechargeRecords);
                this.PacketHandlerManager.Register((ushort)PacketDefine.ReceiveFirstRechargeResult, this.OnReceiveFirstRechargeResult);
                this.PacketHandlerManager.Register((ushort)PacketDefine.SyncFirstRechargeStatus, this.OnSyncFirstRechargeStatus);
                this.PacketHandlerManager.Register((ushort)PacketDefine.SyncVipLevelRewardStatus, this.OnSyncVipLevelRewardStatus);
                this.PacketHandlerManager.Register((ushort)PacketDefine.SyncVipLevel, this.OnSyncVipLevel);
                this.PacketHandlerManager.Register((ushort)PacketDefine.GetRechargeParamResult, this.OnGetRechargeParamResult);
                this.PacketHandlerManager.Register((ushort)PacketDefine.SyncVipRewardResult, this.OnGetVipLevelRewardResult);
            }

            /// <summary>
            /// 数据包处理管理器
            /// </summary>
            public DogSE.Client.Core.Task.PacketHandlersBase PacketHandlerManager
            {
                get;
                set;
            }

            /// <summary>
            /// 充值结果返回
            /// </summary>
            /// <param name="netstate">网络状态</param>
            /// <param name="reader">读包</param>
            private void OnRechargeResult(NetState netstate, PacketReader reader)
            {
                // Wire order is an int32 template id, then one byte cast to the result enum. The
                // order must match what the server writes.
                int rechargeTemplateId = reader.ReadInt32();
                RechargeResultTypes result = (RechargeResultTypes)reader.ReadByte();
                this.module.OnRechargeResult(rechargeTemplateId, result);
            }

            /// <summary>
            /// 充值记录同步
            /// </summary>
            /// <param name="netstate">网络状态</param>
            /// <param name="reader">读包</param>
            private void OnSyncRechargeRecords(NetState netstate, PacketReader reader)
            {
                // A count-prefixed list of records. A count of 0 yields an empty array, and a
                // negative count makes the array allocation throw an OverflowException before the
                // module is called.
                int count = reader.ReadInt32();
                RechargeItem[] rechares = new RechargeItem[count];

                for (int i = 0; i < count; i++)
                {
                    rechares[i] = RechargeItemReadProxy.Read(reader);
                }

                this.module.OnSyncRechargeRecords(rechares);
            }

            /// <summary>
            /// 领取首充奖励结果
            /// </summary>
            /// <param name="netstate">网络状态</param>
            /// <param name="reader">读包</param>
            private void OnReceiveFirstRechargeResult(NetState netstate, PacketReader reader)
            {
                ReceiveFirstRechargeResult result = (ReceiveFirstRechargeResult)reader.ReadByte();

                this.module.OnReceiveFirstRechargeResult(result);
            }

            /// <summary>
            /// 首充状态同步
            /// </summary>
            /// <param name="netstate">网络状态</param>
            /// <param name="reader">读包</param>
            private void OnSyncFirstRechargeStatus(NetState netstate, PacketReader reader)
            {
                // Wire order is a status byte, an int32 count, then that many rewards, each read
                // by ViewRewardReadProxy.
                FirstRechargeStatus status = (FirstRechargeStatus)reader.ReadByte();
                int rewardCount = reader.ReadInt32();
                ViewReward[] rewards = new ViewReward[rewardCount];
                for (int i = 0; i < rewardCount; i++)
                {
                    rewards[i] = ViewRewardReadProxy.Read(reader);
                }

                this.module.OnSyncFirstRechargeStatus(status, rewards);
            }

            /// <summary>
            /// VIP等级奖励状态同步
            /// </summary>
            /// <param name="netstate">网络状态</param>
            /// <param name="reader">读包</param>
            private void OnSyncVipLevelRewardStatus(NetState netstate, PacketReader reader)
            {
                // Each VipLevelReward read here carries its own count-prefixed reward list, so the
                // data is nested two levels deep.
                int rewardCount = reader.ReadInt32();
                VipLevelReward[] rewards = new VipLevelReward[rewardCount];

                for (int i = 0; i < rewardCount; i++)
                {
                    rewards[i] = VipLevelRewardReadProxy.Read(reader);
                }
                
                this.module.OnSyncVipLevelRewardStatus(rewards);
            }

            /// <summary>
            /// VIP等级和等级变化数同步
            /// </summary>
            /// <param name="netstate">网络状态</param>
            /// <param name="reader">读包</param>
            private void OnSyncVipLevel(NetState netstate, PacketReader reader)
            {
                // Two int32 values, the level first and then the total.
                int vipLevel = reader.ReadInt32();
                int totalRechargeIngot = reader.ReadInt32();

                this.module.OnSyncVipLevel(vipLevel, totalRechargeIngot);
            }

            /// <summary>
            /// 获取充值参数的结果
            /// </summary>
            /// <param name="netstate">网络状态</param>
            /// <param name="reader">读包</param>
            private void OnGetRechargeParamResult(NetState netstate, PacketReader reader)
            {
                // Wire order is a UTF-8 string, an int32 template id, then a float price. A
                // template id of 0 marks an error reply downstream.
                string pararmInfo = reader.ReadUTF8String();
                int templateId = reader.ReadInt32();
                float price = reader.ReadFloat();
                this.module.OnGetRechargeParamResult(pararmInfo, templateId, price);
            }

            /// <summary>
            /// 获取vip等级奖励方法
            /// </summary>
            private void OnGetVipLevelRewardResult(NetState netstate, PacketReader reader)
            {
                // Here the result byte comes before the int32 level, the reverse of the argument
                // order used for outgoing GetVipReward.
                GetVipLevelRewardResult result = (GetVipLevelRewardResult)reader.ReadByte();
                int vipLevel = reader.ReadInt32();
                this.module.OnGetVipLevelRewardResult(result, vipLevel);
            }
          


            /// <summary>
            /// 充值记录项读包助手类
            /// </summary>
            private class RechargeItemReadProxy
            {
                public static RechargeItem Read(PacketReader reader)
                {
                    RechargeItem item = new RechargeItem();
                    item.RechargeTemplateId = reader.ReadInt32();
                    // The date arrives as a 64-bit tick value. Unlike a live recharge result,
                    // RechargeDateEx is not filled in.
                    item.RechargeDate = reader.ReadLong64();
                    return item;
                }
            }

            private class ViewRewardReadProxy
            {
                public static ViewReward Read(PacketReader reader)
                {
                    ViewReward item = new ViewReward();
                    // One byte for the type cast to RewardEventType, followed by two int32
                    // parameters.
                    item.Type = (Adventure.Client.Entity.Template.RewardEventType)reader.ReadByte();
                    item.Param1 = reader.ReadInt32();
                    item.Param2 = reader.ReadInt32();
                    return item;
                }
            }

            /// <summary>
            /// VIP等级奖励信息读包助手类
            /// </summary>
            private class VipLevelRewardReadProxy
            {
                public static VipLevelReward Read(PacketReader reader)
                {
                    VipLevelReward item = new VipLevelReward();
                    // Wire order is an int32 level, a boolean claimed flag, then an int32 count
                    // followed by that many rewards.
                    item.Level = reader.ReadInt32();
                    item.IsGet = reader.ReadBoolean();
                    int rewardCount = reader.ReadInt32();
                    ViewReward[] rewards = new ViewReward[rewardCount];
                    for (int i = 0; i < rewardCount; i++)
                    {
                        rewards[i] = ViewRewardReadProxy.Read(reader);
                    }

                    item.Rewards = rewards;

                    return item;
                }
            }
        }

        /// <summary>
        /// The packet handler object is not kept in a field. Its work is the registration its
        /// constructor performs, which routes parsed packets back to this instance.
        /// </summary>
        public RechargeController(NetController net)
        {
            this.nc = net;
             new ControllerPacketHandler(net, this);
        }
        private NetState NetState
        {
            get
            {
                // Read fresh from the NetController on each send.
                return this.nc.NetState;
            }
        }

        private NetController nc;

        /// <summary>
        /// 领取首充奖励
        /// </summary>
        public void ReceiveFirstRecharge()
        {
            // This request carries only the packet id, with no body. The writer is released right
            // after Send and must not be touched once released.
            PacketWriter packet = PacketWriter.AcquireContent((ushort)PacketDefine.ReceiveFirstRecharge);
            this.NetState.Send(packet);
            PacketWriter.ReleaseContent(packet);
        }

        /// <summary>
        /// 获取充值参数
        /// <param name="templateId">模板ID</param>
        /// <param name="price">金额</param>
        /// <param name="channel">渠道</param>
        /// </summary>
        public void GetRechargeParam(int templateId, float price, string channel)
        {
            // The body is an int32 template id, a float price, then the channel written with
            // WriteUTF8Null. A GetRechargeParamResult packet from the server is routed to
            // OnGetRechargeParamResult.
            PacketWriter packet = PacketWriter.AcquireContent((ushort)PacketDefine.GetRechargeParam);

            packet.Write(templateId);

            packet.Write(price);

            packet.WriteUTF8Null(channel);

            this.NetState.Send(packet);
            PacketWriter.ReleaseContent(packet);
        }

        /// <summary>
        /// 领取VIP奖励
        /// </summary>
        /// <param name="viplevel">viplevel</param>
        public void GetVipLevelReward(int viplevel)
        {
            // The body is just the int32 VIP level. A SyncVipRewardResult packet from the server
            // is routed to OnGetVipLevelRewardResult.
            PacketWriter packet = PacketWriter.AcquireContent((ushort)PacketDefine.GetVipReward);
            packet.Write(viplevel);
            this.NetState.Send(packet);
            PacketWriter.ReleaseContent(packet);
        }
    }

    /// <summary>
    /// 领取首冲奖励返回类
    /// </summary>
    public class ReceiveFirstRechargeResultEventArgs : EventArgs
    {
        /// <summary>
        /// Set from the byte the server returned. On Success, the model already shows status
        /// Receive when listeners see this.
        /// </summary>
        public ReceiveFirstRechargeResult Result { get; set; }
    }

    /// <summary>
    /// 领取VIP奖励返回类
    /// </summary>
    public class GetVipLevelRewardResultEventArgs : CommonEvent<GetVipLevelRewardResult>
    {
        /// <summary>
        /// The level the result refers to. On success, that level's entry has already been removed
        /// from VipLevelRewards when the event fires.
        /// </summary>
        public int VipLevel { get; set; }
    }

    /// <summary>
    /// 充值结果参数类
    /// </summary>
    public class RechargeResultEventArgs : EventArgs
    {
        /// <summary>
        /// 充值模板ID
        /// </summary>
        public int RechargeTemplateId
        {
            // The setter is internal, so listeners outside the assembly can only read the template
            // id that was filled in.
            get;
            internal set;
        }

        /// <summary>
        /// 充值结果
        /// </summary>
        public RechargeResultTypes Result
        {
            get;
            internal set;
        }
    }

    /// <summary>
    /// 获取充值参数事件参数类
    /// </summary>
    public class GetRechargeParamResultEventARgs : EventArgs
    {
        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrorMsg
        {
            // A non-null value means the request failed. In that case Template and ParamInfo stay
            // unset.
            get;
            set;
        }

        /// <summary>
        /// 充值模板
        /// </summary>
        public Adventure.Client.Entity.Template.RechargeTemplate Template
        {
            // Set only when the server's template id matched a known RechargeTemplate.
            get;
            set;
        }

        /// <summary>
        /// 充值参数信息
        /// </summary>
        public string ParamInfo
        {
            // The server's parameter string, set only on success. On error that same string goes
            // into ErrorMsg instead.
            get;
            set;
        }

        /// <summary>
        /// 订单号，SDK返回后进行赋值
        /// </summary>
        public string OrderId
        {
            // Never assigned by this controller, so it stays null unless a listener sets it.
            get;
            set;
        }
    }
}
