/*
 * Creates a new EndIf, sets it on an If parent, and returns it. Any other parent is reported as an
 * error.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerEndIf : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            var ifParent = parent as If;
            if (ifParent != null)
            {
                var endIf = new EndIf();
                ifParent.EndIf = endIf;
                return endIf;
            }
            return base.Transform(tree, parent);
        }
    }
}
