using System;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    /// <summary>
    /// Transform an interrupt declaration.
    /// </summary>
    internal class ModelTransformerInterruptDecl : BaseModelTransformer
    {
        /// <summary>
        /// Tries to find the interrupt declaration in the tree.
        /// </summary>
        /// <param name="tree">The tree.</param>
        /// <param name="parent">The parent of the interrupt declaration.</param>
        /// <returns>Returns a new Instance.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            // Declarations are added as statements so they keep their position among the
            // surrounding statements.
            var statements = parent as IStatementContainer;
            if (statements != null)
            {
                InterruptDeclaration idecl = new InterruptDeclaration();
                return statements.Add(idecl);
            }
            // Other parents go to the shared fallback without extra setup.
            return this.TransformerFallback<InterruptDeclaration>(tree, parent, (Action<InterruptDeclaration>)null);
        }
    }
}
