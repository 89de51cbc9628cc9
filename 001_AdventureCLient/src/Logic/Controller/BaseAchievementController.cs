/*
 * Abstract receiver for achievement messages; a subclass overrides each internal handler.
 */
using Adventure.Client.Entity.Achievements;
using System;

namespace Adventure.Client.Logic.Controller
{
    public abstract class BaseAchievementController
    {
        /// <summary>
        /// Carries the achievement logs together with the next daily and weekly refresh times.
        /// </summary>
        internal abstract void OnSyncAchievementsResult(AchievementLog[] achievements, DateTime nextRefreshDayAchievementTime, DateTime nextRefreshWeekAchievementTime);

        internal abstract void OnRecieveAchievementsResult(RecieveAchievementsResult result);

        internal abstract void OnUpdateAchievement(AchievementLog[] achievementLogs);
    }
}
