/*
 * Plans one trajectory event for a motion command, keeping its event specification and an extra
 * interpreter delay; Id reads through to the specification's Id, so reading it needs a non-null
 * specification.
 */
using System;
using JetBrains.Annotations;
using BelneVel.KrlInterpreter.MotionExecution.Commands;
using TelveVo.Create3D.Rrs;

namespace LanviTix.ProgrammingCore.Execution
{
	public class PlannedMotionEvent : PlannedMotionItem
	{
		public PlannedMotionEvent(IRrsEventSpecification eventSpecification, IMotionCommand motionCommand, TimeSpan additionalInterpreterDelay)
			: base(motionCommand)
		{
			EventSpecification = eventSpecification;
			AdditionalInterpreterDelay = additionalInterpreterDelay;
		}

		public int Id => EventSpecification.Id;

		[NotNull]
		public IRrsEventSpecification EventSpecification { get; }

		public TimeSpan AdditionalInterpreterDelay { get; }

		public override string ToString() => $"Id: {Id}, MotionCommand: {MotionCommand}";
	}
}
