/*
 * A UI updater for synchronization that takes a SyncSetting to set the sync list, set the sync
 * mark or commit.
 */
using BelneVel.Common.Technology.AbstractionLayer.Interfaces;
using BelneVel.Common.Technology.RoboTeam.TeamConfiguration;

namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration
{
    public interface ISyncUiUpdater : IUiUpdater
    {
        void Commit(SyncSetting actualSyncSetting);
        void SetSyncList(SyncSetting actualSyncSetting);
        void SetSyncMark(SyncSetting actualSyncSetting);
    }
}
