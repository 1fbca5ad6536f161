/*
 * Read-only view of one axis for monitoring settings, extending ISafetyAxisDto's id, name and
 * interpolator number; settings with a unit come as IValueObject, while flags and group numbers
 * are plain values.
 */
using System.Collections.Generic;

namespace LanviTix.SafetyConfiguration.Contracts.AxisMonitoring
{
    public interface IAxisMonitoringAxisDto : ISafetyAxisDto
    {
        IValueObject<uint> BrakeTime { get; }

        uint CouplingGroupNumber { get; }
        
        bool IsCoupling { get; }

        bool IsLinear { get; }

        bool IsReducedVelocityMonitored { get; }

        bool IsSimulated { get; }
        
        IReadOnlyCollection<uint> MonitoredSafetyStopAxisGroups { get; }

        IValueObject<double> ReducedVelocity { get; }

        IValueObject<double> ReducedVelocityT1 { get; }

        IValueObject<double> Tolerance { get; }
    }
}
