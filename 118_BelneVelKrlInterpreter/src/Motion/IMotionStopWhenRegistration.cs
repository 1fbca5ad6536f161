/*
 * Registration handle exposing a stop-when condition and accepting its motion command through
 * AssignCommand.
 */
using BelneVel.KrlInterpreter.MotionExecution.Commands;

namespace BelneVel.KrlInterpreter.Motion
{
	public interface IMotionStopWhenRegistration
	{
		IMotionStopWhen StopWhen { get; }

		void AssignCommand(IMotionCommand motionCommand);
	}
}
