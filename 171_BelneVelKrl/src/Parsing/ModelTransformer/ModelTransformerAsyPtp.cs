/*
 * Appends a new AsyncPtp statement to any statement container and returns it for its child nodes.
 * Other parent types are reported as errors.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl.Interfaces;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerAsyPtp : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is IStatementContainer)
            {
                IStatementContainer statementContainer = parent as IStatementContainer;
                var asyncPtp = new AsyncPtp();
                statementContainer.AddStatement(asyncPtp);
                return asyncPtp;
            }
            return base.Transform(tree, parent);
        }
    }
}
