/*
 * Adds the MatrixMultiply operator to an arithmetic entity's operator list, after any operators
 * already added for the same entity.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerColon : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            var expressionArithmetic = parent as ExpressionArithmeticEntity;
            if (expressionArithmetic != null)
            {
                expressionArithmetic.Operators.Add(OperatorsArithmetic.MatrixMultiply);
                // Returns null because the operator has no child nodes.
                return null;
            }
            return base.Transform(tree, parent);
        }
    }
}
