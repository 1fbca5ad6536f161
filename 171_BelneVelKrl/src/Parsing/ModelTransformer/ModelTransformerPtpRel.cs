/*
 * Turns a relative PTP move node into a Ptp statement with Relative set. It adds the statement to
 * the enclosing statement container and returns it for the move's child nodes.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;


namespace BelneVel.Krl.Parsing.ModelTransformer
{
  internal class ModelTransformerPtpRel : BaseModelTransformer
  {
    public override object Transform(CommonTree tree, object parent)
    {
      IStatementContainer statementContainer = parent as IStatementContainer;
      if (statementContainer != null)
      {
        Ptp result = new Ptp();
        result.Relative = true;
        statementContainer.AddStatement(result);
        return result;
      }
      return base.Transform(tree, parent);
    }
  }
}
