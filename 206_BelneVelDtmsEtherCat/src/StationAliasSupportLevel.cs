namespace BelneVel.Dtms.EtherCat
{
    /// <summary>
    /// How far a device supports station alias addressing.
    /// </summary>
    internal enum StationAliasSupportLevel
    {
        None = 0,
        /// <summary>
        /// Register indicates that alias support goes through a register.
        /// </summary>
        Register = 1
    }
}
