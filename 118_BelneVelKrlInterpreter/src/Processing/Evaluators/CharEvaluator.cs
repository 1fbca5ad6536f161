/*
 * Builds evaluations that yield a KRL char from an expression tree. Additions with several
 * operands go to the main evaluator as integer arithmetic, and the result is cast to char. Unary
 * terms are tried in this order: string constant, identifier, integer constant, call, bracketed
 * expression. Anything else raises an EvaluationException.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Exceptions;

namespace BelneVel.KrlInterpreter.Processing.Evaluators
{
    // ReSharper disable once UnusedMember.Global
    // Called via GetEvaluatorForType
    internal class CharEvaluator : TypedEvaluator
    {
        public override string TargetTypeName { get; } = "char";

        public CharEvaluator(IEvaluator mainEvaluator) : base(mainEvaluator)
        {
        }

        public override IEvaluateProcessor CreateEvaluation(IKrlAddition addition)
        {
            // A single-operand addition is just its operand, so it is evaluated directly as a char
            // without going through integer arithmetic.
            if (addition.Operands.Count == 1)
            {
                return CreateEvaluation(addition.Operands[0]);
            }
            // Is there a possibility to get a char by an addition?
            return new CalculatedEvaluation<int>(MainEvaluator.CreateEvaluation(addition, BaseDataType.Int), addition,
                                            (r, rr) => (char) r);
        }

        protected override IEvaluateProcessor CreateEvaluation(IKrlUnary unary)
        {
            string constantResult;
            // A string constant yields only its first character, so the constant "AB" gives 'A'.
            if (unary.Negation.TryGetConstantString(out constantResult))
            {
                return new CompletedEvaluation(constantResult[0], unary);
            }

            IKrlIdentifierReference valueResult;
            if (unary.Negation.TryGetIdentifierReference(out valueResult))
            {
                return CreateEvaluation<char>(valueResult);
            }

            int constantInt;
            if (unary.Negation.TryGetConstantInteger(out constantInt))
            {
                // An integer constant is converted by code point, so 65 becomes 'A'.
                return new CompletedEvaluation((char) constantInt, unary);
            }

            IKrlCall call;
            if (unary.Negation.TryGetCall(out call))
            {
                return new CallEvaluation(call);
            }

            var expression = unary.Negation.Term as IKrlExpressionWithBrackets;
            if (expression != null)
            {
                return CreateEvaluation(expression);
            }

            throw new EvaluationException("The value " + unary.ToKrl() + " can not be evaluated into a value of type " + TargetTypeName);
        }
    }
}
