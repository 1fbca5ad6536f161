/*
 * Builds the modification items for a set of movements. For each movement that specifies a point,
 * each geometric expression it involves is resolved to an aggregate. An expression that cannot be
 * resolved becomes an unhandled item carrying the resolver's message. Each resolved aggregate
 * becomes one position item, using the tool and base frames of the first movement that reaches it.
 * The sequence is produced lazily and materialised by CreateItems, so every call creates a fresh
 * set of items.
 */
namespace BelneVel.EditorsAdapter.Common.KrlModifications.Jobs.PositionTransformation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common.KinematicTransformation;
    using JetBrains.Annotations;
    using Krl2.Contracts;
    using Krl2.Manipulation;

    internal class TransformPositionItemFactory : IModificationItemFactory
    {
        private readonly IList<IKrlMovementStatement> movements;
        private readonly IToolBaseFinder toolBaseFinder;

        public TransformPositionItemFactory([NotNull] IList<IKrlMovementStatement> movements, [NotNull] IToolBaseFinder toolBaseFinder)
        {
            if (movements == null)
            {
                throw new ArgumentNullException(nameof(movements));
            }

            if (toolBaseFinder == null)
            {
                throw new ArgumentNullException(nameof(toolBaseFinder));
            }

            this.movements = movements;
            this.toolBaseFinder = toolBaseFinder;
        }

        public IList<IModificationItem> CreateItems()
        {
            return ComputeItems(this.movements, this.toolBaseFinder).ToList();
        }

        private static IEnumerable<IModificationItem> ComputeItems(IList<IKrlMovementStatement> movements, IToolBaseFinder toolBaseFinder)
        {
            var handledAggregates = new HashSet<IKrlAggregate>();
            // Movements without a point have nothing to transform and produce no items at all.
            foreach (var movementStatement in movements.Where(x => !x.NoPointSpecified))
            {
                var expressions = MovementLogic.GetInvolvedExpressions(movementStatement);
                foreach (IKrlGeometricExpression expression in expressions)
                {
                    string logMessage;
                    IKrlAggregate aggregate = MovementLogic.TryGetAggregate(expression, out logMessage);
                    if (aggregate == null)
                    {
                        yield return new UnhandledTransformationItem(movementStatement, logMessage);
                        continue;
                    }

                    // An aggregate shared by several movements becomes one item; later movements
                    // that reference it are skipped, so their tool and base frames are never
                    // consulted.
                    if (!handledAggregates.Contains(aggregate))
                    {
                        handledAggregates.Add(aggregate);
                        var toolFrame = toolBaseFinder.GetToolFrame(movementStatement);
                        var baseFrame = toolBaseFinder.GetBaseFrame(movementStatement);
                        yield return new TransformPositionItem(movementStatement, aggregate, toolFrame, baseFrame);
                    }
                }
            }
        }
    }
}
