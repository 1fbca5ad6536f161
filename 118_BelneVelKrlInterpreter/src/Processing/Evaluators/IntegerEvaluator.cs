/*
 * Builds evaluations that reduce KRL expressions to an int, or to null when AllowNull is set.
 * Logical expressions with several operands are combined bitwise. Additions and multiplications
 * are folded left to right within their own level. Unaries resolve to constants, bracketed
 * sub-expressions, variables or calls, and the sign factor is applied to the last three.
 * Expression kinds not overridden here go through TypedEvaluator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Exceptions;

namespace BelneVel.KrlInterpreter.Processing.Evaluators
{
	internal class IntegerEvaluator : TypedEvaluator
    {
        public IntegerEvaluator(IEvaluator mainEvaluator)
            : this(mainEvaluator, false)
        {
        }

        public IntegerEvaluator(IEvaluator mainEvaluator, bool allowNull)
            : base(mainEvaluator)
        {
            AllowNull = allowNull;
            // The type name shows whether null is accepted, for example "int?" for an optional
            // integer slot.
            TargetTypeName = allowNull ? "int?" : "int";
        }

        public bool AllowNull { get; }

        public override string TargetTypeName { get; }

        public override IEvaluateProcessor CreateEvaluation(IKrlLogicalExpression logicalExpression)
        {
            if (logicalExpression.Operands.Count > 1)
            {
                var processors = logicalExpression.Operands.Select(CreateEvaluation).ToList();
                // Every operand is evaluated as an int, and ProcessOperands folds the results with
                // the operators in source order.
                return new CalculatedListEvaluation<int>(processors, logicalExpression, (values, context) => { return this.ProcessOperands(values, logicalExpression.Operators); });
            }

            // A single operand is not a logical combination, so the base evaluator handles it.
            return base.CreateEvaluation(logicalExpression);
        }

        public override IEvaluateProcessor CreateEvaluation(IKrlAddition addition)
        {
            // With AllowNull, a missing addition becomes a finished evaluation that yields null,
            // with no expression attached.
            if (this.AllowNull && addition == null)
            {
                return new CompletedEvaluation(null, null);
            }

            // ReSharper disable once FunctionComplexityOverflow
            if (addition.Operands.Count == 1)
            {
                return CreateEvaluation(addition.Operands[0]);
            }

            var evaluations = addition.Operands.Select(CreateEvaluation).ToList();
            return new CalculatedListEvaluation<int>(evaluations, addition, (operandResults, context) =>
            {
                var result = operandResults[0];
                for (int i = 1; i < operandResults.Count; i++)
                {
                    // Operator i-1 stands between operand i-1 and operand i. For 10 - 3 + 2 the
                    // result starts at 10, becomes 7, then 9.
                    var op = addition.Operators[i - 1];
                    if (op.OperatorType == ArithmeticOperators.Plus)
                    {
                        result = result + operandResults[i];
                    }
                    else if (op.OperatorType == ArithmeticOperators.Minus)
                    {
                        result = result - operandResults[i];
                    }
                }
                return result;
            });
        }

        protected override IEvaluateProcessor CreateEvaluation(IKrlMultiplication multiplication)
        {
            if (multiplication.Operands.Count == 1)
            {
                return this.CreateEvaluation(multiplication.Operands[0]);
            }
            var evaluations = multiplication.Operands.Select(CreateEvaluation).ToList();
            return new CalculatedListEvaluation<int>(evaluations, multiplication, (operandResults, context) =>
            {
                // The fold runs left to right with integer division, so 7 / 2 * 3 gives 3 and then
                // 9.
                var result = operandResults[0];
                for (int i = 1; i < operandResults.Count; i++)
                {
                    var op = multiplication.Operators[i - 1];
                    var right = operandResults[i];
                    if (op.OperatorType == ArithmeticOperators.Multiply)
                    {
                        result = result * right;
                    }
                    else if (op.OperatorType == ArithmeticOperators.Division)
                    {
                        // The divisor is checked first so that a zero raises EvaluationException
                        // with DivisionByZero, not the runtime's division exception.
                        if (right == 0)
                        {
                            throw new EvaluationException(InterpreterError.DivisionByZero);
                        }
                        result = result / right;
                    }
                }
                return result;
            });
        }

        protected override IEvaluateProcessor CreateEvaluation(IKrlUnary unary)
        {
            // Constants are answered at creation time. A double constant is converted to int
            // through KrlConvert.ChangeType.
            if (unary.TryGetConstantInteger(out var integerValue))
            {
                return new CompletedEvaluation(integerValue, unary);
            }

            if (unary.TryGetConstantDouble(out var doubleValue))
            {
                return new CompletedEvaluation(KrlConvert.ChangeType<int>(doubleValue), unary);
            }

            // 3. unary could be a ( 5 + 2 )
            if (unary.Negation.Term is IKrlExpressionWithBrackets)
            {
                // The bracketed expression is evaluated in full, and its int result is multiplied
                // by the unary's sign factor.
                return new CalculatedEvaluation<int>(CreateEvaluation((IKrlExpression)unary.Negation.Term), unary, (v, c) => unary.GetSignFactor() * v);
            }

            // 4. maybe the unary is a variable --> evaluate it
            if (unary.Negation.Term is IdReference)
            {
                // The variable is read as int through the base CreateEvaluation<int>, and the sign
                // factor is applied afterwards.
                return new CalculatedEvaluation<int>(CreateEvaluation<int>((IKrlIdentifierReference)unary.Negation.Term),
                    unary, (v, r) => unary.GetSignFactor() * v);
            }

            if (unary.Negation.Term is IKrlCall)
            {
                return new CalculatedEvaluation<int>(new CallEvaluation((IKrlCall)unary.Negation.Term),
                    unary, (v, c) => unary.GetSignFactor() * v);
            }
            // Any other term falls back to GetConstantInteger when the evaluation is created.
            return new CompletedEvaluation(unary.GetConstantInteger(), unary);
        }

        /// <summary>
        /// Applies the operator bitwise. For 6 and 3, Or gives 7, Exor gives 5 and And gives 2.
        /// </summary>
        private int Process(int left, int right, IKrlLogicalOperator logicOperator)
        {
            switch (logicOperator.OperatorType)
            {
                case LogicalOperatorType.Or:
                    return left | right;
                case LogicalOperatorType.Exor:
                    return left ^ right;
                case LogicalOperatorType.And:
                    return left & right;
                default:
                    throw new NotSupportedException("The logical operator " + logicOperator.ToKrl() + " is not supported yet");
            }
        }

        private object ProcessOperands(IList<int> operands, IReadOnlyList<IKrlLogicalOperator> operators)
        {
            // Operator i joins the running result with operand i+1, with no precedence between
            // And, Or and Exor. So 1 OR 2 AND 3 is (1|2)&3, which is 3.
            var result = operands.First();
            for (int i = 0; i < operators.Count; i++)
            {
                result = Process(result, operands[i + 1], operators[i]);
            }
            return result;
        }
    }
}
