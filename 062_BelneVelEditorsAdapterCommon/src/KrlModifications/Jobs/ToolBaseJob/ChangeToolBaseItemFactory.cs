/*
 * Builds the items a tool/base change shows, walking the motions that name a point in their given
 * order. For each motion the frame data comes first, then every aggregate its expressions refer
 * to. An expression whose aggregate cannot be found yields an UnhandledTransformationItem carrying
 * the reason instead.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.PositionTransformation;
using BelneVel.Krl2.Contracts;

namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.ToolBaseJob {
   /// <summary>
   /// One item per frame data (tool and base numbers) and one per point of the selected motions, each aggregate
   /// once; expressions without a point aggregate give an item with the reason.
   /// </summary>
   public class ChangeToolBaseItemFactory : IModificationItemFactory {
      private readonly IList<IKrlMovementStatement> movements;
      private readonly ToolBaseFinder toolBaseFinder;

      public ChangeToolBaseItemFactory(IList<IKrlMovementStatement> movements, ToolBaseFinder toolBaseFinder) {
         this.movements = movements;
         this.toolBaseFinder = toolBaseFinder;
      }

      public IList<IModificationItem> CreateItems() {
         return this.ComputeItems().ToList();
      }

      private IEnumerable<IModificationItem> ComputeItems() {
         // Shared by frame data and point aggregates, so an aggregate used by several motions gets
         // one item only, built with the tool and base of the first motion that used it.
         var handledAggregates = new HashSet<IKrlAggregate>();
         foreach (var movementStatement in this.movements.Where(m => !m.NoPointSpecified)) {
            var toolFrame = this.toolBaseFinder.GetToolFrame(movementStatement);
            var baseFrame = this.toolBaseFinder.GetBaseFrame(movementStatement);

            var frameData = this.toolBaseFinder.GetFrameData(movementStatement);
            // The true flag marks this item as frame data; point aggregates below pass false.
            if (frameData != null && handledAggregates.Add(frameData)) {
               yield return new ChangeToolBaseItem(frameData, true, toolFrame, baseFrame);
            }

            foreach (var expression in MovementLogic.GetInvolvedExpressions(movementStatement)) {
               string reason;
               var aggregate = MovementLogic.TryGetAggregate(expression, out reason);
               if (aggregate == null) {
                  // Unresolved expressions are not deduplicated, so one motion with two such
                  // expressions gives two items.
                  yield return new UnhandledTransformationItem(movementStatement, reason);
               }
               else if (handledAggregates.Add(aggregate)) {
                  yield return new ChangeToolBaseItem(aggregate, false, toolFrame, baseFrame);
               }
            }
         }
      }
   }
}
