/*
 * Passes an aggregate component or struct item through unchanged, so the member name's child nodes
 * write to that same object.
 */
using Antlr.Runtime.Tree;


namespace BelneVel.Krl.Parsing.ModelTransformer
{
  internal class ModelTransformerMemberName : BaseModelTransformer
  {
    public override object Transform(CommonTree tree, object parent)
    {
      if (parent is AggregateComponent)
      {
        return parent;
      }
      if (parent is StrucItem)
      {
        return parent;
      }
      return base.Transform(tree, parent);
    }
  }
} 
