namespace LanviTix.SafetyConfiguration.Contracts.Enums
{
    /// <summary>
    /// AxisSpecific is 0, so an unset range type reads as axis-specific.
    /// </summary>
    public enum SpaceRangeType
    {
        /// <summary>
        /// Range space with all axes restricted
        /// </summary>
        AxisSpecific = 0, // 0000 0000

        /// <summary>
        /// Range space in cartesian coordinates
        /// </summary>
        Cartesian = 1, // 0000 0001

        /// <summary>
        /// The name the safety signals view reads for <see cref="Cartesian"/>
        /// </summary>
        CartesianSpace = Cartesian,

        /// <summary>
        /// The name the safety configuration (086) reads for <see cref="AxisSpecific"/>
        /// </summary>
        Axisspecific = AxisSpecific,
        AxSpecific = AxisSpecific,
        Axis = AxisSpecific,
        CartesianSize = Cartesian
    }
}
