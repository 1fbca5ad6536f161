/*
 * Handles commas inside expressions and produces no model node for them.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerComma : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is EmptyExpression)
            {
                EmptyExpression emptyExpression = parent as EmptyExpression;
                // CharPositionInLine is zero-based, so +2 is one past the comma's one-based
                // column; for example, a comma at position 4 gives Column 6.
                emptyExpression.Column = tree.CharPositionInLine + 2;
                return null;
            }
            if (parent is Expression)
            {
                return null;
            }
            return base.Transform(tree, parent);
        }
    }
}
