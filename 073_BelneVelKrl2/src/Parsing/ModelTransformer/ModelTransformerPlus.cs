namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    using Antlr.Runtime.Tree;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.ObjectModel;

    /// <summary>
    /// Applies a plus token; on a literal it has no effect because a plus does not change the
    /// value.
    /// </summary>
    internal class ModelTransformerPlus : BaseModelTransformer 
    {
        /// <summary>
        /// Transforms the root tree and establishes the overall model.
        /// </summary>
        /// <param name="tree">Tree holding the respective statement.</param><param name="parent">Parent object in the KRL model to which a value may be given.</param>
        /// <returns>An object that may be the parent in the KRL model for sub elements.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            // these will override the arithmeticOperator instance with a wrong sign value
            if (parent is ConstantInteger)
            {
                // Returning null here keeps the literal unchanged and stops a plus operator from
                // being recorded for a sign.
                return null;
            }

            if (parent is ConstantReal)
            {
                return null;
            }

            Addition addition = parent as Addition;
            if (addition != null)
            {
                ArithmeticOperator arithmeticOperator = new ArithmeticOperator(ArithmeticOperators.Plus);
                addition.Operators.Add(arithmeticOperator);
                return arithmeticOperator;
            }

            Unary unary = parent as Unary;
            if (unary != null)
            {
                Sign sign = new Sign('+');
                unary.Signs.Add(sign);
                return sign;
            }

            return base.Transform(tree, parent);
        }
    }
}
