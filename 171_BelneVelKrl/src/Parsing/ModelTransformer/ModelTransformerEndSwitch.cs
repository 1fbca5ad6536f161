/*
 * Creates a new EndSwitch, sets it on a Switch parent, and returns it. Any other parent is
 * reported as an error.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerEndSwitch : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            var switchStmt = parent as Switch;
            if (switchStmt != null)
            {
                var end = new EndSwitch();
                switchStmt.EndSwitch = end;
                return end;
            }
            return base.Transform(tree, parent);
        }
    }
}
