namespace LanviTix.SafetyConfiguration.Contracts.Enums
{
    /// <summary>
    /// AtCabinet is 0, so an unset value reads as AtCabinet.
    /// </summary>
    public enum MasteringTestInput
    {
        /// <summary>
        /// At cabinet -> 0000 0000
        /// </summary>
        AtCabinet = 0,
        
        /// <summary>
        /// By bus interface -> 0000 0001
        /// </summary>
        ByBusInterface = 1,

        /// <summary>
        /// The name the safety configuration (086) reads: the test input comes over the safe bus (PROFIsafe)
        /// </summary>
        ByProfiSafeTestable = ByBusInterface,
        BusInterface = ByBusInterface,
    }
}
