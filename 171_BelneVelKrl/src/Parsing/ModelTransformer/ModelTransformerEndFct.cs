/*
 * Creates an End holding the raw token text, sets it on the Function, and returns it for child
 * nodes such as a comment.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerEndFct : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            var function = parent as Function;
            if (function != null)
            {
                var end = new End { EndText = tree.Text };
                function.End = end;
                return end;
            }
            return base.Transform(tree, parent);
        }
    }
}
