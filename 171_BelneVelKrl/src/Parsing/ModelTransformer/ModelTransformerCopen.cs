/*
 * Appends a new Copen statement, only when the parent is a Function, and returns it for its child
 * nodes.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerCopen : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            var function = parent as Function;
            if (function != null)
            {
                var copen = new Copen();
                function.AddStatement(copen);
                return copen;
            }
            return base.Transform(tree, parent);
        }
    }
}
