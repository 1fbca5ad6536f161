/*
 * Runs posted messages one at a time on a single background thread, in the order they were added.
 * Add resolves the listener by name and drops the message if the listener judges an already queued
 * message redundant. Otherwise it appends the message and starts the worker thread on first use.
 * Run takes messages from the head under the shared lock and calls the listener outside it,
 * setting busy meanwhile, and it pulses waiters each time it goes idle, which is what WaitIdle
 * waits on. Dispose sets stopping and empties the queue, after which Add refuses messages and the
 * thread returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using Syritia.Components;
using Syritia.Components.Design;

namespace Syritia.MessageQueue
{
    /// <summary>
    /// The component that offers <see cref="IMessageQueueWorker"/>: one background thread handles the queued
    /// messages in their order; the listener is the component of the name the message is posted to.
    /// </summary>
    [SyritiaComponentService(typeof(IMessageQueueWorker))]
    public class MessageQueueWorkerComponent : SyritiaComponent, IMessageQueueWorker
    {
        /// <summary>
        /// Passes only Error-level events by default; it logs unknown listener names and listener
        /// exceptions.
        /// </summary>
        private static readonly TraceSource Trace = new TraceSource("Syritia.MessageQueue", SourceLevels.Error);

        /// <summary>
        /// Guards queue, thread, busy and stopping, and is also the monitor that Add, Run, WaitIdle
        /// and Dispose wait on and pulse.
        /// </summary>
        private readonly object sync = new object();

        private readonly LinkedList<Message> queue = new LinkedList<Message>();

        private Thread thread;

        /// <summary>
        /// True while Run is calling a listener outside the lock, so WaitIdle does not report idle
        /// when the queue is empty but the last message is still being handled.
        /// </summary>
        private bool busy;

        private bool stopping;

        /// <inheritdoc/>
        public bool Add(string listenerName, int id, object data)
        {
            // The lookup runs before the lock is taken, so container or framework calls never
            // happen while sync is held.
            IMessageListener listener = this.FindListener(listenerName);
            if (listener == null)
            {
                Trace.TraceEvent(TraceEventType.Error, 0, "No message listener named '{0}'.", listenerName);
                return false;
            }

            lock (this.sync)
            {
                if (this.stopping)
                {
                    return false;
                }

                // Every queued message for the same listener is passed to IsRedundant, old id and
                // data first and new ones second; one true drops the new message and Add returns
                // false.
                foreach (Message waiting in this.queue)
                {
                    if (waiting.Listener == listener && listener.IsRedundant(waiting.Id, waiting.Data, id, data))
                    {
                        return false;
                    }
                }

                this.queue.AddLast(new Message(listener, id, data));
                // The thread is created once, on the first accepted message.
                if (this.thread == null)
                {
                    this.thread = new Thread(this.Run) { IsBackground = true, Name = "Syritia.MessageQueue" };
                    this.thread.Start();
                }

                // Wakes Run if it is blocked on an empty queue.
                Monitor.PulseAll(this.sync);
            }

            return true;
        }

        /// <inheritdoc/>
        public bool WaitIdle(int millisecondsTimeout)
        {
            // The deadline is fixed once, so each wakeup only shrinks the remaining wait: with 500
            // ms and a wakeup after 200 ms, at most 300 ms more. A zero or negative timeout
            // returns false at once unless the worker is already idle.
            DateTime end = DateTime.UtcNow.AddMilliseconds(millisecondsTimeout);
            lock (this.sync)
            {
                while (this.queue.Count > 0 || this.busy)
                {
                    TimeSpan left = end - DateTime.UtcNow;
                    // On the worker thread itself, for example from inside a listener, busy stays
                    // true while this waits, so it returns false at once.
                    if (left <= TimeSpan.Zero || Thread.CurrentThread == this.thread)
                    {
                        return false;
                    }

                    Monitor.Wait(this.sync, left);
                }
            }

            return true;
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (this.sync)
                {
                    // Pending messages are discarded without being run; a message already inside a
                    // listener finishes, then Run sees stopping and returns.
                    this.stopping = true;
                    this.queue.Clear();
                    Monitor.PulseAll(this.sync);
                }
            }

            base.Dispose(disposing);
        }

        private IMessageListener FindListener(string name)
        {
            // A null or empty name yields null, so Add logs it and returns false.
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            // A component of that name in the same container is used before the framework is
            // asked.
            IComponent component = null;
            if (this.Container != null)
            {
                component = this.Container.Components[name];
            }

            if (component == null)
            {
                ISyritiaComponentFramework framework = this.ComponentFramework;
                if (framework != null && framework.IsComponentAvailable(name))
                {
                    component = framework.GetComponent(name);
                }
            }

            // A component that does not implement IMessageListener counts as not found.
            return component as IMessageListener;
        }

        private void Run()
        {
            while (true)
            {
                Message message;
                lock (this.sync)
                {
                    // Cleared and pulsed at the top of every pass, so WaitIdle wakes after each
                    // handled message and checks the queue again.
                    this.busy = false;
                    Monitor.PulseAll(this.sync);
                    while (this.queue.Count == 0 && !this.stopping)
                    {
                        Monitor.Wait(this.sync);
                    }

                    // Stopping takes precedence over any remaining messages.
                    if (this.stopping)
                    {
                        return;
                    }

                    message = this.queue.First.Value;
                    this.queue.RemoveFirst();
                    this.busy = true;
                }

                try
                {
                    // Called outside the lock, so other threads can call Add or WaitIdle while a
                    // listener runs.
                    message.Listener.MessageQueue(message.Id, message.Data);
                }
                catch (Exception exception)
                {
                    // Any exception is logged and reported, and the loop continues with the next
                    // message, so one failing listener does not stop the queue.
                    Trace.TraceEvent(TraceEventType.Error, 0, "Message {0} failed: {1}", message.Id, exception);
                    ISyritiaComponentFramework framework = this.ComponentFramework;
                    if (framework != null)
                    {
                        framework.ReportUnexpectedException(exception, "Message queue");
                    }
                }
            }
        }

        /// <summary>
        /// Immutable record of one queued call; Add compares its Listener by reference.
        /// </summary>
        private sealed class Message
        {
            public Message(IMessageListener listener, int id, object data)
            {
                this.Listener = listener;
                this.Id = id;
                this.Data = data;
            }

            public IMessageListener Listener { get; }

            public int Id { get; }

            public object Data { get; }
        }
    }
}
