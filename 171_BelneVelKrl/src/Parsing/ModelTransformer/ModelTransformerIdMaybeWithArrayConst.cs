/*
 * Turns an identifier node into a new Id and registers it with the enclosing declaration, then
 * returns the Id so that later child nodes attach to it.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
  internal class ModelTransformerIdMaybeWithArrayConst : BaseModelTransformer
  {



    public override object Transform(CommonTree tree, object parent)
    {
      if (parent is DeclarationWithoutPreset)
      {
        Id id = new Id();
        (parent as DeclarationWithoutPreset).Ids.Add(id);
        return id;
      }


      // Declarations with a preset register the Id through AddId instead of adding it to an Ids
      // list.
      if (parent is DeclarationWithPreset)
      {
        Id id = new Id();
        (parent as DeclarationWithPreset).AddId(id);

        return id;
      }
      return base.Transform(tree, parent);
    }
  }
}
