/*
 * Appends a new SwitchCase to a Switch's case list in source order and returns it so the case's
 * child nodes can fill it.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerCase : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            var switchParent = parent as Switch;
            if (switchParent != null)
            {
                var switchCase = new SwitchCase();
                switchParent.Cases.Add(switchCase);
                return switchCase;
            }
            return base.Transform(tree, parent);
        }
    }
}
