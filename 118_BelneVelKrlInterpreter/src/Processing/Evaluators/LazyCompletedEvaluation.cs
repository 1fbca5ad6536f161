/*
 * Defers computing a value until the first TryGetValue call and then caches it. Later calls return
 * the cached result and ignore the resolver, memory access and requester they receive, and the
 * method always reports success.
 */
using System;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.Processing.Evaluators
{
	internal class LazyCompletedEvaluation : IEvaluateProcessor
    {
        private readonly Func<EvaluationCalculationContext, object> getResult;
        /// <summary>
        /// A separate flag is needed because a computed result of null must still count as cached.
        /// </summary>
        private bool resultQueried;
        private object result;

        public LazyCompletedEvaluation(Func<EvaluationCalculationContext, object> getResult, IKrlNode expression)
        {
            this.getResult = getResult ?? throw new ArgumentNullException(nameof(getResult));
            this.resultQueried = false;
            this.Expression = expression;
        }

        public bool TryGetValue(ICallResolver callResolver, IMemoryAccess memoryAccess, IRequester requester, out object value)
        {
            if(this.resultQueried)
            {
                value = this.result;
                return true;
            }

            // If getResult throws, resultQueried stays false, so the next call tries the
            // computation again.
            this.result = this.getResult(new EvaluationCalculationContext(callResolver, memoryAccess, requester));
            value = this.result;
            this.resultQueried = true;
            return true;
        }

        public override string ToString()
        {
            if (!this.resultQueried)
            {
                return $"LazyCompletedEvaluation -> Expression: {this.Expression?.ToKrl()}, Result: [LAZY]";
            }
            return $"LazyCompletedEvaluation -> Expression: {this.Expression?.ToKrl()}, Result: {this.result}";
        }

        public IKrlNode Expression { get; }
    }
}
