/*
 * A trigger in a motion block, with its id, KRL trigger node, motion command, and an associated
 * motion target.
 */
using BelneVel.KrlInterpreter.MotionExecution.Commands;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Motion
{
	public interface IMotionTrigger
	{
		IMotionBlock Block { get; }

		int Id { get; }

		IKrlNode Trigger { get; }

		IMotionCommand MotionCommand { get; }

		IMotionTarget MotionTarget { get; }
	}
}
