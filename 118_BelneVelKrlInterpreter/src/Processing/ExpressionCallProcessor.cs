using System;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Processing.Evaluators;

namespace BelneVel.KrlInterpreter.Processing
{
    /// <summary>
    /// Provides invocation for system calls inside expressions.
    /// </summary>
    public class ExpressionCallProcessor : ICallProcessor, IDisposable
    {
        /// <summary>
        /// Created lazily on the first TryGetCallResult and reused, so parameter evaluation that
        /// needs several passes keeps its progress between calls.
        /// </summary>
        private CallParameterEvaluation parameterEvaluation;

        private object result;

        /// <summary>
        /// Separate flag because a call may legitimately return null; a null result alone cannot
        /// mark the call as done.
        /// </summary>
        private bool resultSet;

        private StatementInterpreterData interpreterData;

        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExpressionCallProcessor"/> class.
        /// </summary>
        /// <param name="call">The system call.</param>
        /// <param name="evaluator">The evaluator.</param>
        public ExpressionCallProcessor(IKrlCall call, IEvaluator evaluator)
        {
            this.Call = call;
            this.Evaluator = evaluator;
            this.parameterEvaluation = null;
            this.result = null;
            this.resultSet = false;
        }

        /// <summary>
        /// The call.
        /// </summary>
        public IKrlCall Call { get; }

        /// <summary>
        /// The evaluator.
        /// </summary>
        public IEvaluator Evaluator { get; }

        /// <summary>
        /// Tries to get the result of the call.
        /// </summary>
        /// <param name="callResolver">The call resolver.</param>
        /// <param name="memoryAccess">The memory access.</param>
        /// <param name="requester">The requester.</param>
        /// <param name="value">The result value.</param>
        /// <returns><b>true</b> if the result was available; otherwise <b>false</b>.</returns>
        public bool TryGetCallResult(ICallResolver callResolver, IMemoryAccess memoryAccess, IRequester requester, out object value)
        {
            // Once set, the cached result is returned without invoking the system call again, so a
            // call inside an expression runs at most once per processor.
            if (this.resultSet)
            {
                value = this.result;
                return true;
            }

            if (this.parameterEvaluation == null)
            {
                // SystemCallManager must be assigned before the first call; it is read here and
                // again at invocation.
                this.parameterEvaluation = new CallParameterEvaluation(this.Call, this.Evaluator, this.SystemCallManager);
            }

            value = null;
            object realResultForValueLater;
            // False means the arguments are not yet available; the caller is expected to retry
            // later, and nothing has been invoked yet.
            if (!this.parameterEvaluation.TryGetValue(callResolver, memoryAccess, requester, out realResultForValueLater))
            {
                return false;
            }

            var interpreterContext = new ExpressionInvocationContext(memoryAccess, this.Evaluator, requester, this.Call);
            // The evaluated parameter value is expected to be an argument list; any other type
            // makes this cast throw.
            this.result = this.SystemCallManager.Invoke(this.Call.FunctionName, interpreterContext, (IList<object>)realResultForValueLater);
            this.resultSet = true;
            value = this.result;
            return true;
        }

        /// <summary>
        /// The system call manager.
        /// </summary>
        public ISystemCallManager SystemCallManager { get; set; }

        /// <summary>
        /// Releases all resources known by the current instance.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Provides the release mechanism.
        /// </summary>
        /// <param name="disposing"><b>true</b> to release managed and native resources, <b>false</b> on finalization to release native resources only.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.interpreterData?.Dispose();
                    this.interpreterData = null;
                }
            }

            // Set even when called from a finalizer, so a later Dispose(true) does not release
            // interpreterData.
            this.disposed = true;
        }

        /// <summary>
        /// Returns the processor as string.
        /// </summary>
        /// <returns>The processor as string.</returns>
        public override string ToString()
        {
            // Before resolution the result field is meaningless, so only the expression text is
            // shown.
            if (this.resultSet)
                return string.Format("SystemCallProcessor -> Expression: {0}, Result: {1}", this.Call?.ToKrl(), this.result);

            return "SystemCallProcessor -> Expression: " + this.Call?.ToKrl() + ", NotResolved";
        }
    }
}
