/*
 * Runs a non-system KRL call in stages across repeated TryGetCallResult polls. First the call's
 * parameters are evaluated through a CallParameterEvaluation, which may need several polls. Once
 * they are ready, the interpreter pushes a function stack for the call, and the method still
 * returns false. After that stack has completed, the next poll reads its result and caches it, and
 * every later poll returns the cached value.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Processing.Evaluators;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Processing
{
    /// <summary>
    /// Process a call (but not a system call).
    /// </summary>
    internal class DefaultCallProcessor : ICallProcessor
    {
        /// <summary>
        /// Created on the first poll and kept, so a partial parameter evaluation resumes on later
        /// polls.
        /// </summary>
        private CallParameterEvaluation parameterEvaluation;
        private bool resultSet;
        private object result;
        /// <summary>
        /// Non-null once the call has been pushed; from then on the parameters are not evaluated
        /// again.
        /// </summary>
        private IFunctionStack functionStack;

        /// <summary>
        /// Creates a new <see cref="DefaultCallProcessor"/> instance.
        /// </summary>
        /// <param name="call">Call to process.</param>
        /// <param name="interpreter">Interpreter to use.</param>
        /// <param name="mainEvaluator">Main evaluator.</param>
        public DefaultCallProcessor(IKrlCall call, KrlInterpreter interpreter,
            IEvaluator mainEvaluator)
        {
            Call = call;
            Interpreter = interpreter;
            MainEvaluator = mainEvaluator;
            this.parameterEvaluation = null;
            this.result = null;
            this.resultSet = false;
            this.functionStack = null;
        }
        
        /// <inheritdoc />
        public bool TryGetCallResult(ICallResolver callResolver, IMemoryAccess memoryAccess, IRequester requester, out object value)
        {
            if (this.resultSet)
            {
                value = this.result;
                return true;
            }
            if (this.functionStack != null)
            {
                // Polling after the push but before the pushed function finishes throws, rather
                // than reporting a pending result.
                if (!this.functionStack.IsCompleted)
                {
                    throw new InvalidOperationException("Call execution not completed yet.");
                }
                this.result = this.functionStack.Result;
                value = this.result;
                this.resultSet = true;
                return true;
            }
            if (parameterEvaluation == null)
            {
                this.parameterEvaluation = new CallParameterEvaluation(Call, MainEvaluator, Interpreter.SystemCallManager);
            }
            value = null;
            if (!this.parameterEvaluation.TryGetValue(callResolver, memoryAccess, requester, out var parameter))
            {
                return false;
            }
            // Returns false even though the parameters are done, because the result exists only
            // after the interpreter runs the pushed stack.
            this.functionStack = Interpreter.PushFunctionStackForCall(Call, (IList<object>)parameter);
            return false;
        }
        
        /// <inheritdoc />
        public IKrlCall Call { get; }
        
        /// <inheritdoc />
        public KrlInterpreter Interpreter { get; }
        
        /// <inheritdoc />
        public IEvaluator MainEvaluator { get; }

        /// <inheritdoc />
        public override string ToString()
        {
            if (this.resultSet)
            {
                return $"DefaultCallProcessor -> Expression: {Call?.ToKrl()}, Result: {this.result}";
            }
            else
            {
                return $"DefaultCallProcessor -> Expression: {Call?.ToKrl()}, NotResolved";
            }
        }
    }
}
