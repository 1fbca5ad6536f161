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
        SafeOperation = 255,

        // The names the safety configuration (086) and its UI read for the same packages.

        /// <summary>
        /// No safety option: the standard safety configuration
        /// </summary>
        None = Standard,

        Safe_Operation = SafeOperation,

        Safe_Range_Monitoring = SafeRangeMonitoring,

        Safe_Single_Brake = SafeSingleBrake,

        Safe_Velocity_Monitoring = SafeVelocityMonitoring,

        SafeRangeMonitored = SafeRangeMonitoring,

        /// <summary>
        /// The package holding all options (SafeOperation, all bits set)
        /// </summary>
        All = SafeOperation,

        /// <summary>
        /// The package holding all options (SafeOperation, all bits set)
        /// </summary>
        AllOptions = SafeOperation,

        /// <summary>
        /// The package holding all options (SafeOperation, all bits set)
        /// </summary>
        AllSafetyOptionTypes = SafeOperation,

        // Packages of other product lines, each its own value (own bits above the four packages'):
        // a controller reports them only when its option catalog names them.

        Safeoperation_SafeCartesian_SafeKinematic = 256U,

        Safeoperation_SafeCartesian_SafeKinematic_SafeRangeMonitoring = 512U,

        SafeOperationSlim = 1024U,

        CollabBase = 2048U,

        CollabSpeed = 4096U,

        SafeoperationAndVariableTools = 8192U,

        F = 16384U,

        FX2ProfiNet = 32768U,

        // The names the safety configuration UI (049) reads: the full package (axes, spaces, tools),
        // the range package (spaces only), and two packages of other product lines (own values).
        SafetyL = SafeOperation,

        SafetyM = SafeRangeMonitoring,

        Dcs = 65536U,

        Wss = 131072U
    }
}
