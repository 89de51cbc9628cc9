/*
 * Exposes arena settings as read-only properties. Each property asks its KeyValueItem for an int
 * or an int array on every read.
 */
namespace Adventure.Client.Entity.Template.Global
{
    public class GlobalArena
    {
        public int MaxChallengeCount { get { return MaxChallengeItem.GetInt(); } }

        public int RefreshIngot { get { return RefreshIngotItem.GetInt(); } }

        public int[] TotalWinCount { get { return TotalWinCountItem.GetIntArray(); } }

        public int[] CourageAward { get { return CourageAwardItem.GetIntArray(); } }

        public int[] ChampionAward { get { return ChampionAwardItem.GetIntArray(); } }

        /// <summary>
        /// MaxChallengeCount and RefreshIngot both start at 10, but they use separate keys, so
        /// changing one leaves the other alone.
        /// </summary>
        private readonly KeyValueItem MaxChallengeItem = new KeyValueItem("竞技场.最大挑战次数", 10);

        private readonly KeyValueItem RefreshIngotItem = new KeyValueItem("竞技场.刷新价格", 10);

        /// <summary>
        /// TotalWinCount, CourageAward and ChampionAward are each built in code with three entries.
        /// </summary>
        private readonly KeyValueItem TotalWinCountItem = new KeyValueItem("竞技场.胜利场次", new int[] { 1, 3, 9 });

        private readonly KeyValueItem CourageAwardItem = new KeyValueItem("竞技场.勇气点奖励", new int[] { 1, 2, 4 });

        private readonly KeyValueItem ChampionAwardItem = new KeyValueItem("竞技场.冠军点奖励", new int[] { 0, 1, 4 });

    }
}
