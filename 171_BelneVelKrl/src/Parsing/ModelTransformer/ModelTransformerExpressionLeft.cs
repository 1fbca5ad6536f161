/*
 * Gives an Expression parent a new ExpressionComparable as its left side and returns it. An
 * arithmetic-entity parent is returned unchanged, and anything else goes to
 * BaseModelTransformer.Transform. The right side is set by ModelTransformerExpressionRight.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerExpressionLeft : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is Expression)
            {
                Expression e = parent as Expression;
                ExpressionComparable ec = new ExpressionComparable();
                e.ComparableLeft = ec;
                return ec;
            }

            if (parent is ExpressionArithmeticEntity)
            {
               return parent as ExpressionArithmeticEntity;
            }
            return base.Transform(tree, parent);
        }
    }
}
