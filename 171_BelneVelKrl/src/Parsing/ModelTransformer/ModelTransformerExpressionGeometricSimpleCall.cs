/*
 * Creates an ExpressionGeometricSimpleCall as the Value of an ExpressionGeometric parent,
 * replacing any earlier Value, and returns it. The aggregate and id variants share that Value
 * slot; other parents go to BaseModelTransformer.Transform.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerExpressionGeometricSimpleCall : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is ExpressionGeometric)
            {
                ExpressionGeometric eg = parent as ExpressionGeometric;
                ExpressionGeometricSimpleCall egc = new ExpressionGeometricSimpleCall();
                eg.Value = egc;
                return egc;
            }
            return base.Transform(tree, parent);
        }
    }
}
