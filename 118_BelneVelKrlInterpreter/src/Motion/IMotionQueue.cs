/*
 * Observable view of the motion queue. It exposes the current and interrupt blocks and targets,
 * all blocks, targets and triggers, the motion mode, braking and robot-stopped flags, and an
 * IMotionWait. Events report queue changes, added, discarded and reached targets, and trigger list
 * changes. Others fire before and after trigger assignments and calls, on queue reset, and at the
 * start and completion of braking.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.KrlInterpreter.Motion
{
	public interface IMotionQueue
	{
		event EventHandler<MotionQueueTriggerEventArgs> AfterTriggerAssignment;

		event EventHandler<MotionQueueTriggerEventArgs> AfterTriggerCall;

		event EventHandler<MotionQueueTriggerEventArgs> BeforeTriggerAssignment;

		event EventHandler<MotionQueueTriggerEventArgs> BeforeTriggerCall;

		event EventHandler<MotionQueueChangedEventArgs> Changed;

		event EventHandler<MotionQueueTriggerChangedEventArgs> TriggersChanged;

		event EventHandler<MotionQueueTargetEventArgs> TargetAdded;

		event EventHandler<MotionQueueTargetEventArgs> TargetDiscarded;

		event EventHandler<MotionQueueTargetReachedEventArgs> TargetReached;

		event EventHandler QueueReset;

		event EventHandler IsRobotStoppedChanged;

		event EventHandler StartBraking;

		event EventHandler BrakeCompleted;

		IMotionBlock CurrentBlock { get; }

		IMotionTarget CurrentTarget { get; }

		IMotionBlock InterruptBlock { get; }

		IMotionTarget InterruptTarget { get; }

		bool IsBraking { get; }

		MotionMode MotionMode { get; }

		IReadOnlyList<IMotionBlock> Blocks { get; }

		IReadOnlyList<IMotionTarget> Targets { get; }

		IReadOnlyList<IMotionTrigger> Triggers { get; }

		IMotionWait Wait { get; }

		bool IsRobotStopped { get; }
	}
}
