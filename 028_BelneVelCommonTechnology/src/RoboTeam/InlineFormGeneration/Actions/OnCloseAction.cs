/*
 * Ends an inline form session. It clears the element repository, then either commits the current
 * sync setting or rolls it back. On commit it also saves the sync mark under "SyncLabel" in the
 * global cache and the module parameters, where IncrementSyncLabelAction looks for its starting
 * value.
 */
using BelneVel.Common.Technology.MovementBasics;
using BelneVel.Common.Technology.RoboTeam.Interfaces;

namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.Actions
{
    public class OnCloseAction : IIlfModifyAction
    {
        readonly bool commit;
        readonly IIlfElementRepository elementRepository;
        readonly MovementBase moveBase;
        readonly ISyncSettingManager teamConfiguration;

        public OnCloseAction(IIlfElementRepository elementRepository, ISyncSettingManager teamConfiguration,
            MovementBase moveBase, bool commit)
        {
            this.elementRepository = elementRepository;
            this.teamConfiguration = teamConfiguration;
            this.moveBase = moveBase;
            this.commit = commit;
        }

        public void Execute()
        {
            // Cleared in both cases, before the setting is committed or rolled back.
            elementRepository.Clear();
            if (commit)
            {
                teamConfiguration.CommitSyncSetting();
                // Runs after CommitSyncSetting, so the saved mark is read from ActualSyncSetting
                // as it stands after the commit.
                SaveLastUsedValues();
            }
            else
            {
                teamConfiguration.RollbackSyncSetting();
            }
        }

        void SaveLastUsedValues()
        {
            moveBase.GlobalCache.AddOrChange("SyncLabel", teamConfiguration.ActualSyncSetting.SyncMark);
            // The module parameters get the encoded form, while the global cache gets the raw
            // mark.
            moveBase.ModuleParameters.AddOrChangeWithEncode("SyncLabel", teamConfiguration.ActualSyncSetting.SyncMark);
        }
    }
}
