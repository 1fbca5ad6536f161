/*
 * Holds per-axis settings; IMachineDatParts.GetParametersForAxis returns this type for either a
 * kinematic node or an axis index. Every member is a settable property, so an instance is a
 * mutable set of values, and the interface places no range limits on any of them.
 */
namespace BelneVel.MadaConfiguration.Interfaces
{
    using System.Collections.Generic;
    using Atoms.KinematicMachine;
    using KrcTypes;
    using Model;

    /// <summary>
    /// Defines the axis parameters in additional to the <see cref="IMachineDatAxis"/>
    /// </summary>
    public interface IMachineDatAxisParameters
    {
        /// <summary>
        /// Nullable, unlike the other reduction factors, so a missing eco reduction stays distinct
        /// from a value of 0.
        /// </summary>
        int? AccelerationEcoReduction { get; set; }

        int AccelerationRampReductionFactor { get; set; }

        /// <summary>
        /// A bool here, while IMachineDatModel.AsyncT1Fast is an int, so values need converting
        /// between the two.
        /// </summary>
        bool AsyncT1Fast { get; set; }

        int AxialAccelerationReductionFactor { get; set; }

        int AxialVelocityReductionFactor { get; set; }

        /// <summary>
        /// Typed as IEnumerable, so couplings cannot be added in place; assign a new sequence
        /// instead.
        /// </summary>
        IEnumerable<AxisCoupling> AxisCouplings { get; set; }

        bool AxisIsSimulated { get; set; }

        double AxisJerk { get; set; }

        double AxisSpecificIncrement { get; set; }

        AxisTypeEnum AxisType { get; set; }

        Direction CalibrationDirection { get; set; }

        double CommandRationalSpeedLimit { get; set; }

        bool ExtAxisOnlyBeMovedAsynchron { get; set; }

        double GVelCal { get; set; }

        /// <summary>
        /// HomePositions and HomePositionTolerances are separate arrays with no declared length,
        /// and nothing here ties their lengths together.
        /// </summary>
        double[] HomePositions { get; set; }

        double[] HomePositionTolerances { get; set; }

        double JerkMa { get; set; }

        bool JoggingPossible { get; set; }

        double Mame { get; set; }

        int MasteringSequence { get; set; }

        double MasteringVelocity { get; set; }

        double MaximumApproximationDistance { get; set; }

        double MaximumMasteringDistance { get; set; }

        Fra MotorAxisGearRatio { get; set; }

        double NegativeSoftEndSwitch { get; set; }

        double NominalMotorVelocity { get; set; }

        int PositioningTime { get; set; }

        double PositioningWindow { get; set; }

        double PositiveSoftEndSwitch { get; set; }

        int RedAccEmx { get; set; }

        Direction RotationDirection { get; set; }

        Spin SpindelParameters { get; set; }

        double StandstillDetectionVelTolerance { get; set; }

        TrpSpin TrapezParameters { get; set; }

        int VelCpt1Ma { get; set; }

        double VelFilt { get; set; }

        int VelMotMon { get; set; }

        /// <summary>
        /// Nullable like AccelerationEcoReduction, so null means no value rather than 0.
        /// </summary>
        int? VelocityEcoReduction { get; set; }

        /// <summary>
        /// The negative and positive workspace limits are separate arrays of unspecified length.
        /// </summary>
        double[] WorkspaceNegativePositions { get; set; }

        double[] WorkspacePositivePositions { get; set; }
    }
}
