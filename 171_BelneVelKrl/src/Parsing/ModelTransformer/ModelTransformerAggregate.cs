/*
 * Creates a new Aggregate and links it to one of three parent kinds. It returns the aggregate so
 * that child component nodes attach to it.
 */
namespace BelneVel.Krl.Parsing.ModelTransformer
{
    using Antlr.Runtime.Tree;
    using Interfaces;

    internal class ModelTransformerAggregate : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            var aggregate = new Aggregate();
            // A constant holder receives the aggregate wrapped in a ConstantAggregate, not the raw
            // aggregate.
            var constantHolding = parent as IConstantHolding;
            if (constantHolding != null)
            {
                constantHolding.Constant = new ConstantAggregate(aggregate);
                return aggregate;
            }

            var expressionGeometricSimpleAggregate = parent as ExpressionGeometricSimpleAggregate;
            if (expressionGeometricSimpleAggregate != null)
            {
                expressionGeometricSimpleAggregate.Aggregate = aggregate;
                return aggregate;
            }

            // In arithmetic, the aggregate is wrapped twice, first as a constant and then as a
            // constant factor. The aggregate itself is returned, not the factor.
            var expressionArithmetic = parent as ExpressionArithmeticEntity;
            if (expressionArithmetic != null)
            {
                var factor = new ExpressionFactorConstant(new ConstantAggregate(aggregate));
                expressionArithmetic.Factor = factor;
                return aggregate;
            }
            // The new aggregate is discarded when no parent matches.
            return base.Transform(tree, parent);
        }
    }
}
