using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Processing;
using BelneVel.KrlInterpreter.Processing.Evaluators;

namespace BelneVel.KrlInterpreter.MotionExecution.Commands
{
    /// <summary>
    /// Implements a stop when motion command.
    /// </summary>
    /// <seealso cref="BelneVel.KrlInterpreter.MotionExecution.Commands.MotionCommandBase" />
    /// <seealso cref="BelneVel.KrlInterpreter.MotionExecution.Commands.IStopWhenMotionCommand" />
    internal class StopWhenMotionCommand : MotionCommandBase, IStopWhenMotionCommand
    {
        /// <summary>
        /// The condition is not evaluated at construction. These three fields are used to build a
        /// fresh monitor each time one is needed.
        /// </summary>
        private readonly IKrlExpression condition;
        private readonly IEvaluator evaluator;
        private readonly IMemoryAccess memoryAccess;

        /// <summary>
        /// Initializes a new instance of the <see cref="StopWhenMotionCommand"/> class.
        /// </summary>
        /// <param name="id">The identifier of the command.</param>
        /// <param name="path">The preprocessing path (in [m]).</param>
        /// <param name="onStart">
        /// If <c>true</c>, the trigger processor is started on arrival at the start point of the current motion. If
        /// <c>false</c>, the trigger processor is activated as usually.
        /// </param>
        /// <param name="condition">A KRL boolean expression representing the stop condition.</param>
        /// <param name="evaluator">An <see cref="IEvaluator"/> implementation used to evaluate <paramref name="condition"/>.</param>
        /// <param name="memoryAccess">An <see cref="IMemoryAccess"/> implementation representing the KRL memory.</param>
        public StopWhenMotionCommand(int id, double path, bool onStart, IKrlExpression condition, IEvaluator evaluator, IMemoryAccess memoryAccess) : base(id)
        {
            // None of the three dependencies is checked for null. A missing one surfaces only when
            // a monitor is created.
            this.condition = condition;
            this.evaluator = evaluator;
            this.memoryAccess = memoryAccess;
            Path = path;
            OnStart = onStart;
        }

        /// <summary>
        /// Gets the preprocessing path in [m].
        /// </summary>
        /// <value>
        /// The preprocessing path in [m].
        /// </value>
        public double Path { get; }

        /// <summary>
        /// Gets whether the trigger is switched while the motion block starts.
        /// </summary>
        /// <value>
        /// If <c>true</c>, the trigger processor is started on arrival at the start point of the current motion. If
        /// <c>false</c>, the trigger processor is activated as usually.
        /// </value>
        public bool OnStart { get; }

        /// <summary>
        /// Gets a value indicating whether the stop condition is fulfilled.
        /// </summary>
        /// <value>
        /// <c>true</c> if the stop condition is fulfilled; otherwise, <c>false</c>.
        /// </value>
        public bool IsConditionFulfilled()
        {
            // A new monitor is built and disposed for each call, so the result reflects the memory
            // state at this moment. No monitor outlives the call.
            using (ConditionMonitor monitor = new ConditionMonitor(condition, evaluator, memoryAccess))
            {
                return monitor.IsFulfilled;
            }
        }

        /// <summary>
        /// Creates a new instance of the <see cref="IConditionMonitor"/> interface that allows to monitor the stop
        /// condition.
        /// </summary>
        /// <returns>A new instance of the <see cref="IConditionMonitor"/> interface.</returns>
        public IConditionMonitor CreateMonitor()
        {
            // The returned monitor is not disposed here. Ownership passes to the caller, who must
            // dispose it.
            return new ConditionMonitor(condition, evaluator, memoryAccess);
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // The condition itself is not included in the text, only the identifier, path and
            // start flag.
            return $"StopWhen {Id}: Path={Path}, OnStart={OnStart}";
        }
    }
}
