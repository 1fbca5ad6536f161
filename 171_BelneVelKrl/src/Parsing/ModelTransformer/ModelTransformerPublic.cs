/*
 * Sets Public on the enclosing declaration list. The keyword has no model children, so null is
 * returned.
 */
using Antlr.Runtime.Tree;


namespace BelneVel.Krl.Parsing.ModelTransformer
{
  internal class ModelTransformerPublic : BaseModelTransformer
  {
    public override object Transform(CommonTree tree, object parent)
    {
      if (parent is DeclarationList)
      {
        ((DeclarationList)parent).Public = true;
        return null;
      }
      return base.Transform(tree, parent);
    }
  }

}
