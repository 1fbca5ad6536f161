/*
 * Evaluates a KRL unary to a string by trying a string constant, a variable, a function call and a
 * bracketed expression in that order, and throws EvaluationException when none matches. Other
 * expression kinds are handled by TypedEvaluator.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Exceptions;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.Processing.Evaluators
{
	internal class StringEvaluator : TypedEvaluator
    {
        public override string TargetTypeName { get; } = "string";

        public StringEvaluator(IEvaluator mainEvaluator)
            : base(mainEvaluator)
        {
        }

        protected override IEvaluateProcessor CreateEvaluation(IKrlUnary unary)
        {
            // direct value like 'word'
            if (unary.TryGetConstantString(out var stringValue))
            {
                return new CompletedEvaluation(stringValue, unary);
            }

            // 2. maybe the unary is a variable --> evaluate it
            if (unary.TryGetIdentifierReference(out var idReference))
            {
                // The variable is read as a string through the base evaluator's identifier
                // handling.
                return CreateEvaluation<string>(idReference);
            }

            // 3. function call
            if (unary.TryGetCall(out var call))
            {
                return new CallEvaluation(call);
            }

            // 4. expression in brackets
            if (unary.Negation.Term is IKrlExpressionWithBrackets)
            {
                // The bracketed term goes back through full expression evaluation, which reaches
                // this method again for any inner unary.
                return CreateEvaluation((IKrlExpression)unary.Negation.Term);
            }

            throw new EvaluationException("A unary can not be evaluated to a value of type " + this.TargetTypeName);
        }
    }
}
