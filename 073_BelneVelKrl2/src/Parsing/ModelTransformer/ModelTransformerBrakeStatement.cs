/*
 * Builds a plain Brake and attaches it to the first parent kind that matches. A statement
 * container takes it through Add, whose result is returned. An InterruptDeclaration stores it as
 * its BrakeStatement and returns it. Other parents go to TransformerFallback.
 */
using System.ComponentModel.Composition;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    /// <summary>
    /// Transforms the 'BRAKE' statement.
    /// </summary>
    [Export(typeof(BaseModelTransformer))]
    [ModelTransformer(30527)]
    internal class ModelTransformerBrakeStatement : BaseModelTransformer
    {
        /// <summary>
        /// Executes the transformation.
        /// </summary>
        /// <param name="tree">The tree.</param>
        /// <param name="parent">The parent.</param>
        /// <returns>The new parent.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            Brake node = new Brake();
            IStatementContainer statementContainerParent = parent as IStatementContainer;

            if (statementContainerParent != null)
            {
                return statementContainerParent.Add(node);
            }

            InterruptDeclaration interruptDeclarationParent = parent as InterruptDeclaration;

            if (interruptDeclarationParent != null)
            {
                // Assigning replaces any brake statement the declaration already held, and the
                // same node becomes the new parent.
                interruptDeclarationParent.BrakeStatement = node;
                return node;
            }

            return TransformerFallback<Brake>(tree, parent);
        }
    }
}
