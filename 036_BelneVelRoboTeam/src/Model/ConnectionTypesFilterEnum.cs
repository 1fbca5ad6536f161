namespace BelneVel.RoboTeam.Model
{
    /// <summary>
    /// Enum for <see cref="RoboTeamConnectionType"/>'s filter value.
    /// </summary>
    public enum ConnectionTypesFilterEnum
    {
        /// <summary>
        /// All available types.
        /// </summary>
        All,

        /// <summary>
        /// Only MasterSlave types resp. Safety-connections.
        /// </summary>
        MasterSlave,

        /// <summary>
        /// Only Visualisation connections resp. Kin-dependency.
        /// </summary>
        KinRelations
    }
}
