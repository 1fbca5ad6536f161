/*
 * Reuses an enclosing LogicalExpression instead of nesting a new one. Any other parent goes to
 * TransformerFallback with LogicalExpression as its type argument.
 */
namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    using Antlr.Runtime.Tree;
    using BelneVel.Krl2.ObjectModel;

    internal class ModelTransformerLogicalExpression : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is LogicalExpression)
            {
                return parent;
            }

            return this.TransformerFallback<LogicalExpression>(tree, parent);
        }
    }
}
