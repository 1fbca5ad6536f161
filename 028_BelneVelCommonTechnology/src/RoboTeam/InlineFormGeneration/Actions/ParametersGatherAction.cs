/*
 * Reads the sync state for a movement into the current sync setting. A deny from the injection
 * facade marks sync as denied and stops. Otherwise it records whether changes are denied, imports
 * the sync parameters to decide IsSyncActive, and takes a backup of the setting. Only after the
 * backup does it apply any sync mark override. An override forces sync active and fills the mark
 * only when none is set yet.
 */
using BelneVel.Common.Technology.MovementBasics;
using BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.ParametersReader;
using BelneVel.Common.Technology.RoboTeam.Interfaces;

namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.Actions
{
    public class ParametersGatherAction : IIlfModifyAction
    {
        readonly IInjectionFacade injectionFacade;
        readonly MovementBase movementBase;
        readonly IParametersReader parametersReader;
        readonly ISyncSettingManager syncSettingManager;

        public ParametersGatherAction(IParametersReader parametersReader, ISyncSettingManager syncSettingManager,
            IInjectionFacade injectionFacade, MovementBase movementBase)
        {
            this.parametersReader = parametersReader;
            this.syncSettingManager = syncSettingManager;
            this.injectionFacade = injectionFacade;
            this.movementBase = movementBase;
        }

        public void Execute()
        {
            // Reset first so a deny from an earlier run does not carry over.
            syncSettingManager.ActualSyncSetting.IsSyncDenied = false;

            if (injectionFacade.GetDenySynchronization(movementBase))
            {
                syncSettingManager.ActualSyncSetting.IsSyncDenied = true;
                // Returning here leaves IsSyncChangeDenied, IsSyncActive and the mark as they
                // were, and no backup is taken.
                return;
            }

            syncSettingManager.ActualSyncSetting.IsSyncChangeDenied = injectionFacade.IsSyncChangeDenied(movementBase);

            syncSettingManager.ActualSyncSetting.IsSyncActive = parametersReader.ImportSyncParameters();
            // The backup is taken before the override below, so the override's changes are not
            // part of it.
            syncSettingManager.BackupSyncSetting();

            var syncMarkOverride = injectionFacade.GetSyncMarkOverride(movementBase);
            if (!string.IsNullOrEmpty(syncMarkOverride))
            {
                syncSettingManager.ActualSyncSetting.IsSyncActive = true;
                // An existing mark wins; the override only fills an empty or null mark.
                if (string.IsNullOrEmpty(syncSettingManager.ActualSyncSetting.SyncMark))
                {
                    syncSettingManager.ActualSyncSetting.SyncMark = syncMarkOverride;
                }
            }
        }
    }
}
