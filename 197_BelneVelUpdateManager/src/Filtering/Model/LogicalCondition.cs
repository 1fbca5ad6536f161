/*
 * Combines child conditions with Not, Or or And in two ways: as a yes/no test on one rollout job,
 * and as a filter over a list of targets. The operator and the children are fixed at construction.
 * Evaluate and Apply switch on the same operator, and both throw ArgumentOutOfRangeException for
 * any other value.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Update.Core;
using BelneVel.UpdateManager.Filtering.Model.Filterers;
using BelneVel.UpdateManager.MainWindow.ViewModel;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;

namespace BelneVel.UpdateManager.Filtering.Model
{
    public class LogicalCondition : ICondition
    {
        private readonly LogicalOperators logicalOperator;
        private readonly IReadOnlyCollection<ICondition> children;

        /// <summary>
        /// The params array is stored as given. Not expects exactly one child, because Single
        /// throws when there are zero or several.
        /// </summary>
        public LogicalCondition(LogicalOperators logicalOperator, params ICondition[] children)
        {
            this.logicalOperator = logicalOperator;
            this.children = children;
        }

        public bool Evaluate(RolloutJobViewModel rolloutJob)
        {
            switch (logicalOperator)
            {
                case LogicalOperators.Not:
                    return !children.Single().Evaluate(rolloutJob);
                case LogicalOperators.Or:
                    // Any stops at the first child that returns true, so later children are not
                    // evaluated. With no children, Or yields false and And (All) yields true.
                    return children.Any(x => x.Evaluate(rolloutJob));
                case LogicalOperators.And:
                    return children.All(x => x.Evaluate(rolloutJob));
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// And keeps the controllers every child keeps, Or those any child keeps, Not those its one
        /// child drops; the order of the given list is kept.
        /// </summary>
        public IEnumerable<TargetViewModel> Apply(IEnumerable<TargetViewModel> list)
        {
            // The input is materialized once, so every child filters the same list and the final
            // Where keeps the input order.
            var controllers = list.ToList();
            switch (logicalOperator)
            {
                case LogicalOperators.Not:
                    // Not keeps what its child drops. For example, list [A, B, C] with a child
                    // that keeps [B] gives [A, C].
                    var kept = new HashSet<TargetViewModel>(children.Single().Apply(controllers));
                    return controllers.Where(x => !kept.Contains(x)).ToList();
                case LogicalOperators.Or:
                    // Duplicates kept by several children collapse in the set. The result follows
                    // the input order, not the order of the children.
                    var any = new HashSet<TargetViewModel>(children.SelectMany(x => x.Apply(controllers)));
                    return controllers.Where(any.Contains).ToList();
                case LogicalOperators.And:
                    IEnumerable<TargetViewModel> result = controllers;
                    foreach (var child in children)
                    {
                        // Each child filters the previous child's output, and ToList fixes every
                        // step. With no children the list comes back unchanged.
                        result = child.Apply(result).ToList();
                    }

                    return result;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        public LogicalOperators LogicalOperator => logicalOperator;
    }
}
