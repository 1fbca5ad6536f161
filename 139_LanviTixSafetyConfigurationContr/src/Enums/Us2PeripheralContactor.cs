namespace LanviTix.SafetyConfiguration.Contracts.Enums
{
    /// <summary>
    /// No member is 0, so default(Us2PeripheralContactor) is not a named value; always initialise
    /// it explicitly.
    /// </summary>
    public enum Us2PeripheralContactor
    {
        /// <summary>
        /// Signal is not used -> 0000 1011
        /// </summary>
        NotUsed = 11,

        /// <summary>
        /// Signal is set by external PLC -> 0001 0110
        /// </summary>
        ByExternalPlc = 22,

        /// <summary>
        /// Signal is set by KRC -> 0010 0001
        /// </summary>
        ByKrc = 33,

        // The names the safety configuration UI (049) reads for the same values.
        NoContactors = NotUsed,
        TwoContactors = ByKrc,
        PlcContactors = ByExternalPlc
    }
}
