/*
 * Adds a parameter definition to the Function of an external declaration. Ext, ExtFct, ExtP and
 * ExtFctP are checked in that order. Each branch appends a new ParameterDefinition to
 * Function.ParamterDefinitions and points it back at that same Function, so parameters keep source
 * order and know their owner. ModelTransformerId later sets the parameter's Id or its IN/OUT
 * direction; other parents go to BaseModelTransformer.Transform.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerExtParameterDefinition : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            Ext e = parent as Ext;
            if (e != null)
            {
                ParameterDefinition pd = new ParameterDefinition();
                e.Function.ParamterDefinitions.Add(pd);
                pd.Function = e.Function;
                return pd;
            }
            ExtFct efct = parent as ExtFct;
            if (efct != null)
            {
                ParameterDefinition pd = new ParameterDefinition();
                efct.Function.ParamterDefinitions.Add(pd);
                pd.Function = efct.Function;
                return pd;
            }
            ExtP ep = parent as ExtP;
            if (ep != null)
            {
                ParameterDefinition pd = new ParameterDefinition();
                ep.Function.ParamterDefinitions.Add(pd);
                pd.Function = ep.Function;
                return pd;
            }
            ExtFctP eFctp = parent as ExtFctP;
            if (eFctp != null)
            {
                ParameterDefinition pd = new ParameterDefinition();
                eFctp.Function.ParamterDefinitions.Add(pd);
                pd.Function = eFctp.Function;
                return pd;
            }
            return base.Transform(tree, parent);
        }
    }
}
