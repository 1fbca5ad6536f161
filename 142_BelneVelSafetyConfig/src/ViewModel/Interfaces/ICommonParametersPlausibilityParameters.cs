using System;


namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    /// Parameters for use by the <see cref="CommonParametersPlausibilityCheck"/> class. For internal use only.
    /// </summary>
    public interface ICommonParametersPlausibilityParameters
    {
        bool ExistsDeviceForMasteringTestInputAtCabinet { get; }
        bool ExistsDeviceForMasteringTestInputByBusInterface { get; }
        /// <summary>
        /// Version compares major, minor, build and revision in turn. An unset part is -1, so 8.2
        /// sorts below 8.2.0.
        /// </summary>
        Version FirmwareVersion { get; }
        bool SafeOperationOption { get; }
        bool SafeRangeMonitoringOption { get; }
    }
}
