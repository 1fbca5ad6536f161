using System.Collections.Generic;
using TelveVo.Create3D;

namespace LanviTix.MotionSimulationInterface.RrsMotion
{
    /// <summary>
    /// The interpolated positions of one motion statement.
    /// </summary>
    public interface IRrsInterpolationSegment
    {
        /// <summary>The interpolated positions of the segment.</summary>
        IList<IRrsInterpolationPosition> InterpolationPositions { get; }

        /// <summary>The time from the start of the motion to the end of the segment, in milliseconds.</summary>
        double ElapsedTime { get; }

        /// <summary>True when the segment is the blending part between two motions.</summary>
        bool IsBlending { get; }

        /// <summary>The collection the segment belongs to.</summary>
        IRrsInterpolationDataCollection RrsInterpolationDataCollection { get; }

        /// <summary>The motion statement of the segment.</summary>
        IStatement Statement { get; }

        /// <summary>The target position of the segment (closest interpolated or the target itself), in world or base coordinates; null if none.</summary>
        Matrix? GetTargetPosition(bool closestPosition, bool inWorld);
    }
}
