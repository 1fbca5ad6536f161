/*
 * A stop-when condition in a motion block, with its id, KRL statement and motion command.
 */
using BelneVel.KrlInterpreter.MotionExecution.Commands;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Motion
{
	public interface IMotionStopWhen
	{
		IMotionBlock Block { get; }

		int Id { get; }

		IKrlStopWhen StopWhen { get; }

		IMotionCommand MotionCommand { get; }
	}
}
