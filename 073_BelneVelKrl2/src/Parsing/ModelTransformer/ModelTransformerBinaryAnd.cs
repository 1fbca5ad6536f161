/*
 * Adds a LogicalOperator of type BinaryAnd to the enclosing LogicalExpression through AddOperator,
 * and returns the operator as the new parent. Parents that are not logical expressions go to the
 * base Transform.
 */
using System.ComponentModel.Composition;
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    [Export(typeof(BaseModelTransformer))]
    [ModelTransformer(30569)]
    internal class ModelTransformerBinaryAnd : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            LogicalExpression parentLogicalExpression = parent as LogicalExpression;

            if (parentLogicalExpression != null)
            {
                LogicalOperator logicalOperator = new LogicalOperator { OperatorType = LogicalOperatorType.BinaryAnd };
                parentLogicalExpression.AddOperator(logicalOperator);
                return logicalOperator;
            }

            return base.Transform(tree, parent);
        }
    }
}
