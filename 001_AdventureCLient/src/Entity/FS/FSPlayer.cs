/*
 * Client state for a player's place on a ranking board: highest and current rank, remaining and
 * bought challenge counts, reward timing, a list of opponents and a log of challenges made against
 * the player. FSChallengeLog records one challenge with the rank before and after; this
 * FightTarget is a separate type from the arena one of the same name.
 */
using System;
using System.Collections.Generic;


namespace Adventure.Client.Entity.FS
{
    /// <summary>
    /// 封神榜玩家
    /// </summary>
    public class FSPlayer
    {
        /// <summary>
        /// Both lists start empty so the board can be shown before any data arrives.
        /// </summary>
        public FSPlayer()
        {
            FightPlayers = new List<FightTarget>();
            BeChallengeLogs = new List<FSChallengeLog>();
        }

        public int HeightRank { get; set; }

        public int Rank { get; set; }

        public int LessChallengeCount { get; set; }

        public int TodayBuyAddChallengeCount { get; set; }

        public List<FSChallengeLog> BeChallengeLogs { get; set; }

        public List<FightTarget> FightPlayers { get; set; }

        public DateTime NextGetRankRewardTime { get; set; }

        public bool IsGetRankReward { get; set; }

        public int CurrnetRewardRank { get; set; }
    }

    /// <summary>
    /// 封神挑战记录
    /// </summary>
    public class FSChallengeLog
    {
        public int LogId { get; set; }

        public int PlayerId { get; set; }

        public string Name { get; set; }

        public int IconId { get; set; }

        public bool ChallengeWin { get; set; }

        public int Level { get; set; }

        public int BeforeRank { get; set; }

        public int AfterRank { get; set; }

        public bool IsGetReward { get; set; }

        public DateTime LogTime { get; set; }
    }

    /// <summary>
    /// 被挑战者对象
    /// </summary>
    public class FightTarget
    {
        public int PlayerId { get; set; }

        public string PlayerName { get; set; }

        public int IconId { get; set; }

        public int HP { get; set; }

        public int Rank { get; set; }


        public override string ToString()
        {
            // Formats name, id and icon; for example, a player named A with id 7 and icon 3 gives
            // A(7) icon=3.
            return string.Format("{0}({1}) icon={2}", PlayerName, PlayerId, IconId);
        }
    }
}
