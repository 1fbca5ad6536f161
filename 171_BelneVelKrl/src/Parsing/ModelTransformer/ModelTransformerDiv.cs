/*
 * Handles a division token. In ExtPath and ExtBase it adds to path text. In arithmetic it adds an
 * operator.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerDiv : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is ExtPath)
            {
                (parent as ExtPath).Value += "/";
                return null;
            }

            if (parent is ExtBase)
            {
                (parent as ExtBase).Path.Value += "/";
                return null;
            }

            var expressionArithmetic = parent as ExpressionArithmeticEntity;
            if (expressionArithmetic != null)
            {
                // In arithmetic, Division is appended to the entity's operator list in source
                // order.
                expressionArithmetic.Operators.Add(OperatorsArithmetic.Division);
                return null;
            }
            return base.Transform(tree, parent);
        }
    }
}
