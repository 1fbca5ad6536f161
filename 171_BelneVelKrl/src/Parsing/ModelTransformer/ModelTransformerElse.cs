/*
 * Creates an IfElse, sets it as the If's StatementsElse, and returns it so that the else
 * statements attach to it.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerElse : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is If)
            {
                var ifParent = parent as If;
                var ifElse = new IfElse();
                ifParent.StatementsElse = ifElse;
                return ifElse;
            }
            return base.Transform(tree, parent);
        }
    }
}
