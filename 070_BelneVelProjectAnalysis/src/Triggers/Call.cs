using System;
using System.Windows.Threading;

namespace BelneVel.ProjectAnalysis.Triggers
{
    /// <summary>
    /// Delay class for actions call to dispatcher
    /// </summary>
    public class Call
    {
        /// <summary>
        /// Delay action.
        /// </summary>
        private readonly Action actionToDelay;

        /// <summary>
        /// The delayed action call timer.
        /// </summary>
        private DispatcherTimer delayTimer;

        /// <summary>
        /// Initializes a new instance of the <see cref="Call"/> class.
        /// </summary>
        /// <param name="action">The delay action.</param>
        public Call(Action action)
        {
            if (action == null)
            {
                // A null action is rejected here, and the action stays fixed for the life of the
                // instance.
                throw new ArgumentNullException(nameof(action));
            }

            this.actionToDelay = action;
        }

        /// <summary>
        /// Gets or sets a value indicating the delay time to dispatcher action call.
        /// </summary>
        public TimeSpan DelayTime { get; set; }

        /// <summary>
        /// Gets a value indicating whether is initialized.
        /// </summary>
        public bool Initialized { get; private set; }

        /// <summary>
        /// Dispatches a new call to given <see cref="DelayTime"/>
        /// </summary>
        /// <param name="milliseconds">The delay in milliseconds.</param>
        public void After(int milliseconds)
        {
            this.DelayTime = TimeSpan.FromMilliseconds(milliseconds);
            // The DispatcherTimer binds to the dispatcher of the calling thread, so After needs a
            // thread with a running dispatcher. Callers call After once and use Reset after that.
            this.delayTimer = new DispatcherTimer();
            this.delayTimer.Interval = this.DelayTime;
            this.delayTimer.Tick += this.DelayTimeIsOver;
            this.delayTimer.Stop();

            if (this.actionToDelay == null)
            {
                throw new InvalidOperationException("Action can not be null");
            }

            // Start the timer.
            this.Initialized = true;
            // Initialized is never set back to false, so later calls can rely on the timer
            // existing.
            this.delayTimer.Start();
        }

        /// <summary>
        /// Aborts the delay timer.
        /// </summary>
        public void Cancel()
        {
            if (this.delayTimer != null)
            {
                // Cancel and Reset do nothing before the first After.
                this.delayTimer.Stop();
            }
        }

        /// <summary>
        /// Resets the delay timer to initial value.
        /// </summary>
        public void Reset()
        {
            if (this.delayTimer != null)
            {
                // This restarts the full interval: with 400 ms, a Reset at 300 ms moves the call
                // to 700 ms. After a tick has stopped the timer, Reset starts it again.
                this.delayTimer.Stop();
                this.delayTimer.Start();
            }
        }

        /// <summary>
        /// Action dispatcher call.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The events.</param>
        private void DelayTimeIsOver(object sender, EventArgs e)
        {
            // Stop and try to dispatch given action.
            this.delayTimer.Stop();
            // The timer is stopped before the action runs, so each start runs the action once, on
            // the dispatcher thread.
            this.actionToDelay.Invoke();
        }
    }
}
