/*
 * Pushes a sync setting into the sync UI by calling the updater in a fixed order: list first, then
 * mark, then Commit with the same setting.
 */
using BelneVel.Common.Technology.RoboTeam.TeamConfiguration;

namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.Actions
{
    public class FillSyncUiAction : IIlfModifyAction
    {
        readonly SyncSetting syncSetting;
        readonly ISyncUiUpdater syncUiUpdater;

        public FillSyncUiAction(SyncSetting syncSetting, ISyncUiUpdater syncUiUpdater)
        {
            this.syncSetting = syncSetting;
            this.syncUiUpdater = syncUiUpdater;
        }

        public void Execute()
        {
            syncUiUpdater.SetSyncList(syncSetting);
            syncUiUpdater.SetSyncMark(syncSetting);
            syncUiUpdater.Commit(syncSetting);
        }
    }
}
