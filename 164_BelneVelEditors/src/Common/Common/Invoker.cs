/*
 * Runs an action on the dispatcher thread after a delay, and restarts the countdown on every
 * CallActionDelayed so that a burst of calls runs the action once, after the last call. The timer
 * starts stopped. Cancel drops a pending run, and Dispose detaches the tick handler and clears the
 * action, so later calls to CallActionDelayed throw.
 */
using System;
using System.Windows.Threading;

namespace BelneVel.Editors.Common.Common
{
    public class Invoker
        : IDisposable
    {
        private readonly DispatcherTimer delayTimer;

        private Action actionToDelay;

        public Invoker(Action action, TimeSpan delayTime)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            this.DelayTime = delayTime;
            this.delayTimer = new DispatcherTimer();
            this.delayTimer.Interval = this.DelayTime;
            this.delayTimer.Tick += this.DelayTimeIsOver;
            this.actionToDelay = action;
        }

        public TimeSpan DelayTime { get; set; }

        public void CallActionDelayed()
        {
            // Stopping before restarting resets the countdown. For example, with a 300 ms delay,
            // calls at 0 ms and 200 ms run the action once, at 500 ms.
            this.delayTimer.Stop();
            if (this.actionToDelay == null)
            {
                throw new InvalidOperationException("Action can not be null");
            }

            // DelayTime can be changed after construction, so the interval is applied again on
            // every start.
            this.delayTimer.Interval = this.DelayTime;
            this.delayTimer.Start();
        }

        public void Cancel()
        {
            this.delayTimer.Stop();
        }

        public void Dispose()
        {
            this.delayTimer.Tick -= this.DelayTimeIsOver;
            this.actionToDelay = null;
        }

        private void DelayTimeIsOver(object sender, EventArgs e)
        {
            // The timer is stopped first so that each scheduled call runs the action only once,
            // rather than on every interval.
            this.delayTimer.Stop();
            this.actionToDelay.Invoke();
        }
    }
}
