using System;
using System.Collections.Generic;


namespace Adventure.Client.Entity.Arean
{
    /// <summary>
    /// 竞技场
    /// </summary>
    public class PlayerArena
    {
        /// <summary>
        /// Targets always exists and cannot be replaced from outside, so GetWinCount never sees
        /// null.
        /// </summary>
        public PlayerArena()
        {
            Targets = new List<FightTarget>();
        }


        /// <summary>
        /// 该店ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 下次刷新目标时间
        /// </summary>
        public DateTime NextRefreshTime { get; set; }

        /// <summary>
        /// 可以挑战的目标
        /// </summary>
        public List<FightTarget> Targets { get; private set; }

        /// <summary>
        /// 胜利场数
        /// </summary>
        /// <returns></returns>
        public int GetWinCount()
        {
            // Returns 0 for an empty target list.
            int num = 0;

            for (int i = 0; i < Targets.Count; i++)
            {
                // Counts only IsWin, so targets not yet fought are treated the same as losses.
                if (Targets[i].IsWin)
                {
                    num++;
                }

            }

            return num;
        }

        /// <summary>
        /// 已经挑战次数
        /// </summary>
        public int ChallengeCount { get; set; }

        /// <summary>
        /// 奖励记录
        /// </summary>
        public ArenaRewardStatus[] RewardRecords { get; set; }
    }

    /// <summary>
    /// 可以挑战的对象
    /// </summary>
    public class FightTarget
    {
        /// <summary>
        /// 玩家ID
        /// </summary>
        public int PlayerId { get; set; }

        /// <summary>
        /// 玩家名称
        /// </summary>
        public string PlayerName { get; set; }

        /// <summary>
        /// 图标
        /// </summary>
        public int IconId { get; set; }

        /// <summary>
        /// 是否已经挑战
        /// </summary>
        public bool IsWin { get; set; }

        /// <summary>
        /// 战力
        /// </summary>
        public int HP { get; set; }
    }
}
