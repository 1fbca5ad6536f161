/*
 * Builds evaluations that yield a KRL real as a double. Additions and multiplications with several
 * operands become list evaluations, and their child results are folded left to right with the
 * operators written between them. A single operand is passed through unchanged. Unary terms are
 * tried as double constant, integer constant, bracketed expression, identifier and call, and the
 * last three are multiplied by the unary's sign factor. Any other term is read as a constant
 * double.
 */
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.KrlInterpreter.Processing.Evaluators
{
    // ReSharper disable once UnusedMember.Global
    // Used by GetEvaluatorForType
    internal class DoubleEvaluator : TypedEvaluator
    {
        public override string TargetTypeName { get; } = "double";

        public DoubleEvaluator(IEvaluator mainEvaluator) : base(mainEvaluator)
        {
        }

        public override IEvaluateProcessor CreateEvaluation(IKrlAddition addition)
        {
            if (addition.Operands.Count == 1)
            {
                return CreateEvaluation(addition.Operands[0]);
            }

            // Each operand gets its own child evaluation, in source order, and the lambda combines
            // their results.
            return new CalculatedListEvaluation<double>(
                addition.Operands.Select(CreateEvaluation).ToList(),
                addition, (operandResults, context) =>
                           {
                               double result = operandResults[0];
                               for (int i = 1; i < operandResults.Count; i++)
                               {
                                   // Operator i-1 sits between operand i-1 and operand i. For 5 -
                                   // 2 + 1 the fold runs 5, then 5 - 2 = 3, then 3 + 1 = 4.
                                   var op = addition.Operators[i - 1];
                                   if (op.OperatorType == ArithmeticOperators.Plus)
                                   {
                                       result += operandResults[i];
                                   }
                                   else if (op.OperatorType == ArithmeticOperators.Minus)
                                   {
                                       result -= operandResults[i];
                                   }
                               }
                               return result;
                           });
        }

        protected override IEvaluateProcessor CreateEvaluation(IKrlMultiplication multiplication)
        {
            if (multiplication.Operands.Count == 1)
            {
                return CreateEvaluation(multiplication.Operands[0]);
            }

            // Uses the same left-to-right fold as additions, so 8 / 2 * 3 gives 4 * 3 = 12 rather
            // than 8 / 6.
            return new CalculatedListEvaluation<double>(
                multiplication.Operands.Select(CreateEvaluation).ToList(),
                multiplication, (operandResults, context) =>
                                {
                                    double result = operandResults[0];
                                    for (int i = 1; i < operandResults.Count; i++)
                                    {
                                        var op = multiplication.Operators[i - 1];
                                        if (op.OperatorType == ArithmeticOperators.Multiply)
                                        {
                                            result *= operandResults[i];
                                        }
                                        else if (op.OperatorType == ArithmeticOperators.Division)
                                        {
                                            // Double division follows IEEE rules, so dividing by
                                            // zero yields infinity or NaN instead of throwing.
                                            result /= operandResults[i];
                                        }
                                    }
                                    return result;
                                });
        }

        protected override IEvaluateProcessor CreateEvaluation(IKrlUnary unary)
        {
            double constantResult;
            if (unary.TryGetConstantDouble(out constantResult))
            {
                return new CompletedEvaluation(constantResult, unary);
            }

            int constnatInt;
            // An integer constant such as 3 is widened to 3.0 so the evaluation always yields a
            // double.
            if (unary.TryGetConstantInteger(out constnatInt))
            {
                return new CompletedEvaluation((double)constnatInt, unary);
            }

            var expression = unary.Negation.Term as IKrlExpressionWithBrackets;
            if (expression != null)
            {
                // The bracketed content is evaluated on its own, and the unary's sign factor is
                // applied to its result afterwards.
                return new CalculatedEvaluation<double>(
                    CreateEvaluation(expression), unary,
                    (v, r) => unary.GetSignFactor() * v);
            }

            var idRef = unary.Negation.Term as IdReference;
            if (idRef != null)
            {
                // An identifier is only recognized here when its term is the concrete IdReference
                // class; its stored value is read as a double and then scaled by the sign factor.
                return new CalculatedEvaluation<double>(
                    CreateEvaluation<double>(idRef), unary,
                    (v, r) => unary.GetSignFactor() * v);
            }

            var call = unary.Negation.Term as IKrlCall;
            if (call != null)
            {
                // The call result is scaled the same way. Here the call node, not the unary, is
                // recorded as the evaluation's expression.
                return new CalculatedEvaluation<double>(
                    new CallEvaluation(call), call,
                    (v, r) => unary.GetSignFactor() * v);
            }
            // Any other term falls back to reading the whole unary as a constant double.
            return new CompletedEvaluation(unary.GetConstantDouble(), unary);
        }
    }
}
