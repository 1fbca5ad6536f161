namespace BelneVel.SafetyConfig.Common.BusConfiguration
{
    /// <summary>
    /// Role of a device in the bus configuration.
    /// </summary>
    public enum DeviceType
    {
        /// <summary>
        /// NormalDevice is 0, so it is the default of an unset field.
        /// </summary>
        NormalDevice,
        OwnController,
        MasterController,
        SlaveController,
    }
}
