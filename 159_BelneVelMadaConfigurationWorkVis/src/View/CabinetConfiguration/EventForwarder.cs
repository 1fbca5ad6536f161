/*
 * Debounces a burst of calls into one action. Each ForwardEvent restarts a one-shot timer, so the
 * action runs once, a set delay after the last call. If a synchronizing object is given, the
 * action is marshalled through it; otherwise it runs on the timer's thread-pool thread.
 */
using System;
using System.ComponentModel;
using System.Timers;

namespace BelneVel.MadaConfiguration.WorkVisual.View.CabinetConfiguration
{
    class EventForwarder
    {
        private readonly System.Action action;
        private readonly ISynchronizeInvoke synchronizeInvoke;
        private readonly Timer timer;
        private readonly double forwardDelay;

        public EventForwarder(Action action, ISynchronizeInvoke synchronizeInvoke, double milliSeconds)
        {
            this.action = action;
            this.synchronizeInvoke = synchronizeInvoke;
            this.forwardDelay = milliSeconds;

            this.timer = new Timer {Interval = milliSeconds, AutoReset = false};
            this.timer.Elapsed += this.OnTimerElapsed;
        }


        public double ForwardDelay
        {
            get { return this.forwardDelay; }
        }

        public void ForwardEvent()
        {
            // Stopping before starting resets the countdown. With a 300 ms delay and calls 100 ms
            // apart, the action keeps getting pushed back.
            timer.Stop();
            timer.Start();
        }

        private void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (synchronizeInvoke != null)
            {
                synchronizeInvoke.Invoke(action, null);
            }
            else
            {
                action.Invoke();
            }
        }
    }
}
