/*
 * Event data whose CommonEvent payload is a plain int, with no extra members.
 */
namespace Adventure.Client.Logic.Controller.GameActive
{
    public class RefreshLimitedSurplusGoodsNumEventArgs: CommonEvent<int>
    {
    }
}
