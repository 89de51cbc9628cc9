using Adventure.Client.Entity.Achievements;
using System;
using System.Collections.Generic;

namespace AdvGame.View.Forms.Arena
{
    static class ArtifactExtend
    {
        /// <summary>
        /// Fewer than four logs means not obtained. With four, only log 3 being Finish counts. With
        /// five or more, log 4 must also be Receive.
        /// </summary>
        public static bool IsGetArtifact(this List<AchievementLog> logs)
        {
            if (logs.Count < 4)
            {
                return false;
            }
            if (logs.Count == 4)
            {
                return logs[3].Status == AchievementStatus.Finish;
            }

            return logs[4].Status == AchievementStatus.Receive && logs[3].Status == AchievementStatus.Finish;
        }
    }
}
