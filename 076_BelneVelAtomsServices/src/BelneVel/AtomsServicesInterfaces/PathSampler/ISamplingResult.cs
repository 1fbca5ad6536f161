using System.Collections.Generic;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.AtomsServicesInterfaces.PathSampler
{
    /// <summary>
    /// Interface for sampled motions.
    /// </summary>
    /// <remarks>Holds all sampling information necessary.</remarks>
    public interface ISamplingResult
    {
        /// <summary>
        /// Gets the position of the axes.
        /// </summary>
        /// <value>
        /// The axes' positions.
        /// </value>
        /// <remarks>Holds the axes positions of the kinematic machine.</remarks>
        Dictionary<IKinematicNode, double> AxisPositions { get; }

        /// <summary>
        /// Gets the logical position.
        /// </summary>
        /// <value>The logical position.</value>
        double LogicalPosition { get; }

        /// <summary>
        /// Gets the geometric position.
        /// </summary>
        /// <value>The geometric position.</value>
        /// <remarks>Will only be set if no ptp sampling was used.</remarks>
        Frame GeometricPosition { get; }

        /// <summary>
        /// Gets the joints position.
        /// </summary>
        /// <value>The joints position.</value>
        [System.Obsolete("If position is ptp, the axes are saved in AxisPositions now. Will be remove in 3.0.")]
        JointPosition[] JointsPosition { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is PTP sampling.
        /// </summary>
        /// <value><c>true</c> if this instance is PTP sampling; otherwise, <c>false</c>.</value>
        bool IsPTPSampling { get; }
    }
}
