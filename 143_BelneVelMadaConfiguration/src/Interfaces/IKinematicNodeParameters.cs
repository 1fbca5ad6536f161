using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// Per-axis parameter set shared by all controllers. The rotation and software bounds are
    /// separate lower and upper doubles; nothing in the type makes lower stay below upper.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
        Justification = "Interface mit vielen property Definitionen ist ok")]
    public interface IKinematicNodeParameters : IParameters
    {
        /// <summary>
        /// Axis type as an enum from the kinematic machine model.
        /// </summary>
        IProperty<AxisTypeEnum> AxisType { get; }

        /// <summary>
        /// Gets CouplingGroupId.
        /// </summary>
        IProperty<string> CouplingGroupId { get; }

        /// <summary>
        /// Gets the side of drive.
        /// </summary>
        IProperty<bool> DriveSide { get; }

        /// <summary>
        /// Gets emiInterfaceEnabled.
        /// </summary>
        IProperty<bool> EmiInterfaceEnabled { get; }

        /// <summary>
        /// Gets forwardMastering.
        /// </summary>
        IProperty<bool> ForwardMastering { get; }

        /// <summary>
        /// Home positions of the axis, one node per position.
        /// </summary>
        IPropertiesNodeList<IAxisHomePosition> HomePositions { get; }

        /// <summary>
        /// Gets interpolator.
        /// </summary>
        IProperty<string> Interpolator { get; }

        /// <summary>
        /// Whether the interpolator is simulated for this axis.
        /// </summary>
        IProperty<bool> InterpolatorSimulation { get; }

        /// <summary>
        /// Gets PositionTrackerRequired.
        /// </summary>
        IProperty<bool> PositionTrackerRequired { get; }

        /// <summary>
        /// Lower rotation limit, paired with RotationLimitUpper.
        /// </summary>
        IProperty<double> RotationLimitLower { get; }

        /// <summary>
        /// Upper rotation limit, paired with RotationLimitLower.
        /// </summary>
        IProperty<double> RotationLimitUpper { get; }

        /// <summary>
        /// Gets SoftwareBoundLower.
        /// </summary>
        IProperty<double> SoftwareBoundLower { get; }

        /// <summary>
        /// Gets SoftwareBoundUpper.
        /// </summary>
        IProperty<double> SoftwareBoundUpper { get; }

        /// <summary>
        /// Workspace ranges of this axis, one node per range.
        /// </summary>
        IPropertiesNodeList<IAxisWorkspaceRange> WorkspaceRanges { get; }
    }
}
