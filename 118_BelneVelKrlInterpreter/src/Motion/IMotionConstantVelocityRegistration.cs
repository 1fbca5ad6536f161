/*
 * Registration handle from IMotionRegistration.RegisterConstantVelocity that exposes the
 * definition and accepts its motion command through AssignCommand.
 */
using BelneVel.KrlInterpreter.MotionExecution.Commands;

namespace BelneVel.KrlInterpreter.Motion
{
	public interface IMotionConstantVelocityRegistration
	{
		IMotionConstantVelocity ConstantVelocity { get; }

		void AssignCommand(IMotionCommand motionCommand);
	}
}
