namespace Landalia.MachineConfig.Files.EkoData
{
    /// <summary>
    /// Enumeration with values, how to update the spring tuning when the lagalignment has changed
    /// </summary>
    public enum SpringAdaptionType
    {
        None = 0,
        /// <summary>
        /// Table is 1 and Polynomial is 2 here, but MotionModes.SpringAdaptionType swaps them.
        /// </summary>
        Table = 1,
        Polynomial = 2
    }
}
