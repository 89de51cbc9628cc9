// Stand-in for the game's server: an account's place on the FengShen ladder.
using System;
using System.Collections.Generic;
using Adventure.Client.Entity.FS;

namespace GameServer
{
    public partial class Account
    {
        /// <summary>Best rank reached (0 before the player joins the ladder).</summary>
        public int FSHeightRank { get; set; }
        public int FSLessChallengeCount { get; set; }
        public int FSTodayBuyCount { get; set; }
        /// <summary>Day the challenge counts were last given.</summary>
        public DateTime FSDay { get; set; }
        /// <summary>Rank the current rank reward is paid for, and whether it was taken.</summary>
        public int FSRewardRank { get; set; }
        public bool FSRewardTaken { get; set; }
        public DateTime FSNextRankReward { get; set; }
        /// <summary>Challenges by others against this player, newest first.</summary>
        public List<FSChallengeLog> FSDefenceLogs { get; } = new List<FSChallengeLog>();
    }
}
