/*
 * Adds no model object: an ExpressionComparable or ExpressionArithmeticEntity parent is returned
 * as is. Any other parent goes to BaseModelTransformer.Transform.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerExpressionComparable : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is ExpressionComparable)
            {
                return parent;
            }
            else if (parent is ExpressionArithmeticEntity)
            {
                return parent;
            }
            return base.Transform(tree, parent);
        }
    }
}
