namespace LanviTix.SafetyConfiguration.Contracts.Enums
{
    /// <summary>
    /// ReferenceSwitch is 0, so an unset value reads as ReferenceSwitch.
    /// </summary>
    public enum MasteringType
    {
        /// <summary>
        /// Reference Switch -> 0000 0000
        /// </summary>
        ReferenceSwitch = 0,

        /// <summary>
        /// External confirmation -> 0000 0001
        /// </summary>
        ExternalConfirmation = 1,

        // The name the safety configuration UI (049) reads for the same value.
        MasteringTestExternalPosition = ExternalConfirmation,
    }
}
