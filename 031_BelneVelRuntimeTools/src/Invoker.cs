/*
 * Debounces an action on the WPF dispatcher: each CallActionDelayed restarts a DispatcherTimer, so
 * the action runs once, on the dispatcher thread, only after calls have stopped for DelayTime.
 */
using System;
using System.Windows.Threading;

namespace BelneVel.RuntimeTools
{
    public class Invoker : IDisposable
    {
        private readonly DispatcherTimer delayTimer;
        private Action actionToDelay;

        public Invoker(Action action, TimeSpan delayTime)
        {
            if (action == null)
                throw new ArgumentNullException("action");

            // CallActionDelayed copies the property into the timer again, so setting DelayTime
            // later changes the interval of the next call.
            DelayTime = delayTime;

            delayTimer = new DispatcherTimer();
            delayTimer.Interval = DelayTime;
            delayTimer.Tick += DelayTimeIsOver;

            actionToDelay = action;
        }

        public TimeSpan DelayTime { get; set; }

        public void CallActionDelayed()
        {
            delayTimer.Stop();

            if (actionToDelay == null)
                throw new InvalidOperationException("Action can not be null");

            delayTimer.Interval = DelayTime;
            delayTimer.Start();
        }

        public void Cancel()
        {
            delayTimer.Stop();
        }

        public void Dispose()
        {
            // After Dispose the tick no longer runs the action, and a later CallActionDelayed
            // throws because the action has been cleared.
            delayTimer.Tick -= DelayTimeIsOver;

            actionToDelay = null;
        }

        private void DelayTimeIsOver(object sender, EventArgs e)
        {
            // Stopping the timer first makes each start fire the action only once.
            delayTimer.Stop();
            actionToDelay();
        }
    }
}
