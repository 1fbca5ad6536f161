namespace BelneVel.CoreUtil.Misc
{
    using System;
    using System.Threading;

    using BelneVel.CoreUtil.Windows;

    /// <summary>
    /// Runs an action with the argument of the last <see cref="StartOrReset"/> once the delay has
    /// passed after that call; through the dispatcher when one is given, else on a worker thread.
    /// </summary>
    public class DelayInvoker<T> : IDisposable
    {
        private readonly Action<T> action;

        private readonly IDispatcher dispatcher;

        private readonly Timer timer;

        private readonly TimeSpan delay;

        private T argument;

        public DelayInvoker(Action<T> action, double delayMilliseconds)
            : this(action, null, delayMilliseconds)
        {
        }

        public DelayInvoker(Action<T> action, IDispatcher dispatcher, double delayMilliseconds)
        {
            this.action = action ?? throw new ArgumentNullException(nameof(action));
            this.dispatcher = dispatcher;
            this.delay = TimeSpan.FromMilliseconds(delayMilliseconds);
            this.timer = new Timer(_ => this.Elapsed());
        }

        public void StartOrReset(T arg)
        {
            this.argument = arg;
            this.timer.Change(this.delay, Timeout.InfiniteTimeSpan);
        }

        public void Cancel()
        {
            this.timer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        public void Dispose()
        {
            this.timer.Dispose();
        }

        private void Elapsed()
        {
            var arg = this.argument;
            if (this.dispatcher != null)
            {
                this.dispatcher.BeginInvoke(new Action(() => this.action(arg)));
            }
            else
            {
                this.action(arg);
            }
        }
    }
}
