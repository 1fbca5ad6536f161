/*
 * Adds the controls an interpreter's internals need on top of IKrlInterpreter. These are a
 * settable statement delay, setting the current wait, two stop paths (a plain Stop and
 * StopDueHalt), and CreateAdvanceRunStopSkip, which returns an IDisposable.
 */
using System;

using BelneVel.KrlInterpreter.CommentProcessing;
using BelneVel.KrlInterpreter.Cyclic;
using BelneVel.KrlInterpreter.Interrupts;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Motion;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.Processing;
using BelneVel.KrlInterpreter.Stacks;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter
{
	public interface IMutableKrlInterpreter : IKrlInterpreter, IDisposable
	{
		TimeSpan StatementDelay { get; set; }

		void SetCurrentWait(IWait wait);

		void Stop();

		void StopDueHalt();

		IDisposable CreateAdvanceRunStopSkip();
	}
}
