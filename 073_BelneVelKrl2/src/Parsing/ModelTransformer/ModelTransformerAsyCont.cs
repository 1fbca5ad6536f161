/*
 * Creates an AsyCont statement node. With a statement container as the parent, the node is added
 * there and Add's return value becomes the new parent. Any other parent is passed to
 * TransformerFallback for AsyCont.
 */
using System.ComponentModel.Composition;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    /// <summary>
    /// Transforms the statement 'ASYCONT'.
    /// </summary>
    [Export(typeof(BaseModelTransformer))]
    [
        ModelTransformer(30535),
        ModelTransformer(30537),
        ModelTransformer(30551),
        ModelTransformer(30886),
        ModelTransformer(30887)
    ]
    internal class ModelTransformerAsyCont : BaseModelTransformer
    {
        /// <summary>
        /// Executes the transformation.
        /// </summary>
        /// <param name="tree">The tree.</param>
        /// <param name="parent">The parent.</param>
        /// <returns>The new parent.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            IStatementContainer statementParent = parent as IStatementContainer;

            if (statementParent != null)
            {
                // The caller receives the container's Add result, not necessarily the new AsyCont
                // itself.
                return statementParent.Add(new AsyCont());
            }

            return TransformerFallback<AsyCont>(tree, parent);
        }
    }
}
