/*
 * Abstract receiver for artifact results: seal unlocking, equipping, upgrading and status sync.
 */
using Adventure.Client.Entity.Common;
using Adventure.Client.Entity.Hero;

namespace Adventure.Client.Logic.Controller
{
    public abstract class BaseArtifactController
    {
        internal abstract void OnUnlockArtifactSealResult(UnlockArtifactSealResult result);

        internal abstract void OnEquipArtifactResult(EquipArtifactResult result, int artifactId);

        internal abstract void OnUpgradeArtifactResult(UpgradeArtifactResult result, int addHP);

        /// <summary>
        /// Both status syncs take a SyncType, paired with either an artifact or a seal status
        /// array.
        /// </summary>
        internal abstract void OnSyncArtifactStatus(SyncType type, ArtifactStatus[] status);

        internal abstract void OnSyncArtifactSealStatus(SyncType type, ArtifactSealStatus[] status);
    }
}
