/*
 * Adds a new Interrupt declaration object to the enclosing statement container and returns it as
 * the parent for its child nodes. Any other parent defers to the base transformer.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;


namespace BelneVel.Krl.Parsing.ModelTransformer
{
  internal class ModelTransformerInterruptDecl : BaseModelTransformer
  {
    public override object Transform(CommonTree tree, object parent)
    {
      if (parent is IStatementContainer)
      {
        IStatementContainer statementContainer = parent as IStatementContainer;

        Interrupt interrupt = new Interrupt();
        statementContainer.Statements.Add(interrupt);
        return interrupt;
      }


      return base.Transform(tree, parent);
    }
  }
}
