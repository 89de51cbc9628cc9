/*
 * UpdateData and ChangeCount are index-aligned: ChangeCount[i] is the TotalCount change of
 * UpdateData[i]. ChangeAchievementEventArgs serves both new and finished records.
 */
using System;
using Adventure.Client.Entity.Achievements;

namespace Adventure.Client.Logic.Controller.Achievement
{
    public class UpdateAchievementEventArgs : EventArgs
    {
        public AchievementLog[] UpdateData { get; set; }
        public int[] ChangeCount { get; set; }
    }

    public class ChangeAchievementEventArgs : EventArgs
    {
        public AchievementLog[] UpdateData { get; set; }
    }
}
