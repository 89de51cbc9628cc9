/*
 * Exposes friend settings through KeyValueItem getters. These are three count limits and four gift
 * reward ids, each read on every property access.
 */
namespace Adventure.Client.Entity.Template.Global
{
    public class GlobalFriend
    {
        public int FriendMaxCount { get { return friendMaxCountItem.GetInt(); } }

        public int SendGiftMaxCount { get { return sendGiftMaxCountItem.GetInt(); } }

        public int GetGiftMaxCount { get { return getGiftMaxCountItem.GetInt(); } }

        public int MiningPickRewardId { get { return miningPickRewardIdItem.GetInt(); } }

        public int FoodRewardId { get { return foodRewardIdItem.GetInt(); } }

        public int OreRewardId { get { return oreRewardIdItem.GetInt(); } }

        /// <summary>
        /// AsntiqueRewardId reads antiqueRewardIdItem.
        /// </summary>
        public int AsntiqueRewardId { get { return antiqueRewardIdItem.GetInt(); } }

        /// <summary>
        /// The three count limits all use 100 in code, but each has its own key.
        /// </summary>
        private readonly KeyValueItem friendMaxCountItem = new KeyValueItem("好友.好友数量上限", 100);

        private readonly KeyValueItem sendGiftMaxCountItem = new KeyValueItem("好友.每日送礼次数上限", 100);

        private readonly KeyValueItem getGiftMaxCountItem = new KeyValueItem("好友.每日收礼次数上限", 100);

        /// <summary>
        /// In code the four gift reward ids run 100, 101, 102 and 103, one per gift key. The first
        /// of them also equals the count limits' 100, although it lives under a separate key.
        /// </summary>
        private readonly KeyValueItem miningPickRewardIdItem = new KeyValueItem("好友.礼物.矿镐奖励id", 100);

        private readonly KeyValueItem foodRewardIdItem = new KeyValueItem("好友.礼物.爱心便当奖励id", 101);

        private readonly KeyValueItem oreRewardIdItem = new KeyValueItem("好友.礼物.矿石包奖励id", 102);

        private readonly KeyValueItem antiqueRewardIdItem = new KeyValueItem("好友.礼物.旧古董奖励id", 103);

    }
}
