using System;

namespace BelneVel.Editors.Events
{
    /// <summary>
    /// A <see cref="System.Windows.Threading.Dispatcher"/> facade to make it easier to test in a non-dispatcher thread.
    /// </summary>
    public interface IDispatcherFacade
    {
        /// <summary>
        /// Queues a method with one argument on the dispatcher.
        /// </summary>
        void BeginInvoke(Delegate method, object arg);
    }
}
