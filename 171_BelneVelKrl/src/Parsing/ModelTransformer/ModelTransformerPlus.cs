/*
 * Handles a plus sign. On an integer or real constant it changes nothing, and in an arithmetic
 * entity it appends a Plus operator. Null is returned in both cases.
 */
using Antlr.Runtime.Tree;


namespace BelneVel.Krl.Parsing.ModelTransformer
{
  internal class ModelTransformerPlus : BaseModelTransformer
  {
    public override object Transform(CommonTree tree, object parent)
    {
      if (parent is ConstantInteger)
      {
        return null;
      }
      if (parent is ConstantReal)
      {
        return null;
      }
      if (parent is ExpressionArithmeticEntity)
      {
        ((ExpressionArithmeticEntity)parent).Operators.Add(OperatorsArithmetic.Plus);
        return null;
      }


      return base.Transform(tree, parent);
    }
  }

}
