using System;
using TelveVo.Create3D;
using TelveVo.Create3D.Rrs;

namespace LanviTix.MotionSimulationInterface.RrsMotion
{
    /// <summary>
    /// One interpolated position of a simulated path.
    /// </summary>
    public interface IRrsInterpolationPosition : ICloneable
    {
        /// <summary>The position (matrix).</summary>
        Matrix Position { get; }

        /// <summary>True for a position added again by rounding or interpolation.</summary>
        bool IsDuplicate { get; }

        /// <summary>Axis positions of the robot, if the controller sent joint data.</summary>
        RrsJointPositionType? JointPositionValue { get; }

        /// <summary>Cartesian robot position, if the controller sent Cartesian data.</summary>
        CartesianTarget? CartesianPosition { get; }

        /// <summary>The segment the position belongs to.</summary>
        IRrsInterpolationSegment InterpolationSegment { get; set; }

        /// <summary>The motion target the position leads to.</summary>
        IRrsMotionTarget MotionTarget { get; }

        /// <summary>The reference position of the target.</summary>
        Matrix ReferencePosition { get; }
    }
}
