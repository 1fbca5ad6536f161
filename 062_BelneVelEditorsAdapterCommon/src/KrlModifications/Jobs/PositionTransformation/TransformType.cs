/*
 * Lists three cartesian move kinds: relative to tool, base or world.
 */
namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.PositionTransformation {
   public enum TransformType {
      MoveCartesianTool,
      MoveCartesianBase,
      MoveCartesianWorld
   }
}
