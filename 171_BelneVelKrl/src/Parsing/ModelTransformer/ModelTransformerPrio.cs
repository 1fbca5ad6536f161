/*
 * Creates an arithmetic expression for a trigger's priority, stores it as PrioExpression and
 * returns it so that the priority value's nodes build into it.
 */
using Antlr.Runtime.Tree;


namespace BelneVel.Krl.Parsing.ModelTransformer
{
  internal class ModelTransformerPrio : BaseModelTransformer
  {
    public override object Transform(CommonTree tree, object parent)
    {
      Trigger trigger = parent as Trigger;
      if (trigger != null)
      {
        ExpressionArithmetic expr = new ExpressionArithmetic();
        trigger.PrioExpression = expr;
        return expr;
      }
      return base.Transform(tree, parent);
    }
  }
}
