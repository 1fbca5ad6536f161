namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    using Antlr.Runtime.Tree;
    using BelneVel.Krl2.Interfaces;
    using BelneVel.Krl2.ObjectModel;

    /// <summary>
    /// Handles chained assignments: each extra target becomes a new Assignment linked to the end of
    /// the existing chain.
    /// </summary>
    internal class ModelTransformerMultiAssignment : BaseModelTransformer 
    {
        /// <summary>
        /// Transforms the root tree and establishes the overall model.
        /// </summary>
        /// <param name="tree">Tree holding the respective statement.</param><param name="parent">Parent object in the KRL model to which a value may be given.</param>
        /// <returns>An object that may be the parent in the KRL model for sub elements.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            Assignment assignment = parent as Assignment;
            if (assignment != null)
            {
                Assignment innerAssignment = new Assignment();
                AddRelation(assignment, innerAssignment);
                IStatementContainer parentContainer = assignment.Parent as IStatementContainer;
                if (parentContainer != null)
                {
                    // The inner assignment is also placed in the enclosing container; without a
                    // container parent it exists only in the chain.
                    parentContainer.Statements.Add(innerAssignment);
                }

                return innerAssignment;
            }

            return base.Transform(tree, parent);
        }

        /// <summary>
        /// Adds an assignment to the assignment chain of a parent.
        /// </summary>
        /// <param name="parentAssignment">The parent assignments.</param><param name="assignment">The assignment to add.</param>
        private void AddRelation(Assignment parentAssignment, Assignment assignment)
        {
            // Walks NextAssignment recursively to the end of the chain, so a new link always goes
            // last and is linked both ways.
            if (parentAssignment.NextAssignment == null)
            {
                parentAssignment.NextAssignment = assignment;
                assignment.PreviousAssignment = parentAssignment;
            }
            else
            {
                this.AddRelation(parentAssignment.NextAssignment, assignment);
            }
        }
    }
}
