/*
 * Creates a MoveEmi statement in the enclosing container and returns it, so the following
 * identifier or string nodes set its device name and then its file name.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;


namespace BelneVel.Krl.Parsing.ModelTransformer
{
  internal class ModelTransformerMoveEmi : BaseModelTransformer
  {
    public override object Transform(CommonTree tree, object parent)
    {
      IStatementContainer statementContainer = parent as IStatementContainer;
      if (statementContainer != null)
      {
        MoveEmi moveEmi = new MoveEmi();
        statementContainer.AddStatement(moveEmi);
        return moveEmi;
      }
      return base.Transform(tree, parent);
    }
  }
}
