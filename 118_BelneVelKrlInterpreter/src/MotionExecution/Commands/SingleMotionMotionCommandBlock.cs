using System;

namespace BelneVel.KrlInterpreter.MotionExecution.Commands
{
    /// <summary>
    /// Implements a single motion motion block.
    /// </summary>
    internal class SingleMotionMotionCommandBlock : MotionBlockBase, ISingleMotionMotionCommandBlock
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SingleMotionMotionCommandBlock"/> class.
        /// </summary>
        /// <param name="id">The identifier of the block.</param>
        /// <param name="command">The motion command that belongs to the block.</param>
        public SingleMotionMotionCommandBlock(int id, IMotionCommand command) : base(id, new[] { command })
        {
            // The base constructor runs first and builds the one-element array, so this check runs
            // after that. A null command is still rejected before the block can be used.
            if (command == null)
            {
                // ReSharper disable once NotResolvedInText
                throw new ArgumentNullException("command");
            }
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Index 0 always exists, because the constructor always passes a one-element array.
            return Commands[0].ToString();
        }
    }
}
