/*
 * Carries the reward-claim result and its LogId for GetChallengeLogRewardRet subscribers.
 */
using Adventure.Client.Entity.FS;

namespace Adventure.Client.Logic.Controller.FS
{
    public class GetChallengeLogRewardEventArgs : CommonEvent<GetChallengeLogRewardResultType>
    {
        public int LogId { get; set; }
    }
}
