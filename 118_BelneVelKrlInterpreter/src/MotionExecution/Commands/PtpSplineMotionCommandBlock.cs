using System.Collections.Generic;

namespace BelneVel.KrlInterpreter.MotionExecution.Commands
{
    /// <summary>
    /// This block mirrors SplineMotionCommandBlock but is a distinct type. GetBlockType and
    /// GetMotionData tell the two apart only by interface.
    /// </summary>
    internal class PtpSplineMotionCommandBlock : MotionBlockBase, IPtpSplineMotionCommandBlock
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PtpSplineMotionCommandBlock"/> class.
        /// </summary>
        /// <param name="id">The identifier of the block.</param>
        /// <param name="motionData">The motion data that applies to all commands of the PTP spline block.</param>
        /// <param name="commands">A sequence of motion commands that belong to this block.</param>
        public PtpSplineMotionCommandBlock(int id, IMotionData motionData, IReadOnlyList<IMotionCommand> commands) : base(id, commands)
        {
            // The motion data is stored as given, with no null check.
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
            // An empty block shows "0 commands". Only a block with exactly one command shows that
            // command.
            if (Commands.Count != 1)
            {
                return $"PTP Spline Block - {Commands.Count} commands";
            }
            return $"PTP Spline Block - {Commands[0]}";
        }
    }
}
