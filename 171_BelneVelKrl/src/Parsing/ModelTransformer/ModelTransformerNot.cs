/*
 * Marks the enclosing comparable entity with the unary Not operator. The node creates no model
 * object, so null is returned.
 */
using Antlr.Runtime.Tree;


namespace BelneVel.Krl.Parsing.ModelTransformer
{
  internal class ModelTransformerNot : BaseModelTransformer
  {
    public override object Transform(CommonTree tree, object parent)
    {
      if (parent is ExpressionComparableEntity)
      {
        ((ExpressionComparableEntity)parent).UnaryOperator = OperatorsUnary.Not;
        return null;
      }
      return base.Transform(tree, parent);
    }
  }

}
