/*
 * Abstract receiver for adventure results: level sync and opening, event outcomes, box opening,
 * fight cooldown, and speed-adventure results and rewards.
 */
using Adventure.Client.Entity.Adventure;
using Adventure.Client.Entity.Arean;
using Adventure.Client.Entity.Template;

namespace Adventure.Client.Logic.Controller
{
    public abstract class BaseAdventure_cController
    {
        /// <summary>
        /// Full sync: every level, the current level id, the last refresh time and the
        /// speed-adventure count.
        /// </summary>
        internal abstract void OnSyncGameLevel(GameLevel[] gameLevels, int currentLevelId, long lastRefreshTime, int speedadventrueCount);

        internal abstract void OnSyncCurrentGameLevel(GameLevel levels);

        /// <summary>
        /// Same as the sync above, plus that level's event list.
        /// </summary>
        internal abstract void OnSyncCurrentGameLevel2(GameLevel levels, GameLevelEvent[] events);

        internal abstract void OnOpenGameLevel(GameLevel levels);

        internal abstract void OnAdventureEventResult(EventResultType result, int gameLevelId, int eventId);

        internal abstract void OnOpenGameBoxResult(OpenBoxResult result, int openCount, ViewReward[] rewards);

        internal abstract void OnGetFightCoolingTimeResult(int leftTime);

        internal abstract void OnSpeedAdventureResult(SpeedAdventureResult result);

        internal abstract void OnSpeedAdventureReward(SpeedAdventureReward reward);
    }
}
