/*
 * Debounces an action. Each StartOrReset stores its value and restarts a System.Timers.Timer. The
 * action runs once, on a timer thread, with the latest value, but only after the delay in
 * milliseconds passes with no further call. Cancel drops the pending run.
 */
using System;
using System.Timers;

namespace BelneVel.EditorsAdapter.RepositoryExplorer
{
	public class ActionDelayer<T>
	{
		private readonly Action<T> actionToDelay;
		private readonly Timer delayTimer;

		public ActionDelayer(Action<T> action, double delayTime)
		{
			if (action == null)
			{
				throw new ArgumentNullException("action");
			}

			this.actionToDelay = action;
			this.delayTimer = new Timer(delayTime);
			this.delayTimer.AutoReset = true;
			this.delayTimer.Elapsed += this.DelayTimeIsOver;
		}

		public T Value { get; private set; }

		public void Cancel()
		{
			if (this.delayTimer != null)
			{
				this.delayTimer.Stop();
			}
		}

		public void StartOrReset(T value)
		{
			this.Value = value;
			if (this.delayTimer != null)
			{
				this.delayTimer.Stop();
				this.delayTimer.Start();
			}
		}

		private void DelayTimeIsOver(object sender, EventArgs e)
		{
			// Stopping the timer first makes the auto-resetting timer fire only once per start.
			this.delayTimer.Stop();
			this.actionToDelay.Invoke(this.Value);
		}
	}
}
