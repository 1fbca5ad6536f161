/*
 * Shared state for motion instructions: the relative flag, the relative direction and two blending
 * parameters, which Ptp renders.
 */
using BelneVel.Krl.Serialization;

namespace BelneVel.Krl
{
    public abstract class MovementBase : InstructionMove
    {
        public bool Relative { get; set; }
        public RelativeDirection RelativeDirection { get; set; }
        public BlendingParameters BlendingParameterFirst { get; set; }
        public BlendingParameters BlendingParameterSecond { get; set; }
    }
}
