/*
 * Closes a function: a new End linked to the parent Function is stored on it, SwitchScope is
 * called with null, and the End is returned; other parents defer to the base transformer.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerEnd : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            Function functionExpression = parent as Function;
            if (functionExpression != null)
            {
                End end = new End { Function = functionExpression };
                functionExpression.End = end;
                SwitchScope(null);
                return end;
            }
            return base.Transform(tree, parent);
        }
    }
}
