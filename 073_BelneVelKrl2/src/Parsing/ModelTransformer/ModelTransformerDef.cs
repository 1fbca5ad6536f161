/*
 * Creates the Def for a parent Function, linked back to it, and returns it; for any other parent,
 * the parent itself is returned unchanged.
 */
using BelneVel.Krl2.ObjectModel;
using Antlr.Runtime.Tree;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerDef : BaseModelTransformer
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
