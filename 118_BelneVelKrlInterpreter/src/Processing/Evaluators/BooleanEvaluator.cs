/*
 * Builds the evaluation tree for expressions whose target type is bool. A comparison becomes a
 * BooleanEvaluation over two operand evaluations obtained from the main evaluator. An AND/OR chain
 * becomes a CalculatedListEvaluation that folds the operand results. A negation wraps its term's
 * evaluation in one CalculatedEvaluation per NOT. The overloads call one another, so a bracketed
 * or nested expression descends through them until it reaches an identifier, constant, call or
 * comparison.
 */
using System;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Exceptions;

namespace BelneVel.KrlInterpreter.Processing.Evaluators
{
    internal class BooleanEvaluator : TypedEvaluator
    {
        public BooleanEvaluator(IEvaluator mainEvaluator)
            : base(mainEvaluator)
        {
        }

        public override string TargetTypeName { get; } = "bool";

        /// <summary>
        /// With a comparison operator, both operand types must be known before any evaluation is
        /// built, and the left type is passed when typing the right operand. Without an operator,
        /// only a lone left operand is accepted, and it is evaluated as a bool itself.
        /// </summary>
        public override IEvaluateProcessor CreateEvaluation(IKrlExpression expression)
        {
            if (expression.Operator.OperatorType != EqualityOperatorType.None)
            {
                IKrlDataType leftDataType = expression.LeftOperand.GetDataType();
                if (leftDataType.IsUnknown())
                {
                    throw new EvaluationException($"The resulting data type for '{expression.LeftOperand.ToKrl()}' could not be determined.");
                }

                IKrlDataType rightDataType = expression.RightOperand.GetDataType(leftDataType);
                if (rightDataType.IsUnknown())
                {
                    throw new EvaluationException($"The resulting data type for '{expression.RightOperand.ToKrl()}' could not be determined.");
                }

                IEvaluateProcessor leftEvaluation = MainEvaluator.CreateEvaluation(expression.LeftOperand, leftDataType);
                IEvaluateProcessor rightEvaluation = MainEvaluator.CreateEvaluation(expression.RightOperand, rightDataType);
                return new BooleanEvaluation(expression, leftDataType, leftEvaluation, rightDataType, rightEvaluation, expression.Operator.OperatorType);
            }

            if (expression.RightOperand == null)
            {
                return CreateEvaluation(expression.LeftOperand);
            }

            throw new ArgumentException("Equality operator is missing in expression.");
        }

        /// <summary>
        /// Operators apply strictly left to right, with no precedence between AND and OR: a OR b
        /// AND c is computed as (a OR b) AND c, so TRUE OR FALSE AND FALSE gives FALSE. Operator
        /// i-1 joins operand i to the running result, and an operator of any other type leaves that
        /// result unchanged. Every operand is evaluated before folding, so there is no
        /// short-circuit.
        /// </summary>
        public override IEvaluateProcessor CreateEvaluation(IKrlLogicalExpression logicalExpression)
        {
            if (logicalExpression.Operands.Count == 1)
            {
                if (logicalExpression.Operators.Count == 0)
                {
                    return CreateEvaluation(logicalExpression.Operands[0]);
                }
                else
                {
                    throw new ArgumentException("Logical expression has operator but only one operand.");
                }
            }

            return
                new CalculatedListEvaluation<bool>(
                    logicalExpression.Operands.Select(CreateEvaluation).ToList(),
                    logicalExpression,
                    (operandResults, context) =>
                    {
                        bool result = operandResults[0];
                        for (int i = 1; i < operandResults.Count; i++)
                        {
                            IKrlLogicalOperator logicalOperator = logicalExpression.Operators[i - 1];
                            if (logicalOperator.OperatorType == LogicalOperatorType.Or)
                            {
                                result |= operandResults[i];
                            }
                            else if (logicalOperator.OperatorType == LogicalOperatorType.And)
                            {
                                result &= operandResults[i];
                            }
                        }

                        return result;
                    });
        }

        /// <summary>
        /// A unary with any sign cannot be a bool; only its negation part is used.
        /// </summary>
        protected override IEvaluateProcessor CreateEvaluation(IKrlUnary unary)
        {
            if (unary.Signs.Count == 0)
            {
                return CreateEvaluation(unary.Negation);
            }

            throw new ArgumentException("Unary has signs and can not be evaluated to a boolean value.");
        }

        /// <summary>
        /// Each NOT in the operator list adds one inverting wrapper, so NOT NOT x yields x again,
        /// and any other unary operator is rejected. Terms that TryGetBoolean does not recognise
        /// fall back to a constant-boolean lookup on the negation itself.
        /// </summary>
        private IEvaluateProcessor CreateEvaluation(IKrlNegation negation)
        {
            if (this.TryGetBoolean(negation, out var evaluation))
            {
                foreach (var krlUnaryOperator in negation.Operators)
                {
                    if (krlUnaryOperator.IsNot())
                    {
                        evaluation = new CalculatedEvaluation<bool>(evaluation, negation, (v, r) => !v);
                    }
                    else
                    {
                        throw new NotImplementedException();
                    }
                }

                return evaluation;
            }

            if (negation.TryGetConstantBoolean(out var constantBoolean))
            {
                return new CompletedEvaluation(constantBoolean, negation);
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Recognises four term kinds: an identifier read as bool, a boolean constant completed at
        /// once, a call resolved at run time through CallEvaluation, and a bracketed expression
        /// that re-enters the bool overloads.
        /// </summary>
        private bool TryGetBoolean(IKrlNegation negation, out IEvaluateProcessor value)
        {
            if (negation.Term is IdReference idRef)
            {
                value = CreateEvaluation<bool>(idRef);
                return true;
            }

            if (negation.Term is IKrlConstantBoolean constBoolean)
            {
                value = new CompletedEvaluation(constBoolean.Value, negation.Term);
                return true;
            }

            if (negation.Term is IKrlCall krlCall)
            {
                value = new CallEvaluation(krlCall);
                return true;
            }

            if (negation.Term is IKrlExpressionWithBrackets krlExprWithBracket)
            {
                value = this.CreateEvaluation(krlExprWithBracket);
                return true;
            }

            value = null;
            return false;
        }
    }
}
