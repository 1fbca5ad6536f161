/*
 * Appends a new Confirm statement to any statement container and returns it for its child nodes.
 * Other parent types are reported as errors.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerConfirm : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is IStatementContainer)
            {
                var confirm = new Confirm();
                (parent as IStatementContainer).AddStatement(confirm);
                return confirm;
            }
            return base.Transform(tree, parent);
        }
    }
}
