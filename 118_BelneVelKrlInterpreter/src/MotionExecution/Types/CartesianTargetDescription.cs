/*
 * Describes one Cartesian motion target together with the base and tool frames and their numbers
 * in effect when it was created. The capturing constructor reads $BASE, $TOOL, $ACT_BASE and
 * $ACT_TOOL through the given memory access and requester. The parameterless one leaves every
 * property at its default for callers to set.
 */
using System;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.MotionExecution.Types
{
    public class CartesianTargetDescription : ICartesianTargetDescription
    {
        public CartesianTargetDescription()
        { 
        }

        public CartesianTargetDescription(IE6Pos position, IMemoryAccess memoryAccess, IRequester requester)
        {
            // Only memoryAccess is checked; position is stored as given, even when null.
            if (memoryAccess == null)
                throw new ArgumentNullException(nameof(memoryAccess));
            
            Target = position;

            var toolValue = memoryAccess.Get("$TOOL");
            var baseFrame = memoryAccess.Get("$BASE").GetValue<IFrame>(requester);
            var toolFrame = toolValue.GetValue<IFrame>(requester);

            // The frames are stored as clones rather than the objects read from $BASE and $TOOL.
            BaseFrame = (IFrame)baseFrame.Clone();
            ToolFrame = (IFrame)toolFrame.Clone();

            // -1 stands for a tool number that could not be read as an int; the same rule applies
            // to $ACT_BASE below.
            ToolNumber = memoryAccess.TryGetValue<int>("$ACT_TOOL", requester, out var toolNumber)
                ? toolNumber
                : -1;

            BaseNumber = memoryAccess.TryGetValue<int>("$ACT_BASE", requester, out var baseNumber)
                ? baseNumber
                : -1;
        }

        public IE6Pos Target { get; set; }

        public IFrame BaseFrame { get; set; }

        public IFrame ToolFrame { get; set; }

        public int BaseNumber { get; set; }

        public int ToolNumber { get; set; }

        /// <summary>
        /// Neither constructor sets this or the two approximation criteria, so they keep their
        /// defaults until assigned.
        /// </summary>
        public TargetType TargetType { get; set; }

        public ApproximationCriteria Approximation1 { get; set; }

        public ApproximationCriteria Approximation2 { get; set; }
    }
}
