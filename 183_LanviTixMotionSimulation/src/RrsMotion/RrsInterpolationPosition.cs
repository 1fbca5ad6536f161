using LanviTix.ProgrammingCore.Conversion;
using TelveVo.Create3D;
using TelveVo.Create3D.Rrs;
using BelneVel.KrlInterpreter.MotionExecution.Commands;
using LanviTix.MotionSimulationInterface.RrsMotion;

namespace LanviTix.MotionSimulation.RrsMotion
{
  /// <summary>
  /// Converts and manages data points from the Robot Runtime
  /// </summary>
  public class RrsInterpolationPosition : IRrsInterpolationPosition
  {
    /// <inheritdoc />
    public object Clone()
    {
      // A clone is always marked as a duplicate, so copies added to pad rounding or interpolation
      // can be told apart from the points the runtime delivered. InterpolationSegment,
      // MotionTarget and ReferencePosition are not carried over. The segment setter links the
      // clone again when it is put into a list.
      return new RrsInterpolationPosition
      {
        Position = Position,
        Base = Base,
        Tool = Tool,
        CartesianPosition = CartesianPosition,
        JointPositionValue = JointPositionValue,
        ElapsedTime = ElapsedTime,
        IsDuplicate = true,
      };
    }

    /// <inheritdoc />
    public Matrix Position { get; set; }
    
    /// <summary>
    /// Position that has been added multiple times because the rounding or interpolation logic needs to add a value.
    /// </summary>
    public bool IsDuplicate { get; set; }

    /// <summary>
    /// Axis positions of the robot in degrees, as seen from the tip as defined by A1 to A6
    /// </summary>
    /// <remarks>
    /// Should either have a <see cref="JointPositionValue"/> or a <see cref="CartesianPosition"/>.
    /// </remarks>
    public RrsJointPositionType? JointPositionValue { get; set; }

    /// <summary>
    /// Robot position in degrees or millimeters with a <see cref="CartesianTarget"/>, including the final tip orientation in world coordinates
    /// </summary>
    /// <remarks>
    /// Should either have a <see cref="JointPositionValue"/> or a <see cref="CartesianPosition"/>.
    /// </remarks>
    public CartesianTarget? CartesianPosition { get; set; }

    /// <summary>
    /// The time elapsed in milliseconds from the start of the motion to this data point, considering the acceleration
    /// </summary>
    public double ElapsedTime { get; set; }

    /// <inheritdoc />
    public IRobotFrame Base { get; set; }

    /// <inheritdoc />
    public IRobotFrame Tool { get; set; }

    /// <inheritdoc />
    public IRrsInterpolationSegment InterpolationSegment { get; set; }

    /// <summary>
    /// Target related to this point. Suppressed during the interpolation and recalculation of the positions.
    /// Only used during creating the positions form the Rrs Points.
    /// </summary>
    [RobotSimInternalUse]
    public IRrsMotionTarget MotionTarget { get; [RobotSimInternalUse] internal set; }

    /// <summary>
    /// Position of the motion target before recalculation.
    /// </summary>
    public Matrix ReferencePosition { get; [RobotSimInternalUse] internal set; }

    /// <summary>
    /// Changes the <see cref="Base"/> in <see cref="Position"/> and the <see cref="CartesianPosition"/>.
    /// </summary>
    /// <param name="targetBase">Target base to change to.</param>
    /// <param name="robotController">Robot controller to compute in world coordinates.</param>
    public void ChangeBase(IRobotFrame targetBase, IRobotController robotController)
    {
      // Reference comparison. If the base is already the target, the Cartesian target is not
      // rebuilt.
      if (Base == targetBase)
      {
        return;
      }
      // A null base stands for the robot's own origin, expressed in simulation world coordinates.
      // Position is taken to be in world coordinates, so inverse(base) * Position gives the pose
      // relative to the new base. For example, a base at world x=100 and a Position at world x=150
      // give a local x of 50.
      Matrix fromBase = targetBase == null ? Matrix.Identity.ToSimWorld(robotController) : targetBase.TransformationInWorld;
      if (CartesianPosition.HasValue)
      {
        // Joint-only points carry no Cartesian target, so only Base changes for them. Position is
        // left in world coordinates either way.
        CartesianPosition = new CartesianTarget(
          CartesianPosition.Value,
          fromBase.Inverse() * Position);
      }
      Base = targetBase;
    }
  }
}
