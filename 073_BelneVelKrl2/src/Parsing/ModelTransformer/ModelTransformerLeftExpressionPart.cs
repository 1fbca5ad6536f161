using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    /// <summary>
    /// Transform the left expression part.
    /// </summary>
    internal class ModelTransformerLeftExpressionPart : BaseModelTransformer
    {
        /// <summary>
        /// Search for a left expression part (LogicalExpression).
        /// </summary>
        /// <param name="tree">The current tree.</param>
        /// <param name="parent">The expression to add the left part.</param>
        /// <returns>The new left part.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            var expr = parent as Expression;
            if (expr != null)
            {
                LogicalExpression left = new LogicalExpression();
                // The value returned by the expression, not the local instance, is passed on as
                // the parent for the children.
                return expr.SetLeftOperand(left);
            }
            return base.Transform(tree, parent);
        }
    }
}
