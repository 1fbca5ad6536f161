namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    using Antlr.Runtime.Tree;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.Interfaces;
    using BelneVel.Krl2.ObjectModel;

    /// <summary>
    /// Applies a minus token to whatever model object is being built; the effect depends on the
    /// parent type, and parents not handled here go to the base transformer.
    /// </summary>
    internal class ModelTransformerMinus : BaseModelTransformer 
    {
        /// <summary>
        /// Transforms the root tree and establishes the overall model.
        /// </summary>
        /// <param name="tree">Tree holding the respective statement.</param><param name="parent">Parent object in the KRL model to which a value may be given.</param>
        /// <returns>An object that may be the parent in the KRL model for sub elements.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            ConstantInteger constantInteger = parent as ConstantInteger;
            if (constantInteger != null)
            {
                // Column moves to the minus token so the literal's span starts at the sign; ANTLR
                // positions are zero-based, hence the +1.
                constantInteger.Column = tree.CharPositionInLine + 1;
                // An out-of-range literal is kept as text, so the sign is added as a prefix
                // instead of negating a number.
                if (constantInteger.OutOfRangeValue != null)
                {
                    constantInteger.OutOfRangeValue = "-" + constantInteger.OutOfRangeValue;
                }
                else
                {
                    // int.MinValue is left as is, because multiplying it by -1 overflows back to
                    // int.MinValue in unchecked arithmetic.
                    if (constantInteger.Value != int.MinValue)
                    {
                        constantInteger.Value *= -1;
                    }
                }

                return null;
            }

            ConstantReal constantReal = parent as ConstantReal;
            if (constantReal != null)
            {
                constantReal.Column = tree.CharPositionInLine + 1;
                // Reals are kept as text, so negation is a prefix, for example "2.5" becomes
                // "-2.5".
                constantReal.StringValue = "-" + constantReal.StringValue;
                return null;
            }

            Unary unary = parent as Unary;
            if (unary != null)
            {
                Sign sign = new Sign('-');
                unary.Signs.Add(sign);
                return sign;
            }

            For forLoop = parent as For;
            if (forLoop != null)
            {
                // A minus in a FOR loop's step flips the step's sign, for example a step of 2
                // becomes -2.
                forLoop.Step *= -1;
                return null;
            }

            Addition addition = parent as Addition;
            if (addition != null)
            {
                // Inside an addition the minus is a binary operator and is added in source order
                // next to the operands.
                ArithmeticOperator sign = new ArithmeticOperator(ArithmeticOperators.Minus);
                addition.Operators.Add(sign);
                return sign;
            }

            return base.Transform(tree, parent);
        }
    }
}
