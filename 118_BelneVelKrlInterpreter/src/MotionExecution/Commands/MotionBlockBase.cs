using System.Collections.Generic;

namespace BelneVel.KrlInterpreter.MotionExecution.Commands
{
    /// <summary>
    /// Implements a base class for motion command block implementations.
    /// </summary>
    /// <seealso cref="BelneVel.KrlInterpreter.MotionExecution.Commands.IMotionCommandBlock" />
    internal abstract class MotionBlockBase : IMotionCommandBlock
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MotionBlockBase"/> class.
        /// </summary>
        /// <param name="id">The identifier of the block.</param>
        /// <param name="commands">A sequence of motion commands that belong to this block.</param>
        protected MotionBlockBase(int id, IReadOnlyList<IMotionCommand> commands)
        {
            // The commands list is kept by reference, not copied. The factories pass a fresh list
            // or array, so the block's contents cannot change through them.
            Id = id;
            // The list may be empty for spline blocks. A single motion block always holds exactly
            // one element.
            Commands = commands;
        }

        /// <summary>
        /// Gets the identifier of the command.
        /// </summary>
        /// <value>
        /// The identifier of the command.
        /// </value>
        public int Id { get; }

        /// <summary>
        /// Gets the sequence of commands in the motion command block.
        /// </summary>
        /// <value>
        /// A sequence of commands in the motion command block.
        /// </value>
        public IReadOnlyList<IMotionCommand> Commands { get; }
    }
}
