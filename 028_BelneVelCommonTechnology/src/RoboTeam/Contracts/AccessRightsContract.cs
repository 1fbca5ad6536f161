/*
 * Holds the access right key used for the RoboTeam inline form.
 */
namespace BelneVel.Common.Technology.RoboTeam.Contracts
{
    public static class AccessRightsContract
    {
        public const string RoboTeamAccessRightKey = "RoboTeamILF";
    }
}
