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
    /// <summary>
    /// Context for system calls evaluated inside an expression: there is no interpreter, step,
    /// cyclic task manager or cancellation, and MotionExecution and MotionQueue are never assigned,
    /// so they stay null.
    /// </summary>
    internal class ExpressionInvocationContext : IInvocationContext
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ExpressionInvocationContext"/> class.
		/// </summary>
		/// <param name="memoryAccess">The memory access.</param>
		/// <param name="evaluator">The evaluator.</param>
		/// <param name="requester"></param>
		/// <param name="call">The call.</param>
        public ExpressionInvocationContext(IMemoryAccess memoryAccess, IEvaluator evaluator, IRequester requester, IKrlCall call)
		{
			this.MemoryAccess = memoryAccess ?? throw new ArgumentNullException(nameof(memoryAccess));
			this.Evaluator = evaluator ?? throw new ArgumentNullException(nameof(evaluator));
			this.Call = call ?? throw new ArgumentNullException(nameof(call));
			// Expression calls never come from a trigger statement.
			this.IsTriggerCall = false;
            Requester = requester;
        }

		/// <summary>
		/// The krl interpreter.
		/// </summary>
        public IKrlInterpreter Interpreter => null;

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
		/// Gets the cyclic task manager.
		/// </summary>
		public IMutableCyclicTaskManager CyclicTaskManager => null;

		/// <summary>
		/// The cancellation token.
		/// </summary>
		public CancellationToken CancellationToken => CancellationToken.None;

		/// <summary>
		/// The current step.
		/// </summary>
		public IInterpreterStep CurrentStep => null;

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
            // MotionQueue is never set in this class, so this returns null unless a queue is
            // supplied some other way.
            return (this.MotionQueue as IMutableMotionQueue)?.RegisterMotionAction(this.Call, action);
        }

        /// <summary>
        /// Registers a motion action.
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public IMotionAction RegisterAsyncMotionAction(Action<MotionActionExecuteMode, CancellationToken> action)
        {
            // Asynchronous motion actions cannot be queued from within an expression; both
            // overloads always throw.
            throw new NotSupportedException(this.Call.ToKrl() + " not supported in a expression.");
        }

        /// <summary>
        /// Registers a motion action.
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public IMotionAction RegisterAsyncMotionAction(Func<MotionActionExecuteMode, CancellationToken, Task> action)
        {
            throw new NotSupportedException(this.Call.ToKrl() + " not supported in a expression.");
        }

        /// <summary>
        /// Interpreter is always null here, so this always throws InvalidOperationException.
        /// </summary>
        public void SetCurrentWait(Wait wait)
        {
            var imkr = this.Interpreter as IMutableKrlInterpreter;
            if (imkr != null)
                imkr.SetCurrentWait(wait);
            else
                throw new InvalidOperationException("Interpreter must be an IMutableKrlInterpreter for setting the current wait !");
        }
    }
}
