/*
 * Keeps the player's recharge history and VIP reward state. The constructor makes both lists
 * non-null and sets FirstRechargeStatus to Receive instead of the enum's default value.
 * RechargeItem keeps its date both as a long and as a DateTime, and nothing here derives one from
 * the other, so each must be set on its own.
 */
using System;
using System.Collections.Generic;
using Adventure.Client.Entity.Adventure;

namespace Adventure.Client.Entity.Recharge {
    public class PlayerRecharge {
        public PlayerRecharge() {
            RechargeList = new List<RechargeItem>();
            // Explicit start value, so a new PlayerRecharge does not rely on the enum's default
            // member.
            FirstRechargeStatus = FirstRechargeStatus.Receive;
            VipLevelRewards = new List<VipLevelReward>();
        }
        /// <summary>
        /// 用户充值列表
        /// </summary>
        public List<RechargeItem> RechargeList { get; set; }
        
        /// <summary>
        /// 总充值数
        /// </summary>
        public int TotalRecharge { get; set; }

        /// <summary>
        /// 首充类型
        /// </summary>
        public FirstRechargeStatus FirstRechargeStatus { get; set; }

        /// <summary>
        /// vip等级奖励列表
        /// </summary>
        public List<VipLevelReward> VipLevelRewards { get; set; }
    }

    public class RechargeItem {
        public int RechargeTemplateId { get; set; }

        public long RechargeDate { get; set; }

        public DateTime RechargeDateEx { get; set; }
    }

}
