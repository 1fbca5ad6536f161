/*
 * Groups interpolation positions into a segment and keeps each position's back-reference to its
 * segment in step with the list. GetTargetPosition walks the positions and, for the last distinct
 * motion target found, returns either its reference position or the interpolated point nearest to
 * it, optionally converted to world coordinates.
 */
using BelneVel.CoreUtil.Attributes;
using LanviTix.MotionSimulationInterface.RrsMotion;
using System.Collections.Generic;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using BelneVel.KrlInterpreter.MotionExecution.Commands;
using LanviTix.ProgrammingCore.Conversion;

namespace LanviTix.MotionSimulation.RrsMotion
{
  /// <summary>
  /// Contains a motion target with the calculated <see cref="IRrsInterpolationPosition"/>s.
  /// </summary>
  public class RrsInterpolationSegment : IRrsInterpolationSegment
  {
    private IList<IRrsInterpolationPosition> interpolationPositions;
    /// <inheritdoc />
    public IList<IRrsInterpolationPosition> InterpolationPositions
    {
      get => interpolationPositions;
      [RobotSimInternalUse]
      set
      {
        // Old positions are detached before the new ones attach, so a position present in both
        // lists still ends up pointing to this segment.
        if (interpolationPositions != null)
        {
          interpolationPositions.ForEach(x => x.InterpolationSegment = null);
        }

        interpolationPositions = value;

        if (interpolationPositions != null)
        {
          interpolationPositions.ForEach(x => x.InterpolationSegment = this);
        }
      }
    }

    /// <inheritdoc />
    public bool IsBlending { get; [RobotSimInternalUse] internal set; }

    /// <inheritdoc />
    public double ElapsedTime { get; [RobotSimInternalUse] internal set; }

    /// <summary>
    /// Reference to the calculated query to create this segment.
    /// </summary>
    public IRrsInterpolationDataCollection RrsInterpolationDataCollection { get; [RobotSimInternalUse] internal set; }

    /// <inheritdoc />
    public Matrix? GetTargetPosition(bool closestPosition, bool inWorld)
    {
      Matrix? retMatrix = null;
      IRrsMotionTarget lastMotionTarget = null;
      InterpolationPositions.ForEach(y =>
      {
        IRrsMotionTarget currentMotionTarget = y.MotionTarget;
        // Only a change of motion target updates retMatrix, so targets A, A, B yield B's result;
        // leading positions with a null target are skipped.
        if (currentMotionTarget != lastMotionTarget)
        {
          if (closestPosition)
          {
            retMatrix = GetClosestPosition(InterpolationPositions, y.ReferencePosition);
          }
          else
          {
            retMatrix = y.ReferencePosition;
          }
          lastMotionTarget = currentMotionTarget;
        }
      });
      if (retMatrix.HasValue && inWorld)
      {
        // World conversion goes through the robot controller of RrsInterpolationDataCollection,
        // which must be set.
        retMatrix = retMatrix.Value.ToSimWorld(RrsInterpolationDataCollection.RobotController);
      }
      return retMatrix;
    }

    /// <inheritdoc />
    [RobotSimInternalUse]
    public IList<string> Messages { get; internal set; } = new List<string>();

    /// <inheritdoc />
    public IStatement Statement { get; [RobotSimInternalUse]internal set; }

    private Matrix GetClosestPosition(IList<IRrsInterpolationPosition> positions, Matrix referencePosition)
    {
      Matrix foundPosition = referencePosition;
      if (positions == null)
      {
        return foundPosition;
      }
      double lastDistance = double.MaxValue;
      positions.ForEach(x =>
      {
        // Only the translation parts are compared; with the strict comparison, the first of
        // equally near points wins.
        double distance = System.Math.Abs((x.Position.GetP() - referencePosition.GetP()).Length);
        if (lastDistance > distance)
        {
          // The nearest point's Cartesian target matrix is returned, so that point needs a
          // CartesianPosition.
          foundPosition = x.CartesianPosition.Value.TargetMatrix;
          lastDistance = distance;
        }
      });
      return foundPosition;
    }
  }
}
