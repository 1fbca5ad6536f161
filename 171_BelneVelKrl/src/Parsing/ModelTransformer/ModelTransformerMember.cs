/*
 * Adds a new StrucItem to the enclosing Struc's item list and returns it so that the member's name
 * and type nodes fill it.
 */
using Antlr.Runtime.Tree;


namespace BelneVel.Krl.Parsing.ModelTransformer
{
  internal class ModelTransformerMember : BaseModelTransformer
  {
    public override object Transform(CommonTree tree, object parent)
    {
      if (parent is Struc)
      {
        StrucItem strucItem = new StrucItem();
        ((Struc)parent).Items.Add(strucItem);
        return strucItem;
      }
      return base.Transform(tree, parent);
    }
  }
}
