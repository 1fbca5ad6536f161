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
        Register = 1,
        /// <summary>
        /// The name the slave information's writer compares with: no alias support.
        /// </summary>
        NotSupported = None
    }
}
