/*
 * Creates an ExpressionGeometricSimpleAggregate as the Value of an ExpressionGeometric parent,
 * replacing any earlier Value, and returns it. The call and id variants fill the same Value slot,
 * so the last one applied wins.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerExpressionGeometricSimpleAggregate : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is ExpressionGeometric)
            {
                ExpressionGeometric eg = parent as ExpressionGeometric;
                ExpressionGeometricSimpleAggregate ega = new ExpressionGeometricSimpleAggregate();
                eg.Value = ega;
                return ega;
            }
            return base.Transform(tree, parent);
        }
    }
}
