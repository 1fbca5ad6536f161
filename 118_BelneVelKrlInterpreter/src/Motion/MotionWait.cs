using System;
using System.Threading;
using BelneVel.KrlInterpreter.MotionExecution;

namespace BelneVel.KrlInterpreter.Motion
{
	/// <summary>
	/// Waits for motion and main run actions.
	/// </summary>
	internal class MotionWait : IMotionWait
	{
		private readonly IMotionQueue motionQueue;
		private readonly MainRunMotionActions mainRunMotionActions;
		private readonly IMotionFeatureAdvanceRunHandling motionAdvanceRunHandlingFeature;
		private readonly Action onWaitStart;
		private readonly Action onWaitStop;

		/// <summary>
		/// Initializes a new <see cref="MotionWait"/>.
		/// </summary>
		/// <param name="motionQueue">Motion queue.</param>
		/// <param name="mainRunMotionActions">Main run motion actions.</param>
		/// <param name="motionAdvanceRunHandlingFeature">Motion advance run handling feature.</param>
		/// <param name="onWaitStart">On wait start.</param>
		/// <param name="onWaitStop">On wait stop.</param>
		/// <exception cref="ArgumentNullException"></exception>
		public MotionWait(
			IMotionQueue motionQueue,
			MainRunMotionActions mainRunMotionActions,
			IMotionFeatureAdvanceRunHandling motionAdvanceRunHandlingFeature,
			Action onWaitStart,
			Action onWaitStop)
		{
			this.motionQueue =
				motionQueue ?? throw new ArgumentNullException(nameof(motionQueue));
			this.mainRunMotionActions =
				mainRunMotionActions ?? throw new ArgumentNullException(nameof(mainRunMotionActions));
			// The advance-run feature is optional, so this field may be null. The other
			// dependencies are required.
			this.motionAdvanceRunHandlingFeature = motionAdvanceRunHandlingFeature;
			this.onWaitStart = onWaitStart ?? throw new ArgumentNullException(nameof(onWaitStart));
			this.onWaitStop = onWaitStop ?? throw new ArgumentNullException(nameof(onWaitStop));
		}

		/// <summary>
		/// Waits for the completion of the full motion.
		/// </summary>
		/// <param name="cancellationToken">Cancellation token.</param>
		/// <param name="throwOperationCanceledException">Throw <see cref="OperationCanceledException" />.</param>
		public void WaitForCompletedMotion(CancellationToken cancellationToken, bool throwOperationCanceledException)
		{
			// This fast path returns before any subscription, so onWaitStart and onWaitStop are
			// not called.
			if (IsMotionCompleted())
			{
				return;
			}

			ManualResetEventSlim waitHandle = new ManualResetEventSlim(false);

			// Wait for any change of the queues
			void OnMotionQueueChanged(object s, MotionQueueChangedEventArgs e)
			{
				if (IsMotionCompleted())
				{
					waitHandle.Set();
				}
			}

			// The handler is attached before the second check below. A change that happens between
			// the first check and this line would otherwise be missed and the wait could hang.
			motionQueue.Changed += OnMotionQueueChanged;
			motionAdvanceRunHandlingFeature?.WaitForCompletedMotion();
			onWaitStart();

			try
			{
				if (!IsMotionCompleted())
				{
					// The wait continues after the queue has been checked, and main-run actions
					// must still finish before the method returns.
					waitHandle.Wait(cancellationToken);
				}

				mainRunMotionActions.WaitForCompletedMainRunActions();
			}
			catch (OperationCanceledException)
			{
				// When throwOperationCanceledException is false, a cancellation returns quietly,
				// and main-run actions may still be running.
				if (throwOperationCanceledException)
				{
					throw;
				}
			}
			finally
			{
				// The finally block runs on every exit path, so the handler is removed and each
				// start call is matched by its stop call.
				motionQueue.Changed -= OnMotionQueueChanged;
				waitHandle.Dispose();
				motionAdvanceRunHandlingFeature?.StopWaitForCompletedMotion();
				onWaitStop();
			}
		}

		/// <summary>
		/// Waits for the next motion advance.
		/// </summary>
		/// <param name="advance">Advance.</param>
		/// <param name="cancellationToken">Cancellation token.</param>
		/// <param name="throwOperationCanceledException">Throw <see cref="OperationCanceledException" />.</param>
		public void WaitForMotionAdvance(int advance, CancellationToken cancellationToken, bool throwOperationCanceledException)
		{
			if (IsMotionAdvanceAllowed(advance))
			{
				return;
			}

			ManualResetEventSlim waitHandle = new ManualResetEventSlim(false);

			// Wait for any change of the queues
			void OnMotionQueueChanged(object s, MotionQueueChangedEventArgs e)
			{
				if (IsMotionAdvanceAllowed(advance))
				{
					waitHandle.Set();
				}
			}

			// Forced to next target
			bool[] forced = {false};

			void OnForceNextTarget(object s, EventArgs e)
			{
				forced[0] = true;
				waitHandle.Set();
			}

			motionQueue.Changed += OnMotionQueueChanged;

			if (motionAdvanceRunHandlingFeature != null)
			{
				motionAdvanceRunHandlingFeature.ForceNextTarget += OnForceNextTarget;
				motionAdvanceRunHandlingFeature.WaitForMotionAdvance();
			}

			onWaitStart();

			try
			{
				// The condition is checked again after subscribing, because the state may have
				// changed or a forced move to the next target may have arrived in between.
				if (IsMotionAdvanceAllowed(advance) || forced[0])
				{
					return;
				}

				waitHandle.Wait(cancellationToken);
			}
			catch (OperationCanceledException)
			{
				if (throwOperationCanceledException)
				{
					throw;
				}
			}
			finally
			{
				motionQueue.Changed -= OnMotionQueueChanged;

				if (motionAdvanceRunHandlingFeature != null)
				{
					motionAdvanceRunHandlingFeature.ForceNextTarget -= OnForceNextTarget;
					motionAdvanceRunHandlingFeature.StopWaitForMotionAdvance();
				}

				waitHandle.Dispose();
				onWaitStop();
			}
		}

		/// <summary>
		/// Determines if the full motion is completed.
		/// </summary>
		/// <returns>Value</returns>
		private bool IsMotionCompleted()
		{
			// Outside Advanced mode, only the interrupt target counts as pending motion.
			if (motionQueue.MotionMode != MotionMode.DefaultMotion)
			{
				return motionQueue.InterruptTarget == null;
			}

			return motionQueue.Targets.Count == 0;
		}

		/// <summary>
		/// Determines if the motion with the current advance is allowed.
		/// </summary>
		/// <param name="advance">Advance.</param>
		/// <returns>Value</returns>
		private bool IsMotionAdvanceAllowed(int advance)
		{
			if (motionQueue.MotionMode != MotionMode.DefaultMotion)
			{
				return motionQueue.InterruptTarget == null;
			}

			// Example: with an advance of 1, the method returns only once at most 1 block is left
			// in the queue.
			return motionQueue.Blocks.Count <= advance;
		}
	}
}
