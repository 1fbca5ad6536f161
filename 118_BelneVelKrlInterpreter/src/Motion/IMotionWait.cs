/*
 * Waits on motion, either until it has completed or for an int advance. Each wait takes a
 * cancellation token and a flag for whether cancellation throws OperationCanceledException.
 */
using System.Threading;

namespace BelneVel.KrlInterpreter.Motion
{
	public interface IMotionWait
	{
		void WaitForCompletedMotion(CancellationToken cancellationToken, 
			bool throwOperationCanceledException);

		void WaitForMotionAdvance(int advance, CancellationToken cancellationToken, 
			bool throwOperationCanceledException);
	}
}
