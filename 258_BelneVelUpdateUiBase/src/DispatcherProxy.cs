using System;
using System.Windows.Threading;

namespace BelneVel.Update.UiBase
{
    /// <summary>
    /// <see cref="IDispatcher"/> over a WPF <see cref="Dispatcher"/>.
    /// </summary>
    public class DispatcherProxy : IDispatcher
    {
        private readonly Dispatcher dispatcher;

        public DispatcherProxy(Dispatcher dispatcher)
        {
            this.dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
        }

        public bool CheckAccess() => dispatcher.CheckAccess();

        /// <summary>
        /// Runs at once when already on the dispatcher's thread, so a call from the UI thread does not wait on itself.
        /// </summary>
        public object Invoke(Delegate method, params object[] args) =>
            dispatcher.CheckAccess() ? method.DynamicInvoke(args) : dispatcher.Invoke(method, args);

        public T Invoke<T>(Func<T> method) => dispatcher.CheckAccess() ? method() : dispatcher.Invoke(method);

        public void BeginInvoke(Delegate method, params object[] args) => dispatcher.BeginInvoke(method, args);
    }
}
