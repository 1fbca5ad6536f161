/*
 * Inputs for checking the mastering test input selection: the selected enum value and its two
 * codes, device availability for cabinet and bus input, the firmware version and option flags.
 */
using System;
using BelneVel.Interfaces.Safety;


namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    /// Parameters for use by the <see cref="MasteringTestInputAtCabinetPlausibilityCheck"/> class. For internal use only.
    /// </summary>
    public interface IMasteringTestInputAtCabinetPlausibilityParameters
    {
        bool ExistsDeviceForMasteringTestInputAtCabinet { get; }
        bool ExistsDeviceForMasteringTestInputByBusInterface { get; }
        Version FirmwareVersion { get; }
        IEnumValueData MasteringInput { get; }
        /// <summary>
        /// ISopGlobalParameter documents 0 for input at the cabinet and 1 for input by ProfiSafe.
        /// </summary>
        uint MasteringInputAtCabinet { get; }
        uint MasteringInputByProfiSafe { get; }
        bool SafeMonitoringEnabled { get; }
        bool SafeOperationOption { get; }
        bool SafeRangeMonitoringOption { get; }
    }
}
