namespace BelneVel.KrlInterpreter.MotionExecution.Commands
{
    /// <summary>
    /// Implements a path trigger motion command.
    /// </summary>
    /// <seealso cref="BelneVel.KrlInterpreter.MotionExecution.Commands.MotionCommandBase" />
    /// <seealso cref="BelneVel.KrlInterpreter.MotionExecution.Commands.IPathTriggerMotionCommand" />
    internal class PathTriggerMotionCommand : MotionCommandBase, IPathTriggerMotionCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PathTriggerMotionCommand"/> class.
        /// </summary>
        /// <param name="id">The identifier of the path trigger.</param>
        /// <param name="path">The preprocessing path (in [m]).</param>
        /// <param name="onStart">
        /// If <c>true</c>, the trigger processor is started on arrival at the start point of the current motion. If
        /// <c>false</c>, the trigger processor is activated as usually.
        /// </param>
        /// <param name="delay">The preprocessing time delay (in seconds).</param>
        public PathTriggerMotionCommand(int id, double path, bool onStart, double delay) : base(id)
        {
            // Neither path nor delay is range-checked. Any sign is kept as given.
            Path = path;
            OnStart = onStart;
            Delay = delay;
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
            // This string includes the trigger identifier, path, start flag and delay. Numbers use
            // the current culture.
            return $"PathTrigger {Id}: Path={Path}, OnStart={OnStart}, Delay={Delay}";
        }
    }
}
