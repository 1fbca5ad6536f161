/*
 * Extends the project's drive with the axis, node, ramp stop and simulation data the safety
 * configuration reads. Through its base interfaces, a drive is also a named domain object that
 * raises property changes.
 */
namespace BelneVel.SafetyConfig.Interfaces
{
    using System.ComponentModel;
    using Syritia.ObjectStore.DomainObjects;
    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.Atoms.KinematicMachine;

    /// <summary>
    /// A drive as seen by the safety configuration.
    /// </summary>
    public interface ISafetyDrive : IDrive, INamedDomainObject, IDomainObject, INotifyPropertyChanged, IProductData
    {
        int AxisIndex { get; }

        bool AxisIsExternal { get; }

        string AxisName { get; }

        AxisTypeEnum AxisType { get; }

        uint DriveNumberInController { get; }

        string CouplingGroupId { get; }

        bool DecouplingPossible { get; }

        int DriveNumber { get; }

        string MachineName { get; }

        double MaxSpeedMotor { get; }

        /// <summary>
        /// Returns another ISafetyDrive, so related drives can be followed through this interface
        /// alone.
        /// </summary>
        ISafetyDrive NodeMasterDrive { get; }

        uint NodeNumber { get; }

        bool RampStopApproved { get; }

        int RampStopGroup { get; }

        double RampStopTime { get; }

        DriveSimulationMode SimulationMode { get; }

        SlaveType SlaveType { get; }

        /// <summary>
        /// The only settable member here, separate from the read-only DriveNumber and
        /// DriveNumberInController.
        /// </summary>
        uint UsedDriveNumber { get; set; }
    }
}
