/*
 * Records a colon inside a Multiplication as a matrix-multiply operator appended to its operator
 * list and returns that operator; other parents defer to the base transformer.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerColon : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is Multiplication)
            {
                Multiplication multiplication = parent as Multiplication;
                ArithmeticOperator arithmeticOperator = new ArithmeticOperator(ArithmeticOperators.MatrixMultiply);
                // Appended, so operators follow the order in which they are transformed.
                multiplication.Operators.Add(arithmeticOperator);

                return arithmeticOperator;
            }
            return base.Transform(tree, parent);
        }
    }
}
