/*
 * Exposes two ladder challenge settings: the number of players who can be challenged, and the cost
 * list for buying extra challenges.
 */
namespace Adventure.Client.Entity.Template.Global
{
    public class GlobalFS
    {
        /// <summary>
        /// 初始化玩家可挑战玩家数量
        /// </summary>
        public int MaxChallengePlayerNum { get { return MaxChallengePlayerNumItem.GetInt(); } }

        /// <summary>
        /// 消耗血钻添加挑战次数
        /// </summary>
        public int[] AddChallengeNumCost { get { return AddChallengeNumIngotItem.GetIntArray(); } }

        /// <summary>
        /// AddChallengeNumCost reads AddChallengeNumIngotItem. That item is built in code as six
        /// entries of 60.
        /// </summary>
        private readonly KeyValueItem MaxChallengePlayerNumItem = new KeyValueItem("封神之阶.可挑战玩家数量", 8);

        /// <summary>
        /// 加挑战次数需要元宝
        /// </summary>
        private readonly KeyValueItem AddChallengeNumIngotItem = new KeyValueItem("封神之阶.添加挑战次数需要元宝", new int[] { 60, 60, 60, 60, 60, 60 });
    }
}
