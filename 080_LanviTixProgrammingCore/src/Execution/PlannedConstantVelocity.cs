/*
 * Wraps a constant-velocity motion command as a planned item, exposing it both as the base
 * MotionCommand and as the typed ConstantVelocityCommand so callers need no cast.
 */
using JetBrains.Annotations;
using BelneVel.KrlInterpreter.MotionExecution.Commands;

namespace LanviTix.ProgrammingCore.Execution
{
	public class PlannedConstantVelocity : PlannedMotionItem
	{
		public PlannedConstantVelocity([NotNull] IConstantVelocityMotionCommand constantVelocityCommand)
			: base(constantVelocityCommand) =>
			ConstantVelocityCommand = constantVelocityCommand;

		[NotNull]
		public IConstantVelocityMotionCommand ConstantVelocityCommand { get; }

		public override string ToString() => $"ConstantVelocityCommand: {ConstantVelocityCommand}";
	}
}
