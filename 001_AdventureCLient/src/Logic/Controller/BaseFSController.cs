/*
 * Abstract receiver for FS messages: player and challenge-log sync, challenge, refresh and
 * buy-count results, log and rank rewards, and new best ranks.
 */
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.FS;

namespace Adventure.Client.Logic.Controller
{
    public abstract class BaseFSController
    {
        internal abstract void OnSyncFS(FSPlayer fsPlayer);

        internal abstract void OnSyncChallengeLogs(SyncType type, FSChallengeLog[] logs);

        /// <summary>
        /// Same name and shape as the arena callback, but here the int is the new rank, not a
        /// player id.
        /// </summary>
        internal abstract void OnChallengeResult(ChallengeResult result, int newRank, bool isWin);

        internal abstract void OnRefreshFSPlayerResult(RefreshFSResult result, FightTarget[] targets);

        internal abstract void OnAddChallengeNumResult(AddChallengeNumResult result, int lessChallengeCount, int todayBuyAddCount);

        internal abstract void OnGetChallengeLogRewardResult(GetChallengeLogRewardResultType result, int logId);

        internal abstract void OnUpdateMaxRank(int rank, int oldHightRank, int getIngot);

        internal abstract void OnRecieveFSRankRewardResult(RecieveFSRankRewardResultType result);
    }
}
