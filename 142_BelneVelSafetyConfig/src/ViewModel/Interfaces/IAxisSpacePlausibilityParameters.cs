using System.Collections.ObjectModel;
using BelneVel.Interfaces.Safety;


namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    /// Parameters for use by the <see cref="AxisSpacePlausibilityCheck"/> class. For internal use only.
    /// </summary>
    public interface IAxisSpacePlausibilityParameters
    {
        uint ActivationAlwaysActiveValue { get; }
        uint DisabledSpaceValue { get; }
        double GlobalAxisVelocityLinear { get; }
        double GlobalAxisVelocityRotational { get; }
        /// <summary>
        /// Read-only view of the monitoring spaces; the check cannot add or remove spaces through
        /// it.
        /// </summary>
        ReadOnlyCollection<ISafetyMonitoringSpace> MonitoringSpaces { get; }
        uint VMaxValidIfSpaceNotViolated { get; }
        
    }
}
