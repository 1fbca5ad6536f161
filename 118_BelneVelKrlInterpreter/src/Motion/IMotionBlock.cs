/*
 * One block of the motion queue with an id, type, KRL statement and memory snapshot. It groups
 * read-only lists of targets, triggers, stop-when conditions and constant-velocity definitions,
 * and each of those item types has a Block property back to it.
 */
using System.Collections.Generic;

using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Motion
{
	public interface IMotionBlock
	{
		int Id { get; }

		MotionBlockType Type { get; }

		IKrlNode Statement { get; }

		IMemorySnapshot MemorySnapshot { get; }

		IReadOnlyList<IMotionTarget> Targets { get; }

		IReadOnlyList<IMotionTrigger> Triggers { get; }

		IReadOnlyList<IMotionStopWhen> StopWhenConditions { get; }

		IReadOnlyList<IMotionConstantVelocity> ConstantVelocityDefinitions { get; }
	}
}
