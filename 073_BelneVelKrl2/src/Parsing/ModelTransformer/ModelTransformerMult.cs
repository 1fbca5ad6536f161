namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    using Antlr.Runtime.Tree;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.ObjectModel;

    /// <summary>
    /// Records a multiply operator on the Multiplication being built; its operands are added by
    /// other transformers.
    /// </summary>
    internal class ModelTransformerMult : BaseModelTransformer 
    {
        /// <summary>
        /// Transforms the root tree and establishes the overall model.
        /// </summary>
        /// <param name="tree">Tree holding the respective statement.</param><param name="parent">Parent object in the KRL model to which a value may be given.</param>
        /// <returns>An object that may be the parent in the KRL model for sub elements.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            Multiplication multiplication = parent as Multiplication;
            if (multiplication != null)
            {
                ArithmeticOperator arithmeticOperator = new ArithmeticOperator(ArithmeticOperators.Multiply);
                // Operators are appended in source order, so their order must match the operand
                // order.
                multiplication.Operators.Add(arithmeticOperator);
                return arithmeticOperator;
            }

            return base.Transform(tree, parent);
        }
    }
}
