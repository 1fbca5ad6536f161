/*
 * Resource keys for two messages, both prefixed TechHandler# and visible only inside this
 * assembly.
 */
namespace BelneVel.Common.Technology.RoboTeam.Contracts
{
    public static class ResourceKeysContract
    {
        internal const string SyncListOnlyChangeableInSplineBlock =
            "TechHandler#SyncListOnlyChangeableInSplineBlock";

        internal const string NoRightsToChangeRoboTeamSettings =
            "TechHandler#NoRightsToChangeRoboTeamSettings";
    }
}
