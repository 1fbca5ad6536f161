/*
 * Adds a new InterruptStatement to the enclosing statement container and returns it so that child
 * nodes fill it in. Any other parent goes to the base transformer.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;


namespace BelneVel.Krl.Parsing.ModelTransformer
{
  internal class ModelTransformerInterrupt : BaseModelTransformer
  {
    public override object Transform(CommonTree tree, object parent)
    {
      if (parent is IStatementContainer)
      {
        IStatementContainer statementContainer = parent as IStatementContainer;
        InterruptStatement interruptStatement = new InterruptStatement();
        statementContainer.Statements.Add(interruptStatement);
        return interruptStatement;
      }
      return base.Transform(tree, parent);
    }
  }
}
