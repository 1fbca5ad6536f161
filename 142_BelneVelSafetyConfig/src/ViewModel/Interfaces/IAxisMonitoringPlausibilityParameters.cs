/*
 * Read-only inputs for an axis monitoring plausibility check: axes, monitoring spaces, safety stop
 * groups, option and interface flags, and an activation code.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelneVel.Interfaces.Safety;


namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    /// Parameters for use by the AxisMonitoringPlausibilityCheck class. For internal use only.
    /// </summary>
    public interface IAxisMonitoringPlausibilityParameters
    {
        bool A4Fix { get; }
        bool A5Link { get; }
        /// <summary>
        /// Activation code compared against monitoring spaces; IRangeMonitoringParameter documents
        /// it as 2.
        /// </summary>
        uint ActivationByInputValue { get; }
        IList<ISafetyAxis> Axes { get; }
        bool ExistsDeviceForSafetyStopGrops { get; }
        bool IsFullSafetyCommunicationInterface { get; }
        ReadOnlyCollection<ISafetyMonitoringSpace> MonitoringSpaces { get; }
        bool SafeOperationOption { get; }
        bool SafeSingleBrakeInstalled { get; }
        bool SafetyStopEnabled { get; }
        IList<ISafetyStopAxisGroup> StopGroups { get; }

    }
}
