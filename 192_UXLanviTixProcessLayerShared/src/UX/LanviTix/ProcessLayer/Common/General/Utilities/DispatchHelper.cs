using System;
using System.Windows;
using System.Windows.Threading;

namespace UX.LanviTix.ProcessLayer.Common.General.Utilities
{
    /// <summary>
    /// Provides a helper class for dispatching actions to the correct thread for dispatcher-bound objects.
    /// </summary>
    public static class DispatchHelper
    {
        /// <summary>
        /// Determines whether or not the provided action should be dispatched to the current Dispatcher
        /// and dispatches it accordingly with default priority if required.
        /// 
        /// If the provided action does not need to be dispatched, it is executed immediately.
        /// If the provided dispatcher is null or if the application does not have a dispatcher, nothing happens.
        /// </summary>
        public static void DispatchIfNecessary(Action action)
        {
            // Uses the dispatcher of the running WPF application; outside a WPF application
            // Application.Current is null and the action is silently dropped.
            DispatchIfNecessary(action, Application.Current?.Dispatcher);
        }

        /// <summary>
        /// Determines whether or not the provided action should be dispatched to the provided dispatcher
        /// and dispatches it accordingly with default priority if required.
        /// 
        /// If the provided action does not need to be dispatched, it is executed immediately.
        /// If the provided dispatcher is null or if the application does not have a dispatcher, nothing happens.
        /// </summary>
        /// <param name="dispatcher">The dispatcher to whom the action shall be dispatched.</param>
        public static void DispatchIfNecessary(Action action, Dispatcher dispatcher)
        {
            // Make sure, a dispatcher is available
            if (dispatcher == null || action == null)
            {
                // A null action is ignored as well, so callers never get an exception for either
                // missing argument.
                return;
            }

            // check if dispatching is not required
            if (dispatcher.CheckAccess())
            {
                // Already on the dispatcher's thread: running inline avoids a synchronous Invoke
                // onto the same thread.
                action();
            }
            // dispatching is required, thus invoke the provided action on the provided dispatcher
            else
            {
                // Invoke is synchronous, so the caller blocks until the action has run on the
                // dispatcher thread; exceptions thrown by the action surface here.
                dispatcher.Invoke(DispatcherPriority.Normal, action);
            }

        }
    }
}
