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
    }
}
