/*
 * Converts a boolean literal into a ConstantBool, or, for Exec and Trigger parents, into an
 * Expression set from the parsed bool, and attaches the result to the parent element.
 * Convert.ToBoolean accepts true or false in any letter case and throws on any other text.
 */
using System;
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;


namespace BelneVel.Krl.Parsing.ModelTransformer
{
  internal class ModelTransformerLiteralBool : BaseModelTransformer
  {
    private static ConstantBool GetConstantFromBoolLit(CommonTree tree)
    {
      return new ConstantBool(Convert.ToBoolean(tree.Text));
    }

    public override object Transform(CommonTree tree, object parent)
    {
      if (parent is ExpressionArithmeticEntity)
      {
        ExpressionArithmeticEntity exprArithEntity = parent as ExpressionArithmeticEntity;
        ExpressionFactorConstant exprFactorConst = new ExpressionFactorConstant(GetConstantFromBoolLit(tree));
        exprArithEntity.Factor = exprFactorConst;
        return null;
      }
      if (parent is IConstantHolding)
      {
        ((IConstantHolding)parent).Constant = GetConstantFromBoolLit(tree);
        // The stored constant is returned as the parent for any child nodes.
        return ((IConstantHolding)parent).Constant;
      }
      if (parent is Signal)
      {
        ((Signal)parent).IsDefined = GetConstantFromBoolLit(tree);
        return null;
      }
      Exec exec = parent as Exec;
      if (exec != null)
      {
        // Exec gets a fresh module-stamped expression holding the bool, which is stored and
        // returned.
        Expression expression = new Expression() { Module = this.Module};
        expression.Set(Convert.ToBoolean(tree.Text));
        exec.Expression = expression;
        return expression;
      }
      // For a trigger, the expression is built and returned but is not stored on the trigger here.
      if (parent is Trigger)
      {
        Expression expr = new Expression() { Module = this.Module};
        expr.Set(Convert.ToBoolean(tree.Text));
        return expr;
      }

      return base.Transform(tree, parent);
    }
  }
}
