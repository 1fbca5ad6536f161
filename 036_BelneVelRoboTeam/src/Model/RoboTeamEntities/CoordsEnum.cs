namespace BelneVel.RoboTeam.Model.RoboTeamEntities
{
    /// <summary>
    /// RT coordinates as enum.
    /// </summary>
    public enum CoordsEnum
    {
        /// <summary>
        /// X is free.
        /// </summary>
        X,

        /// <summary>
        /// Y is free.
        /// </summary>
        Y,

        /// <summary>
        /// Z is free.
        /// </summary>
        Z
    }
}
