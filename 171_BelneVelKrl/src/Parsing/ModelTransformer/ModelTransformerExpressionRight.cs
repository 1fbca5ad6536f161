/*
 * Gives an Expression parent a new ExpressionComparable as ComparableRight, replacing any earlier
 * one. It has no arithmetic-entity case, so such parents go to the base.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerExpressionRight : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is Expression)
            {
                Expression e = parent as Expression;
                ExpressionComparable ec = new ExpressionComparable();
                e.ComparableRight = ec;
                return ec;
            }
            return base.Transform(tree, parent);
        }
    }
}
