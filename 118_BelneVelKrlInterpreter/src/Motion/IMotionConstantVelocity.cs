/*
 * A constant-velocity definition with an id, its KRL statement, its block and a motion command;
 * the matching registration type offers AssignCommand.
 */
using BelneVel.KrlInterpreter.MotionExecution.Commands;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Motion
{
	public interface IMotionConstantVelocity
	{
		IMotionBlock Block { get; }

		int Id { get; }

		IKrlConstVelStatement ConstantVelocity { get; }

		IMotionCommand MotionCommand { get; }
	}
}
