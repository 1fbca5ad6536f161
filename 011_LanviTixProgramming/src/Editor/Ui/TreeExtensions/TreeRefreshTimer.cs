/*
 * Runs the registered callbacks on the UI dispatcher about every 125 ms while at least one
 * callback is registered. A threading timer is created with the first registration and disposed
 * once the last callback is removed. On each tick, the callback list is copied under a read lock
 * and the tick blocks until the dispatcher has run the copy. A flag skips a tick while the
 * previous batch is still executing.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace LanviTix.Programming.Editor.Ui.TreeExtensions
{
    internal static class TreeRefreshTimer
    {
        /// <summary>
        /// Captured when the class is first initialized, so all callbacks run on that application's
        /// dispatcher.
        /// </summary>
        private static readonly Dispatcher CurrentDispatcher = Application.Current.Dispatcher;
        private static readonly List<Action> Callbacks = new List<Action>();
        /// <summary>
        /// Guards Callbacks and currentTimer: registration and unregistration take the write lock,
        /// and ticks take only the read lock.
        /// </summary>
        private static readonly ReaderWriterLockSlim RegisterLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);

        private static Timer currentTimer;
        private static bool executingCallbacks;

        public static void RegisterCallback(Action item)
        {
            try
            {
                RegisterLock.EnterWriteLock();

                // Duplicates are allowed, and List.Remove removes only the first occurrence, so
                // every registration needs its own unregistration.
                Callbacks.Add(item);

                if (currentTimer == null)
                {
                    // The first tick comes after 125 ms, and the timer repeats at the same
                    // interval after that.
                    currentTimer = new Timer(TimerRefresh, null, TimeSpan.FromMilliseconds(125), TimeSpan.FromMilliseconds(125));
                }
            }
            finally
            {
                RegisterLock.ExitWriteLock();
            }
        }

        public static void UnregisterCallback(Action item)
        {
            try
            {
                RegisterLock.EnterWriteLock();

                Callbacks.Remove(item);

                // The timer is disposed only when the list becomes empty, so a later registration
                // creates a new one.
                if (Callbacks.Count == 0 && currentTimer != null)
                {
                    currentTimer.Dispose();
                    currentTimer = null;
                }
            }
            finally
            {
                RegisterLock.ExitWriteLock();
            }
        }

        private static void TimerRefresh(object state)
        {
            // We shouldn't execute Callbacks from more than one thread at the same time.
            // In an unlikely event we would execute an action before the previous one finishes, we just skip it.
            if (!executingCallbacks)
            {
                // Working on a copy lets callbacks register or unregister during execution without
                // changing the list being iterated.
                ExecuteCallbacks(GetCallbacks());
            }
        }

        private static void ExecuteCallbacks(Action[] callbacks)
        {
            try
            {
                executingCallbacks = true;

                // Waiting blocks the timer thread until the whole batch has run on the dispatcher,
                // which keeps executingCallbacks true for that time.
                CurrentDispatcher.InvokeAsync(() =>
                {
                    foreach (var item in callbacks)
                    {
                        item();
                    }
                }, DispatcherPriority.Normal).Wait();
            }
            finally
            {
                executingCallbacks = false;
            }
        }

        private static Action[] GetCallbacks()
        {
            try
            {
                RegisterLock.EnterReadLock();
                return Callbacks.ToArray();
            }
            finally
            {
                RegisterLock.ExitReadLock();
            }
        }
    }
}
