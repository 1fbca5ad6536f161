using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace BelneVel.Diagnostics
{
    /// <summary>
    ///     The <c>CyclicTask</c> provides a simple mechanism for executing a task in a background thread.
    /// </summary>
    public abstract class CyclicTask
    {
        /// <summary>
        /// Wakes every thread waiting for one state. A Release with no waiter is not remembered, so
        /// WaitForState checks the current state before waiting.
        /// </summary>
        private class Lock
        {
            private readonly object lockObject = new object();
            public void Release()
            {
                lock (lockObject)
                    Monitor.PulseAll(lockObject);
            }
            
            public bool Wait(Func<bool> isReached, int timeoutInMilliseconds)
            {
                lock (lockObject)
                    return isReached() || Monitor.Wait(lockObject, timeoutInMilliseconds);
            }

            public bool Wait(int timeoutInMilliseconds)
            {
                bool success;
                lock (lockObject)
                    success = Monitor.Wait(lockObject, timeoutInMilliseconds);
                return success;
            }
        }

        /// <summary>
        ///     Instantiates a new instance of type <see cref="CyclicTask" />.
        /// </summary>
        /// <param name="waitTimeBetweenCyclesInMilliseconds">
        ///     Time to wait between subsequent calls to the method <see cref="Run" />.
        ///     The paramter must not be negative. If zero, no waiting is performed
        ///     at all (both method <see cref="Boot" /> and method <see cref="Run" />
        ///     will be called in a tight loop).
        /// </param>
        /// <param name="maxNumberOfRetriesToBoot">
        ///     Maximum number of times <see cref="Boot" /> is retried, before eventually
        ///     giving up. The parameter may be zero, in which case <see cref="Boot" />
        ///     is retried an unlimited number of times.
        /// </param>
        /// <remarks>The task receives the culture of the calling tread.</remarks>
        protected CyclicTask(int waitTimeBetweenCyclesInMilliseconds, int maxNumberOfRetriesToBoot) : this()
        {
            // The property setter rejects a negative wait time with ArgumentException.
            WaitTimeBetweenCyclesInMilliseconds = waitTimeBetweenCyclesInMilliseconds;
            MaxNumberOfRetriesToBoot = maxNumberOfRetriesToBoot;
        }

        private readonly IDictionary<State, Lock> waitForStates = new Dictionary<State, Lock>();
        private State taskState = State.Down;
        private Exception lastException;
        private int waitTimeBetweenCyclesInMilliseconds;

        /// <summary>
        ///     Creates the wait locks for all task states.
        /// </summary>
        /// <remarks>
        ///     The constructor puts its current UI culture into <see cref="CurrentUiCulture" />.
        /// </remarks>
        private CyclicTask()
        {
            // One lock is created per State value, so waitForStates[value] never misses. The
            // culture of the constructing thread is captured here.
            lock (waitForStates)
                foreach (State state in Enum.GetValues(typeof(State)))
                    waitForStates.Add(state, new Lock());

            CurrentUiCulture = CultureInfo.CurrentUICulture;
        }

        /// <summary>
        ///     This event is raised whenever an exception occurs, i.e. during initialization,
        ///     update and shut-down of the task, but also if an update raises an exception.
        /// </summary>
        public event EventHandler<ExceptionEventArgs> OnException;

        /// <summary>
        ///     This event is raised whenever the task state changes.
        /// </summary>
        public event EventHandler<StateChangedEventArgs> OnStateChanged;

        /// <summary>
        ///     A value specifying how many times to retry initializing the thread.
        ///     If zero, the initialization method <see cref="Boot" /> is called
        ///     until it returns true.
        /// </summary>
        public int MaxNumberOfRetriesToBoot { get; }

        /// <summary>
        ///     This is the worker thread, if any, executing <see cref="Boot" />
        ///     followed by <see cref="Run" />.
        /// </summary>
        public Thread OwnThread { get; private set; }

        /// <summary>
        ///     Returns the state of this CyclicTask.
        /// </summary>
        public State TaskState
        {
            get { return taskState; }
            private set
            {
                var oldTaskState = taskState;
                if (oldTaskState == value)
                    return;

                taskState = value;
                // Waiters are released before handlers run, so a throwing handler cannot keep them
                // blocked. Handlers run on the thread changing the state, mostly while LockObject
                // is held.
                waitForStates[value].Release();
                OnStateChanged?.Invoke(this, new StateChangedEventArgs(oldTaskState, value));
            }
        }

        /// <summary>
        ///     Time to wait between subsequent calls to the method <see cref="Run" />.
        ///     The paramter must not be negative. If zero, no waiting is performed at all (both method <see cref="Boot" /> and method <see cref="Run" /> will be called in a tight loop).
        /// </summary>
        public int WaitTimeBetweenCyclesInMilliseconds
        {
            get
            {
                return waitTimeBetweenCyclesInMilliseconds;
            }
            set
            {
                if (value < 0)
                    throw new ArgumentException("value < 0");

                waitTimeBetweenCyclesInMilliseconds = value;
            }
        }

        /// <summary>
        ///     Gets or sets the culture the background thread should have.
        /// </summary>
        public CultureInfo CurrentUiCulture { get; set; }

        /// <summary>
        ///     Resets the task. It runs the shutdown-cycle, before it runs the initialization cycle.
        /// </summary>
        /// <returns> Returns true if reset was successfull, otherwise false.</returns>
        public bool Reset()
        {
            lock (LockObject)
            {
                // Reset is possible only from Booting or Running. The worker then runs Shutdown
                // and boots again.
                if (TaskState == State.Down || TaskState == State.ShuttingDown || TaskState == State.Resetting)
                    return false;

                TaskState = State.Resetting;
                return true;
            }
        }

        /// <summary>
        ///     Starts the background thread.
        /// </summary>
        /// <returns> Returns true if start was successfull, otherwise false.</returns>
        public bool Start()
        {
            lock (LockObject)
            {
                // Booting is set before the thread starts, so a second Start returns false. The
                // thread gets CurrentUiCulture as both its culture and its UI culture.
                if (TaskState != State.Down)
                    return false;

                TaskState = State.Booting;
                OwnThread = new Thread(BackgroundWorker)
                {
                    CurrentCulture = CurrentUiCulture,
                    CurrentUICulture = CurrentUiCulture
                };
                OwnThread.Start();
                return true;
            }
        }

        /// <summary>
        ///     Stops the background thread.
        /// </summary>
        /// <returns> Returns true if stop was successfull, otherwise false.</returns>
        public bool Stop()
        {
            lock (LockObject)
            {
                // This only signals. The worker notices after the current Boot or Run and its
                // wait, then runs Shutdown and goes Down. Use WaitForState with Down to know it
                // has ended.
                if (TaskState == State.Down || TaskState == State.ShuttingDown)
                    return false;

                TaskState = State.ShuttingDown;
                return true;
            }
        }

        /// <summary>
        ///     Waits for the task to reach a given state.
        /// </summary>
        /// <param name="state">
        ///     The state to reach.
        /// </param>
        /// <param name="timeoutInMilliseconds">
        ///     The maximum waiting time in milliseconds.
        /// </param>
        /// <exception cref="TimeoutException">
        ///     The function times out.
        /// </exception>
        public void WaitForState(State state, int timeoutInMilliseconds)
        {
            // Returns at once if the task is already in the state; otherwise it waits for the next
            // transition into it.
            if (taskState == state)
                return;

            if (!waitForStates[state].Wait(() => taskState == state, timeoutInMilliseconds))
                throw new TimeoutException("The task " + GetType().FullName + " has not reached the state " + state.ToString() + " within " + timeoutInMilliseconds + " milliseconds. This may either be the result of a too short timeout span, or of a dead-lock.");
        }

        /// <summary>
        ///     Logs an exception.
        /// </summary>
        /// <param name="exception">
        ///     The exception to log.
        /// </param>
        /// <remarks>
        ///     Suppresses successive logging of that exception.
        /// </remarks>
        protected void LogOnce(Exception exception)
        {
            try
            {
                // OnException is raised for every exception, repeats included. Handler exceptions
                // are swallowed so the worker keeps going. A null exception raises nothing,
                // because ExceptionEventArgs throws and that is swallowed.
                OnException?.Invoke(this, new ExceptionEventArgs(exception));
            }
            // ReSharper disable EmptyGeneralCatchClause
            catch (Exception)
            {
            }
            // ReSharper restore EmptyGeneralCatchClause

            try
            {
                if (exception == null)
                    return;

                // Only an exception that differs from the last logged one in type, message, stack
                // trace or inner chain is passed to Log.
                if (Extensions.Equals(exception, lastException))
                    return;

                lastException = exception;

                Log(exception);
            }
            // ReSharper disable EmptyGeneralCatchClause
            catch (Exception)
            {
            }
            // ReSharper restore EmptyGeneralCatchClause
        }

        /// <summary>
        ///     Logs an exception.
        /// </summary>
        /// <param name="exception">
        ///     The exception to log.
        /// </param>
        protected abstract void Log(Exception exception);

        private void BackgroundWorker()
        {
            try
            {
                var retries = MaxNumberOfRetriesToBoot;
                State state;
                do
                {
                    // Each pass, including one after Reset, starts from Booting.
                    lock (LockObject)
                        TaskState = State.Booting;

                    // A retries value of 0 means unlimited attempts, and a negative value makes no
                    // attempt. The loop ends early when Stop or Reset changes the state. Example:
                    // 3 retries with Boot always false give 3 calls, each followed by Wait, and
                    // then shutdown.
                    for (uint retry = 0; (retry < retries || retries == 0) && TaskState == State.Booting; ++retry)
                    {
                        bool result;
                        try
                        {
                            result = Boot();
                        }
                        catch (Exception exception)
                        {
                            result = false;
                            LogOnce(exception);
                        }

                        if (result)
                        {
                            lock (LockObject)
                                if (TaskState == State.Booting)
                                    TaskState = State.Running;
                            break;
                        }

                        Wait();
                    }
                    // Still being in Booting here means the attempts ran out.
                    lock (LockObject)
                        if (TaskState == State.Booting)
                            TaskState = State.ShuttingDown;

                    while (TaskState == State.Running)
                    {
                        try
                        {
                            // Exceptions are logged and the cycle continues.
                            Run();
                        }
                        catch (Exception exception)
                        {
                            LogOnce(exception);
                        }
                        Wait();
                    }

                    // Shutdown runs after every pass, including when booting failed.
                    try
                    {
                        Shutdown();
                    }
                    catch (Exception exception)
                    {
                        LogOnce(exception);
                    }

                    // Resetting means Reset was called during this pass, so the task boots again.
                    lock (LockObject)
                        state = TaskState;
                }
                while (state == State.Resetting);
            }
            catch (Exception exception)
            {
                LogOnce(exception);
            }

            // Down is reached even after an unexpected exception, which releases anyone waiting
            // for Down.
            lock (LockObject)
                TaskState = State.Down;
            OwnThread = null;
        }

        /// <summary>
        ///     Perform all time consuming initializations.
        /// </summary>
        /// <returns>
        ///     Return true, if no error has occurred and the initialization has finished.
        ///     Return false in case of an error or if the initialization is not yet finished.
        /// </returns>
        protected abstract bool Boot();

        /// <summary>
        ///     This method will be called in a cycle until shutdown starts.
        /// </summary>
        /// <remarks>
        ///     This method should not take too much time. Instead
        ///     method handles the waiting between cycles.
        /// </remarks>
        protected abstract void Run();

        /// <summary>
        ///     This method will be called once the background thread will be shut down.
        /// </summary>
        /// <remarks>
        ///     Free all resources needed in the background thread here.
        /// </remarks>
        protected abstract void Shutdown();

        /// <summary>
        ///     The lock object used by the constructors and methods <see cref="Reset" />,
        ///     <see cref="Start" />, <see cref="Stop" /> and <see cref="BackgroundWorker" />.
        /// </summary>
        protected readonly object LockObject = new object();

        /// <summary>
        /// Sleeps for the full period. A Stop or Reset is noticed only after the sleep ends, or
        /// earlier if the thread is interrupted.
        /// </summary>
        private void Wait()
        {
            var waitTimeBetweenCyclesInMilliseconds = WaitTimeBetweenCyclesInMilliseconds;
            if (waitTimeBetweenCyclesInMilliseconds <= 0)
                return;

            try
            {
                Thread.Sleep(waitTimeBetweenCyclesInMilliseconds);
            }
            catch (ThreadInterruptedException)
            {
            }
        }
    }
}
