/*
 * Supplies the services a system call sees while it runs: memory, evaluator, interpreter, cyclic
 * tasks, motion queue, requester and cancellation. It comes in two shapes. The public constructor
 * captures each service once, at construction. FromInterpreterContext instead wraps a live
 * interpreter context and step, and reads every service through them on each access. Motion
 * actions are keyed to the call in the first shape and to the step's statement in the wrapper.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Cyclic;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.Motion;
using BelneVel.KrlInterpreter.Processing.Evaluators;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Processing
{
	internal class InvocationContext : IInvocationContext
	{
		/// <summary>
		/// Holds no copies: every property forwards to the interpreter context on each read, so
		/// later changes to that context are seen by the call. It has no call of its own, so Call
		/// is always null and IsTriggerCall is always false.
		/// </summary>
		private class WrappedInterpreterContext : IInvocationContext
        {
            /// <summary>
            /// Both arguments are required; a null for either throws ArgumentNullException.
            /// </summary>
            public WrappedInterpreterContext(IInterpreterContext interpreterContext, IMutableInterpreterStep step)
			{
				this.InterpreterContext = interpreterContext ?? throw new ArgumentNullException(nameof(interpreterContext));
				this.Step = step ?? throw new ArgumentNullException(nameof(step));
			}

			private IInterpreterContext InterpreterContext { get; }

			private IMutableInterpreterStep Step { get; }

			public IKrlCall Call => null;

			public CancellationToken CancellationToken => this.InterpreterContext.CancellationToken;

			public IMutableCyclicTaskManager CyclicTaskManager => this.InterpreterContext.CyclicTaskManager;

			public IEvaluator Evaluator => this.InterpreterContext.Evaluator;

			public IKrlInterpreter Interpreter => this.InterpreterContext.Interpreter;

			public bool IsTriggerCall => false;

			public IMemoryAccess MemoryAccess => this.InterpreterContext.MemoryAccess;

			public IInterpreterStep CurrentStep => Step;

			public IMotionExecution MotionExecution => this.InterpreterContext.MotionExecution;

			public IMotionQueue MotionQueue => this.InterpreterContext.MotionQueue;

			public IRequester Requester => this.InterpreterContext.InterpreterRequester;

			public IMotionAction RegisterMotionAction(Action action)
			{
                // Because Call is null in this shape, the action is registered against the current
                // step's statement. The context's queue is already mutable, so no cast is needed
                // here.
                return this.InterpreterContext.MotionQueue.RegisterMotionAction(Step.Statement, action);
            }

            public IMotionAction RegisterAsyncMotionAction(Func<MotionActionExecuteMode, CancellationToken, Task> action)
            {
                // Uses the token the interpreter context holds at the moment of registration, read
                // through the forwarding CancellationToken property.
                return this.InterpreterContext.MotionQueue.RegisterAsyncMotionAction(Step.Statement, this.CancellationToken, action);
            }

            public IMotionAction RegisterAsyncMotionAction(Action<MotionActionExecuteMode, CancellationToken> action)
            {
                return this.InterpreterContext.MotionQueue.RegisterAsyncMotionAction(Step.Statement, this.CancellationToken, action);
            }

            public void SetCurrentWait(Wait wait)
            {
                // The interpreter context exposes a mutable interpreter, so the wait is set
                // directly, without the type check the outer class needs.
                this.InterpreterContext.Interpreter.SetCurrentWait(wait);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvocationContext"/> class.
        /// </summary>
        /// <param name="memoryAccess"></param>
        /// <param name="interpreter"></param>
        /// <param name="evaluator"></param>
        /// <param name="cyclicTaskManager"></param>
        /// <param name="requester"></param>
        /// <param name="motionExecution"></param>
        /// <param name="motionQueue"></param>
        /// <param name="call"></param>
        /// <param name="isTriggerCall"></param>
        /// <param name="cancellationToken"></param>
        /// <param name="interpreterStep"></param>
        public InvocationContext(IMemoryAccess memoryAccess, IKrlInterpreter interpreter, IEvaluator evaluator, IMutableCyclicTaskManager cyclicTaskManager, IRequester requester, IMotionExecution motionExecution, IMotionQueue motionQueue, IKrlCall call, bool isTriggerCall, CancellationToken cancellationToken, IInterpreterStep interpreterStep)
		{
			// Memory access, interpreter, evaluator, cyclic task manager and call are required and
			// throw ArgumentNullException when null. The requester, motion execution, motion queue
			// and step are stored as given and may be null.
			this.MemoryAccess = memoryAccess ?? throw new ArgumentNullException(nameof(memoryAccess));
			this.Interpreter = interpreter ?? throw new ArgumentNullException(nameof(interpreter));
			this.Evaluator = evaluator ?? throw new ArgumentNullException(nameof(evaluator));
			this.CyclicTaskManager = cyclicTaskManager ?? throw new ArgumentNullException(nameof(cyclicTaskManager));
			this.Call = call ?? throw new ArgumentNullException(nameof(call));
			this.IsTriggerCall = isTriggerCall;
			this.CancellationToken = cancellationToken;
			this.CurrentStep = interpreterStep;
			this.Requester = requester;
			this.MotionExecution = motionExecution;
			this.MotionQueue = motionQueue;
		}

		/// <summary>
		/// The memory access.
		/// </summary>
		public IMemoryAccess MemoryAccess { get; }

		/// <summary>
		/// The call.
		/// </summary>
		public IKrlCall Call { get; }

		/// <summary>
		/// The evaluator.
		/// </summary>
		public IEvaluator Evaluator { get; }

		/// <summary>
		/// The krl interpreter.
		/// </summary>
		public IKrlInterpreter Interpreter { get; }

		/// <summary>
		/// Gets the cyclic task manager.
		/// </summary>
		public IMutableCyclicTaskManager CyclicTaskManager { get; }

		/// <summary>
		/// The cancellation token.
		/// </summary>
		public CancellationToken CancellationToken { get; }

		/// <summary>
		/// The current step.
		/// </summary>
		public IInterpreterStep CurrentStep { get; }

		/// <summary>
		/// The interpreter requester.
		/// </summary>
		public IRequester Requester { get; }

		/// <summary>
		/// Gets the motion execution manager.
		/// </summary>
		public IMotionExecution MotionExecution { get; }

		/// <summary>
		/// Is invoked by trigger statement ?
		/// </summary>
		public bool IsTriggerCall { get; }

		/// <summary>
		/// The motion queue.
		/// </summary>
		public IMotionQueue MotionQueue { get; }

		/// <summary>
		/// Registers a motion action.
		/// </summary>
		/// <param name="action"></param>
		/// <returns></returns>
		public IMotionAction RegisterMotionAction(Action action)
		{
			// The queue is only known as a read-only IMotionQueue. If it is null or not mutable,
			// the cast yields null and the method returns null without registering anything.
			var mutableMotionQueue = this.MotionQueue as IMutableMotionQueue;

			return mutableMotionQueue?.RegisterMotionAction(this.Call, action);
		}

		/// <summary>
		/// Registers a motion action.
		/// </summary>
		/// <param name="action"></param>
		/// <returns></returns>
		public IMotionAction RegisterAsyncMotionAction(Func<MotionActionExecuteMode, CancellationToken, Task> action)
		{
			// Same cast as above. The action is tied to the call and to the token captured at
			// construction.
			var mutableMotionQueue = this.MotionQueue as IMutableMotionQueue;

            return mutableMotionQueue?.RegisterAsyncMotionAction(this.Call, this.CancellationToken, action);
        }

        /// <summary>
        /// Overload for synchronous delegates that still receive the execute mode and token. It
        /// behaves like the Task-returning overload, including returning null when the queue is not
        /// mutable.
        /// </summary>
        public IMotionAction RegisterAsyncMotionAction(Action<MotionActionExecuteMode, CancellationToken> action)
        {
            var mutableMotionQueue = this.MotionQueue as IMutableMotionQueue;

            return mutableMotionQueue?.RegisterAsyncMotionAction(this.Call, this.CancellationToken, action);
        }

        public void SetCurrentWait(Wait wait)
        {
            // The constructor guarantees a non-null interpreter. Setting a wait still needs its
            // mutable form, so any other implementation makes this throw
            // InvalidOperationException.
            var imkr = this.Interpreter as IMutableKrlInterpreter;
            if (imkr != null)
                imkr.SetCurrentWait(wait);
            else
                throw new InvalidOperationException("Interpreter must be an IMutableKrlInterpreter for setting the current wait !");
        }

		/// <summary>
		/// Creates a System call context from another context.
		/// </summary>
		/// <param name="interpreterContext">The interpreter context.</param>
		/// <param name="step">The current step.</param>
		/// <returns>The invocation context.</returns>
		public static IInvocationContext FromInterpreterContext(IInterpreterContext interpreterContext, IMutableInterpreterStep step)
		{
			// Returns a forwarding wrapper rather than a snapshot, so the result stays tied to the
			// given context and step. A null for either argument throws.
			return new WrappedInterpreterContext(interpreterContext, step);
		}
	}
}
