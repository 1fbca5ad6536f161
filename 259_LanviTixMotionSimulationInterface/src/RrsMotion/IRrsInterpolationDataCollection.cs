using System.Collections.Generic;
using TelveVo.Create3D;

namespace LanviTix.MotionSimulationInterface.RrsMotion
{
    /// <summary>
    /// The interpolated path of a simulation run, in segments (one per motion statement).
    /// </summary>
    public interface IRrsInterpolationDataCollection
    {
        /// <summary>Messages of the run (errors); empty when the run completed.</summary>
        IList<string> Messages { get; }

        /// <summary>The path segments in the order they were run.</summary>
        IList<IRrsInterpolationSegment> InterpolationSegments { get; }

        /// <summary>All interpolated positions of the path in world coordinates.</summary>
        IList<IPosition> InterpolationPositionsInWorld { get; }

        /// <summary>True when the run did not complete.</summary>
        bool IsFailed { get; }

        /// <summary>How the run ended.</summary>
        SimulationRunStatus ErrorStatus { get; }

        /// <summary>The controller of the robot the path was simulated for.</summary>
        IRobotController RobotController { get; }

        /// <summary>The statement of each motion target id sent to the controller.</summary>
        Dictionary<int, IStatement> TargetIdToStatementMap { get; }
    }
}
