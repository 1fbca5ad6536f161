using System.Collections.ObjectModel;
using BelneVel.Common.ResourceAccess;
using BelneVel.Interfaces.Safety;


namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    /// Parameters for use by the <see cref="MonitoringSpacesPlausibilityCheck"/> class. For internal use only.
    /// </summary>
    public interface IMonitoringSpacesPlausibilityParameters
    {
        uint ActivationAlwaysActiveValue { get; }
        uint DisabledSpaceValue { get; }
        ReadOnlyCollection<ISafetyMonitoringSpace> MonitoringSpaces { get; }
        /// <summary>
        /// An indexed resource accessor, so the check can build its messages from resources.
        /// </summary>
        IIndexedResourceAccessor Resources { get; }
        uint VMaxValidIfSpaceNotViolated { get; }

    }
}
