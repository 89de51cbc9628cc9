/*
 * Event data whose CommonEvent payload is a GetActiveCodeRewardResults value.
 */
using Adventure.Client.Entity.GameActive;

namespace Adventure.Client.Logic.Controller.GameActive
{
    public class GetActiveCodeRewardResultEventArgs : CommonEvent<GetActiveCodeRewardResults>
    {
    }
}
