/*
 * Runs calls on one dedicated background thread and blocks the caller until the call returns, the
 * timeout expires or the thread dies. The caller stores target, method and parameters in shared
 * fields and signals CallEvent. The worker then invokes the method, stores the return value or
 * exception, and signals ReturnEvent. The lock on synchObject admits one caller at a time, because
 * the shared fields hold a single request. The first Invoke starts the thread, Close wakes it so
 * it can leave its loop, and exceptions thrown by the called method are rethrown on the calling
 * thread.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using BelneVel.Dtms.Base.HelperClasses;

namespace BelneVel.Dtms.Base.Invokation
{
    [Obsolete("Use Task Parallel Library in .NET")]
    public class ThreadSeparator
    {
        /// <summary>
        /// Auto-reset, so each Set releases the worker for one call.
        /// </summary>
        private readonly DebugableEvent CallEvent;
        private readonly object synchObject = new object();
        /// <summary>
        /// Not readonly, because a timed-out call replaces it with a fresh event.
        /// </summary>
        private DebugableEvent ReturnEvent;
        private readonly Thread InvokationThread;

        private bool KeepRunning;

        private object Target;
        private MethodInfo Method;
        private object[] Parameters;
        private object ReturnValue;
        private Exception Exception;

        private readonly IExceptionLogger ExceptionLogger;

        /// <summary>
        /// Length of each wait slice between liveness checks of the worker thread.
        /// </summary>
        private const int DeltaTime = 1000 /*ms*/;

        public ThreadSeparator(IExceptionLogger exceptionLogger)
        {
            if (exceptionLogger == null)
                throw new ArgumentNullException("exceptionLogger");

            CallEvent = DebugableEvent.CreateAutoResetEvent(false, "method called");
            ReturnEvent = DebugableEvent.CreateAutoResetEvent(false, "method returned");
            ExceptionLogger = exceptionLogger;
            // A background thread, so a worker blocked in a call or in its wait does not keep the
            // process alive.
            InvokationThread = new Thread(InvokationHandler) { IsBackground = true };
        }

        public void Close()
        {
            // Setting CallEvent after clearing the flag wakes the worker from its wait, so it sees
            // the flag and exits.
            KeepRunning = false;
            CallEvent.Set();
        }

        public object Invoke(object target, MethodInfo method, object[] parameters, int timeout)
        {
            // The thread is started on first use rather than in the constructor.
            if (!KeepRunning)
            {
                KeepRunning = true;
                InvokationThread.Start();
            }

            lock (synchObject)
            {
                Target = target;
                Method = method;
                Parameters = parameters;

                // The fields are written before the signal, so the worker reads this call's
                // request.
                CallEvent.Set();

                var stopWatch = new Stopwatch();
                stopWatch.Start();

                var returned = false;
                // Waits in DeltaTime slices until the timeout has passed; a timeout of -1 waits
                // forever. The check comes after each full slice, so the wait rounds up: 2500 ms
                // ends after the third slice at about 3000 ms, and a timeout of 0 still waits one
                // slice.
                do
                {
                    if (ReturnEvent.WaitOne(DeltaTime))
                    {
                        returned = true;
                        break;
                    }

                    // A dead worker can never signal, so the call fails at once instead of waiting
                    // out the timeout.
                    if (!InvokationThread.IsAlive)
                    {
                       KeepRunning = false;
                       throw new TargetException("The underlying thread has died while calling " + method.Name);
                    }
                } while (stopWatch.ElapsedMilliseconds < timeout || timeout == -1);

                if (!returned)
                {
                    // The timed-out call may still finish later. The worker holds the old event it
                    // captured, so its late Set cannot satisfy the next call's wait. A call signal the
                    // worker has not picked up yet is consumed, so the worker never runs this call later.
                    CallEvent.WaitOne(0);
                    ReturnEvent = DebugableEvent.CreateAutoResetEvent(false, "method returned");
                    throw new TimeoutException("The call of " + method.Name + " has timed out after " + stopWatch.ElapsedMilliseconds + " ms.");
                }

                // Exceptions from the called method surface on the calling thread; a still-wrapped
                // TargetInvocationException is reduced to its inner exception first.
                if (Exception is TargetInvocationException)
                    throw ((TargetInvocationException)Exception).InnerException;

                if (Exception != null)
                    throw Exception;
                return ReturnValue;
            }
        }


        /// <summary>
        /// The typed overloads pass the delegate's Target and Method, so the call runs on the
        /// worker thread against the delegate's own instance. Void methods leave the return value
        /// null.
        /// </summary>
        public void Invoke(Action action, int timeout)
        {
            Invoke(action.Target, action.Method, new object[] { }, timeout);
        }

        public void Invoke<P>(Action<P> action, P parameter, int timeout)
        {
            Invoke(action.Target, action.Method, new object[] { parameter }, timeout);
        }

        public void Invoke<P1, P2>(Action<P1, P2> action, P1 parameter1, P2 parameter2, int timeout)
        {
            Invoke(action.Target, action.Method, new object[] { parameter1, parameter2 }, timeout);
        }

        public void Invoke<P1, P2, P3>(Action<P1, P2, P3> action, P1 parameter1, P2 parameter2, P3 parameter3, int timeout)
        {
            Invoke(action.Target, action.Method, new object[] { parameter1, parameter2, parameter3 }, timeout);
        }

        public void Invoke<P1, P2, P3, P4>(Action<P1, P2, P3, P4> action, P1 parameter1, P2 parameter2, P3 parameter3, P4 parameter4, int timeout)
        {
            Invoke(action.Target, action.Method, new object[] { parameter1, parameter2, parameter3, parameter4 }, timeout);
        }

        public void Invoke<P1, P2, P3, P4, P5>(Action<P1, P2, P3, P4, P5> action, P1 parameter1, P2 parameter2, P3 parameter3, P4 parameter4, P5 parameter5, int timeout)
        {
            Invoke(action.Target, action.Method, new object[] { parameter1, parameter2, parameter3, parameter4, parameter5 }, timeout);
        }

        public void Invoke<P1, P2, P3, P4, P5, P6>(Action<P1, P2, P3, P4, P5, P6> action, P1 parameter1, P2 parameter2, P3 parameter3, P4 parameter4, P5 parameter5, P6 parameter6, int timeout)
        {
            Invoke(action.Target, action.Method, new object[] { parameter1, parameter2, parameter3, parameter4, parameter5, parameter6 }, timeout);
        }

        public void Invoke<P1, P2, P3, P4, P5, P6, P7>(Action<P1, P2, P3, P4, P5, P6, P7> action, P1 parameter1, P2 parameter2, P3 parameter3, P4 parameter4, P5 parameter5, P6 parameter6, P7 parameter7, int timeout)
        {
            Invoke(action.Target, action.Method, new object[] { parameter1, parameter2, parameter3, parameter4, parameter5, parameter6, parameter7 }, timeout);
        }

        public R Invoke<R>(Func<R> function, int timeout)
        {
            // The boxed return value is cast back to R.
            return (R)Invoke(function.Target, function.Method, new object[] { }, timeout);
        }

        public R Invoke<R, P>(Func<P, R> function, P parameter, int timeout)
        {
            return (R)Invoke(function.Target, function.Method, new object[] { parameter }, timeout);
        }

        public R Invoke<R, P1, P2>(Func<P1, P2, R> function, P1 parameter1, P2 parameter2, int timeout)
        {
            return (R)Invoke(function.Target, function.Method, new object[] { parameter1, parameter2 }, timeout);
        }

        public R Invoke<R, P1, P2, P3>(Func<P1, P2, P3, R> function, P1 parameter1, P2 parameter2, P3 parameter3, int timeout)
        {
            return (R)Invoke(function.Target, function.Method, new object[] { parameter1, parameter2, parameter3 }, timeout);
        }

        public R Invoke<R, P1, P2, P3, P4>(Func<P1, P2, P3, P4, R> function, P1 parameter1, P2 parameter2, P3 parameter3, P4 parameter4, int timeout)
        {
            return (R)Invoke(function.Target, function.Method, new object[] { parameter1, parameter2, parameter3, parameter4 }, timeout);
        }

        public R Invoke<R, P1, P2, P3, P4, P5>(Func<P1, P2, P3, P4, P5, R> function, P1 parameter1, P2 parameter2, P3 parameter3, P4 parameter4, P5 parameter5, int timeout)
        {
            return (R)Invoke(function.Target, function.Method, new object[] { parameter1, parameter2, parameter3, parameter4, parameter5 }, timeout);
        }

        public R Invoke<R, P1, P2, P3, P4, P5, P6>(Func<P1, P2, P3, P4, P5, P6, R> function, P1 parameter1, P2 parameter2, P3 parameter3, P4 parameter4, P5 parameter5, P6 parameter6, int timeout)
        {
            return (R)Invoke(function.Target, function.Method, new object[] { parameter1, parameter2, parameter3, parameter4, parameter5, parameter6 }, timeout);
        }

        public R Invoke<R, P1, P2, P3, P4, P5, P6, P7>(Func<P1, P2, P3, P4, P5, P6, P7, R> function, P1 parameter1, P2 parameter2, P3 parameter3, P4 parameter4, P5 parameter5, P6 parameter6, P7 parameter7, int timeout)
        {
            return (R)Invoke(function.Target, function.Method, new object[] { parameter1, parameter2, parameter3, parameter4, parameter5, parameter6, parameter7 }, timeout);
        }

        private void InvokationHandler()
        {
            while (KeepRunning)
            {
                // Blocks until Invoke or Close sets CallEvent; the flag is checked again because
                // Close signals too.
                CallEvent.WaitOne();

                if (!KeepRunning)
                    break;

                // Cleared so a previous call's result or exception cannot leak into this one.
                Exception = null;
                ReturnValue = null;
                DebugableEvent ret = ReturnEvent;

                try
                {
                    // Method.Invoke wraps an exception thrown by the method in a
                    // TargetInvocationException; the first catch stores the original exception.
                    ReturnValue = Method.Invoke(Target, Parameters);
                }
                catch (TargetInvocationException ex)
                {
                    Exception = ex.InnerException;
                }
                catch (Exception ex)
                {
                    Exception = ex;
                }
                ret.Set();
            }
        }
    }
}
