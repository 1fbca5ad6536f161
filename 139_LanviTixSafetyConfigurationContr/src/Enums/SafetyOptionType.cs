namespace LanviTix.SafetyConfiguration.Contracts.Enums
{
    /// <summary>
    /// SafeOperation is 255 with all bits set, so SafeOperation &amp; SafeSingleBrake is nonzero,
    /// and the same holds for 64 and 128.
    /// </summary>
    public enum SafetyOptionType : uint
    {
        /// <summary>
        /// Standard safety configuration -> 0000 0000
        /// </summary>
        Standard = 0U,

        /// <summary>
        /// SafeSingleBrake -> 0010 0000
        /// </summary>
        SafeSingleBrake = 32U,

        /// <summary>
        /// SafeRangeMonitoring -> 0100 0000
        /// </summary>
        SafeRangeMonitoring = 64U,

        /// <summary>
        /// SafeVelocityMonitoring -> 1000 0000
        /// </summary>
        SafeVelocityMonitoring = 128U,

        /// <summary>
        /// SafeOperation -> 1111 1111
        /// </summary>
        SafeOperation = 255
    }
}
