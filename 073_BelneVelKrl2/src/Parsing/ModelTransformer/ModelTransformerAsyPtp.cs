using System.ComponentModel.Composition;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    /// <summary>
    /// Transforms the move statement 'ASYPTP'.
    /// </summary>
    [Export(typeof(BaseModelTransformer))]
    [ModelTransformer(30885)]
    internal class ModelTransformerAsyPtp : BaseModelTransformer
    {
        /// <summary>
        /// Executes the transformation.
        /// </summary>
        /// <param name="tree">The tree.</param>
        /// <param name="parent">The parent.</param>
        /// <returns>The new parent.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            // Outside a statement container the fallback decides how the node is handled.
            IStatementContainer statementParent = parent as IStatementContainer;

            if (statementParent != null)
            {
                return statementParent.Add(new AsyncPtp());
            }

            return TransformerFallback<AsyncPtp>(tree, parent);
        }
    }
}
