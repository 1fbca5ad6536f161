/*
 * Wraps a stop-when motion command as a planned item, exposing it both as the base MotionCommand
 * and as the typed StopWhenCommand.
 */
using JetBrains.Annotations;
using BelneVel.KrlInterpreter.MotionExecution.Commands;

namespace LanviTix.ProgrammingCore.Execution
{
	public class PlannedStopWhenCondition : PlannedMotionItem
	{
		public PlannedStopWhenCondition([NotNull] IStopWhenMotionCommand stopWhenCommand)
			: base(stopWhenCommand) =>
			StopWhenCommand = stopWhenCommand;

		[NotNull]
		public IStopWhenMotionCommand StopWhenCommand { get; }

		public override string ToString() => $"StopWhenCommand: {StopWhenCommand}";
	}
}
