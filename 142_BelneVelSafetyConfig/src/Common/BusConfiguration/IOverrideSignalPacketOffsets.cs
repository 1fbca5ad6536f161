namespace BelneVel.SafetyConfig.Common.BusConfiguration
{
    /// <summary>
    /// Offsets overriding those of the signal packets.
    /// </summary>
    public interface IOverrideSignalPacketOffsets
    {
        /// <summary>
        /// Used in place of the input offset the signal packets carry themselves.
        /// </summary>
        uint DevInputOffset { get; }

        uint DevOutputOffset { get; }
    }
}
