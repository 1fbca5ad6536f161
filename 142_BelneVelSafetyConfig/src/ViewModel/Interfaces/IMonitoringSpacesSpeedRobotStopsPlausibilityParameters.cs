using System.Collections.ObjectModel;
using BelneVel.Interfaces.Safety;


namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    /// Parameters for use by the <see cref="MonitoringSpacesSpeedRobotStopsPlausibilityCheck"/> class. For internal use only.
    /// </summary>
    public interface IMonitoringSpacesSpeedRobotStopsPlausibilityParameters
    {
        uint ActivationAlwaysActiveValue { get; }
        uint DisabledSpaceValue { get; }
        ReadOnlyCollection<ISafetyMonitoringSpace> MonitoringSpaces { get; }
        /// <summary>
        /// Both limits are passed, so the check can treat violated and not-violated spaces
        /// separately.
        /// </summary>
        uint VMaxValidIfSpaceNotViolated { get; }
        uint VMaxValidIfSpaceViolated { get; }
    }
}
