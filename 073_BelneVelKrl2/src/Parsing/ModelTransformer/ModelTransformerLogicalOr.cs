/*
 * Maps an OR node to a LogicalOperator of type Or, appended to the enclosing LogicalExpression.
 * Other parents go to the base transformer.
 */
namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    using Antlr.Runtime.Tree;
    using BelneVel.Krl2.ObjectModel;

    internal class ModelTransformerLogicalOr : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            switch (parent)
            {
                case LogicalExpression logicalExpression:
                    var logicalOperator = new LogicalOperator { OperatorType = LogicalOperatorType.Or };
                    // The operator is added to the expression's operator sequence, and the new
                    // operator object is returned as this node's result.
                    logicalExpression.AddOperator(logicalOperator);
                    return logicalOperator;
                default:
                    return base.Transform(tree, parent);
            }
        }
    }
}
