/*
 * Circular movement contract that adds an angle expression to the help-point movement and motion
 * blending members.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlCircStatement : IKrlHelpPointMovement, IMotionBlending
    {
        IKrlAddition Angle { get; }
    }
}
