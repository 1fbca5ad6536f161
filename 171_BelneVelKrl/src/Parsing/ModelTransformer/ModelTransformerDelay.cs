/*
 * Creates an arithmetic delay expression on a Trigger or an AnoutOn parent. It returns the
 * expression so that the delay value's child nodes fill it.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerDelay : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is Trigger)
            {
                var anoutOn = parent as Trigger;
                var expressionArithmetic = new ExpressionArithmetic();
                anoutOn.DelayExpression = expressionArithmetic;
                return expressionArithmetic;
            }


            // A Trigger is checked first, so it gets DelayExpression. AnoutOn gets Delay instead.
            if (parent is AnoutOn)
            {
                (parent as AnoutOn).Delay = new ExpressionArithmetic();
                return (parent as AnoutOn).Delay;
            }
            return base.Transform(tree, parent);
        }
    }
}
