/*
 * Abstract callbacks for reward results, with their context string, and for a general reward
 * count.
 */
using Adventure.Client.Entity.Adventure;
namespace Adventure.Client.Logic.Controller
{
    public abstract class BaseRewardsController
    {
        internal abstract void OnRewardResults(bool isRes, ViewReward[] rewards, string context);
        internal abstract void OnSyncGeneralReward(int count);
    }
}
