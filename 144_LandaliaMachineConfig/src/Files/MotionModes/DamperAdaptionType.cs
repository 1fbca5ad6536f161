namespace Landalia.MachineConfig.Files.MotionModes
{
    /// <summary>
    /// Enumeration with values, how to update the damper tuning when the lagalignment has changed
    /// </summary>
    public enum DamperAdaptionType
    {
        /// <summary>
        /// Keep these numbers matching EkoData.DamperAdaptionType so that integer casts between the
        /// two stay valid.
        /// </summary>
        None = 0,
        Table = 1,
    }
}
