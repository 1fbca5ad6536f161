/*
 * Applies a unary minus. It negates a parsed integer constant, a real constant or a FOR step in
 * place, or it appends a Minus operator to an arithmetic entity.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;


namespace BelneVel.Krl.Parsing.ModelTransformer
{
  internal class ModelTransformerMinus : BaseModelTransformer
  {
    public override object Transform(CommonTree tree, object parent)
    {
      if (parent is ConstantInteger)
      {
        ConstantInteger constInt = parent as ConstantInteger;
        // An out-of-range integer has no numeric value, so the sign is prefixed to its raw text;
        // for example, 3000000000 becomes -3000000000.
        if (constInt.OutOfRangeValue != null)
        {
          constInt.OutOfRangeValue = string.Format("-{0}", constInt.OutOfRangeValue);
          return null;
        }
        constInt.Value *= -1;
        return null;
      }
      if (parent is ConstantReal)
      {
        ((ConstantReal)parent).Value *= -1;
        return null;
      }
      if (parent is ExpressionArithmeticEntity)
      {
        ((ExpressionArithmeticEntity)parent).Operators.Add(OperatorsArithmetic.Minus);
        return null;
      }
      if (parent is For)
      {
        ((For)parent).Step *= -1;
        return null;
      }
      return base.Transform(tree, parent);
    }
  }
}
