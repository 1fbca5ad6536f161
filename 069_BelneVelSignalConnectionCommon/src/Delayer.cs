/*
 * Debounces an action. Each StartOrReset restarts a System.Timers.Timer, and the action runs once
 * a full interval passes with no further restart. Cancel stops the pending run. Elapsed is raised
 * on a thread-pool thread, so the action does not run on the caller's thread.
 */
using System;
using System.Timers;

namespace BelneVel.SignalConnection.Common
{
    public class Delayer
    {
        private readonly Action actionToDelay;
        private readonly Timer delayTimer;

        public Delayer(Action action, double delayTime)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            this.actionToDelay = action;
            // delayTime is in milliseconds and must be positive, or the Timer constructor throws
            // ArgumentException.
            this.delayTimer = new Timer(delayTime);
            // Although AutoReset is true, DelayTimeIsOver stops the timer before invoking, so each
            // start yields at most one run.
            this.delayTimer.AutoReset = true;
            this.delayTimer.Elapsed += new ElapsedEventHandler(DelayTimeIsOver);
        }

        public void Cancel()
        {
            if (this.delayTimer != null)
            {
                this.delayTimer.Stop();
            }
        }

        public void StartOrReset()
        {
            if (this.delayTimer != null)
            {
                // Stopping before starting restarts the interval from zero: with 500 ms, calls at
                // 0 ms and 300 ms fire the action once, at about 800 ms.
                this.delayTimer.Stop();
                this.delayTimer.Start();
            }
        }

        private void DelayTimeIsOver(object sender, EventArgs e)
        {
            this.delayTimer.Stop();
            this.actionToDelay.Invoke();
        }
    }
}
