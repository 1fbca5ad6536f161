using System;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    /// <summary>
    /// Transform the interrupt.
    /// </summary>
    internal class ModelTransformerInterrupt : BaseModelTransformer
    {
        /// <summary>
        /// Search for interrupts in the tree.
        /// </summary>
        /// <param name="tree">The current tree.</param>
        /// <param name="parent">The parent of the new interrupt.</param>
        /// <returns>The interrupt of the model.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            var statementList = parent as IStatementContainer;
            if (statementList != null)
            {
                // An interrupt inside a statement container is appended in source order, and the
                // container's return value becomes the new parent.
                return statementList.Add(new InterruptStatement());
            }
            // Any other parent is left to the shared fallback with no extra initialisation.
            return this.TransformerFallback<InterruptStatement>(tree, parent, (Action<InterruptStatement>)null);
        }
    }
}
