namespace Landalia.WorkVisual.Scripting.MadaConfiguration.DriveConfiguration
{
    /// <summary>
    /// Represents link type of a global drive configuration.
    /// </summary>
    public enum LinkType
    {
        /// <summary>
        /// The servo link type.
        /// </summary>
        ServoLink,

        /// <summary>
        /// The position link type.
        /// </summary>
        PositionLink,

        /// <summary>
        /// The supply link type.
        /// </summary>
        SupplyLink,

        /// <summary>
        /// The fast measuring link type.
        /// </summary>
        FastMeasuringLink,

        /// <summary>
        /// The force link type.
        /// </summary>
        ForceLink,

        /// <summary>
        /// The resolver to motor.
        /// </summary>
        ResolverMotorLink,

        /// <summary>
        /// The unknown link type.
        /// </summary>
        Unknown
    }

    /// <summary>
    /// Represents type of drive unit.
    /// </summary>
    public enum DriveUnitType
    {
        /// <summary>
        /// It is a normal drive.
        /// </summary>
        Drive,

        /// <summary>
        /// The the dirve unit is a coupling group.
        /// </summary>
        CouplingGroup,

        /// <summary>
        /// The drive unit is a conveyor.
        /// </summary>
        Conveyor
    }
}
