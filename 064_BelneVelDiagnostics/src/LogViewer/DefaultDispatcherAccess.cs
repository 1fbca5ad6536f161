namespace BelneVel.Diagnostics.LogViewer
{
    using System;
    using System.Windows.Threading;

    /// <summary>
    /// Runs work on the thread of a dispatcher (the UI thread); without a dispatcher the work runs on the calling thread.
    /// </summary>
    public class DefaultDispatcherAccess
    {
        private readonly Dispatcher dispatcher;

        public DefaultDispatcherAccess(Dispatcher dispatcher)
        {
            this.dispatcher = dispatcher;
        }

        /// <summary>Runs the action on the dispatcher's thread and waits for it.</summary>
        public void Invoke(Action action)
        {
            if (dispatcher == null || dispatcher.CheckAccess())
                action();
            else
                dispatcher.Invoke((Delegate)action);
        }

        /// <summary>Queues the action on the dispatcher's thread.</summary>
        public void BeginInvoke(Action action)
        {
            if (dispatcher == null)
                action();
            else
                dispatcher.BeginInvoke((Delegate)action);
        }
    }
}
