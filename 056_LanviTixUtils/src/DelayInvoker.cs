using System;
using System.Windows.Threading;

namespace LanviTix.Utils
{
    /// <summary>
    /// One time use delay invoker
    /// </summary>
    public class DelayInvoker : IDisposable
    {
        private readonly DispatcherTimer delayTimer;
        private Action actionToDelay;
        private bool disposed;

        /// <summary>
        /// Creates a new DelayInvoker.
        /// </summary>
        /// <param name="action">Action to delay</param>
        /// <param name="delayTime">Delay time</param>

        public DelayInvoker(Action action, TimeSpan delayTime)
        {
            this.actionToDelay = action ?? throw new ArgumentNullException(nameof(action));

            this.DelayTime = delayTime;
            // CallActionDelayed copies DelayTime into the timer again, so a later change applies
            // to the next call.
            this.delayTimer = new DispatcherTimer { Interval = this.DelayTime };
            this.delayTimer.Tick += this.DelayTimeIsOver;
        }

        /// <summary>
        /// Dispose method
        /// </summary>
        ~DelayInvoker()
        {
            this.Dispose(false);
        }

        /// <summary>
        ///  Gets or sets the delay time
        /// </summary>
        public TimeSpan DelayTime { get; set; }

        /// <summary>
        /// Calls the action on the defined Dispatcher once the delay time has passed
        /// </summary>
        public void CallActionDelayed()
        {
            // Stopping first restarts the full interval, so repeated calls push the action back
            // and it runs once after the last call.
            this.delayTimer.Stop();
            if (this.actionToDelay == null)
            {
                throw new InvalidOperationException("Action can not be null");
            }

            this.delayTimer.Interval = this.DelayTime;
            this.delayTimer.Start();
        }

        /// <summary>
        /// Cancels the action from happening
        /// </summary>
        public void Cancel()
        {
            this.delayTimer.Stop();
        }

        /// <summary>
        /// Dispose method
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose method
        /// </summary>
        /// <param name="disposing">Disposing</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Unhooking the Tick handler breaks the link from the timer back to this
                    // instance and the action.
                    this.delayTimer.Tick -= this.DelayTimeIsOver;
                    this.actionToDelay = null;
                }
            }

            // Set outside the check so both the finalizer and Dispose leave the instance marked as
            // disposed.
            this.disposed = true;
        }

        private void DelayTimeIsOver(object sender, EventArgs e)
        {
            // Stopping before invoking makes each start run the action at most once.
            this.delayTimer.Stop();
            this.actionToDelay.Invoke();
        }
    }
}
