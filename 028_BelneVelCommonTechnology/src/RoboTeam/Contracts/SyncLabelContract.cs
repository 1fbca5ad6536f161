/*
 * Element names for the synchronization fields. Some values differ from their constant names:
 * SyncList holds CoopRobots, and SyncArrow holds SyncArrowLabel.
 */
namespace BelneVel.Common.Technology.RoboTeam.Contracts
{
    public static class SyncLabelContract
    {
        public const string AutoSync ="AutoSync";
        public const string SyncArrow = "SyncArrowLabel";
        public const string SyncLabel = "SyncLabel";
        public const string SyncList = "CoopRobots";
        public const string SyncParameters = "SyncParam";
        public const string Synchronization = "Synchronisation";
    }
}
