using System;
using System.Collections.Generic;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;
using Expression = BelneVel.Krl2.ObjectModel.Expression;

namespace BelneVel.Krl2
{
    public static class StatementsExtensions
    {
        /// <summary>
        /// Gets all the declared variables of a collection of statements
        /// </summary>
        /// <param name="statements">A collection of statements</param>
        /// <returns>All declared variables of the given statements</returns>
        public static IEnumerable<IKrlDeclaration> GetDeclarations([NotNull] this IEnumerable<IKrlStatement> statements)
        {
            if (statements == null)
            {
                throw new ArgumentNullException(nameof(statements));
            }

            foreach (var statement in statements)
            {
                var declaration = statement as IKrlDeclaration;
                if (declaration != null)
                {
                    yield return declaration;
                }

                // This is checked even after a declaration was yielded, so a statement that is
                // both also has its nested declarations returned.
                var statementHolder = statement as IStatementHolder;

                if (statementHolder != null)
                {
                    foreach (var result in statementHolder.GetStatements().GetDeclarations())
                    {
                        yield return result;
                    }
                }
            }
        }

        /// <summary>
        /// Has no effect when the constant is not a Constant instance.
        /// </summary>
        public static void SetValue([NotNull] this IKrlConstant constant, object value)
        {
            var intConstant = constant as Constant;
            intConstant?.SetValue(value);
        }

        /// <summary>
        /// Perform a logical NOT (!) operation on the given expression
        /// </summary>
        /// <param name="expression">The expression to negate</param>
        /// <returns></returns>
        [NotNull]
        public static IKrlExpression CreateInvertedExpression([NotNull] this IKrlExpression expression)
        {
            if (expression == null)
            {
                throw new ArgumentNullException(nameof(expression));
            }

            // Works on a clone, so the caller's expression is never modified.
            expression = (Expression)expression.Clone();

            // Any operator type not listed below throws ArgumentOutOfRangeException.
            switch (expression.Operator.OperatorType)
            {
                case EqualityOperatorType.Assignment:
                    // Special case: 
                    // If the expression only contains one single operand which is negated, strip the negation.
                    // This basically performs an XNOR operation (which is not supported in KRL2)
                    expression = expression.CreateInvertedUnaryExpression();
                    break;

                case EqualityOperatorType.Equal:
                case EqualityOperatorType.Greater:
                case EqualityOperatorType.GreaterOrEqual:
                case EqualityOperatorType.Less:
                case EqualityOperatorType.LessOrEqual:
                case EqualityOperatorType.NotEqual:
                    // Since the inverted equality operator can simply by invoked with a different operator, do so
                    // to create a cleaner expression than a simple wrap in a negestion.
                    expression.Operator = expression.Operator.Invert();
                    break;

                default: 
                    throw new ArgumentOutOfRangeException();
            }

            return expression;
        }

        [NotNull]
        private static IKrlExpression CreateInvertedUnaryExpression([NotNull] this IKrlExpression expression)
        {
            IKrlUnary numericUnaryOperand;
            // Leading signs block the in-place inversion, so such expressions are wrapped in NOT
            // (...) instead.
            if (expression.TryGetSingleUnary(out numericUnaryOperand) == false || numericUnaryOperand.Signs.Count > 0)
            {
                // Single numeric unary operand not found -> simply use NOT (expression) as inverted expression
                // User can optimize if needed.
                return Statements.FromString<IKrlExpression>("NOT (" + expression.ToKrl() + ")");
            }

            // Only one single unary was found - invert negation

            if (numericUnaryOperand.Negation.Operators.Count > 0)
            {
                // Value is already NOT'ed.
                // Invert regarding to that NOT.
                if (numericUnaryOperand.Negation.Operators[0].Type == UnaryOperatorType.Not)
                {
                    // Strip the NOT
                    numericUnaryOperand.Negation.As<Negation>().Operators.RemoveAt(0);

                    // If an embraced expression is found strip the brackets (implicit strip if parenthesis not needed anymore)
                    (numericUnaryOperand.Negation.Term as EmbracedExpression)?.RemoveBrackets();
                }
                else
                {
                    // Not +/- operators found - use dirty solution by prepending NOT ()
                    return Statements.FromString<IKrlExpression>("NOT (" + expression.ToKrl() + ")");
                }
            }
            else
            {
                // Value is not negated yet.
                // Prepend a NOT operator.
                numericUnaryOperand.Negation.As<Negation>().Operators.Add(new UnaryOperator { Type = UnaryOperatorType.Not });
            }

            return expression;
        }

        /// <summary>
        /// True only when the expression reduces to exactly one unary with no comparison, i.e. one
        /// operand at every nesting level.
        /// </summary>
        private static bool TryGetSingleUnary(this IKrlExpression expression, out IKrlUnary unary)
        {
            unary = null;

            if (expression.RightOperand != null)
            {
                return false;
            }

            var logicalExpressionOperands = expression.LeftOperand.Operands;

            if (logicalExpressionOperands.Count != 1)
            {
                return false;
            }

            var additionOperands = logicalExpressionOperands[0].Operands;

            if (additionOperands.Count != 1)
            {
                return false;
            }

            var multiplicationOperands = additionOperands[0].Operands;

            if (multiplicationOperands.Count != 1)
            {
                return false;
            }

            unary = multiplicationOperands[0];

            return true;
        }
    }
}
