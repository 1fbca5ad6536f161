namespace BelneVel.CoreUtil.Misc
{
    using System;
    using System.Threading;

    /// <summary>
    /// Runs an action once the delay has passed after the last <see cref="CallActionDelayed"/>
    /// (each call starts the delay again), on the synchronization context (UI thread) that created
    /// the invoker, or on a worker thread when there is none.
    /// </summary>
    public class DelayInvoker : IDisposable
    {
        private readonly SynchronizationContext context = SynchronizationContext.Current;

        private readonly TimeSpan delayTime;

        private Action actionToDelay;

        private Timer timer;

        public DelayInvoker(Action action, TimeSpan delayTime)
        {
            this.actionToDelay = action ?? throw new ArgumentNullException(nameof(action));
            this.delayTime = delayTime;
            this.timer = new Timer(_ => this.DelayTimeIsOver());
        }

        public void CallActionDelayed()
        {
            if (this.actionToDelay == null)
            {
                throw new ObjectDisposedException(nameof(DelayInvoker));
            }

            this.timer.Change(this.delayTime, Timeout.InfiniteTimeSpan);
        }

        public void Cancel()
        {
            this.timer?.Change(Timeout.Infinite, Timeout.Infinite);
        }

        public void Dispose()
        {
            this.timer?.Dispose();
            this.timer = null;
            this.actionToDelay = null;
        }

        private void DelayTimeIsOver()
        {
            var action = this.actionToDelay;
            if (action == null)
            {
                return;
            }

            if (this.context != null)
            {
                this.context.Post(_ => action(), null);
            }
            else
            {
                action();
            }
        }
    }
}
