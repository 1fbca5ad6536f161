/*
 * Wraps a runtime manager facade for one controller, created lazily. Interpreter, program and
 * position calls are forwarded to it and its events are raised again, while a variable watcher
 * tracks the operation mode variable. Each public call gets the facade through GetFacade. On an
 * OnlineServiceFaultException it logs, disposes and drops the facade, and most methods rethrow, so
 * the next call builds a fresh facade through the constructor's delegate. Operation mode reports
 * from the watcher decide whether the facade is kept or dropped, and then update OperationMode.
 * Facade creation and disposal run under a lock shared by every instance of the class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Landalia.Logging;
using BelneVel.Contracts.DataAccess;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.RuntimeManager;
using BelneVel.KrcOnline.SystemInfo.ViewModel;
using BelneVel.OnlineServicesFacade;

namespace LanviTix.Programming.Online.Connection.ServiceHost
{
    internal sealed class ControllerRuntime : IControllerRuntime
    {
        /// <summary>
        /// Name of the watched variable; OnVariableChanged matches it case-insensitively among the
        /// changed variables.
        /// </summary>
        private const string OperationModeVariableName = "$MODE_OP";
        /// <summary>
        /// Static, so facade creation and disposal in every ControllerRuntime instance serialize on
        /// this one object, not on a per-controller lock.
        /// </summary>
        private static readonly object FacadeLock = new object();
        private static readonly ILogger Logger = LoggerFactory.GetLogger<ControllerRuntime>();
        /// <summary>
        /// Invoked each time GetFacade finds no cached facade, so every drop is followed by a newly
        /// built facade on the next call.
        /// </summary>
        private readonly Func<IRuntimeManagerFacade> createRuntimeManagerFacade;
        private readonly IVariableWatcher variableWatcher;

        private bool disposed;
        /// <summary>
        /// Holds the enum default until the watcher first reports the operation mode variable.
        /// </summary>
        private KrcEnumTypes.OperationMode operationMode;
        /// <summary>
        /// Null before the first GetFacade call and again after DisposeFacade; only GetFacade
        /// assigns a new instance.
        /// </summary>
        private IRuntimeManagerFacade runtimeManagerFacade;
        private bool onPath;
        /// <summary>
        /// True while this object's handlers are subscribed to the current facade. It lets
        /// GetFacade subscribe later to a facade that was unreachable when created, and stops
        /// RegisterEvents(false) from unsubscribing twice.
        /// </summary>
        private bool attached;

        /// <summary>
        /// Creates a new instance of the type <see cref="ControllerRuntime"/>.
        /// </summary>
        /// <param name="createRuntimeManagerFacade">
        /// Specifies a delegate used to create a <see cref="IRuntimeManagerFacade"/> instance on demand.
        /// </param>
        public ControllerRuntime(Func<IRuntimeManagerFacade> createRuntimeManagerFacade,
            IVariableWatcher variableWatcher)
        {
            this.createRuntimeManagerFacade = createRuntimeManagerFacade ??
                                              throw new ArgumentNullException(nameof(createRuntimeManagerFacade));
            this.variableWatcher = variableWatcher ?? throw new ArgumentNullException(nameof(variableWatcher));

            // The watcher is started inside the constructor, so OnVariableChanged can create or
            // drop the facade before any public method is called.
            this.variableWatcher.AddVariable(new DataIdentifier(OperationModeVariableName));
            this.variableWatcher.VariablesChanged += OnVariableChanged;
            this.variableWatcher.Start();
        }

        /// <summary>
        /// The finalizer passes false, so only the disposed flag is set and the watcher and facade
        /// are left untouched.
        /// </summary>
        ~ControllerRuntime()
        {
            Dispose(false);
        }

        /// <inheritdoc />
        public KrcEnumTypes.OperationMode OperationMode
        {
            get => operationMode;
            set
            {
                // Equal values return early, so OperationModeChanged fires only on a real change,
                // passing the new value and then the previous one.
                if (value == operationMode)
                    return;

                var oldValue = operationMode;
                operationMode = value;
                OperationModeChanged?.Invoke(this, new ValueChangedEventArgs<KrcEnumTypes.OperationMode>(operationMode, oldValue));
            }
        }

        /// <inheritdoc />
        public bool OnPath
        {
            get => onPath;
            set
            {
                // Same pattern as OperationMode: OnPathChanged fires only when the value actually
                // changes.
                if (value == onPath)
                    return;

                var oldValue = onPath;
                onPath = value;
                OnPathChanged?.Invoke(this, new ValueChangedEventArgs<bool>(onPath, oldValue));
            }
        }

        /// <inheritdoc />
        public event EventHandler<ConnectionErrorEventArgs> ConnectionErrorOccurred;

        /// <inheritdoc />
        public event EventHandler<ValueChangedEventArgs<KrcEnumTypes.OperationMode>> OperationModeChanged;

        /// <inheritdoc />
        public event EventHandler<ValueChangedEventArgs<bool>> OnPathChanged;

        /// <inheritdoc />
        public event EventHandler<PositionChangedEventArgs> PositionChanged;
        
        /// <inheritdoc />
        public event EventHandler<ProgramChangedEventArgs> ProgramChanged;

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc />
        public void Attach(InterpreterType interpreter, bool includeProgramPointerUpdates)
        {
            // Typical wrapper: a service fault drops the facade so the next call recreates it
            // through GetFacade, and the exception still reaches the caller.
            try
            {
                GetFacade().Attach(interpreter, includeProgramPointerUpdates);
            }
            catch (OnlineServiceFaultException e)
            {
                Logger.Debug(e.Message, e);
                DisposeFacade();
                throw;
            }
        }

        /// <inheritdoc />
        public void Attach(IList<InterpreterType> interpreters, bool includeProgramPointerUpdates)
        {
            try
            {
                GetFacade().Attach(interpreters, includeProgramPointerUpdates);
            }
            catch (OnlineServiceFaultException e)
            {
                Logger.Debug(e.Message, e);
                DisposeFacade();
                throw;
            }
        }

        /// <inheritdoc />
        public void CheckDebuggingAllowed()
        {
            try
            {
                GetFacade().CheckDebuggingAllowed();
            }
            catch (OnlineServiceFaultException e)
            {
                Logger.Debug(e.Message, e);
                DisposeFacade();
                throw;
            }
        }

        /// <inheritdoc />
        public void Detach(InterpreterType interpreter)
        {
            // Unlike the other wrappers, service faults and ObjectDisposedException are both
            // logged and swallowed here; the facade is dropped in either case.
            try
            {
                GetFacade().Detach(interpreter);
            }
            catch (OnlineServiceFaultException ex)
            {
                Logger.Debug(ex.Message, ex);
                DisposeFacade();
            }
            catch (ObjectDisposedException e)
            {
                Logger.Debug(e.Message, e);
                DisposeFacade();
            }
        }

        /// <inheritdoc />
        public void Detach(IList<InterpreterType> interpreters)
        {
            // Service faults are rethrown, but an ObjectDisposedException only drops the facade
            // and the method returns normally.
            try
            {
                GetFacade().Detach(interpreters);
            }
            catch (OnlineServiceFaultException e)
            {
                Logger.Debug(e.Message, e);
                DisposeFacade();
                throw;
            }
            catch (ObjectDisposedException e)
            {
                Logger.Debug(e.Message, e);
                DisposeFacade();
            }
        }

        /// <inheritdoc />
        public IList<RuntimeInterpreter> GetAllInterpreters()
        {
            try
            {
                return GetFacade().GetAllInterpreters();
            }
            catch (OnlineServiceFaultException e)
            {
                Logger.Debug(e.Message, e);
                DisposeFacade();
                throw;
            }
        }

        /// <inheritdoc />
        public RuntimeInterpreter GetInterpreter(InterpreterType interpreterType)
        {
            try
            {
                return GetFacade().GetInterpreter(interpreterType);
            }
            catch (OnlineServiceFaultException e)
            {
                Logger.Debug(e.Message, e);
                DisposeFacade();
                throw;
            }
        }

        /// <inheritdoc />
        public IList<string> GetLinkList(InterpreterType interpreterType)
        {
            try
            {
                return GetFacade().GetLinkList(interpreterType);
            }
            catch (OnlineServiceFaultException e)
            {
                Logger.Debug(e.Message, e);
                DisposeFacade();
                throw;
            }
        }

        /// <inheritdoc />
        public IList<ErrorInformation> GetErrors(string module)
        {
            try
            {
                return GetFacade().GetErrors(module);
            }
            catch (OnlineServiceFaultException e)
            {
                Logger.Debug(e.Message, e);
                DisposeFacade();
                throw;
            }
        }

        /// <inheritdoc />
        public IList<string> GetModulesWithErrors()
        {
            try
            {
                return GetFacade().GetModulesWithErrors();
            }
            catch (OnlineServiceFaultException e)
            {
                Logger.Debug(e.Message, e);
                DisposeFacade();
                throw;
            }
        }

        /// <inheritdoc />
        public PositionInformation GetPosition()
        {
            try
            {
                return GetFacade().GetPosition();
            }
            catch (OnlineServiceFaultException e)
            {
                Logger.Debug(e.Message, e);
                DisposeFacade();
                throw;
            }
        }

        /// <inheritdoc />
        public bool IsEndpointReachable()
        {
            try
            {
                return GetFacade().IsEndpointReachable();
            }
            catch (OnlineServiceFaultException e)
            {
                Logger.Debug(e.Message, e);
                DisposeFacade();
                throw;
            }
        }

        /// <inheritdoc />
        public bool IsEndpointReachable(TimeSpan timeout)
        {
            try
            {
                return GetFacade().IsEndpointReachable(timeout);
            }
            catch (OnlineServiceFaultException e)
            {
                Logger.Debug(e.Message, e);
                DisposeFacade();
                throw;
            }
        }

        /// <inheritdoc />
        public bool IsOffice()
        {
            try
            {
                return GetFacade().IsOffice();
            }
            catch (OnlineServiceFaultException e)
            {
                Logger.Debug(e.Message, e);
                DisposeFacade();
                throw;
            }
        }

        /// <inheritdoc />
        public void Ping()
        {
            // Catches every exception type, not only service faults, so any failed ping drops the
            // facade before rethrowing.
            try
            {
                GetFacade().Ping();
            }
            catch (Exception e)
            {
                Logger.Debug(e.Message, e);
                DisposeFacade();
                throw;
            }
        }

        /// <inheritdoc />
        public void Run(string module, string parameter, bool forceRun)
        {
            try
            {
                GetFacade().Run(module, parameter, forceRun);
            }
            catch (OnlineServiceFaultException e)
            {
                Logger.Debug(e.Message, e);
                DisposeFacade();
                throw;
            }
        }

        /// <inheritdoc />
        public void Select(string module, string parameter, bool forceSelect)
        {
            try
            {
                GetFacade().Select(module, parameter, forceSelect);
            }
            catch (OnlineServiceFaultException e)
            {
                Logger.Debug(e.Message, e);
                DisposeFacade();
                throw;
            }
        }

        /// <summary>
        /// The disposed flag makes repeated Dispose calls do nothing. The watcher is stopped and
        /// unsubscribed before the facade is disposed, so OnVariableChanged, which can create a
        /// facade, is detached first.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed && disposing)
            {
                variableWatcher.Stop();
                variableWatcher.VariablesChanged -= OnVariableChanged;
                DisposeFacade();
            }

            disposed = true;
        }

        private void DisposeFacade(int timeoutFromSeconds = 5)
        {
            // Wait until the lock is released.
            var now = DateTime.Now;
            // Monitor.IsEntered reports only whether the calling thread holds FacadeLock. While it
            // does, this loop spins. After timeoutFromSeconds (5 by default, so 5 s) it clears the
            // reference and returns without disposing the facade or unsubscribing handlers.
            while (Monitor.IsEntered(FacadeLock))
            {
                var waitTime = DateTime.Now - now;
                if (waitTime > TimeSpan.FromSeconds(timeoutFromSeconds))
                {
                    Logger.Debug($"Error while disposing the {nameof(RuntimeManagerFacade)}");
                    runtimeManagerFacade = null;
                    return;
                }
            }

            lock (FacadeLock)
            {
                try
                {
                    // Null when nothing was created or the facade was already dropped, so repeated
                    // calls are harmless; handlers are removed before Dispose.
                    if (runtimeManagerFacade != null)
                    {
                        RegisterEvents(false);
                        runtimeManagerFacade.Dispose();
                    }
                    
                }
                catch (Exception e)
                {
                    Logger.Debug($"Error while disposing the {nameof(RuntimeManagerFacade)}", e);
                }
                finally
                {
                    // Cleared in finally so that a throwing Dispose still leaves no cached facade,
                    // and the next GetFacade builds a new one.
                    runtimeManagerFacade = null;
                }
            }
        }

        /// <summary>
        /// Creates the facade on first use or after it was dropped. Handlers are attached only if
        /// the endpoint answers. An unreachable facade is still returned and cached, and its
        /// handlers are attached by a later call once the endpoint answers.
        /// </summary>
        private IRuntimeManagerFacade GetFacade()
        {
            lock (FacadeLock)
            {
                if (runtimeManagerFacade == null)
                {
                    runtimeManagerFacade = createRuntimeManagerFacade();
                    // While attached is false, reachability is probed on every call, so an
                    // unreachable facade costs one probe per call until it answers.
                    if (runtimeManagerFacade.IsEndpointReachable())
                    {
                        RegisterEvents(true);
                    }
                }
                else if (!attached && runtimeManagerFacade.IsEndpointReachable())
                {
                    RegisterEvents(true);
                }

                return runtimeManagerFacade;
            }
        }

        private void RegisterEvents(bool register)
        {
            if (register)
            {
                runtimeManagerFacade.ProgramChanged += OnProgramChanged;
                runtimeManagerFacade.PositionChanged += OnPositionChanged;
                runtimeManagerFacade.ConnectionErrorOccurred += OnConnectionErrorOccurred;
                attached = true;
            }
            else
            {
                // attached is cleared even when the endpoint does not answer. In that case the
                // handlers are not removed and stay on the facade that DisposeFacade then
                // disposes.
                if(!attached)
                    return;
                attached = false;
                if (runtimeManagerFacade.IsEndpointReachable())
                {
                    runtimeManagerFacade.ProgramChanged -= OnProgramChanged;
                    runtimeManagerFacade.PositionChanged -= OnPositionChanged;
                    runtimeManagerFacade.ConnectionErrorOccurred -= OnConnectionErrorOccurred;
                }
            }
        }

        /// <summary>
        /// The facade is dropped before the error is forwarded, so a subscriber that calls back
        /// into this object gets a newly created facade; the original sender is passed on
        /// unchanged.
        /// </summary>
        private void OnConnectionErrorOccurred(object sender, ConnectionErrorEventArgs args)
        {
            DisposeFacade();
            ConnectionErrorOccurred?.Invoke(sender, args);
        }

        /// <summary>
        /// Position and program events are forwarded with their original sender and arguments.
        /// </summary>
        private void OnPositionChanged(object sender, PositionChangedEventArgs args)
        {
            PositionChanged?.Invoke(sender, args);
        }

        private void OnProgramChanged(object sender, ProgramChangedEventArgs args)
        {
            ProgramChanged?.Invoke(sender, args);
        }

        private void OnVariableChanged(object sender, VariablesChangedEventArgs args)
        {
            // Only the first changed variable whose name matches OperationModeVariableName,
            // ignoring case, is used; if it did not change, nothing happens.
            var variable = args.ChangedVariables.FirstOrDefault(variable =>
                string.Equals(variable.Identifier.Name, OperationModeVariableName,
                    StringComparison.OrdinalIgnoreCase));
            if (variable != null)
            {
                var mode = KrcEnumTypes.ParseOperationMode((string) variable.CurrentValue.Value);
                // Modes at or below Crd in enum order keep a facade, creating one if none is
                // cached; any higher mode drops it.
                if (mode <= KrcEnumTypes.OperationMode.Crd)
                    try
                    {
                        GetFacade();
                    }
                    catch (OnlineServiceFaultException e)
                    {
                        Logger.Debug(e.Message, e);
                        DisposeFacade();
                        // Not rethrown, since this runs inside the watcher's event callback;
                        // OperationMode is still updated below.
                    }
                else
                    DisposeFacade();

                // Set after the facade is handled, so OperationModeChanged subscribers see the
                // facade already created or dropped.
                OperationMode = mode;
            }
        }
    }
}
