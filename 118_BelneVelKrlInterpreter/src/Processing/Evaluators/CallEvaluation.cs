/*
 * Evaluates a function call by getting a call processor from the call resolver on first use and
 * polling it for the result. Once a result arrives, it is cached and the processor is not asked
 * again.
 */
using System;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.Processing.Evaluators
{
    public class CallEvaluation : IEvaluateProcessor
    {
        /// <summary>
        /// Created lazily and kept across calls, so a call that returns false is continued on the
        /// same processor rather than started anew.
        /// </summary>
        private ICallProcessor callProcessor;
        private bool resultSet;
        private object result;

        public CallEvaluation(IKrlCall call)
        {
            this.Call = call;
            this.callProcessor = null;
        }

        public bool TryGetValue(ICallResolver callResolver, IMemoryAccess memoryAccess, IRequester requester, out object value)
        {
            if (resultSet)
            {
                value = this.result;
                return true;
            }

            value = null;

            if (this.callProcessor == null)
            {
                // A resolver is required only on the attempt that creates the processor.
                if (callResolver == null)
                {
                    throw new ArgumentException($"Call {this.Call.FunctionName} could not be executed, because no call resolver was specified.");
                }

                this.callProcessor = callResolver.CreateCall(this.Call);
            }

            // A false result leaves resultSet unset, so the next call polls the same processor
            // again.
            if (!this.callProcessor.TryGetCallResult(callResolver, memoryAccess, requester, out var callResult))
            {
                return false;
            }

            value = callResult;
            this.result = value;
            resultSet = true;
            return true;
        }

        public IKrlCall Call { get; }

        public override string ToString()
        {
            return resultSet
                ? "CallEvaluation -> Expression: " + this.Call?.ToKrl() + ", Result: " + this.result
                : "CallEvaluation -> Expression: " + this.Call?.ToKrl() + ", NotResolved";
        }
    }
}
