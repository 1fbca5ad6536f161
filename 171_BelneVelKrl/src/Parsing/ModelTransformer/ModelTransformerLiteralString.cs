/*
 * Converts a quoted string literal into a constant and stores it on an arithmetic factor, a
 * constant holder or a switch case. Single-quoted hex or binary character forms become
 * ConstantCharacter, and everything else becomes ConstantString. For MoveEmi, it fills the device
 * name first and then the file name with a plain string Expression.
 */
using System;
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;


namespace BelneVel.Krl.Parsing.ModelTransformer
{
  internal class ModelTransformerLiteralString : BaseModelTransformer
  {
    private static Constant GetConstantFromStringLit(CommonTree tree, bool mustBeString)
    {
      // Only double quotes at both ends are removed. When mustBeString is true, the character
      // conversion is skipped.
      string stringValue = tree.Text.Trim(new char[] { '\"' });
      Constant constant;
      if (!mustBeString && TryCreatCharConstant(stringValue, out constant))
        return constant;
      return new ConstantString(stringValue) {Value = stringValue };
    }

    /// <summary>
    /// Returns false with a null constant unless the text is wrapped in single quotes, starts with
    /// H or B, and has digits valid for base 16 or base 2. For example, 'H41' gives character code
    /// 0x41 with char and hex output style.
    /// </summary>
    internal static bool TryCreatCharConstant(string text, out Constant constant)
    {
      if (text.StartsWith("'") && text.EndsWith("'"))
      {
        text = text.Trim('\'');
        if (text.StartsWith("H", StringComparison.InvariantCultureIgnoreCase))
        {
          string hexString = text.Trim('H', 'h');
          // A conversion error from invalid digits is caught and reported as false instead of
          // propagating.
          try
          {
            constant = new ConstantCharacter((char)(Convert.ToInt32(hexString, 16)), CharacterOutputStyle.Char|CharacterOutputStyle.Hex);
            return true;
          }
          catch
          {
            constant = null;
            return false;
          }
        }
        if (text.StartsWith("B", StringComparison.InvariantCultureIgnoreCase))
        {
          string binString = text.Trim('B', 'b');
          try
          {
            constant = new ConstantCharacter((char)(Convert.ToInt32(binString, 2)), CharacterOutputStyle.Char|CharacterOutputStyle.Binary);
            return true;
          }
          catch
          {
            constant = null;
            return false;
          }
        }
      }
      constant = null;
      return false;
    }

    public override object Transform(CommonTree tree, object parent)
    {
      ExpressionArithmeticEntity eae = parent as ExpressionArithmeticEntity;
      if (eae != null)
      {
        ExpressionFactorConstant efc = new ExpressionFactorConstant(GetConstantFromStringLit(tree, false));
        eae.Factor = efc;
        return null;
      }

      IConstantHolding ich = parent as IConstantHolding;
      if (ich != null)
      {
        ich.Constant = GetConstantFromStringLit(tree, false);
        return ich.Constant;
      }

      // A string in a switch case is added as one more case value, just as numbers are.
      SwitchCase sw = parent as SwitchCase;
      if(sw != null)
      {
        Constant c = GetConstantFromStringLit(tree, false);
        sw.SwitchIds.Add(new ConstantValueSwitchId(c));
        return c;
      }

      MoveEmi moveEmi = parent as MoveEmi;
      if (moveEmi != null)
      {
        // The raw text without double quotes becomes the expression, and no character conversion
        // is attempted.
        Expression expression = new Expression(tree.Text.Trim(new char[] { '\"' }));
        if (moveEmi.DeviceName == null)
        {
          moveEmi.DeviceName = expression;
          return null;
        }
        else if (moveEmi.FileName == null)
        {
          moveEmi.FileName = expression;
          return null;
        }
      }
      return base.Transform(tree, parent);
    }
  }
}
