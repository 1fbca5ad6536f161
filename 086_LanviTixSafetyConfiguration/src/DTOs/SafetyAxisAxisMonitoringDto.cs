/*
 * An immutable struct that holds one axis's monitoring settings. DtoExtensions.AsAxisMonitoringDto
 * fills it once and returns it through IAxisMonitoringAxisDto.
 */
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.AxisMonitoring;
using System.Collections.Generic;

namespace LanviTix.SafetyConfiguration.DTOs
{
    /// <summary>
    /// Returning it as IAxisMonitoringAxisDto boxes each instance. A default instance has a null
    /// name, null value objects and a null group collection, and every number is zero.
    /// </summary>
    internal readonly struct SafetyAxisAxisMonitoringDto : IAxisMonitoringAxisDto
    {
        public SafetyAxisAxisMonitoringDto(uint axisId,
                                           string axisName,
                                           IValueObject<uint> brakeTime,
                                           int interpolatorNumber,
                                           bool isLinear,
                                           bool isReducedVelocityMonitored,
                                           IValueObject<double> reducedVelocity,
                                           IValueObject<double> reducedVelocityT1,
                                           IValueObject<double> tolerance,
                                           IReadOnlyCollection<uint> monitoredSafetyStopAxisGroups,
                                           bool isSimulated,
                                           bool isCoupling,
                                           uint couplingGroupNumber)
        {
            AxisId = axisId;
            AxisName = axisName;
            BrakeTime = brakeTime;
            InterpolatorNumber = interpolatorNumber;
            IsLinear = isLinear;
            IsReducedVelocityMonitored = isReducedVelocityMonitored;
            ReducedVelocity = reducedVelocity;
            ReducedVelocityT1 = reducedVelocityT1;
            Tolerance = tolerance;
            // The constructor stores the collection reference it is given, and readonly does not
            // freeze that collection's contents. DtoExtensions passes a HashSet, so the numbers
            // are unique and carry no order.
            MonitoredSafetyStopAxisGroups = monitoredSafetyStopAxisGroups;
            IsSimulated = isSimulated;
            IsCoupling = isCoupling;
            CouplingGroupNumber = couplingGroupNumber;
        }

        /// <summary>
        /// One above the model's coupling-group index, as DtoExtensions computes it.
        /// </summary>
        public uint CouplingGroupNumber { get; }

        public bool IsCoupling { get; }

        public bool IsSimulated { get; }

        public uint AxisId { get; }

        public string AxisName { get; }

        public IValueObject<uint> BrakeTime { get; }

        public int InterpolatorNumber { get; }

        public bool IsLinear { get; }

        public bool IsReducedVelocityMonitored { get; }

        public IValueObject<double> ReducedVelocity { get; }

        public IValueObject<double> ReducedVelocityT1 { get; }

        public IValueObject<double> Tolerance { get; }

        /// <summary>
        /// When DtoExtensions finds no group flag enabled, this is empty rather than null.
        /// </summary>
        public IReadOnlyCollection<uint> MonitoredSafetyStopAxisGroups { get; }
    }
}
