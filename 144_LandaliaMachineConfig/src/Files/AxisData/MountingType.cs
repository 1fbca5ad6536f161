namespace Landalia.MachineConfig.Files.AxisData
{
    /// <summary>
    /// Specifies where the robot is mounted
    /// </summary>
    public enum MountingType
    {
        /// <summary>
        /// floor
        /// </summary>
        Floor = 1,

        /// <summary>
        /// ceiling
        /// </summary>
        Ceiling = 2,

        /// <summary>
        /// wall
        /// </summary>
        Wall = 3,
    }
}
