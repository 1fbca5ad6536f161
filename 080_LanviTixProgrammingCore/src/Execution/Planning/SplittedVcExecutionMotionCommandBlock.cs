/*
 * Wraps one motion command taken from a larger command block as a block of its own, keeping a link
 * to that original block.
 */
using System.Collections.Generic;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.MotionExecution.Commands;

namespace LanviTix.ProgrammingCore.Execution.Planning
{
    internal class SplittedVcExecutionMotionCommandBlock : ISingleMotionMotionCommandBlock
    {
        public SplittedVcExecutionMotionCommandBlock(IMotionCommandBlock originalBlock, IMotionCommand motionCommand)
        {
            this.OriginalBlock = originalBlock;
            this.Commands = new List<IMotionCommand> { motionCommand };
            // The Id is derived as -52000 minus the command's Id, so command 7 gives block Id
            // -52007.
            this.Id = -52000 - motionCommand.Id;
        }

        /// <inheritdoc />
        public int Id { get; }

        /// <inheritdoc />
        public IReadOnlyList<IMotionCommand> Commands { get; }

        /// <inheritdoc />
        public IMotionCommandBlock OriginalBlock { get; }
    }
}
