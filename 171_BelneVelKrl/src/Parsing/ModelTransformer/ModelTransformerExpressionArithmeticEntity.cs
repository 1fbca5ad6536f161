/*
 * Appends a new ExpressionArithmeticEntity to an ExpressionArithmetic's Entities list, so each
 * term node adds one entry in source order. A Trigger parent is passed through unchanged, and
 * other parents go to BaseModelTransformer.Transform.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerExpressionArithmeticEntity : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is ExpressionArithmetic)
            {
                ExpressionArithmetic ae = parent as ExpressionArithmetic;
                ExpressionArithmeticEntity aee = new ExpressionArithmeticEntity();
                ae.Entities.Add(aee);
                return aee;
            }
            if (parent is Trigger)              
            {
                return parent;
            }
            return base.Transform(tree, parent);
        }
    }
}
