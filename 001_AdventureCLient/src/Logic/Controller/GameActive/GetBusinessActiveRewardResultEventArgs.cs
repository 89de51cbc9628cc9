/*
 * Event data whose CommonEvent payload is a GetBusinessActiveRewardResults value.
 */
using Adventure.Client.Entity.GameActive;

namespace Adventure.Client.Logic.Controller.GameActive
{
    public class GetBusinessActiveRewardResultEventArgs : CommonEvent<GetBusinessActiveRewardResults>
    {
    }
}
