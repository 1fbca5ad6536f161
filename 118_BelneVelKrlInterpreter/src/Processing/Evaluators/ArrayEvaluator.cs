/*
 * Turns a single unary expression into an evaluation that yields an array value. It tries, in
 * order, an identifier reference, a constant string, a call, and a lone identifier term nested
 * inside the expression. A constant string completes at once as a new array, and a call is wrapped
 * so that its result passes through unchanged. Anything else throws an evaluation exception that
 * names the expression and the target type.
 */
using System.Linq;
using BelneVel.KrlInterpreter.Exceptions;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.KrlInterpreter.Processing.Evaluators
{
    /// <summary>
    /// An evaluator for single expressions evaluating to <see cref="IArray"/>.
    /// </summary>
    class ArrayEvaluator : TypedEvaluator
    {
        /// <inheritdoc />
        public override string TargetTypeName { get; } = "array";

        /// <summary>
        /// Initializes a <see cref="ArrayEvaluator"/> with its related <see cref="IEvaluator"/>.
        /// </summary>
        /// <param name="mainEvaluator">The <see cref="IEvaluator"/> to use for the typed sub-evaluators.</param>
        public ArrayEvaluator(IEvaluator mainEvaluator) : base(mainEvaluator)
        {
        }

        /// <inheritdoc />
        protected override IEvaluateProcessor CreateEvaluation(IKrlUnary unary)
        {
            IKrlIdentifierReference identifier;
            // Direct identifier references are tried first, so a plain variable never reaches the
            // nested-term search further down.
            if (unary.TryGetIdentifierReference(out identifier))
            {
                return CreateEvaluation<IArray>(identifier);
            }

            string chars;
            if (unary.TryGetConstantString(out chars))
            {
                // The array length equals the string length, so a 5-character constant gives a
                // 5-element array, which SetStringValue then fills.
                var krlArray = new KrlArray(chars.Length);
                krlArray.SetStringValue(chars);
                return new CompletedEvaluation(krlArray, unary);
            }

            IKrlCall call;
            if (unary.TryGetCall(out call))
            {
                // The lambda returns the call result v as it is and ignores the second argument.
                return new CalculatedEvaluation<IArray>(new CallEvaluation(call), call, (v, r) => v);
            }

            // This is the last fallback before failing: it accepts an expression whose only term
            // is an identifier reference.
            if (FindNestedIdentifierReference(unary, out identifier))
            {
                return CreateEvaluation<IArray>(identifier);
            }
            throw new EvaluationException("The value " + unary.ToKrl() + " can not be evaluated into a value of type " + TargetTypeName);
        }

        private bool FindNestedIdentifierReference(IKrlUnary unary, out IKrlIdentifierReference identifier)
        {
            identifier = null;
            var terms = unary.GetAllTerms().ToList();
            // With zero terms or several terms there is no single reference to return, so the
            // search fails.
            if (terms.Count != 1)
            {
                return false;
            }

            // Only the concrete IdReference type is accepted; any other kind of term returns false
            // and leads to the exception.
            var term = terms[0] as IdReference;
            if (term == null)
            {
                return false;
            }

            identifier = term;
            return true;
        }
    }
}
