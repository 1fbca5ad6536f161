using System.ComponentModel.Composition;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    /// <summary>
    /// Transforms the move statement 'ASYSTOP'.
    /// </summary>
    [Export(typeof(BaseModelTransformer))]
    [ModelTransformer(30890)]
    internal class ModelTransformerAsyStop : BaseModelTransformer
    {
        /// <summary>
        /// Executes the transformation.
        /// </summary>
        /// <param name="tree">The tree.</param>
        /// <param name="parent">The parent.</param>
        /// <returns>The new parent.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            // The container returns the node that will parent the statement's children.
            IStatementContainer statementParent = parent as IStatementContainer;

            if (statementParent != null)
            {
                return statementParent.Add(new AsyStop());
            }

            return TransformerFallback<AsyStop>(tree, parent);
        }
    }
}
