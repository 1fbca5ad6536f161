/*
 * Declares a changeable item that is updated with new tool data and base data together.
 */
namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.ToolBaseJob {
   using KinematicTransformation;

   public interface IToolBaseModificationItem : IModificationItemWithChange {
      void Update (ToolBaseData toolData, ToolBaseData baseData);
   }
}
