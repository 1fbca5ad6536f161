/*
 * Sets BinaryNot as the unary operator of a comparable expression entity.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerBNot : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is ExpressionComparableEntity)
            {
                (parent as ExpressionComparableEntity).UnaryOperator = OperatorsUnary.BinaryNot;
                // Returns null because the operator is only a flag and has no child nodes to
                // receive.
                return null;
            }
            return base.Transform(tree, parent);
        }
    }
}
