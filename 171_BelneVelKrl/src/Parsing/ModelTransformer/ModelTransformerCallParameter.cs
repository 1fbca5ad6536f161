/*
 * Appends a new Expression to a Call's argument list and returns it so the argument's child nodes
 * can fill it.
 */
using Antlr.Runtime.Tree;

namespace BelneVel.Krl.Parsing.ModelTransformer
{
    internal class ModelTransformerCallParameter : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            var call = parent as Call;
            if (call != null)
            {
                var expression = new Expression();
                call.Arguments.Add(expression);
                return expression;
            }
            return base.Transform(tree, parent);
        }
    }
}
