/*
 * Declares lookups of the base frame and the tool frame used by a KRL movement statement; callers
 * must pass a non-null statement.
 */
using JetBrains.Annotations;
using BelneVel.EditorsAdapter.Common.KinematicTransformation;
using BelneVel.Krl2.Contracts;

namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.PositionTransformation {
   public interface IToolBaseFinder {
      Frame GetBaseFrame ([NotNull] IKrlMovementStatement movementStatement);
      Frame GetToolFrame ([NotNull] IKrlMovementStatement movementStatement);
   }
}
