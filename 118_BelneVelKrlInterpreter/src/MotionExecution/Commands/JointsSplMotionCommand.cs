
/*
 * Represents a SPL motion towards a joint-space target. CartesianMotionData holds whatever motion
 * data is passed in. ToString prints SPL, the id, the target and its target type in brackets.
 */
namespace BelneVel.KrlInterpreter.MotionExecution.Commands
{
    internal class JointsSplMotionCommand : MotionCommandBase, IJointsSplMotionCommand
    {
        public JointsSplMotionCommand(int id, IMotionData cartesianMotionData, IJointsTargetDescription jointsTargetDescription)
            : base(id)
        {
            CartesianMotionData = cartesianMotionData;
            JointsTargetDescription = jointsTargetDescription;
        }

        public IMotionData CartesianMotionData { get; }

        public IJointsTargetDescription JointsTargetDescription { get; }

        public override string ToString()
        {
            return $"SPL {Id}: {JointsTargetDescription.Target} [{JointsTargetDescription.TargetType}]";
        }
    }
}
