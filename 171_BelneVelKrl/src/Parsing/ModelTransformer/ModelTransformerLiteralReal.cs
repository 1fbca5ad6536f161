/*
 * Converts a real literal into a ConstantReal and attaches it as an arithmetic factor or as the
 * constant of a holding element.
 */
using System;
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;


namespace BelneVel.Krl.Parsing.ModelTransformer
{
  internal class ModelTransformerLiteralReal : BaseModelTransformer
  {
    private static Constant GetConstantFromRealLit(CommonTree tree)
    {
      // Splitting on upper-case E separates the mantissa from the exponent. The mantissa is parsed
      // with invariant culture and taken as an absolute value, so 1.5E3 gives Value 1.5 and
      // Exponent 3, and any sign is dropped here.
      string[] parts = tree.Text.Split(new char[] { 'E' });
      ConstantReal result = new ConstantReal(Math.Abs(Convert.ToDouble(parts[0], System.Globalization.CultureInfo.InvariantCulture)));
      if (parts.Length > 1)
      {
        result.Exponent = Convert.ToInt32(parts[1], System.Globalization.CultureInfo.InvariantCulture);
      }
      return result;
    }

    public override object Transform(CommonTree tree, object parent)
    {
      if (parent is ExpressionArithmeticEntity)
      {
        ExpressionArithmeticEntity eae = parent as ExpressionArithmeticEntity;
        ExpressionFactorConstant efc = new ExpressionFactorConstant(GetConstantFromRealLit(tree));
        eae.Factor = efc;
        return null;
      }
      // For a holding element, the constant is also returned as the parent for following nodes.
      if (parent is IConstantHolding)
      {
        ((IConstantHolding)parent).Constant = GetConstantFromRealLit(tree);
        return ((IConstantHolding)parent).Constant;
      }

      return base.Transform(tree, parent);
    }
  }
}
