namespace Adventure.Client.Entity.Login
{
    /// <summary>
    /// 离线奖励
    /// </summary>
    public class OfflineReward
    {
        /// <summary>
        /// 离线的秒数
        /// </summary>
        public int OfflineTimeSec { get; set; }

        /// <summary>
        /// 是否有饱足度
        /// </summary>
        public bool HasStrength { get; set; }

        /// <summary>
        /// 金品
        /// </summary>
        public int Money { get; set; }

        /// <summary>
        /// 经验
        /// </summary>
        public int Exp { get; set; }

        /// <summary>
        /// 离线玩家主基地的HP
        /// </summary>
        public int OfflineHP { get; set; }

        /// <summary>
        /// 在线玩家主基地的HP
        /// </summary>
        public int OnlineHP { get; set; }

        /// <summary>
        /// 是否离线时升级的佣兵英雄
        /// </summary>
        public int[] UpLevelHero { get; set; }
    }
}
