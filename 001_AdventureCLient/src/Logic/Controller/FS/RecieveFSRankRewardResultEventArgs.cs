/*
 * Event data for RecieveFSRankRewardRet, holding only the RecieveFSRankRewardResultType result.
 */
using Adventure.Client.Entity.FS;

namespace Adventure.Client.Logic.Controller.FS
{
    public class RecieveFSRankRewardResultEventArgs :CommonEvent<RecieveFSRankRewardResultType>
    {
    }
}
