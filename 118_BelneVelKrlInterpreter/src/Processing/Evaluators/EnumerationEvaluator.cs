/*
 * Builds evaluations that yield an EnumValue. An enumeration literal is wrapped at once, while
 * identifiers, calls and bracketed expressions are resolved only when evaluated. Only unary terms
 * are handled here, and any other form raises an EvaluationException.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Exceptions;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.Processing.Evaluators
{
    internal class EnumerationEvaluator : TypedEvaluator
    {
        public override string TargetTypeName { get; } = "EnumValue";

        public EnumerationEvaluator(IEvaluator mainEvaluator) : base(mainEvaluator)
        {
        }

        protected override IEvaluateProcessor CreateEvaluation(IKrlUnary unary)
        {
            string constantResult;
            if (unary.TryGetConstantEnumeration(out constantResult))
            {
                // The literal's text goes straight into a new EnumValue when the evaluation is
                // built, so reading it later needs no memory access.
                return new CompletedEvaluation(new EnumValue(constantResult), unary);
            }
            IKrlIdentifierReference valueResult;
            if (unary.TryGetIdentifierReference(out valueResult))
            {
                // The identifier's stored value must already be an EnumValue, since it is
                // requested with that type.
                return CreateEvaluation<EnumValue>(valueResult);
            }
            IKrlCall call;
            if (unary.TryGetCall(out call))
            {
                return new CallEvaluation(call);
            }
            var expression = unary.Negation.Term as IKrlExpressionWithBrackets;
            if (expression != null)
            {
                return CreateEvaluation(expression);
            }
            throw new EvaluationException("IKrlMultiplication can not be evaluated to an enum value");
        }
    }
}
