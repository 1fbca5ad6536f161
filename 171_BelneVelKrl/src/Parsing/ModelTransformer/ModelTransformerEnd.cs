/*
 * Creates an End holding the raw token text, sets it on the Function, and returns it so a later
 * comment can attach to it.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerEnd : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is Function)
            {
                var function = parent as Function;
                var end = new End { EndText = tree.Text };
                function.End = end;
                return end;
            }
            return base.Transform(tree, parent);
        }
    }
}
