/*
 * Contract for reading and editing a controller's per-axis monitoring settings: brake time,
 * reduced velocities, tolerance and safety-stop group monitoring. Every member takes the
 * controller id string, and per-axis members add a uint axis id. Reads return
 * IAxisMonitoringAxisDto views, and every change event carries AxisParameterChangedEventArgs.
 */
using System;
using System.Collections.Generic;

namespace LanviTix.SafetyConfiguration.Contracts.AxisMonitoring
{
    public interface IAxisMonitoringAppService
    {
        event EventHandler<AxisParameterChangedEventArgs> BrakeTimeChanged;

        event EventHandler<AxisParameterChangedEventArgs> ReducedVelocityChanged;

        event EventHandler<AxisParameterChangedEventArgs> ReducedVelocityMonitoringChanged;

        event EventHandler<AxisParameterChangedEventArgs> ReducedVelocityT1Changed;

        event EventHandler<AxisParameterChangedEventArgs> StoppingGroupMonitoringChanged;

        event EventHandler<AxisParameterChangedEventArgs> ToleranceChanged;


        void DeactivateSafetyStopMonitoring(string controllerId);
        
        IAxisMonitoringAxisDto GetAxisDto(uint axisId, string controllerId);

        IEnumerable<IAxisMonitoringAxisDto> GetAxisDtos(string controllerId);

        string GetRobotName(uint axisId, string controllerId);

        IEnumerable<IAxisMonitoringAxisDto> GetUsedMasterAxisDtos(string controllerId);

        /// <summary>
        /// Overload taking a filter whose IsSatisfiedBy or ToFunc predicate judges one
        /// IAxisMonitoringAxisDto, the element type of this result.
        /// </summary>
        IEnumerable<IAxisMonitoringAxisDto> GetUsedMasterAxisDtos(string controllerId, IAxisMonitoringAxisFilter monitoringAxisFilterCondition);

        void ResetToDefaultReducedVelocitySettings(string controllerId);
        
        void SetBrakeTime(double brakeTime, uint axisId, string controllerId);

        void SetReducedVelocity(double velocity, uint axisId, string controllerId);
        
        void SetReducedVelocityMonitoring(bool active, uint axisId, string controllerId);
        
        void SetReducedVelocityT1(double velocity, uint axisId, string controllerId);

        /// <summary>
        /// The only setter keyed by a group number as well as an axis; the axis DTO lists its
        /// monitored groups in MonitoredSafetyStopAxisGroups.
        /// </summary>
        void SetSafetyStopGroupMonitoring(bool active, uint groupNumber, uint axisId, string controllerId);

        void SetTolerance(double tolerance, uint axisId, string controllerId);
    }
}
