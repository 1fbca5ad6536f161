/*
 * Writes a team sync setting into the inline form's elements through the element repository. The
 * constructor attaches this updater to four sync-related element ids, so visibility changes it
 * raises through its base class reach those elements, and Dispose detaches it again. Commit drives
 * that visibility from the setting's active state, while SetSyncList and SetSyncMark write element
 * values.
 */
namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration
{
    using BelneVel.Common.Technology.AbstractionLayer.UiManagement;
    using BelneVel.Common.Technology.RoboTeam.Interfaces;
    using BelneVel.Common.Technology.RoboTeam.TeamConfiguration;

    /// <summary>
    /// The sync UI updater.
    /// </summary>
    public class SyncUiUpdater : UiUpdaterBase, ISyncUiUpdater
    {
        /// <summary>
        /// The repository.
        /// </summary>
        private readonly IIlfElementRepository repository;

        /// <summary>
        /// The team setting.
        /// </summary>
        private readonly ITeamSetting teamSetting;

        /// <summary>
        /// Initializes a new instance of the <see cref="SyncUiUpdater"/> class.
        /// </summary>
        /// <param name="repository">
        /// The repository.
        /// </param>
        /// <param name="teamSetting">
        /// The team setting.
        /// </param>
        public SyncUiUpdater(IIlfElementRepository repository, ITeamSetting teamSetting)
        {
            this.repository = repository;
            this.teamSetting = teamSetting;
            // Attaching here needs only the repository; the four elements do not have to be
            // present yet.
            repository.AttachUiUpdater(this, "SyncArrowLabel", "SyncLabel", "SyncParam", "Synchronisation");
        }

        /// <inheritdoc />
        public void Commit(SyncSetting actualSyncSetting)
        {
            // IsSyncActive is the effective flag, which is false while IsSyncDenied is set, even
            // if sync was switched on.
            this.OnSyncUnsyncChange(actualSyncSetting.IsSyncActive);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            this.repository.DetachUiUpdater(this);
        }

        /// <inheritdoc />
        public void SetSyncList(SyncSetting actualSyncSetting)
        {
            // Every member except the local robot gets a bool keyed by its RobName, for example R2
            // is true when R2 is in the sync list. A member whose element is not in the repository
            // makes SetElementValue throw.
            foreach (var krc in this.teamSetting.TeamMembers)
            {
                if (krc != this.teamSetting.LocalRobot)
                {
                    this.repository.SetElementValue<bool>(krc.RobName, actualSyncSetting.IsSynchronized(krc));
                }
            }

            // SyncParam receives the display positions sorted and joined by underscores, for
            // example "1_3".
            this.repository.SetElementValue<string>("SyncParam", actualSyncSetting.DisplaySyncListString);
        }

        /// <inheritdoc />
        public void SetSyncMark(SyncSetting actualSyncSetting)
        {
            this.repository.SetElementValue<string>("SyncLabel", actualSyncSetting.SyncMark);
        }
    }
}
