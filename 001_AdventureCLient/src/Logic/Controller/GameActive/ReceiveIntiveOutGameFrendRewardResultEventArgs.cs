/*
 * Event data typed by ReceiveIntiveOutGameFrendRewardEesults from the Character entity namespace.
 */
using Adventure.Client.Entity.Character;

namespace Adventure.Client.Logic.Controller.GameActive
{
    public class ReceiveIntiveOutGameFrendRewardResultEventArgs : CommonEvent<ReceiveIntiveOutGameFrendRewardEesults>
    {
    }
}
