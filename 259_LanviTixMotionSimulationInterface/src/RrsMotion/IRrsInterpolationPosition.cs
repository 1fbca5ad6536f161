using System;
using TelveVo.Create3D;
using TelveVo.Create3D.Rrs;

namespace LanviTix.MotionSimulationInterface.RrsMotion
{
    /// <summary>
    /// One interpolated position of a simulated path (its matrix is the host position's <see cref="IPosition.Position"/>).
    /// </summary>
    public interface IRrsInterpolationPosition : ICloneable, IPosition
    {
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

        /// <summary>Time since the start of the motion at which the position is reached.</summary>
        double ElapsedTime { get; }

        /// <summary>The base the position is expressed in (null: the robot's own origin).</summary>
        IRobotFrame Base { get; }

        /// <summary>The tool the position is reached with.</summary>
        IRobotFrame Tool { get; }
    }
}
