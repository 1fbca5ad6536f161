/*
 * Transforms a Cartesian position by a transformation frame, with optional tool and base frames.
 * CanTransform returns an execution instruction for the same inputs.
 */
using JetBrains.Annotations;

namespace BelneVel.EditorsAdapter.Common.KinematicTransformation
{
  public interface IPositionTransformation
  {
    CartesianPosition Transform(CartesianPosition originalPosition, Frame transformationFrame, [CanBeNull] Frame toolFrame, [CanBeNull] Frame baseFrame);

    ExecutionInstruction CanTransform(CartesianPosition originalPosition, Frame transformationFrame, [CanBeNull] Frame toolFrame, [CanBeNull] Frame baseFrame);
  }
}
