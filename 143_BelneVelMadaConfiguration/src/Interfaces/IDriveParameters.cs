using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// Drive parameter set shared by all controller types; controller-specific drive values live in
    /// derived interfaces such as IDriveParametersKrc. The complexity suppression only reflects the
    /// long property list. Type, SlaveType and MotionDriverSimulation are typed with enums from the
    /// kinematic machine model, so their allowed values are fixed by those enums rather than by
    /// free text. Reversion is documented as inverting motor movement against the kinematic
    /// coordinates when true, so flipping it reverses the physical motor direction for that drive.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
        Justification = "Interface mit vielen property Definitionen ist ok")]
    public interface IDriveParameters : IParameters
    {
        /// <summary>
        /// Gets extTorqueOfInertia.
        /// </summary>
        IProperty<double> ExtTorqueOfInertia { get; }

        /// <summary>
        /// Gets mamimum energy value.
        /// </summary>
        IProperty<double> MaximalEnergy { get; }

        /// <summary>
        /// Gets rampUpTimeUnderLoad.
        /// </summary>
        IProperty<double> RampUpTimeUnderLoad { get; }

        /// <summary>
        /// Gets rampStopTime.
        /// </summary>
        IProperty<double> RampStopTime { get; }

        /// <summary>
        /// Gets RampStopTimeWithBrake.
        /// </summary>
        IProperty<double> RampStopTimeWithBrake { get; }

        /// <summary>
        /// Gets SwbTrqFactor.
        /// </summary>
        IProperty<double> SwbTrqFactor { get; }

        /// <summary>
        /// Gets Continuous Current.
        /// </summary>
        IProperty<double> ContinuousCurrent { get; }

        /// <summary>
        /// Gets continuous Current Time.
        /// </summary>
        IProperty<double> ContinuousCurrentTime { get; }

        /// <summary>
        /// Gets axis type.
        /// </summary>
        IProperty<AxisTypeExecution> Type { get; }

        /// <summary>
        /// Gets slave type.
        /// </summary>
        IProperty<SlaveType> SlaveType { get; }

        /// <summary>
        /// Gets speed lag.
        /// </summary>
        IProperty<double> SpeedLag { get; }

        /// <summary>
        /// Gets torque ratio.
        /// </summary>
        IProperty<double> TorqueRatio { get; }

        /// <summary>
        /// Gets position lag.
        /// </summary>
        IProperty<double> PositionLag { get; }

        /// <summary>
        /// Gets Tensioning.
        /// </summary>
        IProperty<double> Tensioning { get; }

        /// <summary>
        /// Gets rotation direction, if false motor movement is to be adjusted according to the 
        /// standard setting: the kinematic coordinates. 
        /// If true motor movement is to be adjusted inversely to kinematic coordinates.
        /// </summary>
        IProperty<bool> Reversion { get; }

        /// <summary>
        /// Gets motionDriverSimulation.
        /// </summary>
        IProperty<DriveSimulationMode> MotionDriverSimulation { get; }

        /// <summary>
        /// Gets masteringType.
        /// </summary>
        IProperty<string> MasteringType { get; }

        /// <summary>
        /// Gets KtCharacteristic.
        /// </summary>
        IProperty<bool> KtCharacteristic { get; }
    }
}
