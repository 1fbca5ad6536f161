using BelneVel.Atoms.KinematicMachine;
using BelneVel.MadaConfiguration.KrcTypes;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// KRC per-axis parameters. Several summaries give ranges the types do not enforce:
    /// BrakeTestAxisVel is 1 to 5 percent and BrakeTestTravAngle is 5 to 30 degrees, both held as
    /// doubles. The Mames summary states the value matters only for axes of axis type 1.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
        Justification = "Interface mit vielen property Definitionen ist ok")]
    public interface IKinematicNodeParametersKrc : IKinematicNodeParameters, IParameters
    {
        /// <summary>
        /// Gets AccelerationEcoReduction.
        /// </summary>
        IProperty<int> AccelerationEcoReduction { get; }

        /// <summary>
        /// Adjustment velocity as a double; its unit is not carried by the type.
        /// </summary>
        IProperty<double> AdjustmentVelocity { get; }

        /// <summary>
        /// ApoDistancePtp is the tolerance range for concluding motion in points
        /// </summary>
        IProperty<double> ApoDistancePtp { get; }

        /// <summary>
        /// Gets the asynchronous motion elimination flag.
        /// </summary>
        IProperty<bool> AsyncT1Fast { get; }

        /// <summary>
        /// Gets axisCouplings.
        /// </summary>
        IProperty<IEnumerable<IAxisCouplingConnection>> AxisCouplings { get; }

        /// <summary>
        /// The parameter Achse_Richtung shows shows the direction of the axis.
        /// This relation also applies during the mastering movements: the parameter Achse_Richtung 
        /// is converted correspondingly as from mastering :  Mastering_Richtung * Achse_Richtung or Achse_Richtung
        /// </summary>
        IProperty<Direction> AxisDirection { get; }

        /// <summary>
        /// Gets axisJerk.
        /// </summary>
        IProperty<double> AxisJerk { get; }

        /// <summary>
        /// Gets BrakeTestActivated.
        /// </summary>
        IProperty<bool> BrakeTestActivated { get; }

        /// <summary>
        /// Gets BrakeTestAxisVel. Percentage range between 1 and 5%.
        /// </summary>
        IProperty<double> BrakeTestAxisVel { get; }

        /// <summary>
        /// Gets BrakeTestTravAngle. Motion angle for shut down braking test in degree [°]. Between 5 and 30°.
        /// </summary>
        IProperty<double> BrakeTestTravAngle { get; }

        /// <summary>
        /// Whether the axis can be decoupled.
        /// </summary>
        IProperty<bool> DecouplingPossible { get; }

        /// <summary>
        /// Dynamic model data for the axis, kept as a string.
        /// </summary>
        IProperty<string> DynamicModelData { get; }

        /// <summary>
        /// Gets EmergencyStopGearTorque.
        /// </summary>
        IProperty<double> EmergencyStopGearTorque { get; }

        #region Encoder

        /// <summary>
        /// Encoder specific data. Encoder type selector can be count as an index into a table of encoder types as it is sent to the encoder by GEO in frame mode 000 
        /// </summary>
        IProperty<EncoderData> EncoderData { get; }

        #endregion Encoder

        /// <summary>
        /// Gets axis point-to-point motion (PTP motion) as well as during linear movements jerk (ind. axes).
        /// </summary>
        IProperty<double> JerkMa { get; }

        /// <summary>
        /// Whether jogging this axis is possible.
        /// </summary>
        IProperty<bool> JoggingPossible { get; }

        /// <summary>
        /// Reference position for turns defined in the Robo. The number of Mames4 has meaning, only on turns (i.e. axes with axis_type 1)
        /// </summary>
        IProperty<double> Mames { get; }

        /// <summary>
        /// Gets the direction of the mastering.
        /// </summary>
        IProperty<Direction> MasteringDirection { get; }

        /// <summary>
        /// Gets masteringSequence.
        /// </summary>
        IProperty<int> MasteringSequence { get; }

        /// <summary>
        /// Maximum adjustment distance as a double.
        /// </summary>
        IProperty<double> MaximumAdjustmentDistance { get; }

        /// <summary>
        /// Maximum speed factor as a double.
        /// </summary>
        IProperty<double> MaximumSpeedFactor { get; }

        /// <summary>
        /// Whether the axis is model controlled.
        /// </summary>
        IProperty<bool> ModelControlled { get; }

        /// <summary>
        /// Motor-to-axis gear ratio, typed as Fra rather than a single number.
        /// </summary>
        IProperty<Fra> MotorAxisGearRatio { get; }

        /// <summary>
        /// Whether the axis moves asynchronously.
        /// </summary>
        IProperty<bool> MoveAsynchronously { get; }

        /// <summary>
        /// Nominal axis velocity.
        /// </summary>
        IProperty<double> NominalVelocity { get; }

        /// <summary>
        /// Positioning time as an integer.
        /// </summary>
        IProperty<int> PositioningTime { get; }

        /// <summary>
        /// Positioning window as a double.
        /// </summary>
        IProperty<double> PositioningWindow { get; }

        #region RampStop

        /// <summary>
        /// Ramp stop group number of the axis.
        /// </summary>
        IProperty<int> RampStopGroup { get; }

        #endregion RampStop

        /// <summary>
        /// Acceleration reduction value as an integer.
        /// </summary>
        IProperty<int> RedAccAxc { get; }

        /// <summary>
        /// Acceleration reduction value as an integer.
        /// </summary>
        IProperty<int> RedAccEmx { get; }

        /// <summary>
        /// Gets ReducedAccelerationOverride.
        /// </summary>
        IProperty<int> ReducedAccelerationOverride { get; }

        /// <summary>
        /// Velocity reduction value as an integer.
        /// </summary>
        IProperty<int> RedVelAxc { get; }

        /// <summary>
        /// RotationSpeedLimit indicates the limit value during rotational axis. Be sure this value is not exceeded during initiation.
        /// </summary>
        IProperty<double> RotationSpeedLimit { get; }

        /// <summary>
        /// Gets SensorSimulation.
        /// </summary>
        IProperty<bool> SensorSimulation { get; }

        /// <summary>
        /// Gets SpinParameters.
        /// </summary>
        IProperty<Spin> SpinParameters { get; }

        /// <summary>
        /// Velocity tolerance used for standstill.
        /// </summary>
        IProperty<double> StandstillVelocityTolerance { get; }

        /// <summary>
        /// Gets StepDistance.
        /// </summary>
        IProperty<double> StepDistance { get; }

        /// <summary>
        /// VelMotMon is a time constant to check a motor failure, if the set value derrives from the act value without stopping the axis minus one second.
        /// </summary>
        IProperty<int> VelMotMon { get; }

        /// <summary>
        /// CP velocity in T1, kept as an integer.
        /// </summary>
        IProperty<int> VelocityCpInT1 { get; }

        /// <summary>
        /// Gets VelocityEcoReduction.
        /// </summary>
        IProperty<int> VelocityEcoReduction { get; }
    }
}
