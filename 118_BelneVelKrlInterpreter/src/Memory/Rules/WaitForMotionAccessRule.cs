/*
 * Access rule that never rejects access but may block it. When the flag for reads or writes is set
 * and the requester is a robot interpreter, the access first calls WaitForCompletedMotion on the
 * motion wait. Other requesters, and the access kind whose flag is unset, pass straight through.
 */
using System.Diagnostics;
using BelneVel.KrlInterpreter.Motion;

namespace BelneVel.KrlInterpreter.Memory.Rules
{
	[DebuggerDisplay("WaitForMotion rule")]
	internal class WaitForMotionAccessRule : IAccessRule
	{
		private readonly IMotionWait motionQueueWait;
		private readonly bool stopOnRead;
		private readonly bool stopOnWrite;

		public WaitForMotionAccessRule(IMotionWait motionQueueWait, bool stopOnRead, bool stopOnWrite)
		{
			this.motionQueueWait = motionQueueWait;
			this.stopOnRead = stopOnRead;
			this.stopOnWrite = stopOnWrite;
		}

		public void EnsureWriteAccess(IRequester requester, string name, object value, object parameters)
		{
			if (!this.stopOnWrite)
			{
			    return;
			}
			var interpreter = requester as IInterpreterRequester;
			// A requester that is not an interpreter gives null here and skips the wait; robot
			// interpreters pass their own cancellation token.
			if (interpreter?.InterpreterType == InterpreterType.Robot)
			{
				this.motionQueueWait.WaitForCompletedMotion(interpreter.CancellationToken, true);
			}
		}

	    public void EnsureReadAccess(IRequester requester, string name, object parameters)
		{
			if (!this.stopOnRead)
			{
			    return;
			}
			var interpreter = requester as IInterpreterRequester;
			if (interpreter?.InterpreterType == InterpreterType.Robot)
			{
				// Same check as for writes, driven by stopOnRead instead.
				this.motionQueueWait.WaitForCompletedMotion(interpreter.CancellationToken, true);
			}
		}
	}
}
