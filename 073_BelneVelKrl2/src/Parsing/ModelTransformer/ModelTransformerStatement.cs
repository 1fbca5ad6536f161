namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    using Antlr.Runtime.Tree;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.Interfaces;
    using BelneVel.Krl2.ObjectModel;

    /// <summary>
    /// Makes a statement of type T inside a container, or as the inner statement of a Command.
    /// </summary>
    internal class ModelTransformerStatement<T> : BaseModelTransformer 
        where T : IKrlStatement, new()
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
                T statement = new T();
                return statementContainer.Add(statement);
            }

            Command command = parent as Command;
            if (command != null)
            {
                // Replaces any statement the Command already holds.
                command.Statement = new T();
                return command.Statement;
            }

            return this.TransformerFallback<T>(tree, parent);
        }
    }
}
