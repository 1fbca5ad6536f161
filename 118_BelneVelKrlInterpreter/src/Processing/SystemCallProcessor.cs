/*
 * Resolves a KRL system-call expression over repeated polls: its parameters are evaluated first,
 * the named system call is invoked once, and the result is cached. TryGetCallResult returns false
 * while parameters are still pending and also on the poll that performs the invocation, so the
 * caller must poll again to read the cached value. BeginInvocation and EndInvocation bracket a
 * step: they supply the interpreter step and cancellation token that the invocation context uses.
 * When the per-step data is disposed, it unhooks itself and clears the reference, so a later
 * invocation falls back to the call stack's current step.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Cyclic;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.Processing.Evaluators;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Processing
{
    /// <summary>
    /// Each instance owns one call expression, and its result state (resultSet, result) is never
    /// reset, so the call is made at most once per instance.
    /// </summary>
    internal class SystemCallProcessor : ICallProcessor, IInterpreterStepAware, IDisposable
    {
        /// <summary>
        /// Passed through unchanged to every InvocationContext this processor builds.
        /// </summary>
        private readonly IMutableCyclicTaskManager cyclicTaskManager;

        public SystemCallProcessor(IKrlCall call, KrlInterpreter interpreter,
            IEvaluator mainEvaluator, IMutableCyclicTaskManager cyclicTaskManager,
            System.Threading.CancellationToken cancellationToken)
        {
            Call = call;
            Interpreter = interpreter;
            MainEvaluator = mainEvaluator;
            this.cyclicTaskManager = cyclicTaskManager;
            CancellationToken = cancellationToken;

            // The parameter evaluator is created lazily on the first TryGetCallResult, not here.
            parameterEvaluation = null;
            result = null;
            resultSet = false;
        }

        #region ICallProcessor Implementation

        /// <summary>
        /// Takes one of three paths: cached result (returns true), parameters not yet resolved
        /// (returns false, value null), or parameters resolved, which invokes the call, caches the
        /// result and still returns false.
        /// </summary>
        public bool TryGetCallResult(ICallResolver callResolver, IMemoryAccess memoryAccess, IRequester requester, out object value)
        {
            if (resultSet)
            {
                value = result;
                return true;
            }

            if (parameterEvaluation == null)
            {
                // Created once and reused, so partial progress of parameter evaluation survives
                // across polls.
                parameterEvaluation = Interpreter.SystemCallManager.CreateCallParameterEvaluation(Call, MainEvaluator);
            }

            value = null;
            // False here means the parameters need more polling; nothing is invoked yet.
            if (!parameterEvaluation.TryGetValue(callResolver, memoryAccess, requester, out var resolvedParameters))
            {
                return false;
            }

            // The step comes from BeginInvocation's data while a step is open, otherwise from the
            // interpreter's current call-stack step.
            var invocationContext = new InvocationContext(memoryAccess, Interpreter, MainEvaluator, cyclicTaskManager, requester, Interpreter.Motion, Interpreter.MotionQueue,
                Call, false, CancellationToken, interpreterData?.Step ?? Interpreter.CallStack.CurrentStep);
            result = Interpreter.SystemCallManager.Invoke(Call.FunctionName, invocationContext, (IList<object>)resolvedParameters);
            resultSet = true;
            // The result is only handed out on the next poll, through the resultSet branch above.
            return false;
        }

        #endregion ICallProcessor Implementation

        #region Dispose Implementation

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the managed interpreter data is released; a second call does nothing because
        /// disposed is already set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    interpreterData?.Dispose();
                    interpreterData = null;
                }
            }
            disposed = true;
        }

        #endregion Dispose Implementation

        public IKrlCall Call { get; }

        public KrlInterpreter Interpreter { get; }

        public IEvaluator MainEvaluator { get; }

        private System.Threading.CancellationToken CancellationToken { get; set; }

        private bool resultSet;
        private object result;
        private IEvaluateProcessor parameterEvaluation;
        private StatementInterpreterData interpreterData;
        private bool disposed;

        #region Object Overrides

        public override string ToString()
        {
            if (resultSet)
            {
                return $"SystemCallProcessor -> Expression: {Call?.ToKrl()}, Result: {result}";
            }
            return $"SystemCallProcessor -> Expression: {Call?.ToKrl()}, NotResolved";
        }

        #endregion Object Overrides

        #region IInterpreterStepAware Implementation

        /// <summary>
        /// Replaces the constructor's cancellation token with the context's token, so later
        /// invocations observe the step's cancellation.
        /// </summary>
        public IStatementInterpreterData BeginInvocation(IMutableInterpreterStep step, IInterpreterContext context)
        {
            CancellationToken = context.CancellationToken;
            interpreterData = new StatementInterpreterData(step, context);
            interpreterData.Disposed += OnInterpreterDataDisposed;
            return interpreterData;
        }

        #endregion IInterpreterStepAware Implementation

        /// <summary>
        /// Disposing the data from anywhere, not only through EndInvocation, detaches the handler
        /// and drops the reference.
        /// </summary>
        private void OnInterpreterDataDisposed(object sender, EventArgs e)
        {
            ((StatementInterpreterData)sender).Disposed -= OnInterpreterDataDisposed;
            interpreterData = null;
        }

        /// <summary>
        /// Accepts only the data returned by the last BeginInvocation. Disposing it raises
        /// Disposed, which clears interpreterData through OnInterpreterDataDisposed.
        /// </summary>
        public void EndInvocation(IStatementInterpreterData statementInterpreterData)
        {
            if (interpreterData != statementInterpreterData)
                throw new ArgumentOutOfRangeException("statementInterpreterData");
            statementInterpreterData?.Dispose();
        }
    }
}
