/*
 * Creates a SwitchCase and sets it as the Switch's Default, replacing any earlier default. It
 * returns the case for its child statements.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerDefault : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is Switch)
            {
                var switchParent = parent as Switch;
                var switchCase = new SwitchCase();
                switchParent.Default = switchCase;
                return switchCase;
            }
            return base.Transform(tree, parent);
        }
    }
}
