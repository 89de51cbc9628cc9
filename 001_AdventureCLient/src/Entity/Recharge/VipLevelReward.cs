using Adventure.Client.Entity.Adventure;

namespace Adventure.Client.Entity.Recharge
{
    /// <summary>
    /// Rewards and ImageUrl have no initializer, so they stay null until assigned.
    /// </summary>
    public class VipLevelReward
    {
        /// <summary>
        /// 等级
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// 是否已领取
        /// </summary>
        public bool IsGet { get; set; }

        /// <summary>
        /// 图片资源id
        /// </summary>
        public string ImageUrl { get; set; }

        /// <summary>
        /// 奖励信息
        /// </summary>
        public ViewReward[] Rewards { get; set; }
    }
}
