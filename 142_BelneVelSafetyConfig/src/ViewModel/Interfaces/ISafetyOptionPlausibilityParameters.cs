/*
 * Get-only inputs for the safety-option check: axes, tools, monitoring spaces, several enabled
 * flags, and the four option flags also found on ISafetyConfigBaseVM.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelneVel.Interfaces.Safety;

namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    public interface ISafetyOptionPlausibilityParameters
    {
        IList<ISafetyAxis> Axes { get; }
        bool CellSpaceMonitoringEnabled { get; }
        uint DisabledSpaceValue { get; }
        /// <summary>
        /// Unlike Axes and Tools, spaces come as a ReadOnlyCollection, so callers cannot add or
        /// remove entries through it.
        /// </summary>
        ReadOnlyCollection<ISafetyMonitoringSpace> MonitoringSpaces { get; }
        bool ReducedCartesianVelocityEnabled { get; }
        bool ReducedVelocityEnabled { get; }
        bool SafeOperationOption { get; }
        bool SafeRangeMonitoringOption { get; }
        bool SafeSingleBrakeOption { get; }
        bool SafeVelocityMonitoringOption { get; }
        bool SafetyStopEnabled { get; }
        IList<ISafetyTool> Tools { get; }
    }
}
