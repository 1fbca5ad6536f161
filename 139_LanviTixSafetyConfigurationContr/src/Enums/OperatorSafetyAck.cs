namespace LanviTix.SafetyConfiguration.Contracts.Enums
{
    /// <summary>
    /// Option to acknowledge detected error
    /// </summary>
    public enum OperatorSafetyAck
    {
        /// <summary>
        /// Operator Safety By Button -> 0000 1100
        /// </summary>
        ByButton = 12,

        /// <summary>
        /// Operator Safety By External Unit -> 0000 1111
        /// </summary>
        ExternalUnit = 15,

        // The names the safety configuration UI (049) reads for the same values.
        ButtonAndKcpAllowed = ByButton,
        ExternalAckUnit = ExternalUnit,
    }
}
