/*
 * One operand of a comparable, written as an optional NOT or B_NOT, then its arithmetic
 * expression, then an optional logical operator that links it to the next entity. ToKrl needs
 * ArithmeticExpression to be set. SetId and Set create it when it is missing and then append to
 * it.
 */
using System;
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    public class ExpressionComparableEntity : KrlElement
    {
        public OperatorsUnary UnaryOperator { get; set; }
        public ExpressionArithmetic ArithmeticExpression { get; set; }
        /// <summary>
        /// Written after this entity's text, joining it to whatever follows.
        /// </summary>
        public OperatorsLogical LogicalOperator { get; set; }

        /// <summary>
        /// Example: Not, arithmetic 'A' and And give 'NOT A AND '. A value outside the listed cases
        /// of either operator throws ArgumentOutOfRangeException.
        /// </summary>
        public override string ToKrl(Version version, IndentationCounter indentationCounter)
        {
            var stb = new System.Text.StringBuilder();
            switch (UnaryOperator)
            {
                case OperatorsUnary.None:
                    break;
                case OperatorsUnary.Not:
                    stb.Append("NOT ");
                    break;
                case OperatorsUnary.BinaryNot:
                    stb.Append("B_NOT ");
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            stb.Append(ArithmeticExpression.ToKrl(version, indentationCounter));
            switch (LogicalOperator)
            {
                case OperatorsLogical.None:
                    break;
                case OperatorsLogical.Or:
                    stb.Append(" OR ");
                    break;
                case OperatorsLogical.BinaryOr:
                    stb.Append(" B_OR ");
                    break;
                case OperatorsLogical.Exor:
                    stb.Append(" EXOR ");
                    break;
                case OperatorsLogical.BinaryExor:
                    stb.Append(" B_EXOR ");
                    break;
                case OperatorsLogical.And:
                    stb.Append(" AND ");
                    break;
                case OperatorsLogical.BinaryAnd:
                    stb.Append(" B_AND ");
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return stb.ToString();
        }

        /// <summary>
        /// Both SetId overloads append an identifier to the existing arithmetic chain rather than
        /// replacing it.
        /// </summary>
        public void SetId(IdReference id)
        {
            if (ArithmeticExpression == null)
            {
                ArithmeticExpression = new ExpressionArithmetic();
            }
            ArithmeticExpression.SetId(id);
        }

        public void SetId(string id)
        {
            if (ArithmeticExpression == null)
            {
                ArithmeticExpression = new ExpressionArithmetic();
            }
            ArithmeticExpression.SetId(id);
        }


        /// <summary>
        /// Forwards to Set, which adds a string constant.
        /// </summary>
        [Obsolete("Please use set instead.")]
        public void SetConstant(string value) {
            Set(value);
        }

        /// <summary>
        /// Appends a string constant entity; repeated calls give constants that ToKrl writes back
        /// to back with no separator.
        /// </summary>
        public void Set(string value) {
            if (ArithmeticExpression == null) {
                ArithmeticExpression = new ExpressionArithmetic();
            }
            ArithmeticExpression.SetConstant(value);
        }
    }
}
