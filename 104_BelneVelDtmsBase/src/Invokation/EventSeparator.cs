using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using BelneVel.Dtms.Base.HelperClasses;

namespace BelneVel.Dtms.Base.Invokation
{
    /// <summary>
    /// runs all eventhandlers in context of own thread
    /// this is necessary because the fdts are all derived from context bound defined objects (MarshalByRefObject)
    /// and can only be accessed in context of the same thread.
    /// the contract is always that Invoke is called by UI thread but events have to run in own thread
    /// because otherwise the event processing in the fdt is blocked
    /// </summary>
    [Obsolete("Use Task Parallel Library in .NET")]
    public class EventSeparator
    {
        private Thread Thread;
        private readonly DebugableEvent Event;
        private MethodInfo Method;
        private object Target;
        private object Sender;
        private object EventArgs;
        // Calls that Invoke has queued and the worker has not taken yet, oldest first; the four
        // fields above hold the call being run.
        private readonly Queue<object[]> Calls = new Queue<object[]>();

        private readonly IExceptionLogger ExceptionLogger;
        private readonly object synchObject = new object();
        private bool KeepRunning = true;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="exceptionLogger"></param>
        public EventSeparator(IExceptionLogger exceptionLogger)
        {
            if (exceptionLogger == null)
            {
                throw new ArgumentNullException("exceptionLogger");
            }

            Event = DebugableEvent.CreateAutoResetEvent(false, "Event Separator");

            ExceptionLogger = exceptionLogger;

            // A background thread does not keep the process alive at exit.
            Thread = new Thread(EventHandler)
            {
                IsBackground = true,
            };
            Thread.Start();
        }

        private void EventHandler()
        {
            while (KeepRunning)
            {
                Event.WaitOne();

                // Close sets the event only to wake the worker, so a false flag here ends the loop
                // without calling a handler.
                if (!KeepRunning)
                {
                    break;
                }

                lock (synchObject)
                {
                    // A Set of Close that an ended worker left behind may wake a new worker with
                    // no call queued.
                    if (Calls.Count == 0)
                    {
                        continue;
                    }

                    object[] call = Calls.Dequeue();
                    Method = (MethodInfo)call[0];
                    Target = call[1];
                    Sender = call[2];
                    EventArgs = call[3];

                    // Several Sets before the worker wakes count as one, so the event is set again
                    // while calls are left.
                    if (Calls.Count > 0)
                    {
                        Event.Set();
                    }
                }

                try
                {
                    // Invoking through reflection wraps anything the handler throws in a
                    // TargetInvocationException, so the next catch logs the handler's own
                    // exception instead.
                    Method.Invoke(Target, new[] { Sender, EventArgs });
                }
                catch (TargetInvocationException e)
                {
                    ExceptionLogger.NotifyError(e.InnerException);
                }
                catch (Exception e)
                {
                    ExceptionLogger.NotifyError(e);
                }
            }
        }

        public void Invoke(Action<object, System.EventArgs> handler, object sender, System.EventArgs e)
        {
            lock (synchObject)
            {
                // The worker thread ends after Close, so the next Invoke starts a new one and the
                // separator can be used again.
                if (!Thread.IsAlive)
                {
                    KeepRunning = true;
                    Thread = new Thread(EventHandler)
                    {
                        IsBackground = true,
                    };
                    Thread.Start();
                }

                Calls.Enqueue(new object[] { handler.Method, handler.Target, sender, e });
                // The auto-reset event releases the waiting worker; the worker takes the queued
                // calls one by one.
                Event.Set();
            }
        }

        public void Close()
        {
            // The flag is cleared before the event is set, so the woken worker already sees it
            // false.
            KeepRunning = false;
            Event.Set();
        }
    }
}
