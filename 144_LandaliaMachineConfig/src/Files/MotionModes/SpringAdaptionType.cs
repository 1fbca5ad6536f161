namespace Landalia.MachineConfig.Files.MotionModes
{
    /// <summary>
    /// Enumeration with values, how to update the spring tuning when the lagalignment has changed
    /// </summary>
    public enum SpringAdaptionType
    {
        None = 0,
        /// <summary>
        /// Implicit numbering gives Polynomial 1 and Table 2, the reverse of
        /// EkoData.SpringAdaptionType.
        /// </summary>
        Polynomial,
        Table
    }
}
