namespace BelneVel.SafetyConfig.Common.Descriptions.Model
{
    /// <summary>
    /// Kind of a signal packet.
    /// </summary>
    public enum SignalPacketType
    {
        /// <summary>
        /// Standard is 0 and therefore the default of an unset field.
        /// </summary>
        Standard,
        Diagnostics,
    }
}
