using System.Collections.Generic;

namespace BelneVel.KrlInterpreter.MotionExecution.Commands
{
    /// <summary>
    /// Implements a spline block.
    /// </summary>
    internal class SplineMotionCommandBlock : MotionBlockBase, ISplineMotionCommandBlock
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SplineMotionCommandBlock"/> class.
        /// </summary>
        /// <param name="id">The identifier of the block.</param>
        /// <param name="motionData">The motion data that applies to all commands of the spline block.</param>
        /// <param name="commands">A sequence of motion commands that belong to this block.</param>
        public SplineMotionCommandBlock(int id, IMotionData motionData, IReadOnlyList<IMotionCommand> commands) : base(id, commands)
        {
            // The motion data is not checked for null. GetMotionData returns whatever is stored
            // here.
            MotionData = motionData;
        }

        /// <summary>
        /// Gets the motion data applying to all commands of the spline block.
        /// </summary>
        /// <value>
        /// The motion data applying to all commands of the spline block.
        /// </value>
        public IMotionData MotionData { get; }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Counts other than one, including an empty block, show only the number of commands. A
            // single command is shown in full, for example "Spline Block - LIN 3: ...".
            if (Commands.Count != 1)
            {
                return $"Spline Block - {Commands.Count} commands";
            }
            return $"Spline Block - {Commands[0]}";
        }
    }
}
