/*
 * Carries the reward result to RecieveAchievementsEvent; only this assembly can set it.
 */
using System;
using Adventure.Client.Entity.Achievements;

namespace Adventure.Client.Logic.Controller.Achievement
{
    public class RecieveAchievementsEventArgs : EventArgs
    {
        public RecieveAchievementsResult Result { get; internal set; }
    }
}
