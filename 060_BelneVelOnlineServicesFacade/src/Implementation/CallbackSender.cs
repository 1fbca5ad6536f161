using System;
using System.Collections.Generic;
using System.Threading;

namespace BelneVel.OnlineServicesFacade.Implementation
{
    /// <summary>
    /// Helper class that manages callbacks that are send to a callback channel. This is used for data notifications.
    /// </summary>
    public class CallbackSender<TCallback> : IDisposable
        where TCallback : class
    {
        #region Fields

        /// <summary>
        /// One pending list per identifier; the sending thread drains all lists on each pass.
        /// </summary>
        private readonly Dictionary<string, List<Action>> sendQueue;
        private readonly object syncLock;

        private bool disposed;
        private bool isFaulted;
        /// <summary>
        /// True while a thread-pool worker owns delivery, so at most one SendToClient loop runs at
        /// a time.
        /// </summary>
        private bool isSending;

        #endregion

        #region Constructors and Destructor

        public CallbackSender(TCallback callback)
        {
            syncLock = new object();
            isSending = false;
            sendQueue = new Dictionary<string, List<Action>>(10);
            Callback = callback;
            isFaulted = false;
        }

        #endregion

        #region Events

        public event EventHandler ClientFaulted;

        #endregion

        #region Implemented Interfaces

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #endregion

        #region Properties

        public TCallback Callback { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Adds a send action for the specific identifier.
        /// </summary>
        /// <param name="identifier">
        /// A string identifier to group the method calls.
        /// </param>
        /// <param name="action">Send action.</param>
        /// <param name="onlyLastSendWins">
        /// If true, only the last send will be added, skipping the methods already in the current queue..
        /// Use <code>true</code> if the callback method call is more a general information that does not require delivery assurance.
        /// </param>
        public void AddSendAction(string identifier, Action action, bool onlyLastSendWins)
        {
            // Checked outside the lock; once a send fails, new actions are silently dropped for
            // the rest of this instance's life.
            if (isFaulted)
            {
                return;
            }

            lock (syncLock)
            {
                List<Action> callbackList;

                if (!sendQueue.TryGetValue(identifier, out callbackList))
                {
                    callbackList = new List<Action>();
                    sendQueue.Add(identifier, callbackList);
                }

                // Replacing the list keeps only the newest action for this identifier, so stale
                // notifications are not delivered.
                if (onlyLastSendWins) // Check if we clear all callbacks to only send the last
                {
                    callbackList.Clear();
                }
                else if (callbackList.Count > 100)
                {
                    return;
                }

                callbackList.Add(action);

                // Setting the flag inside the lock lets the worker clear it under the same lock,
                // so an action added after the last drain always starts a new worker.
                if (!isSending) // There's currently no thread already sending actions
                {
                    isSending = true;
                    ThreadPool.QueueUserWorkItem(SendToClient);
                }
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed == false)
            {
                // nothing to do here...
                // This method exists for inheritors...
            }

            disposed = true;
        }

        /// <summary>
        /// Raises the <see cref="ClientFaulted" /> event.
        /// </summary>
        protected virtual void RaiseClientFaulted()
        {
            var handler = ClientFaulted;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Drains all queues under the lock and invokes outside it, so slow callbacks never block
        /// AddSendAction. Repeats until a pass finds nothing queued.
        /// </summary>
        private void SendToClient(object state)
        {
            while (!disposed)
            {
                List<Action> actionList;
                lock (syncLock)
                {
                    actionList = new List<Action>();
                    foreach (var list in sendQueue.Values)
                    {
                        actionList.AddRange(list);
                        list.Clear();
                    }

                    if (actionList.Count == 0)
                    {
                        // Cleared before leaving the lock; otherwise a concurrent add would see a
                        // worker still running and never be delivered.
                        isSending = false;
                        return;
                    }
                }

                foreach (var action in actionList)
                {
                    try
                    {
                        action.Invoke();
                    }
                    catch (Exception)
                    {
                        isFaulted = true;
                        RaiseClientFaulted();
                        return;
                    }
                }
            }
        }

        #endregion
    }
}
