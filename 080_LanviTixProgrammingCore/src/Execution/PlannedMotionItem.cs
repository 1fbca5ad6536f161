/*
 * Base for all planned items, holding the motion command each planned target, event, stop-when or
 * constant-velocity item came from.
 */
using JetBrains.Annotations;
using BelneVel.KrlInterpreter.MotionExecution.Commands;

namespace LanviTix.ProgrammingCore.Execution
{
	public class PlannedMotionItem
	{
		protected PlannedMotionItem([NotNull] IMotionCommand motionCommand)
		{
			MotionCommand = motionCommand;
		}

		[NotNull]
		public IMotionCommand MotionCommand { get; }
	}
}
