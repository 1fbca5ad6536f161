/*
 * Appends a new ExpressionComparableEntity to an ExpressionComparable parent's Entities and
 * returns it. ModelTransformerExpressionArithmetic then gives that entity its
 * ArithmeticExpression; other parents go to the base.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerExpressionComparableEntity : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is ExpressionComparable)
            {
                ExpressionComparableEntity entity = new ExpressionComparableEntity();
                (parent as ExpressionComparable).Entities.Add(entity);
                return entity;
            }
            return base.Transform(tree, parent);
        }
    }
}
