/*
 * Builds an IdReference stamped with the current module. It hangs the reference on a geometric id
 * expression, an assignment target or an arithmetic factor, and returns it so that path parts are
 * added to it next.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
  internal class ModelTransformerIdReferenceWithPath : BaseModelTransformer
  {
    public override object Transform(CommonTree tree, object parent)
    {
      IdReference id = new IdReference() { Module = this.Module };

      if (parent is ExpressionGeometricSimpleId)
      {
        ((ExpressionGeometricSimpleId)parent).IdReference = id;
        return id;
      }

      Assignment assignment = parent as Assignment;
      if (assignment != null)
      {
        assignment.IdReference = id;
        return id;
      }

      ExpressionArithmeticEntity entity = parent as ExpressionArithmeticEntity;
      if(entity != null)
      {
        // An arithmetic parent gets the reference wrapped in a factor, but the inner reference is
        // still returned.
        ExpressionFactorId factorId = new ExpressionFactorId(id);
        entity.Factor = factorId;
        return factorId.IdReference;
      }

      return base.Transform(tree, parent);
    }
  }
}
