/*
 * Writes the current sync state into the inline form parameters. When sync is active, the
 * "SyncLabel" and "CoopRobots" entries are added or overwritten with the encoded sync mark and
 * sync list. When sync is inactive, both entries are removed, so no stale values remain.
 */
using BelneVel.Common.Technology.AbstractionLayer.Interfaces;
using BelneVel.Common.Technology.TechHandler2;
using BelneVel.Common.Technology.MovementBasics;
using BelneVel.Common.Technology.RoboTeam.Interfaces;

namespace BelneVel.Common.Technology.RoboTeam.InlineFormGeneration.Actions
{
    public class GetParametersAction : IIlfModifyAction
    {
        readonly IIlfInformationFacade ilfInformationFacade;
        readonly InlineFormParameters parameters;
        readonly bool movementTypeChanged;
        readonly ISyncSettingManager teamConfiguration;

        public GetParametersAction(IIlfInformationFacade ilfInformationFacade, ISyncSettingManager teamConfiguration,
            InlineFormParameters parameters, bool movementTypeChanged)
        {
            this.ilfInformationFacade = ilfInformationFacade;
            this.teamConfiguration = teamConfiguration;
            this.parameters = parameters;
            this.movementTypeChanged = movementTypeChanged;
        }

        public void Execute()
        {
            if (teamConfiguration.ActualSyncSetting.IsSyncActive)
            {
                // Encoded values overwrite any earlier entry, so running this again stays
                // consistent.
                parameters.AddOrChangeWithEncode("SyncLabel", teamConfiguration.ActualSyncSetting.SyncMark);
                parameters.AddOrChangeWithEncode("CoopRobots", teamConfiguration.ActualSyncSetting.SyncListString);
            }
            else
            {
                // Each key is checked before removal, so a missing entry is not an error.
                if (parameters.ContainsKey("SyncLabel"))
                {
                    parameters.Remove("SyncLabel");
                }
                if (parameters.ContainsKey("CoopRobots"))
                {
                    parameters.Remove("CoopRobots");
                }
            }
        }
    }
}
