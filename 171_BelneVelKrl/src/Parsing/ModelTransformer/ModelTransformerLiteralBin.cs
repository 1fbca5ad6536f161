/*
 * Converts a binary literal node into an integer constant with binary output style. It stores the
 * constant on a constant holder or as the factor of an arithmetic entity.
 */
using System;
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;


namespace BelneVel.Krl.Parsing.ModelTransformer
{
  internal class ModelTransformerLiteralBin : BaseModelTransformer
  {
    public override object Transform(CommonTree tree, object parent)
    {
      if (parent is IConstantHolding)
      {
        IConstantHolding ich = parent as IConstantHolding;
        ich.Constant = GetConstantFromBinLit(tree);
        return null;
      }

      ExpressionArithmeticEntity eae = parent as ExpressionArithmeticEntity;
      if (eae != null)
      {
        eae.Factor = new ExpressionFactorConstant(GetConstantFromBinLit(tree));
        return null;
      }

      return base.Transform(tree, parent);
    }

    

    private static Constant GetConstantFromBinLit(CommonTree tree)
    {
      // Trimming quote and B characters from both ends leaves only the digits, so 'B101' parses in
      // base 2 to 5. Non-binary digits make Convert.ToInt32 throw.
      return new ConstantInteger(Convert.ToInt32(tree.Text.Trim(new char[] { '\'', 'B', 'b' }), 2), OutputStyle.Binary);
    }
  }
}
