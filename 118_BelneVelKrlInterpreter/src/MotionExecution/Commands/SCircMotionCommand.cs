
/*
 * Represents a CIRC motion command with a Cartesian target, a help target and an optional angle,
 * plus its motion data. ToString lists the id, target, help target and angle. A null Angle prints
 * as nothing, so the text then ends in Angle=.
 */
namespace BelneVel.KrlInterpreter.MotionExecution.Commands
{
    internal class SCircMotionCommand : MotionCommandBase, ISCircMotionCommand
    {
        public SCircMotionCommand(int id, IMotionData cartesianMotionData, ICartesianTargetDescription cartesianTargetDescription, ICartesianTargetDescription helpTargetDescription, double? angle)
            : base(id)
        {
            CartesianMotionData = cartesianMotionData;
            CartesianTargetDescription = cartesianTargetDescription;
            HelpTargetDescription = helpTargetDescription;
            Angle = angle;
        }

        public IMotionData CartesianMotionData { get; }

        public ICartesianTargetDescription CartesianTargetDescription { get; }

        public ICartesianTargetDescription HelpTargetDescription { get; }

        public double? Angle { get; }

        public override string ToString()
        {
            return $"CIRC {Id}: {CartesianTargetDescription.Target}, {HelpTargetDescription.Target}, Angle={Angle}";
        }
    }
}
