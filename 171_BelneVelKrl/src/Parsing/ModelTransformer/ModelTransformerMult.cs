/*
 * Appends a Multiply operator to the enclosing arithmetic entity's operator list. The node creates
 * no model object, so null is returned.
 */
using Antlr.Runtime.Tree;


namespace BelneVel.Krl.Parsing.ModelTransformer
{
  internal class ModelTransformerMult : BaseModelTransformer
  {
    public override object Transform(CommonTree tree, object parent)
    {
      if (parent is ExpressionArithmeticEntity)
      {
        ((ExpressionArithmeticEntity)parent).Operators.Add(OperatorsArithmetic.Multiply);
        return null;
      }
      return base.Transform(tree, parent);
    }
  }

}
