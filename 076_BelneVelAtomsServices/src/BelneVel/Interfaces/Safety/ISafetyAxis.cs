/*
 * Safety parameters and state of one axis or drive. Limits and velocities are value-data objects,
 * and the axis also has identity numbers and names, coupling between master and slave drives, and
 * six groups for safety-stop monitoring. Through INotifyPropertyChanged, bound views can follow
 * the settable members.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace BelneVel.Interfaces.Safety
{
    public interface ISafetyAxis : INotifyPropertyChanged
    {
        #region Properties

        double AdjustmentPosition { get; set; }
        bool AllowsPositionMonitoring { get; }
        string AxisName { get; }
        /// <summary>
        /// AxisPosition can be written, but its validity flag is read-only, so the implementation
        /// decides whether a written position counts as valid.
        /// </summary>
        double AxisPosition { get; set; }
        bool AxisPositionIsValid { get; }
        IDoubleValueData BrakeRampGradient { get; }
        IUIntValueData BrakeTime { get; }
        IEnumValueData Coupling { get; }
        /// <summary>
        /// Bank-Nummer: Achsgruppen-Index die angeben, zu welchem Verbund eine Achse gehört
        /// </summary>
        int CouplingGroupIndex { get; }

        string CurrentType { get; }

        IUIntValueData  DriveId { get; }

        string DriveName { get; }
        uint DriveNumber { get; }

        bool HasSlaves { get; } 

        int InterpolatorAxisNumber { get; }
        bool IsCouplingAxis { get; }
        bool IsExternalAxis { get; }
        bool IsLinear { get; }
        /// <summary>
        /// IsMaster, IsSlave, MasterDrive, HasSlaves and Slaves all describe coupling, but the
        /// interface does not link them, so every implementation must keep them consistent.
        /// </summary>
        bool IsMaster { get; }
        bool IsRampStopApproved { get; }
        bool IsSafetyStopEnabled { get; }
        bool IsSimulatedAxis { get; }
        bool IsSlave { get; }
        bool IsUsed { get; }
        ISafetyAxis MasterDrive { get; }
        double MinRefDistance { get; }

        IEnumValueData MonitoringEnabled { get; }
        /// <summary>
        /// Each stop group appears twice, as enum value data and as a settable bool. Adding a group
        /// therefore means adding both members to every implementation.
        /// </summary>
        IEnumValueData MonitorSafetyStopAxisGroup1 { get; }
        bool MonitorSafetyStopAxisGroup1Enabled { get; set; }
        IEnumValueData MonitorSafetyStopAxisGroup2 { get; }
        bool MonitorSafetyStopAxisGroup2Enabled { get; set; }
        IEnumValueData MonitorSafetyStopAxisGroup3 { get; }
        bool MonitorSafetyStopAxisGroup3Enabled { get; set; }
        IEnumValueData MonitorSafetyStopAxisGroup4 { get; }
        bool MonitorSafetyStopAxisGroup4Enabled { get; set; }
        IEnumValueData MonitorSafetyStopAxisGroup5 { get; }
        bool MonitorSafetyStopAxisGroup5Enabled { get; set; }
        IEnumValueData MonitorSafetyStopAxisGroup6 { get; }
        bool MonitorSafetyStopAxisGroup6Enabled { get; set; }

        string Name { get; }
        uint NodeNumber { get; }

        IUIntValueData RampStopGroup { get; }

        IDoubleValueData ReducedVelocity { get; }
        IDoubleValueData ReducedVelocityT1 { get; }
        IDoubleValueData ReferenceAdjustmentPosition { get; }
        IUIntValueData ReferenceGroup { get; }
        string RobotName { get; }

        uint SafeGridAxisNumber { get; }
        ICollection<ISafetyAxis> Slaves { get; }

        IDoubleValueData Tolerance { get; }

        IEnumValueData Type { get; }

        #endregion Properties
    }
}
