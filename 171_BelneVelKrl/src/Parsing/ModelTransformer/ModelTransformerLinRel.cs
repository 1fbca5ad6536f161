/*
 * Turns a relative linear move node into a Lin statement with Relative set. It adds the statement
 * to the enclosing statement container and returns it for the move's child nodes.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;


namespace BelneVel.Krl.Parsing.ModelTransformer
{
  internal class ModelTransformerLinRel : BaseModelTransformer
  {
    public override object Transform(CommonTree tree, object parent)
    {
      IStatementContainer statementContainer = parent as IStatementContainer;
      if (statementContainer != null)
      {
        Lin result = new Lin(); 
        result.Relative = true;
        statementContainer.AddStatement(result);
        return result;
      }
      return base.Transform(tree, parent);
    }
  }
}
