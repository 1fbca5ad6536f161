/*
 * Adds a new ParameterDefinition to the enclosing Function, links it back to that function, and
 * returns it so that the parameter's name and type nodes fill it.
 */
using Antlr.Runtime.Tree;


namespace BelneVel.Krl.Parsing.ModelTransformer
{
  internal class ModelTransformerParamElement : BaseModelTransformer
  {
    public override object Transform(CommonTree tree, object parent)
    {
      Function function = parent as Function;
      if (function != null)
      {
        ParameterDefinition pd = new ParameterDefinition();
        function.ParamterDefinitions.Add(pd);
        pd.Function = function;
        return pd;
      }
      return base.Transform(tree, parent);
    }
  }
}
