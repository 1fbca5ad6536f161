namespace BelneVel.KrlInterpreter.MotionExecution.Commands
{
    /// <summary>
    /// Implements a distance trigger command.
    /// </summary>
    /// <seealso cref="BelneVel.KrlInterpreter.MotionExecution.Commands.MotionCommandBase" />
    /// <seealso cref="BelneVel.KrlInterpreter.MotionExecution.Commands.IDistanceTriggerMotionCommand" />
    internal class DistanceTriggerMotionCommand : MotionCommandBase, IDistanceTriggerMotionCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DistanceTriggerMotionCommand"/> class.
        /// </summary>
        /// <param name="id">The identifier of the distance trigger.</param>
        /// <param name="onStart">
        /// If <c>true</c>, the trigger processor is started on arrival at the start point of the current motion. If
        /// <c>false</c>, the trigger processor is activated as usually.
        /// </param>
        /// <param name="delay">The preprocessing time delay (in seconds).</param>
        public DistanceTriggerMotionCommand(int id, bool onStart, double delay) : base(id)
        {
            // The values are stored unchanged. Interpreting OnStart and Delay is left to the
            // trigger processing.
            OnStart = onStart;
            Delay = delay;
        }

        /// <summary>
        /// Gets whether the trigger is switched while the motion block starts.
        /// </summary>
        /// <value>
        /// If <c>true</c>, the trigger processor is started on arrival at the start point of the current motion. If
        /// <c>false</c>, the trigger processor is activated as usually.
        /// </value>
        public bool OnStart { get; }

        /// <summary>
        /// Gets the preprocessing time delay in seconds.
        /// </summary>
        /// <value>
        /// The preprocessing time delay in seconds.
        /// </value>
        public double Delay { get; }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Delay uses the default number formatting of the current culture.
            return $"DistanceTrigger {Id}: OnStart={OnStart}, Delay={Delay}";
        }
    }
}
