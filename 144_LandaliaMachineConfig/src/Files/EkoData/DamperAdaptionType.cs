namespace Landalia.MachineConfig.Files.EkoData
{
    /// <summary>
    /// Enumeration with values, how to update the damper tuning when the lagalignment has changed
    /// </summary>
    public enum DamperAdaptionType
    {
        /// <summary>
        /// Same numbers as MotionModes.DamperAdaptionType, so integer casts between them keep the
        /// meaning.
        /// </summary>
        None = 0,
        Table = 1,

        /// <summary>
        /// Damper adaption switched off or on by $ROBCOR.DAT's EKO value (the model's numbers).
        /// </summary>
        Off = 2,
        On = 3
    }
}
