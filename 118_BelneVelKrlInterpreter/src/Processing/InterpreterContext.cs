using System;
using System.Threading;
using BelneVel.KrlInterpreter.CommentProcessing;
using BelneVel.KrlInterpreter.Cyclic;
using BelneVel.KrlInterpreter.Interrupts;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.Motion;
using BelneVel.KrlInterpreter.Processing.Evaluators;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Processing
{
    /// <summary>
    /// Holds the services of one interpreter run; disposing it disposes every entry of ToDispose in
    /// array order.
    /// </summary>
    internal class InterpreterContext : IInterpreterContext, IDisposable
    {
        private bool disposed;

        /// <summary>
        /// The cancellation token.
        /// </summary>
        public CancellationToken CancellationToken { get; set; }

        /// <summary>
        /// The interpreter.
        /// </summary>
        public IMutableKrlInterpreter Interpreter { get; set; }

        /// <summary>
        /// The call stack.
        /// </summary>
        public IMutableCallStack CallStack { get; set; }

        /// <summary>
        /// The function stack.
        /// </summary>
        public IMutableFunctionStack FunctionStack { get; set; }

        /// <summary>
        /// The motion execution manager.
        /// </summary>
        public IMotionExecution MotionExecution { get; set; }

        /// <summary>
        /// The motion queue.
        /// </summary>
        public IMutableMotionQueue MotionQueue { get; set; }

        /// <summary>
        /// The evaluator.
        /// </summary>
        public IEvaluator Evaluator { get; set; }

        /// <summary>
        /// Gets the call resolver.
        /// </summary>
        public ICallResolver CallResolver { get; set; }

        /// <summary>
        /// The memory access.
        /// </summary>
        public IMemoryAccess MemoryAccess { get; set; }

        /// <summary>
        /// The interpreter requester.
        /// </summary>
        public IRequester InterpreterRequester { get; set; }

        /// <summary>
        /// The interrupt manager.
        /// </summary>
        public IMutableInterruptManager InterruptManager { get; set; }

        /// <summary>
        /// Gets the cyclic task manager.
        /// </summary>
        public IMutableCyclicTaskManager CyclicTaskManager { get; set; }

        /// <summary>
        /// Gets the comment processor.
        /// </summary>
        public IMutableCommentProcessor CommentProcessor { get; set; }

        /// <summary>
        /// The system call manager.
        /// </summary>
        public ISystemCallManager SystemCallManager => this.Interpreter.SystemCallManager;

        /// <summary>
        /// The instances to dispose.
        /// </summary>
        public IDisposable[] ToDispose { get; set; }

        #region IDisposable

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
            // Non-short-circuit AND, but both operands are plain bools so the result matches &&.
            // Null entries in ToDispose would throw here.
            if (!this.disposed & disposing)
                if (this.ToDispose != null)
                    foreach (var disposable in this.ToDispose)
                        disposable.Dispose();

            // Marked disposed even when disposing is false, so a finalizer path prevents any later
            // managed cleanup.
            this.disposed = true;
        }

        #endregion
    }
}
