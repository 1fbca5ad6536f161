/*
 * Gives comment processors a view of one interpreter step. Interpreter-level services are read
 * from the wrapped interpreter context on every access, while runtime data is read from and
 * written to the wrapped step. Motion actions registered here are tied to the step's statement in
 * the interpreter context's motion queue. CommentProcessorManager creates one instance per
 * processed comment, carrying the cancellation token of that run.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BelneVel.Krl2.Annotations;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Motion;
using BelneVel.KrlInterpreter.Processing;
using BelneVel.KrlInterpreter.Processing.Evaluators;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.CommentProcessing
{
    /// <summary>
    /// Internally used interpreter context for comment processors.
    /// </summary>
    internal class ProcessorContext : ICommentProcessorContext
    {
        /// <summary>
        /// The step is kept in its mutable form so SetRuntimeData can write to it, while Step
        /// exposes it read-only.
        /// </summary>
        private readonly IMutableInterpreterStep step;

        public ProcessorContext([NotNull] IMutableInterpreterStep step, [NotNull] IInterpreterContext context, CancellationToken cancellationToken)
        {
            this.step = step ?? throw new ArgumentNullException(nameof(step));

            // A null step or context throws ArgumentNullException before any processor runs.
            InterpreterContext = context ?? throw new ArgumentNullException(nameof(context));
            CancellationToken = cancellationToken;
        }

        public IKrlInterpreter Interpreter => InterpreterContext.Interpreter;

        public ICallStack CallStack => InterpreterContext.CallStack;

        public IFunctionStack FunctionStack => InterpreterContext.FunctionStack;

        public IEvaluator Evaluator => InterpreterContext.Evaluator;

        public ICallResolver CallResolver => InterpreterContext.CallResolver;

        public IMemoryAccess MemoryAccess => InterpreterContext.MemoryAccess;

        public IRequester InterpreterRequester => InterpreterContext.InterpreterRequester;

        public IInterpreterStep Step => step;

        public IMotionAction RegisterMotionAction(Action action)
        {
            // The action is queued against the current step's statement, and this synchronous form
            // passes no cancellation token.
            return InterpreterContext.MotionQueue.RegisterMotionAction(Step.Statement, action);
        }

        public IMotionAction RegisterAsyncMotionAction(Func<MotionActionExecuteMode, CancellationToken, Task> action)
        {
            // Both asynchronous forms hand the token captured at construction to the motion queue
            // along with the action.
            return InterpreterContext.MotionQueue.RegisterAsyncMotionAction(Step.Statement, CancellationToken, action);
        }

        public IMotionAction RegisterAsyncMotionAction(Action<MotionActionExecuteMode, CancellationToken> action)
        {
            return InterpreterContext.MotionQueue.RegisterAsyncMotionAction(Step.Statement, CancellationToken, action);
        }

        public IReadOnlyDictionary<string, object> RuntimeData => step.RuntimeData;

        public IInterpreterContext InterpreterContext { get; }

        public CancellationToken CancellationToken { get; }

        /// <summary>
        /// Writes go straight to the step, so the value shows up through RuntimeData for later
        /// readers of the same step.
        /// </summary>
        public void SetRuntimeData(string key, object value)
        {
            step.SetRuntimeData(key, value);
        }
    }
}
