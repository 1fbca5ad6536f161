
/*
 * Represents a SPL motion towards a Cartesian target, carrying an id passed to the base class, its
 * motion data and the target description. ToString gives a short trace line such as SPL 3,
 * followed by the target and its target type in brackets.
 */
namespace BelneVel.KrlInterpreter.MotionExecution.Commands
{
    internal class CartesianSplMotionCommand : MotionCommandBase, ICartesianSplMotionCommand
    {
        public CartesianSplMotionCommand(int id, IMotionData cartesianMotionData, ICartesianTargetDescription cartesianTargetDescription)
            : base(id)
        {
            CartesianMotionData = cartesianMotionData;
            CartesianTargetDescription = cartesianTargetDescription;
        }

        public IMotionData CartesianMotionData { get; }

        public ICartesianTargetDescription CartesianTargetDescription { get; }

        public override string ToString()
        {
            return $"SPL {Id}: {CartesianTargetDescription.Target} [{CartesianTargetDescription.TargetType}]";
        }
    }
}
