/*
 * Abstract callbacks for rift data: a full sync of the player's rift state, the current rift
 * level, and the results of switching levels, rift events and resets. Each is internal, so it is
 * invoked only from inside the assembly.
 */
using Adventure.Client.Entity.Template;
namespace Adventure.Client.Logic.Controller
{
    public abstract class BaseRiftController
    {
        internal abstract void OnSyncGameRiftData(Adventure.Client.Entity.Rift.PlayerGameRift riftData);
        internal abstract void OnSyncCurrentRiftData(Adventure.Client.Entity.Rift.RiftGameLevel riftLevel);
        internal abstract void OnSwitchCurrentRiftLevelResult(SwitchRiftLevelResultType result);
        internal abstract void OnRiftEventResult(RiftEventResultType result, int riftLevelId, int event_Id);
        internal abstract void OnResetGameRiftDataResult(ResetRiftResultType result, int alreadyResetRiftNum);
    }
}
