/*
 * Registration handle exposing a motion trigger and accepting its motion command through
 * AssignCommand.
 */
using BelneVel.KrlInterpreter.MotionExecution.Commands;

namespace BelneVel.KrlInterpreter.Motion
{
	public interface IMotionTriggerRegistration
	{
		IMotionTrigger Trigger { get; }

		void AssignCommand(IMotionCommand motionCommand);
	}
}
