/*
 * Sets a new ExpressionGeometricSimpleId as an ExpressionGeometric's Value and returns it through
 * the assignment expression. ModelTransformerId later names that node's IdReference.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerExpressionGeometricSimpleId : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            ExpressionGeometric eg = parent as ExpressionGeometric;
            if (eg != null)
            {
                return eg.Value = new ExpressionGeometricSimpleId();
            }
            return base.Transform(tree, parent);
        }
    }
}
