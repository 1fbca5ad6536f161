/*
 * Converts a hexadecimal literal into an integer constant with hex output style. The constant is
 * stored either on a constant holder or as the factor of an arithmetic entity.
 */
using System;
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;


namespace BelneVel.Krl.Parsing.ModelTransformer
{
  internal class ModelTransformerLiteralHex : BaseModelTransformer 
  {
    private static Constant GetConstantFromHexLit(CommonTree tree)
    {
      // Quotes and H characters are trimmed from both ends, so 'HFF' becomes FF and parses in base
      // 16 to 255.
      string textRep = tree.Text.Trim(new char[] { '\'', 'H', 'h' });
      return new ConstantInteger(Convert.ToInt32(textRep, 16), OutputStyle.Hex);
    }

    public override object Transform(CommonTree tree, object parent)
    {
      if (parent is IConstantHolding)
      {
        IConstantHolding ich = parent as IConstantHolding;
        ich.Constant = GetConstantFromHexLit(tree);
        return null;
      }

      ExpressionArithmeticEntity eae = parent as ExpressionArithmeticEntity;
      if (eae != null)
      {
        ExpressionFactorConstant efc = new ExpressionFactorConstant(GetConstantFromHexLit(tree));
        eae.Factor = efc;
        return null;
      }
      return base.Transform(tree, parent);
    }
  }
}
