/*
 * Wraps a KRL interpreter for the controller. It mirrors the inner execution state into a coarser
 * InterpreterState and owns a CallStack view over the inner debug stack. It runs at most one
 * execution at a time, as a task chosen by the step mode. syncLock guards the running task and its
 * cancellation source: Start sets them, ExecuteCompleted clears them, and the step mode cannot
 * change while they are set. Stop cancels and waits briefly. Wait changes of the motion
 * interpreter become controller wait messages. Dispose unsubscribes and disposes the inner
 * interpreter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlController.Core;
using BelneVel.KrlController.Core.Messaging;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Exceptions;
using Landalia.Logging;
using InterpreterType = BelneVel.KrlController.Core.InterpreterType;

namespace BelneVel.KrlController
{
    [DebuggerDisplay("{InterpreterType} : {Path} ({State})")]
    internal class Interpreter : IInterpreter
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<Interpreter>();
        private readonly CallStack callStack;
        private readonly KrlControllerBase krlController;
        private readonly IKrlModel krlModel;
        /// <summary>
        /// Guards executingTask and executingCancellation, which are written by callers in Start
        /// and by the task continuation in ExecuteCompleted.
        /// </summary>
        private readonly object syncLock;

        private bool disposed;
        private CancellationTokenSource executingCancellation;

        /// <summary>
        /// Non-null from Start until ExecuteCompleted runs; serves as the busy flag for Start and
        /// the StepMode setter.
        /// </summary>
        private Task executingTask;
        private StepMode stepMode;

        public Interpreter(KrlControllerBase krlController, IKrlModel krlModel, InterpreterType interpreterType,
            IKrlInterpreter originalInterpreter, IKrlModule krlModule)
        {
            if (krlController == null)
            {
                throw new ArgumentNullException("krlController");
            }

            if (originalInterpreter == null)
            {
                throw new ArgumentNullException("originalInterpreter");
            }

            if (krlModule == null)
            {
                throw new ArgumentNullException("krlModule");
            }

            this.krlController = krlController;
            this.krlModel = krlModel;
            OriginalInterpreter = originalInterpreter;
            InterpreterType = interpreterType;
            KrlModule = krlModule;

            // Taken from the inner interpreter, so State is valid before the first StateChanged
            // event arrives.
            State = ConvertState(originalInterpreter.State);
            originalInterpreter.StateChanged += OnOriginalStateChanged;
            originalInterpreter.CurrentWaitChanged += OnCurrentWaitChanged;

            syncLock = new object();
            // The call stack subscribes to the inner debug stack's events in its constructor and
            // is disposed together with this interpreter.
            callStack = new CallStack(this, krlModel, originalInterpreter.DebugCallStack, krlController);
            // Goes through the setter; no task exists yet, so it cannot throw.
            StepMode = StepMode.Play;
        }

        /// <inheritdoc />
        public event EventHandler<InterpreterStateChangedEventArgs> StateChanged;

        /// <inheritdoc />
        public event EventHandler<StepModeChangedEventArgs> StepModeChanged;

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc />
        public InterpreterType InterpreterType { get; }

        /// <inheritdoc />
        public string Path => PathResolver.GetRelativePath(krlModel, KrlModule.SourcePath);

        /// <inheritdoc />
        public IReadOnlyList<string> GetLinkedFiles()
        {
            return Array.Empty<string>();
        }

        /// <inheritdoc />
        public InterpreterState State { get; private set; }

        /// <inheritdoc />
        public ICallStack CallStack => callStack;

        /// <inheritdoc />
        public StepMode StepMode
        {
            get { return stepMode; }
            set
            {
                // Returns before taking the lock, so setting the current mode again never throws,
                // even during a run.
                if (stepMode == value)
                {
                    return;
                }

                StepMode oldValue;
                lock (syncLock)
                {
                    if (executingTask != null)
                    {
                        throw new InvalidOperationException("Step mode changing is not allowed. Interpreter state is active.");
                    }

                    oldValue = stepMode;
                    stepMode = value;
                }

                // Raised after the lock is released, so handlers do not run while holding
                // syncLock.
                StepModeChanged?.Invoke(this, new StepModeChangedEventArgs(oldValue, stepMode));
            }
        }

        /// <inheritdoc />
        public void Start()
        {
            // -1 means no stop line; any value of 0 or less yields no break condition.
            Start(-1);
        }

        /// <inheritdoc />
        public void Start(int lineToStop)
        {
            // In case of function calls, we want to wait for the end of the sub function to stop at the specified line
            Func<BelneVel.KrlInterpreter.Stacks.IInterpreterStep, bool> breakCondition = lineToStop > 0
                ? step => step.Statement.Line == lineToStop && !(step.Statement is IKrlFunction && !step.IsExecuted)
                : null;

            lock (syncLock)
            {
                if (executingTask != null)
                {
                    // A second Start during a run is ignored without error.
                    return;
                }

                // A new source is made for each run and disposed in ExecuteCompleted.
                executingCancellation = new CancellationTokenSource();

                switch (StepMode)
                {
                    case StepMode.SingleStep:
                        // ContinueWith without options runs ExecuteCompleted whether the run
                        // succeeded, faulted or was cancelled; single-step mode takes no break
                        // condition.
                        executingTask = OriginalInterpreter.ExecuteSingleStepAsync(executingCancellation.Token)
                            .ContinueWith(ExecuteCompleted);

                        break;
                    case StepMode.Motion:
                        executingTask = OriginalInterpreter.ExecuteMotionStepAsync(executingCancellation.Token, breakCondition)
                            .ContinueWith(ExecuteCompleted);

                        break;
                    case StepMode.Play:
                        executingTask = OriginalInterpreter.ExecuteAsync(executingCancellation.Token, breakCondition)
                            .ContinueWith(ExecuteCompleted);

                        break;
                    default:
                        throw new InvalidOperationException(string.Format("Unsupported step mode {0}.", StepMode));
                }
            }
        }

        /// <inheritdoc />
        public void Stop()
        {
            Task task;
            CancellationTokenSource cancellationSource;
            lock (syncLock)
            {
                // Both values are read under the lock, then cancellation happens outside it so
                // ExecuteCompleted can take the lock while Stop waits.
                cancellationSource = executingCancellation;
                task = executingTask;
            }

            if (task == null)
            {
                return;
            }

            cancellationSource.Cancel();
            // Waits at most 200 ms for the continuation and returns even if the run has not ended,
            // so executingTask may still be set afterwards.
            task.Wait(200);
        }

        /// <inheritdoc />
        public void Reset()
        {
            lock (syncLock)
            {
                // Checks the inner interpreter's state, not executingTask; Reset is allowed in
                // Idle, Waiting and Finished.
                if (OriginalInterpreter.State == InterpreterExecutionState.Started ||
                    OriginalInterpreter.State == InterpreterExecutionState.Moving)
                {
                    throw new InvalidOperationException("Reset is not allowed. Interpreter state is active.");
                }

                OriginalInterpreter.Reset();
            }
        }

        /// <inheritdoc />
        public void Deselect()
        {
            Stop();
            // Execution is stopped before the controller deselects this interpreter type.
            krlController.Deselect(InterpreterType);
        }

        /// <inheritdoc />
        public void SelectLine(int line)
        {
            OriginalInterpreter.SelectLine(line);
        }

        /// <inheritdoc />
        public IKrlModule KrlModule { get; }

        /// <inheritdoc />
        public IKrlInterpreter OriginalInterpreter { get; }

        /// <inheritdoc />
        public IKrlController Controller => krlController;

        /// <summary>
        ///     Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        ///     <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only
        ///     unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the first disposing call unsubscribes and disposes; later calls just set the
            // flag again.
            if (!disposed & disposing)
            {
                callStack.Dispose();
                OriginalInterpreter.StateChanged -= OnOriginalStateChanged;
                OriginalInterpreter.CurrentWaitChanged -= OnCurrentWaitChanged;
                // This wrapper owns the inner interpreter and disposes it.
                OriginalInterpreter.Dispose();
            }

            disposed = true;
        }

        /// <summary>
        /// Started and Moving both become Active; any other value throws.
        /// </summary>
        private static InterpreterState ConvertState(InterpreterExecutionState state)
        {
            switch (state)
            {
                case InterpreterExecutionState.Idle:
                    return InterpreterState.Idle;

                case InterpreterExecutionState.Started:
                case InterpreterExecutionState.Moving:
                    return InterpreterState.Active;

                case InterpreterExecutionState.Waiting:
                    return InterpreterState.Waiting;

                case InterpreterExecutionState.Finished:
                    return InterpreterState.Finished;
            }

            throw new ArgumentOutOfRangeException("state", state, null);
        }

        private void ExecuteCompleted(Task t)
        {
            lock (syncLock)
            {
                // Cleared before errors are reported, so a Start issued while the messages are
                // added is accepted.
                executingTask = null;
                executingCancellation.Dispose();
                executingCancellation = null;
            }

            if (t.Exception != null)
            {
                // Flatten unwraps nested AggregateExceptions; each inner exception becomes its own
                // error message, with the error detail only for an InterpreterException.
                foreach (var ex in t.Exception.Flatten().InnerExceptions)
                {
                    krlController.AddMessage(MessageSeverity.Error, ex.Message, (ex as InterpreterException)?.Error);
                }

                Logger.Error(string.Format("Error running interpreter '{0}'.", InterpreterType), t.Exception);
            }
        }

        private void OnOriginalStateChanged(object sender, EventArgs e)
        {
            var oldState = State;
            // Refreshes the call stack at once, bypassing the 75 ms sampling, so StateChanged
            // handlers see a stack matching the new state.
            callStack.ForceUpdate();
            State = ConvertState(OriginalInterpreter.State);
            StateChanged?.Invoke(this, new InterpreterStateChangedEventArgs(oldState, State));
        }

        private void OnCurrentWaitChanged(object sender, WaitChangedEventArgs e)
        {
            // Only the motion interpreter turns waits into controller messages.
            if (InterpreterType != InterpreterType.Motion)
            {
                return;
            }

            // The old wait message is removed before the new one is added.
            if (e.OldWait != null)
            {
                krlController.RemoveWaitMessage(e.OldWait);
            }

            if (e.NewWait != null)
            {
                krlController.AddWaitMessage(e.NewWait);
            }
        }
    }
}
