/*
 * Creates a Function bound to the SRC file's module, appends it to the file parts and returns it
 * as the parent for the routine's contents.
 */
using Antlr.Runtime.Tree;


namespace BelneVel.Krl.Parsing.ModelTransformer
{
  internal class ModelTransformerProgram : BaseModelTransformer
  {
    public override object Transform(CommonTree tree, object parent)
    {
      Src src = parent as Src;
      if (src != null)
      {
        Function fct = new Function(src.Module);
        src.Add(fct);
        return fct;
      }
      return base.Transform(tree, parent);
    }
  }
}
