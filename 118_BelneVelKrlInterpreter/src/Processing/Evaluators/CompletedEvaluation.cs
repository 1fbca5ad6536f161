/*
 * Wraps a value that is already known when the evaluation is built. TryGetValue always succeeds at
 * once and ignores the resolver, memory access and requester it is given.
 */
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.Processing.Evaluators
{
    internal class CompletedEvaluation : IEvaluateProcessor
    {
        /// <summary>
        /// Set on the first TryGetValue call and read only by ToString, which marks a result that
        /// was never requested.
        /// </summary>
        private bool requested;
        private readonly object result;

        public CompletedEvaluation(object result, IKrlNode expression)
        {
            Expression = expression;
            requested = false;
            this.result = result;
        }

        // ReSharper disable once UnusedParameter.Local
        // Signature is necessary to comply to IEvaluateProcessor
        public bool TryGetValue(ICallResolver callResolver, IMemoryAccess memoryAccess, IRequester requester, out object value)
        {
            requested = true;
            value = result;
            return true;
        }

        public IKrlNode Expression { get; }

        public override string ToString()
        {
            return requested ? $"CompletedEvaluation -> Expression: {Expression?.ToKrl()}, Result: {result}" : $"CompletedEvaluation -> Expression: {Expression?.ToKrl()}, Result: {result} [NotRequested]";
        }
    }
}
