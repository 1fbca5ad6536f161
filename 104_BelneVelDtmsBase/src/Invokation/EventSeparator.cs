using System;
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

                Method = handler.Method;
                Target = handler.Target;
                Sender = sender;
                EventArgs = e;
                // The auto-reset event releases the waiting worker once for each Set.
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
