/*
 * Adapts a WPF Dispatcher to the dispatcher interfaces by forwarding each call.
 */
namespace BelneVel.CoreUtil.Windows
{
    using System;
    using System.Windows;
    using System.Windows.Threading;

    /// <summary>
    /// <see cref="IDispatcher"/> on a WPF dispatcher; <see cref="Current"/> is the one of the
    /// application (or of the calling thread when there is no application).
    /// </summary>
    public class DispatcherProxy : IDispatcher, IUiDispatcher
    {
        private readonly Dispatcher dispatcher;

        public DispatcherProxy(Dispatcher dispatcher)
        {
            this.dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
        }

        /// <summary>
        /// Builds a new proxy on each read. Without an application, Dispatcher.CurrentDispatcher
        /// ties it to the calling thread, creating a dispatcher there if needed.
        /// </summary>
        public static DispatcherProxy Current => new DispatcherProxy(Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher);

        public bool CheckAccess() => this.dispatcher.CheckAccess();

        public void Invoke(Action action) => this.dispatcher.Invoke(action);

        public T Invoke<T>(Func<T> function) => this.dispatcher.Invoke(function);

        public object Invoke(Delegate method, params object[] args) => this.dispatcher.Invoke(method, args);

        /// <summary>
        /// The DispatcherOperation is discarded, so callers cannot wait on or cancel the queued
        /// work.
        /// </summary>
        public void BeginInvoke(Action action) => this.dispatcher.BeginInvoke(action);

        public void BeginInvoke(Delegate method, params object[] args) => this.dispatcher.BeginInvoke(method, args);

        /// <summary>
        /// Runs the action inline on the dispatcher's thread; from any other thread, Invoke blocks
        /// until the dispatcher has run it.
        /// </summary>
        public void InvokeIfRequired(Action action)
        {
            if (this.CheckAccess())
            {
                action();
            }
            else
            {
                this.Invoke(action);
            }
        }
    }
}
