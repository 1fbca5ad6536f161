namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    using Antlr.Runtime.Tree;
    using BelneVel.Krl2.Interfaces;
    using BelneVel.Krl2.ObjectModel;

    /// <summary>
    /// Adds a MoveEmi statement to the enclosing statement container; any other parent goes to the
    /// generic fallback.
    /// </summary>
    internal class ModelTransformerMoveEmi : BaseModelTransformer 
    {
        /// <summary>
        /// Transforms the root tree and establishes the overall model.
        /// </summary>
        /// <param name="tree">Tree holding the respective statement.</param><param name="parent">Parent object in the KRL model to which a value may be given.</param>
        /// <returns>An object that may be the parent in the KRL model for sub elements.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            IStatementContainer statementContainer = parent as IStatementContainer;
            if (statementContainer != null)
            {
                // The container's Add result is returned, so later children attach to whatever the
                // container returns.
                return statementContainer.Add(new MoveEmi());
            }

            return this.TransformerFallback<MoveEmi>(tree, parent);
        }
    }
}
