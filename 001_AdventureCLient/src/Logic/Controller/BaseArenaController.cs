/*
 * Abstract receiver for arena target lists, and for challenge, refresh and reward-status results.
 */
using Adventure.Client.Entity.Arean;

namespace Adventure.Client.Logic.Controller
{
    public abstract class BaseArenaController
    {
        /// <summary>
        /// Targets arrive with the refresh time and challenge count left.
        /// </summary>
        internal abstract void OnSyncArena(FightTarget[] targets, int lessRefreshTime, int challengeCount);

        internal abstract void OnChallengeResult(ChallengeResult result, int playerId, bool isWin);

        internal abstract void OnRefreshArenaResult(RefreshArenaResult result);

        internal abstract void OnCanRecieveArenaRewardResult(ArenaRewardStatus[] rewardRecords);
    }
}
