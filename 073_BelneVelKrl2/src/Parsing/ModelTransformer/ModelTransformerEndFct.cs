/*
 * Sets a new End, linked back to it, on the parent Function and returns it; unlike the END
 * transformer, it does not call SwitchScope.
 */
using BelneVel.Krl2.ObjectModel;
using Antlr.Runtime.Tree;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerEndFct : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            Function function = parent as Function;
            if (function != null)
            {
                End end = new End { Function = function };
                function.End = end;
                return end;
            }
            return base.Transform(tree, parent);
        }
    }
}
