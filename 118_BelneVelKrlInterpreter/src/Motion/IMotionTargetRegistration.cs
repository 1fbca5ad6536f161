/*
 * Registration handle exposing a motion target and accepting its motion command through
 * AssignCommand.
 */
using BelneVel.KrlInterpreter.MotionExecution.Commands;

namespace BelneVel.KrlInterpreter.Motion
{
	public interface IMotionTargetRegistration
	{
		IMotionTarget Target { get; }

		void AssignCommand(IMotionCommand motionCommand);
	}
}
