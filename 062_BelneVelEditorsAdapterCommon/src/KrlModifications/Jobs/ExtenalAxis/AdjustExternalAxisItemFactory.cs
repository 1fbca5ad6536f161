/*
 * Builds the modification items for a list of movement statements. For each expression a movement
 * involves, it either wraps the resolved aggregate in an AdjustExternalAxisItem or, when none can
 * be resolved, yields an item carrying the reason. CreateItems materializes the lazy sequence, so
 * all items are constructed during that call.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.CoreUtil.Windows;
using BelneVel.Krl2.Contracts;

namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.ExtenalAxis
{
  public class AdjustExternalAxisItemFactory : IModificationItemFactory
  {
    readonly IList<IKrlMovementStatement> movements;
    readonly IDispatcher dispatcher;

    public AdjustExternalAxisItemFactory(IList<IKrlMovementStatement> movements, IDispatcher dispatcher)
    {
      this.movements = movements;
      this.dispatcher = dispatcher;
    }

    public IList<IModificationItem> CreateItems()
    {
      return ComputeItems(this.movements, this.dispatcher).ToList();
    }

    static IEnumerable<IModificationItem> ComputeItems(IList<IKrlMovementStatement> movements, IDispatcher dispatcher)
    {
      // An aggregate reached from several movements yields only one item, so its line is changed
      // once.
      HashSet<IKrlAggregate> handledAggregates = new HashSet<IKrlAggregate>();
      foreach (var movementStatement in movements)
      {
        foreach (var movementExpression in MovementLogic.GetInvolvedExpressions(movementStatement))
        {
          string unsupportedReason;
          var aggregate = MovementLogic.TryGetAggregate(movementExpression, out unsupportedReason);
          if (aggregate == null)
          {
            // Unresolvable expressions are not deduplicated; each one yields its own item.
            yield return new UnhandledTransformationItem(movementStatement, unsupportedReason);
          }
          else if (!handledAggregates.Contains(aggregate))
          {
            handledAggregates.Add(aggregate);
            yield return new AdjustExternalAxisItem(aggregate, dispatcher);
          }
        }
      }
    }
  }
}
