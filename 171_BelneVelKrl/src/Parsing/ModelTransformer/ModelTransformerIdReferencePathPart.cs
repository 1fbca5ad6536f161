/*
 * Appends a new path part, linked back to its reference, to the enclosing IdReference and returns
 * it, so each segment of a reference is added in tree order.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
  internal class ModelTransformerIdReferencePathPart : BaseModelTransformer
  {

    public override object Transform(CommonTree tree, object parent)
    {
      IdReference idRef = parent as IdReference;
      if (idRef != null)
      {
        IdReferencePathPart pathPart = new IdReferencePathPart(idRef);
        idRef.Path.Add(pathPart);
        return pathPart;
      }
      

      return base.Transform(tree, parent);
    }
  }
}
