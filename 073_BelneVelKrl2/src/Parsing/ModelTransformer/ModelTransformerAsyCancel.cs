using System.ComponentModel.Composition;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    /// <summary>
    /// Transforms the statement 'ASYCANCEL'.
    /// </summary>
    [Export(typeof(BaseModelTransformer))]
    [
        ModelTransformer(30888),
        ModelTransformer(30889)
    ]
    internal class ModelTransformerAsyCancel : BaseModelTransformer
    {
        /// <summary>
        /// Executes the transformation.
        /// </summary>
        /// <param name="tree">The tree.</param>
        /// <param name="parent">The parent.</param>
        /// <returns>The new parent.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            // Two token types map to the same cancel statement.
            IStatementContainer statementParent = parent as IStatementContainer;

            if (statementParent != null)
            {
                return statementParent.Add(new AsyncCancel());
            }

            return TransformerFallback<AsyncCancel>(tree, parent);
        }
    }
}
