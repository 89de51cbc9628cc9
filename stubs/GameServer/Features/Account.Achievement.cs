// Stand-in for the game's server: an account's achievement records.
using System;
using System.Collections.Generic;
using Adventure.Client.Entity.Achievements;

namespace GameServer
{
    public partial class Account
    {
        /// <summary>Achievement records by template id (only those the player has been given).</summary>
        public Dictionary<int, AchievementLog> AchievementLogs { get; } = new Dictionary<int, AchievementLog>();

        /// <summary>Day for which the day-circle achievements were last reset.</summary>
        public DateTime AchievementDay { get; set; }
    }
}
