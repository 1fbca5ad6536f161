/*
 * Places an assignment node according to its parent, checking six parent kinds in order. A
 * statement container gets a new Assignment through Add, and an existing Assignment is reused. A
 * Trigger, an IKrlAssignment list and a Command each receive a new Assignment in their own slot.
 * An Aggregate instead receives an AggregateComponent. Each new object is returned as the new
 * parent, and unmatched parents go to the base Transform.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    [Export(typeof(BaseModelTransformer))]
    [ModelTransformer(30844)]
    internal class ModelTransformerAssignStmt : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            IStatementContainer statementParent = parent as IStatementContainer;

            if (statementParent != null)
            {
                return statementParent.Add(new Assignment());
            }

            // Returning the existing Assignment lets a nested assignment node continue filling the
            // same object instead of creating another.
            if (parent is Assignment)
            {
                return parent;
            }

            Trigger triggerParent = parent as Trigger;

            if (triggerParent != null)
            {
                Assignment assignment = new Assignment();
                // This replaces any assignment the trigger already held.
                triggerParent.Assignment = assignment;
                return assignment;
            }

            Aggregate aggregateParent = parent as Aggregate;

            if (aggregateParent != null)
            {
                AggregateComponent aggregateComponent = new AggregateComponent(aggregateParent);
                aggregateParent.Components.Add(aggregateComponent);
                return aggregateComponent;
            }

            IList<IKrlAssignment> assignmentParent = parent as IList<IKrlAssignment>;

            if (assignmentParent != null)
            {
                Assignment assignment = new Assignment();
                // The new assignment is appended, so the list keeps assignments in the order their
                // nodes arrive.
                assignmentParent.Add(assignment);
                return assignment;
            }

            Command commandParent = parent as Command;

            if (commandParent != null)
            {
                commandParent.Statement = new Assignment();
                return commandParent.Statement;
            }


            return base.Transform(tree, parent);
        }
    }

}
