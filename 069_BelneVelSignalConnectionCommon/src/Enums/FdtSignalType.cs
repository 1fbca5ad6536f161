namespace BelneVel.SignalConnection.Common.Enums
{
    /// <summary>
    /// Describes the FDT signal types.
    /// </summary>
    public enum FdtSignalType
    {
        /// <summary>
        /// Digital signal.
        /// </summary>
        Digital,

        /// <summary>
        /// Signed analog signal.
        /// </summary>
        Signed,

        /// <summary>
        /// Unsigned analog signal.
        /// </summary>
        Unsigned,
        SignedInteger = Signed,
        UnsignedInteger = Unsigned,
        // Name of the I/O connections import/export (101): bit-based (digital) signals.
        Bit = Digital,
    }
}
