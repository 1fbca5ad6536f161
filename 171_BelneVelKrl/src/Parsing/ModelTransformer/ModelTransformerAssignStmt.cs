/*
 * Creates or reuses an assignment-like object for the parent kind and returns it so child nodes
 * can fill in the target and value.
 */
using System.Collections.Generic;
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerAssignStmt : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            // The parent is tested as a statement container first, so a parent that is also one of
            // the later types is handled here.
            var statementContainer = parent as IStatementContainer;
            if (statementContainer != null)
            {
                var assignStmt = new Assignment();
                statementContainer.AddStatement(assignStmt);
                return assignStmt;
            }

            // A nested assign node under an Assignment reuses that assignment, so no second object
            // is created.
            if (parent is Assignment)
                return parent;

            var trigger = parent as Trigger;
            if (trigger != null)
            {
                var assignment = new Assignment();
                trigger.Assignment = assignment;
                return assignment;
            }

            // Inside an Aggregate, an AggregateComponent is created instead of an Assignment and
            // is added to the component list.
            var aggregate = parent as Aggregate;
            if (aggregate != null)
            {
                var assignment = new AggregateComponent();
                aggregate.Components.Add(assignment);
                return assignment;
            }

            // Only an exact List<Assignment> parent matches this cast; other collection types fall
            // through to the error.
            var assignments = parent as List<Assignment>;
            if (assignments != null)
            {
                var assignment = new Assignment();
                assignments.Add(assignment);
                return assignment;
            }

            return base.Transform(tree, parent);
        }
    }
}
