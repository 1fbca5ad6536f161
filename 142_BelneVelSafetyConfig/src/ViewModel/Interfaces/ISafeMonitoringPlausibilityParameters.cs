/*
 * Get-only inputs for a safe-monitoring check: a firmware Version, an enabled flag, and whether a
 * mastering-input device is missing.
 */
using System;
using BelneVel.Interfaces.Safety;

namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public interface ISafeMonitoringPlausibilityParameters
    {
        Version FirmwareVersion { get; }
        bool NoDeviceForMasteringInput { get; }
        bool SafeMonitoringEnabled { get; }
    }
}
