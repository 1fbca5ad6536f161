namespace BelneVel.KrlInterpreter.MotionExecution.Commands
{
    /// <summary>
    /// Implements a base class for motion command implementations.
    /// </summary>
    /// <seealso cref="BelneVel.KrlInterpreter.MotionExecution.Commands.IMotionCommand" />
    internal abstract class MotionCommandBase : IMotionCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MotionCommandBase"/> class.
        /// </summary>
        /// <param name="id">The identifier of the command.</param>
        protected MotionCommandBase(int id)
        {
            // The identifier is not checked for uniqueness. Any int, including zero or a negative
            // value, is accepted.
            Id = id;
        }

        /// <summary>
        /// Gets the identifier of the command.
        /// </summary>
        /// <value>
        /// The identifier of the command.
        /// </value>
        public int Id { get; }
    }
}
