/*
 * Handles a slash by context. Inside a Multiplication it appends a division operator and returns
 * it; inside a path it appends "/" to the path text and returns null. Other parents defer to the
 * base transformer.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    class ModelTransformerDiv : BaseModelTransformer
    {
        public override object Transform(CommonTree tree, object parent)
        {
            if (parent is Multiplication)
            {
                Multiplication multiplication = parent as Multiplication;
                ArithmeticOperator arithmeticOperator = new ArithmeticOperator(ArithmeticOperators.Division);
                multiplication.Operators.Add(arithmeticOperator);

                return arithmeticOperator;
            }

            ExtPath extPath = parent as ExtPath;
            if (extPath != null)
            {
                // For example, a path value "dir" becomes "dir/".
                extPath.Value += "/";
                return null;
            }

            ExtBase extBase = parent as ExtBase;
            if (extBase != null)
            {
                // ExtBase keeps its text on Path, so the slash is appended there.
                extBase.Path.Value += "/";
                return null;
            }

            return base.Transform(tree, parent);
        }
    }
}
