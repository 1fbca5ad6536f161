/*
 * Wraps an optional RuntimeInterpreter and exposes it as an IInterpreter. Commands are forwarded
 * through null-conditional calls, so they do nothing while no runtime interpreter is attached. An
 * ObjectDisposedException from the backend is logged at debug level instead of thrown. The
 * runtime's Mode and State are mirrored into StepMode and State through PropertyChanged, and those
 * setters raise their events only on a real change. SetRuntimeInterpreter swaps the backend and
 * passes it on to the owned CallStack.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Landalia.Logging;
using BelneVel.KrlController.Core;
using LanviTix.ProgrammingCore.Online;
using BelneVel.OnlineServicesFacade;

namespace LanviTix.Programming.Online.KrlController
{
    public sealed class Interpreter : IInterpreter
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<Interpreter>();

        private readonly CallStack callStack;
        private bool disposed;
        private InterpreterState state;
        private StepMode stepMode;

        public Interpreter(InterpreterType interpreterType, IOnlineKrlFileSystem fileSystem) : this(interpreterType, null, fileSystem)
        {
        }

        /// <summary>
        /// Defaults are set before syncing so the properties start from known values; no handler
        /// can be subscribed yet, so no event reaches anyone. callStack is still null when
        /// SetRuntimeInterpreter runs, so its null-conditional call is skipped, and the stack gets
        /// originalInterpreter through its own constructor instead.
        /// </summary>
        public Interpreter(InterpreterType type, RuntimeInterpreter originalInterpreter, [NotNull] IOnlineKrlFileSystem fileSystem)
        {
            InterpreterType = type;
            RuntimeInterpreter = originalInterpreter;

            StepMode = StepMode.None;
            State = InterpreterState.Deselected;

            SetRuntimeInterpreter(originalInterpreter);

            callStack = new CallStack(this, originalInterpreter, fileSystem);
        }

        ~Interpreter()
        {
            Dispose(disposing: false);
        }

        public event EventHandler<InterpreterStateChangedEventArgs> StateChanged;

        public event EventHandler<StepModeChangedEventArgs> StepModeChanged;

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        public void Start()
        {
            try
            {
                RuntimeInterpreter?.Start();
            }
            catch (ObjectDisposedException ex)
            {
                Logger.Debug("Error while sending the Start interpreter command", ex);
            }
            catch (OnlineServiceFaultException ex)
            {
                Logger.Debug("Error while sending the Start interpreter command", ex);
            }
        }

        public void Start(int lineToStop)
        {
            // This always throws, so callers must use the parameterless Start.
            throw new NotSupportedException("Start() with line to stop not supported yet.");
        }

        public void Stop()
        {
            try
            {
                RuntimeInterpreter?.Stop();
            }
            catch (ObjectDisposedException ex)
            {
                Logger.Debug("Error while sending the Start interpreter command", ex);
            }
        }

        public void Reset()
        {
            try
            {
                RuntimeInterpreter?.Reset();
            }
            catch (ObjectDisposedException ex)
            {
                Logger.Debug("Error while sending the Start interpreter command", ex);
            }
        }

        public void Deselect()
        {
            // An interpreter that is already deselected needs nothing done. With no runtime
            // interpreter the comparison is false, so the calls below are skipped but the delay
            // still runs.
            if (RuntimeInterpreter?.State == BelneVel.Contracts.RuntimeManager.ProStates.Deselected)
            {
                return;
            }

            try
            {
                RuntimeInterpreter?.Stop();
                RuntimeInterpreter?.Deselect();

                // Not ideal, but when deselecting the backend takes a moment to deselect.
                // When a Krc select is started immediately afterwards (we do this when starting simulation),
                // it will throw an exception that it is not reachable. Adding a small delay to wait until
                // the controller has surely changed state. Should solve the issue for robot simulation,
                // but still could throw when starting PLC simulation.
                Task.Delay(TimeSpan.FromMilliseconds(250)).GetAwaiter().GetResult();
            }
            catch (ObjectDisposedException ex)
            {
                Logger.Debug("Error while sending the Start interpreter command", ex);
            }


        }

        public IReadOnlyList<string> GetLinkedFiles()
        {
            try
            {
                // Returns a read-only copy of the linked file names. It returns null when no
                // runtime interpreter is attached or the backend was disposed, so callers must
                // check for null.
                return RuntimeInterpreter?.GetLinkedFiles().ToList().AsReadOnly();
            }
            catch (ObjectDisposedException ex)
            {
                Logger.Debug("Error while sending the Start interpreter command", ex);
            }

            return null;
        }

        public void SelectLine(int line)
        {
            try
            {
                RuntimeInterpreter?.SetLine(line);
            }
            catch (ObjectDisposedException ex)
            {
                Logger.Debug("Error while sending the Start interpreter command", ex);
            }
        }

        public InterpreterState State
        {
            get
            {
                return state;
            }

            set
            {
                // Setting the same value is ignored, so StateChanged fires only for real
                // transitions, with the previous value captured before the assignment.
                if (state == value)
                {
                    return;
                }

                var previous = state;
                state = value;
                RaiseStateChanged(previous, state);
            }
        }

        public ICallStack CallStack => callStack;

        public StepMode StepMode
        {
            get
            {
                return stepMode;
            }

            set
            {
                if (stepMode == value)
                {
                    return;
                }

                var previous = stepMode;
                stepMode = value;
                RaiseStepModeChanged(previous, stepMode);
            }
        }

        public InterpreterType InterpreterType { get; }

        /// <summary>
        /// This is the runtime's selected program, or null when no runtime interpreter is attached.
        /// </summary>
        public string Path
        {
            get
            {
                return RuntimeInterpreter?.SelectedProgram;
            }
        }

        public RuntimeInterpreter RuntimeInterpreter { get; private set; }

        public void Select([NotNull] string path)
        {
            // The path is checked even when no runtime interpreter is attached, so a null, empty
            // or whitespace path always throws.
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException($"Value cannot be null or whitespace.", nameof(path));
            }
            RuntimeInterpreter?.Select(path);
        }

        /// <summary>
        /// Moves the PropertyChanged subscription from the old backend to the candidate and copies
        /// the candidate's current Mode and State at once, which can raise StepModeChanged and
        /// StateChanged. A null candidate leaves StepMode and State at their last values.
        /// </summary>
        public void SetRuntimeInterpreter([CanBeNull] RuntimeInterpreter candidate)
        {
            if (RuntimeInterpreter != null)
            {
                RuntimeInterpreter.PropertyChanged -= OnOriginalInterpreterPropertyChanged;
            }

            RuntimeInterpreter = candidate;
            if (RuntimeInterpreter != null)
            {
                StepMode = RuntimeInterpreter.Mode.ToStepMode();
                State = RuntimeInterpreter.State.ToInterpreterState();

                RuntimeInterpreter.PropertyChanged += OnOriginalInterpreterPropertyChanged;
            }

            callStack?.SetRuntimeInterpreter(candidate);
        }

        /// <summary>
        /// Only an explicit Dispose detaches the handler and disposes the call stack; the finalizer
        /// path just marks the object as disposed.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (RuntimeInterpreter != null)
                    {
                        RuntimeInterpreter.PropertyChanged -= OnOriginalInterpreterPropertyChanged;
                    }

                    callStack?.Dispose();
                }
            }

            disposed = true;
        }

        private void OnOriginalInterpreterPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Uses the sender rather than the RuntimeInterpreter property, and ignores changes to
            // any property other than Mode and State.
            var original = sender as RuntimeInterpreter;
            if (original == null)
            {
                return;
            }

            if (args.PropertyName == nameof(RuntimeInterpreter.Mode))
            {
                StepMode = original.Mode.ToStepMode();
            }
            else if (args.PropertyName == nameof(RuntimeInterpreter.State))
            {
                State = original.State.ToInterpreterState();
            }
        }

        private void RaiseStateChanged(InterpreterState previous, InterpreterState current)
        {
            StateChanged?.Invoke(this, new InterpreterStateChangedEventArgs(previous, current));
        }

        private void RaiseStepModeChanged(StepMode previous, StepMode current)
        {
            StepModeChanged?.Invoke(this, new StepModeChangedEventArgs(previous, current));
        }
    }
}
