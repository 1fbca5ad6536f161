/*
 * One motion target: a long step number, its block and id, the KRL statement, its FunctionType and
 * its motion command.
 */
using BelneVel.KrlInterpreter.MotionExecution.Commands;
using BelneVel.KrlInterpreter.Stacks;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Motion
{
	public interface IMotionTarget
	{
		long StepNumber { get; }

		IMotionBlock Block { get; }

		int Id { get; }

		IKrlNode Statement { get; }

		FunctionType FunctionType { get; }

		IMotionCommand MotionCommand { get; }
	}
}
