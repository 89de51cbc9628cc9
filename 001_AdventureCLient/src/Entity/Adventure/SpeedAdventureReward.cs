/*
 * Carries the outcome of a speed adventure: the experience and money gained, the boxes opened with
 * their ViewReward items, the power before and after, and the ids of heroes that levelled.
 */
using System;
using Adventure.Client.Entity.Template;

namespace Adventure.Client.Entity.Adventure
{
    /// <summary>
    /// 快速冒险奖励
    /// </summary>
    public class SpeedAdventureReward
    {
        public int Exp { get; set; }

        public int Money { get; set; }

        public int OpenGameBoxCount { get; set; }

        public ViewReward[] GameBoxRewards { get; set; }

        public int BeforeHp { get; set; }

        public int AfterHp { get; set; }

        public int[] AddLevelHeroIds { get; set; }
    }

    public class ViewReward
    {
        public RewardEventType Type { get; set; }

        public int Param1 { get; set; }

        public int Param2 { get; set; }

        /// <summary>
        /// Writes one debug line after a fixed prefix; for example, Param1 5 and Param2 10 give the
        /// type name followed by 5 10.
        /// </summary>
        public override string ToString()
        {
            return string.Format("奖励：{0} {1} {2}", Type.ToString(), Param1, Param2);
        }
    }
}
