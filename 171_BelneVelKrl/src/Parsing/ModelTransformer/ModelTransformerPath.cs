/*
 * Under an ExtBase, returns its existing Path object so that the path's child nodes fill it; no
 * new object is created.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;


namespace BelneVel.Krl.Parsing.ModelTransformer
{
  internal class ModelTransformerPath : BaseModelTransformer
  {
    public override object Transform(CommonTree tree, object parent)
    {
      if (parent is ExtBase)
      {
        return ((ExtBase)parent).Path;
      }
      return base.Transform(tree, parent);
    }
  }
}
