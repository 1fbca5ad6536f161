/*
 * Records the logical operator given at construction on the enclosing comparable entity. It
 * returns null because the operator node creates no model object.
 */
using Antlr.Runtime.Tree;


namespace BelneVel.Krl.Parsing.ModelTransformer
{
  internal class ModelTransformerLogicalOperator : BaseModelTransformer
  {
    private readonly OperatorsLogical op;

    public ModelTransformerLogicalOperator(OperatorsLogical op)
    {
      this.op = op;
    }

    public override object Transform(CommonTree tree, object parent)
    {
      if (parent is ExpressionComparableEntity)
      {
        ((ExpressionComparableEntity)parent).LogicalOperator = this.op;
        return null;
      }
      return base.Transform(tree, parent);
    }
  }

}
