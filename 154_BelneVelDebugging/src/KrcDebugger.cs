/*
 * Connects to a robot controller through the runtime manager and reports interpreter state,
 * program changes and run positions to the debugger UI. Attach checks reachability, lets Attaching
 * handlers cancel, then creates one KrcInterpreter wrapper per interpreter type the controller
 * provides and subscribes to their property and update events. Robot interpreter updates are
 * turned into the run position, advance position and call stack, with controller line numbers
 * shifted by the offsets in the debugger cache. Detach, Dispose and connection errors all clear
 * the positions, stop the variable service and release the runtime through DisposeRuntime. Handler
 * exceptions in Attaching and Detaching count as cancel, and in DebuggingFailed count as
 * unhandled.
 */
using System;
using JetBrains.Annotations;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.RuntimeManager;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.OnlineServicesFacade;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace BelneVel.Debugging
{
    public class KrcDebugger : ServiceContainer, IDebugger
    {
        public KrcDebugger([NotNull] DeviceInfo deviceInfo, [NotNull] IFileStore store, [CanBeNull] IDebuggerCache cache)
        {
            // Device info and file store are required; the cache may be null, in which case
            // DebuggerCache builds one from the file store.
            DeviceInfo = deviceInfo ?? throw new ArgumentNullException(nameof(deviceInfo));
            FileStore = store ?? throw new ArgumentNullException(nameof(store));
            debuggerCache = cache;

            CallStack = new Stack<InterpreterPosition>();

            Options = new DebuggerOptions
            {
                ShowAdvanceRunPointer = true,
                ShowCallStack = true,
                ShowProgramRunPointer = true
            };
        }

        public KrcDebugger([NotNull] DeviceInfo deviceInfo, [NotNull] IFileStore store)
            : this(deviceInfo, store, null)
        {
        }

        /// <summary>
        /// Looked up from this service container on first use and then kept. Attach starts it
        /// through this property, while the stop paths use the field, so a service that was never
        /// resolved is not stopped.
        /// </summary>
        public IVariableService VariableService =>
            variableService ?? (variableService = (IVariableService)GetService(typeof(IVariableService)));

        public event EventHandler Aborted;
        public event EventHandler Attached;
        public event EventHandler<DebuggerCancelEventArgs> Attaching;
        public event EventHandler<DebuggerFailedEventArgs> DebuggingFailed;
        public event EventHandler Detached;
        public event EventHandler<DebuggerCancelEventArgs> Detaching;
        public event EventHandler<InterpreterEventArgs> InterpreterStateChanged;
        public event EventHandler PositionChanged;
        public event EventHandler<DebuggerProgramChangedEventArgs> ProgramChanged;
        public event EventHandler<InterpreterEventArgs> SelectedProgramChanged;

        public string GroupName => FileStore?.Name;

        public string DisplayName => "Online Debugger";

        /// <summary>
        /// Outside an attached session this is an empty list rather than null, since
        /// interpreterCache is only filled during attach.
        /// </summary>
        public ICollection<IInterpreter> AllInterpreters
        {
            get
            {
                if (IsAttached)
                {
                    return interpreterCache.Values.Cast<IInterpreter>().ToList();
                }
                return new List<IInterpreter>(0);
            }
        }
        /// <summary>
        /// Both positions read as InterpreterPosition.None before the first robot update and after
        /// a detach.
        /// </summary>
        public InterpreterPosition Position => position ?? InterpreterPosition.None;
        public InterpreterPosition AdvancePosition => advancePosition ?? InterpreterPosition.None;
        public bool IsAttached { get; private set; }
        public DebuggerOptions Options { get; }
        public bool DefaultProgramSelectionAllowed => false;

        /// <summary>
        /// Each check uses its own short-lived facade. An unreachable device info service and an
        /// unreachable runtime endpoint are reported as localized environment exceptions;
        /// CheckDebuggingAllowed may throw on its own terms.
        /// </summary>
        public void CheckDebuggingPossible()
        {
            using (var deviceInfoFacade = new DeviceInfoFacade(DeviceInfo))
            {
                try
                {
                    deviceInfoFacade.GetDeviceInfo();
                }
                catch (Exception)
                {
                    // The code and resource key identify the message; CreateException throws the
                    // exception itself.
                    throw CreateException(ExceptionSource.Environment,
                                          948698,
                                          "DebuggingTargetNotReachable");
                }
            }

            using (var runtimeManager = new RuntimeManagerFacade(DeviceInfo))
            {
                if (!runtimeManager.IsEndpointReachable())
                {
                    throw CreateException(ExceptionSource.Environment,
                                          948689,
                                          "DebuggingEndpointNotFound");
                }

                runtimeManager.CheckDebuggingAllowed();
            }
        }

        [SuppressMessage("ReSharper", "PossibleInvalidOperationException")]
        [SuppressMessage("ReSharper", "CoVariantArrayConversion")]
        [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
        public void Attach()
        {
            // A second Attach on an attached debugger is a no-op and raises no events.
            if (IsAttached)
            {
                return;
            }

            try
            {
                // The checks run before Attaching is raised, so handlers only see a target that
                // has passed them.
                CheckDebuggingPossible();
                if (WasCanceled())
                {
                    return;
                }

                runtimeManager = new RuntimeManagerFacade(DeviceInfo);
                runtimeManager.ProgramChanged += OnProgramChanged;

                interpreterCache = new Dictionary<InterpreterType, KrcInterpreter>();
                // Interpreter types the runtime manager returns no interpreter for are left out of
                // the cache, so GetInterpreter throws KeyNotFoundException for them.
                foreach (InterpreterType interpreterType in Enum.GetValues(typeof(InterpreterType)))
                {
                    var runtimeInterpreter = runtimeManager.GetInterpreter(DebugTypesConverter.ConvertInterpreterType(interpreterType));
                    if (runtimeInterpreter != null)
                    {
                        interpreterCache[interpreterType] = new KrcInterpreter(runtimeInterpreter, FileStore, DebuggerCache, runtimeManager.IsOffice());
                    }
                }

                // The non-robot interpreters are attached in one call with the flag false, before
                // the robot interpreter is attached alone with the flag true.
                var supportingInterpreterList = interpreterCache.Values.Where(v => v.Type != InterpreterType.Robot).ToList();

                foreach (var interpreter in supportingInterpreterList)
                {
                    interpreter.RuntimeInterpreter.PropertyChanged += OnInterpreterPropertyChanged;
                }

                runtimeManager.Attach(supportingInterpreterList.Select(s => s.RuntimeInterpreter.Interpreter).ToList(), false);

                // If the controller offers no robot interpreter, this lookup throws and the outer
                // catch releases everything set up so far.
                var robotInterpreter = interpreterCache[InterpreterType.Robot];
                robotInterpreter.RuntimeInterpreter.PropertyChanged += OnInterpreterPropertyChanged;
                // Only the robot interpreter's completed updates drive Position, AdvancePosition
                // and CallStack.
                robotInterpreter.RuntimeInterpreter.UpdateCompleted += OnRobotInterpreterUpdateCompleted;
                runtimeManager.Attach(robotInterpreter.RuntimeInterpreter.Interpreter, true);

                runtimeManager.ConnectionErrorOccurred += OnConnectionErrorOccurred;

                // Set only after all subscriptions exist, so handlers that call GetInterpreter do
                // not throw for a half-built session.
                IsAttached = true;

                VariableService?.Start();

                // The session is already live here, so a throwing Attached handler is logged
                // instead of undoing the attach.
                try
                {
                    RaiseAttached();
                }
                catch (Exception exception)
                {
                    //  swallow the exception to keep stable regardless of what the user did to us in the event handler
                    TraceLogger.Error(exception.ToString());
                    DebugLogger.WriteError(exception);
                }
            }
            catch (Exception exception)
            {
                // Any failure before the session was complete is undone, then DebuggingFailed
                // decides: if a handler marks it handled, Attach returns normally; otherwise the
                // original exception is rethrown.
                IsAttached = false;
                DisposeRuntime();
                if (!IsDebuggingErrorHandled(exception))
                {
                    throw;
                }
            }
        }

        [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
        public void Detach()
        {
            if (!IsAttached)
            {
                return;
            }

            // A Detaching handler that cancels, or throws, keeps the session attached.
            if (DetachingWasCanceled())
            {
                return;
            }

            // State is cleared before the runtime is released and before Detached is raised, so
            // Detached handlers see an unattached debugger with no positions.
            IsAttached = false;
            position = InterpreterPosition.None;
            advancePosition = InterpreterPosition.None;

            variableService?.Stop();
            DisposeRuntime();
            RaiseDetached();
        }

        [SuppressMessage("ReSharper", "ValueParameterNotUsed")]
        public Stack<InterpreterPosition> CallStack { get; private set; }

        /// <summary>
        /// Valid only while attached; the type must be one the controller provided during Attach.
        /// </summary>
        public IInterpreter GetInterpreter(InterpreterType type)
        {
            if (!IsAttached)
            {
                throw new InvalidOperationException("Debugger not attached!");
            }

            return interpreterCache[type];
        }

        public IFileStore FileStore { get; private set; }

        public IDebuggerCache DebuggerCache
        {
            // Without an injected cache, each read builds and initializes a cache from FileStore
            // and does not keep it.
            get { return debuggerCache ?? new DebuggerCache(FileStore).Initialize(); }
            private set { debuggerCache = value; }
        }

        public DeviceInfo DeviceInfo { get; }

        /// <summary>
        /// Output window channel for trace errors, fetched on first use and kept.
        /// </summary>
        public IOutputWindow TraceLogger => logger ?? (logger = OutputWindow.GetInstance("BelneVel.WorkOnline"));

        protected override void Dispose(bool disposing)
        {
            // Only the managed path runs teardown; unlike Detach, it raises neither Detaching nor
            // Detached.
            if (disposing)
            {
                FileStore = null;
                DebuggerCache = null;

                if (IsAttached)
                {
                    IsAttached = false;
                    position = InterpreterPosition.None;
                    advancePosition = InterpreterPosition.None;

                    variableService?.Stop();

                    DisposeRuntime();
                }
            }

            base.Dispose(disposing);
        }

        protected virtual void FireAborted()
        {
            Aborted?.Invoke(this, EventArgs.Empty);
        }

        [SuppressMessage("ReSharper", "CatchAllClause")]
        protected virtual bool IsDebuggingErrorHandled(Exception exception)
        {
            try
            {
                var e = new DebuggerFailedEventArgs(exception);
                DebuggingFailed?.Invoke(this, e);
                return e.Handled;
            }
            catch (Exception)
            {
                return false;
            }
        }

        protected virtual void RaiseAttached()
        {
            Attached?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void RaiseAttaching(DebuggerCancelEventArgs e)
        {
            Attaching?.Invoke(this, e);
        }

        protected virtual void RaiseDetached()
        {
            Detached?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void RaiseDetaching(DebuggerCancelEventArgs e)
        {
            Detaching?.Invoke(this, e);
        }

        protected virtual void RaiseInterpreterStateChanged(IInterpreter interpreter)
        {
            InterpreterStateChanged?.Invoke(this, new InterpreterEventArgs(interpreter));
        }

        protected virtual void RaisePositionChanged()
        {
            PositionChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void RaiseProgramChanged(string filePath, string localPath)
        {
            ProgramChanged?.Invoke(this, new DebuggerProgramChangedEventArgs(this, filePath, localPath));
        }

        protected virtual void RaiseSelectedProgramChanged(IInterpreter interpreter)
        {
            SelectedProgramChanged?.Invoke(this, new InterpreterEventArgs(interpreter));
        }

        /// <summary>
        /// The resource string is used as a format with args; a key missing from the resources
        /// falls back to the key itself as the message. The method builds and throws the exception,
        /// so it never returns.
        /// </summary>
        private LocalizableException CreateException(ExceptionSource source, int code, string resourceKey, params object[] args)
        {
            string message = Properties.Resources.ResourceManager.GetString(resourceKey) ?? resourceKey;

            var localizable = new LocalizableException(new MessageInfo(source, code)
            {
                Message = string.Format(message, args),
                MessageKey = resourceKey,
                MessageResource = "BelneVel.Debugging.Properties.Resources",
                MessageArguments = args.Select(Convert.ToString).ToList(),
                Sender = typeof(KrcDebugger).Assembly.FullName
            });

            throw localizable;
        }

        [SuppressMessage("ReSharper", "CatchAllClause")]
        [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
        private bool DetachingWasCanceled()
        {
            // A throwing Detaching handler is treated the same as one that cancels.
            try
            {
                var e = new DebuggerCancelEventArgs();
                RaiseDetaching(e);
                return e.Cancel;
            }
            catch (Exception)
            {
                return true;
            }
        }

        [SuppressMessage("ReSharper", "CatchAllClause")]
        [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
        private void DisposeRuntime()
        {
            // Unsubscribes from the runtime manager and every cached interpreter, detaches them,
            // and logs any failure; the manager is disposed and cleared either way. Safe to call
            // when attach stopped halfway, since both fields are checked for null.
            if (runtimeManager != null)
            {
                try
                {
                    runtimeManager.ProgramChanged -= OnProgramChanged;
                    runtimeManager.ConnectionErrorOccurred -= OnConnectionErrorOccurred;

                    if (interpreterCache != null)
                    {
                        foreach (var interpreter in interpreterCache.Values)
                        {
                            if (interpreter.Type == InterpreterType.Robot)
                            {
                                interpreter.RuntimeInterpreter.UpdateCompleted -= OnRobotInterpreterUpdateCompleted;
                            }

                            interpreter.RuntimeInterpreter.PropertyChanged -= OnInterpreterPropertyChanged;
                        }

                        runtimeManager.Detach(interpreterCache.Values.Select(i => i.RuntimeInterpreter.Interpreter)
                                                              .ToList());
                    }
                }
                catch (Exception exception)
                {
                    TraceLogger.Error(exception.ToString());
                }

                runtimeManager.Dispose();
                runtimeManager = null;
            }

            // Cleared even when there was no runtime manager, so AllInterpreters and
            // GetInterpreter see no stale interpreters.
            interpreterCache = null;
        }

        private InterpreterPosition GetInterpreterPosition(LinePragma linePragma, bool positionArrived)
        {
            if (linePragma == null)
            {
                return InterpreterPosition.None;
            }

            DebuggerInfo debuggerInfo;
            if (DebuggerCache.TryGet(linePragma.File, out debuggerInfo))
            {
                var line = debuggerInfo.LineOffset + linePragma.Line;
                var file = new InterpreterFile(debuggerInfo.RepositoryPath, debuggerInfo.Path);
                return new InterpreterPosition(file, line) {PointArrived = positionArrived};
            }

            return InterpreterPosition.None;
        }

        [SuppressMessage("ReSharper", "CatchAllClause")]
        [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
        private void OnConnectionErrorOccurred(object sender, ConnectionErrorEventArgs e)
        {
            // The handled result is not used here; the session is torn down whether or not a
            // handler handles the error.
            IsDebuggingErrorHandled(e.Error);
            if (IsAttached)
            {
                IsAttached = false;
                position = InterpreterPosition.None;
                advancePosition = InterpreterPosition.None;

                variableService?.Stop();

                DisposeRuntime();
                // Aborted is raised instead of Detached, and only when a live session was actually
                // ended.
                FireAborted();
            }
        }

        private void OnInterpreterPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only State and SelectedProgram changes are forwarded. Mapping back through
            // GetInterpreter throws if the debugger is no longer attached.
            var runtimeInterpreter = (RuntimeInterpreter)sender;
            switch (e.PropertyName)
            {
                case nameof(RuntimeInterpreter.State):
                    {
                        RaiseInterpreterStateChanged(GetInterpreter(DebugTypesConverter.ConvertInterpreterType(runtimeInterpreter.Interpreter)));
                        break;
                    }

                case nameof(RuntimeInterpreter.SelectedProgram):
                    {
                        RaiseSelectedProgramChanged(GetInterpreter(DebugTypesConverter.ConvertInterpreterType(runtimeInterpreter.Interpreter)));
                        break;
                    }
            }
        }

        private void OnProgramChanged(object sender, ProgramChangedEventArgs e)
        {
            // The controller path is forwarded together with its local path from the file store;
            // without a store both are the same.
            var localPath = e.Path;
            if (FileStore != null)
            {
                localPath = FileStore.GetLocalPath(e.Path);
            }

            RaiseProgramChanged(e.Path, localPath);
        }

        private void OnRobotInterpreterUpdateCompleted(object sender, EventArgs e)
        {
            var interpreter = (RuntimeInterpreter)sender;
            if (interpreter == null)
            {
                return;
            }

            // The run position counts as arrived only while the path state is HALT; the advance
            // position always does.
            position = GetInterpreterPosition(interpreter.MoveLine, interpreter.PathState == PathStates.HALT);
            advancePosition = GetInterpreterPosition(interpreter.Line, true);

            // Entries whose file is not in the debugger cache are dropped, and entries are pushed
            // in enumeration order, so the last one enumerated ends on top. The new stack replaces
            // CallStack as a whole.
            var stack = new Stack<InterpreterPosition>();
            foreach (var callStackItem in interpreter.CallStack)
            {
                DebuggerInfo debuggerInfo;
                if (DebuggerCache.TryGet(callStackItem.Line.File, out debuggerInfo))
                {
                    var line = callStackItem.Line.Line + debuggerInfo.LineOffset;
                    var file = new InterpreterFile(debuggerInfo.RepositoryPath, debuggerInfo.Path);
                    stack.Push(new InterpreterPosition(file, line) {Interrupt = callStackItem.Interrupt});
                }
            }
            CallStack = stack;

            // Raised after all three values are updated, so listeners read a consistent position
            // and call stack.
            RaisePositionChanged();
        }

        [SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
        private bool WasCanceled()
        {
            // Asks Attaching handlers whether to go on; a handler that throws cancels the attach.
            try
            {
                var e = new DebuggerCancelEventArgs();
                RaiseAttaching(e);
                return e.Cancel;
            }
            catch (Exception)
            {
                return true;
            }
        }

        private InterpreterPosition advancePosition;
        private IDebuggerCache debuggerCache;

        /// <summary>
        /// Keyed by interpreter type and holds only the types the controller provided; null when
        /// not attached.
        /// </summary>
        private IDictionary<InterpreterType, KrcInterpreter> interpreterCache;
        private IOutputWindow logger;
        private InterpreterPosition position;
        private RuntimeManagerFacade runtimeManager;
        private IVariableService variableService;
    }
}
