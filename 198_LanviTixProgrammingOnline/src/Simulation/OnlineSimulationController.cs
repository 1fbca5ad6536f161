/*
 * Drives the main interpreter of an online KRL controller for simulation. Start and Continue
 * request access through the controller's operation context and then start the interpreter, while
 * Pause and Stop stop it. The constructor resolves the executor and program manager and notifies
 * extensions; Initialize subscribes to program, configuration, message and interpreter events on
 * the lazily created controller; Dispose removes those subscriptions. A flag that is set only
 * while Stop runs limits InterpreterStopped to stops this class requests. Step mode lives on the
 * interpreter and follows the simulation configuration's ProgramStepMode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Caliburn.Micro;
using Landalia.Logging;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Online;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Simulation;
using LanviTix.Programming.Online.KrlController;
using LanviTix.Programming.Online.KrlController.Extensions;
using LanviTix.Programming.Online.Properties;
using BelneVel.KrlController.Core;
using BelneVel.KrlController.Core.Messaging;
using TelveVo.Create3D;

namespace LanviTix.Programming.Online.Simulation
{
    /// <summary>
    /// An implementation of <see cref="ISimulationController"/> that takes care of interpreter handling.
    /// </summary>
    /// <threadsafety instance="false" static="false"/>
    [Export(typeof(ISimulationController))]
    internal sealed class OnlineSimulationController : ISimulationController
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<OnlineSimulationController>();
        /// <summary>
        /// Built on the first read of KrlController; Dispose checks IsValueCreated so it never
        /// creates the controller just to dispose it.
        /// </summary>
        private readonly Lazy<IKrlController> krlController;
        private readonly List<ISimulationControllerExtension> simulationControllerExtensions;
        private readonly IKrlRobotExecutor krlExecutor;
        private readonly IProgramManager programManager;
        private bool disposed;
        /// <summary>
        /// Filled by GetOperationContext on its first call and reused afterwards.
        /// </summary>
        private ISimulationOperationContext operationContext;
        /// <summary>
        /// True only while Stop runs; OnInterpreterStateChanged uses it to tell stops requested
        /// here from any other stop.
        /// </summary>
        private bool stoppingInterpreterBySimulation;

        /// <summary>
        /// Initializes a new instance of the <see cref="OnlineSimulationController"/> class.
        /// </summary>
        /// <param name="component">The simulation component.</param>
        /// <param name="krlController">The (online) krl controller.</param>
        /// <param name="simulationControllerExtensions">The available simulation controller extensions.</param>
        /// <exception cref="ArgumentNullException"><paramref name="component"/> is <c>null</c>, <paramref name="krlController"/> is null or
        /// <paramref name="simulationControllerExtensions"/> is <c>null</c>.</exception>
        public OnlineSimulationController(ISimComponent component, Lazy<IKrlController> krlController, IEnumerable<ISimulationControllerExtension> simulationControllerExtensions)
        {
            Component = component ?? throw new ArgumentNullException(nameof(component));
            this.krlController = krlController ?? throw new ArgumentNullException(nameof(krlController));
            // Copied so the same extensions are notified at creation, initialization and disposal;
            // a null sequence makes the List constructor throw ArgumentNullException.
            this.simulationControllerExtensions = new List<ISimulationControllerExtension>(simulationControllerExtensions);
            Id = string.Format(Resources.OnlineSimulationControllerName, component.Name);
            // Both lookups throw ArgumentException naming component, so a constructed instance
            // always holds a non-null executor and program manager.
            krlExecutor = component.GetKrlExecutor() ?? throw new ArgumentException("KrlRobotExecutor not available", nameof(component));
            programManager = krlExecutor?.ProgramManager ?? throw new ArgumentException("ProgramManager not available", nameof(component));
            // Captured once; later changes to the executor's mode do not reach this instance.
            SimulationMode = krlExecutor.OnlineSimulationMode;

            // Runs after every field is set, so extensions can read Id, Component and
            // SimulationMode from the instance they receive.
            foreach (ISimulationControllerExtension extension in this.simulationControllerExtensions)
            {
                Logger.Debug("Calling OnCreated from extension {0}", extension.GetType().Name);
                extension.OnCreated(this);
            }
        }

        /// <summary>
        /// Finalizes this instance.
        /// </summary>
        ~OnlineSimulationController()
            => Dispose(false);

        /// <inheritdoc/>
        public event EventHandler<ControllerCapabilitiesChangedEventArgs> CapabilitiesChanged;

        /// <inheritdoc/>
        public event EventHandler<InterpreterStateChangedEventArgs> InterpreterStopped;

        /// <inheritdoc/>
        public event EventHandler<MessagesChangedEventArgs> MessageAdded;

        /// <inheritdoc/>
        public event EventHandler ResetRequired;

        /// <inheritdoc/> 
        public ISimulationConfiguration SimulationConfiguration => Component.GetKrlExecutor().ProgramManager.SimulationConfiguration;

        /// <inheritdoc/>
        public ControllerCapability Capabilities => KrlController?.Capabilities ?? ControllerCapability.None;

        /// <inheritdoc/>
        public IKrlController KrlController
        {
            get
            {
                // Only the first access subscribes: reading Value inside the branch creates the
                // controller, so later calls skip it and the handler is attached once.
                if (!krlController.IsValueCreated)
                {
                    // The StateChanged event is not raised but we need to wrap up the simulation controller here.
                    krlController.Value.CapabilitiesChanged += OnControllerCapabilitiesChanged;
                }

                return krlController.Value;
            }
        }

        /// <inheritdoc/>
        public SimulationMode SimulationMode { get; }

        /// <inheritdoc/>
        public StepMode StepMode
        {
            // Step mode is not stored here; reading or writing it goes to the main interpreter and
            // creates the controller if it does not exist yet.
            get => KrlController.GetInterpreter(InterpreterType.Main).StepMode;
            // Also written by OnSimulationConfigurationPropertyChanged when ProgramStepMode
            // changes.
            set => KrlController.GetInterpreter(InterpreterType.Main).StepMode = value;
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc/>
        public ISimComponent Component { get; }

        /// <inheritdoc/>
        public string Id { get; }

        /// <inheritdoc/>
        public void Start()
        {
            // Access is requested with CancellationToken.None before the interpreter starts, so
            // the request cannot be cancelled from here; Continue does the same.
            GetOperationContext().RequestAccess(CancellationToken.None);
            Logger.Info(@"Start simulation on controller {0}", Id);
            KrlController.GetInterpreter(InterpreterType.Main).Start();
        }

        /// <inheritdoc/>
        public void Stop()
        {
            try
            {
                Logger.Info(@"Stop simulation on controller {0}", Id);
                // Set before the interpreter lookup and cleared in finally, so a Stopped change
                // raised synchronously inside interpreter.Stop is forwarded as InterpreterStopped,
                // and the flag is not left set if Stop throws.
                stoppingInterpreterBySimulation = true;
                var interpreter = KrlController.GetInterpreter(InterpreterType.Main);
                // Without a main interpreter, Stop only logs.
                interpreter?.Stop();
            }
            finally { stoppingInterpreterBySimulation = false; }
        }
        /// <inheritdoc/>
        public ISimulationOperationContext GetOperationContext()
        {
            // The first call fixes the context: an IKrlOnlineController supplies its own
            // OperationContext and any other controller gets a NullSimulationOperationContext.
            // Reaching KrlController here creates the lazy controller.
            if (operationContext == null)
            {
                if (KrlController is IKrlOnlineController krlOnlineController)
                {
                    operationContext = krlOnlineController.OperationContext;
                }
                else
                {
                    operationContext = new NullSimulationOperationContext();
                }
            }
            return operationContext;
        }

        /// <inheritdoc/>
        public void Pause()
        {
            Logger.Info(@"Pause simulation on controller {0}", Id);
            // Pause stops the interpreter without setting stoppingInterpreterBySimulation, so the
            // resulting Stopped state is not reported through InterpreterStopped.
            KrlController.GetInterpreter(InterpreterType.Main).Stop();
        }

        /// <inheritdoc/>
        public void Continue()
        {
            // Same access request as Start; Continue and Start differ only in their log message.
            GetOperationContext().RequestAccess(CancellationToken.None);
            Logger.Info(@"Continue simulation on controller {0}", Id);
            KrlController.GetInterpreter(InterpreterType.Main).Start();
        }

        /// <inheritdoc/>
        public void Initialize(SimulationContext simulationContext, CancellationToken cancellationToken)
        {
            // All four program events share one handler that raises ResetRequired; Dispose removes
            // them again.
            programManager.ProgramChanged += OnProgramChanged;
            programManager.ProgramCreated += OnProgramChanged;
            programManager.ProgramDeleted += OnProgramChanged;
            programManager.ProgramMoved += OnProgramChanged;

            // KRLMAXBLOCKS, KRLFOLD
            programManager.SimulationConfiguration.PropertyChanged += OnSimulationConfigurationPropertyChanged;

            // Messages
            KrlController.Messages.Changed += OnMessagesChanged;

            // Extensions run after the message subscription above, so the controller already
            // exists when they receive this instance.
            foreach (ISimulationControllerExtension extension in simulationControllerExtensions)
            {
                Logger.Debug("Calling OnInitialized from extension {0}", extension.GetType().Name);
                extension.OnInitialized(this, simulationContext.Progress, cancellationToken);
            }

            // Cannot use events because this is an extension (not the simulationcontroller itself).
            var interpreter = KrlController.GetInterpreter(InterpreterType.Main);
            // A controller without a main interpreter is tolerated: no state changes are observed
            // and the executor is not given an interpreter.
            if (interpreter != null)
            {
                interpreter.StateChanged += OnInterpreterStateChanged;

                // Inform underlying simulation controller if supported
                if (krlExecutor is IKrlRobotExecutorInitializer krlExecutorInitializer)
                {
                    // Dispose later clears this pairing with SetInterpreter(null, null).
                    krlExecutorInitializer.SetInterpreter(KrlController, interpreter);
                }
            }
        }

        private void Dispose(bool disposing)
        {
            // Repeat calls do nothing because disposed is set unconditionally at the end; the
            // finalizer path (disposing false) releases nothing and only sets the flag.
            if (!disposed)
            {
                if (disposing)
                {
                    // Skipped when the controller was never built, since the KrlController getter
                    // would otherwise create it here only to dispose it.
                    if (krlController.IsValueCreated)
                    {
                        KrlController.Messages.Changed -= OnMessagesChanged;
                        KrlController.CapabilitiesChanged -= OnControllerCapabilitiesChanged;
                        var mainInterpreter = KrlController.GetInterpreter(InterpreterType.Main);
                        // Null-checked because Initialize allows a controller without a main
                        // interpreter.
                        if (mainInterpreter != null) mainInterpreter.StateChanged -= OnInterpreterStateChanged;
                        // Disposed only after its event handlers are detached.
                        KrlController.Dispose();
                    }
                    programManager.ProgramChanged -= OnProgramChanged;
                    programManager.ProgramCreated -= OnProgramChanged;
                    programManager.ProgramDeleted -= OnProgramChanged;
                    programManager.ProgramMoved -= OnProgramChanged;
                    programManager.SimulationConfiguration.PropertyChanged -= OnSimulationConfigurationPropertyChanged;

                    // Extensions are told after all subscriptions are gone, in list order.
                    simulationControllerExtensions.ForEach(extension => extension.OnDisposed(this));

                    // Inform underlying simulation controller if supported
                    if (krlExecutor is IKrlRobotExecutorInitializer krlExecutorInitializer)
                    {
                        krlExecutorInitializer.SetInterpreter(null, null);
                    }
                }
            }

            disposed = true;
        }

        private void OnControllerCapabilitiesChanged(object sender, ControllerCapabilitiesChangedEventArgs args)
            => CapabilitiesChanged?.Invoke(this, args);

        private void OnInterpreterStateChanged(object sender, InterpreterStateChangedEventArgs args)
        {
            // Both conditions must hold. A Stopped change caused by Pause, or one that arrives
            // after Stop has returned, finds the flag false and is dropped.
            if (args.CurrentState == InterpreterState.Stopped && stoppingInterpreterBySimulation)
            {
                InterpreterStopped?.Invoke(this, args);
            }
        }

        private void OnMessagesChanged(object sender, MessagesChangedEventArgs args)
        {
            // Only additions are forwarded; other change types are dropped.
            if (args.ChangeType == MessageChangeType.Added)
            {
                MessageAdded?.Invoke(this, args);
            }
        }

        private void OnProgramChanged(object sender, ManagedProgramEventArgs args)
            => RaiseResetRequired();

        private void OnSimulationConfigurationPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // When a configuration object raises the change, only ProgramStepMode (ordinal name
            // match) is copied onto the interpreter, and no reset is requested; a change from any
            // other sender raises ResetRequired.
            if (sender is ISimulationConfiguration simulationConfiguration)
            {
                if (string.Equals(args.PropertyName, @"ProgramStepMode"))
                {
                    StepMode = simulationConfiguration.ProgramStepMode;
                }
            }
            else
            {
                RaiseResetRequired();
            }
        }

        private void RaiseResetRequired()
            => ResetRequired?.Invoke(this, EventArgs.Empty);
    }
}
