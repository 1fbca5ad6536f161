/*
 * Gives a parent Function a new Def linked back to it and returns the Def; any other parent is
 * returned as it is, without calling the base transformer.
 */
using BelneVel.Krl2.ObjectModel;
using Antlr.Runtime.Tree;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerDefFct : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            Function function = parent as Function;
            if (function != null)
            {
                function.Def = new Def { Function = function };
                return function.Def;
            }
            return parent;
        }
    }
}
