/*
 * Exported through MEF as an ISimulationController, this class runs a component's KRL programs in
 * a KrlModelController hosted inside the application, driving motion through
 * LanviTixMotionExecution. The constructor only checks dependencies, resolves the component's
 * executor and program manager, and tells the simulation controller extensions that the controller
 * exists. Initialize must run before Start, Pause, Continue, Stop or StepMode, because
 * KrlController is null until then. Initialize runs on the main application dispatcher: it
 * subscribes to program and configuration changes, builds the controller, selects the configured
 * submit programs, and hands the program interpreter to the executor. Start and Continue start the
 * interpreters, Pause and Stop stop them, and Dispose undoes Initialize on the same dispatcher.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Windows;
using Landalia.Logging;
using LanviTix.Programming.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Online;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Simulation;
using BelneVel.KrlController;
using BelneVel.KrlController.Core;
using BelneVel.KrlController.Core.Messaging;
using BelneVel.KrlInterpreter;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using InterpreterType = BelneVel.KrlController.Core.InterpreterType;

namespace LanviTix.Programming.Simulation
{
    /// <summary>
    /// Simulation controller running the KRL interpreter integrated into LANDALIA.Sim.
    /// </summary>
    [Export(typeof(ISimulationController))]
    internal sealed class IntegratedSimulationController : ISimulationController, IDisposable
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegratedSimulationController" /> class.
        /// </summary>
        /// <param name="application">
        /// The application.
        /// </param>
        /// <param name="krlRobotExecutor">
        /// The KrlRobotExecutor.
        /// </param>
        /// <param name="messageService">
        /// The message service.
        /// </param>
        /// <param name="machineInfoProvider">
        /// The MachineInfoProvider.
        /// </param>
        /// <param name="interpreterExtensionProviders">
        /// The InterpreterExtensionProviders.
        /// </param>
        /// <param name="simulationControllerExtensions">
        /// The SimulationControllerExtensions.
        /// </param>
        public IntegratedSimulationController(IApplication application, IKrlRobotExecutor krlRobotExecutor, IMessageService messageService, 
            IAdditionalMachineInfoProvider machineInfoProvider, IEnumerable<IInterpreterExtensionProvider> interpreterExtensionProviders,
            IEnumerable<ISimulationControllerExtension> simulationControllerExtensions)
        {
            // The injected executor is kept only long enough to reach its node's component; the
            // field is replaced a few lines below.
            this.krlRobotExecutor = krlRobotExecutor ?? throw new ArgumentNullException(nameof(krlRobotExecutor));
            Component = krlRobotExecutor.Node.Component ?? throw new ArgumentException(@"Component not available", nameof(krlRobotExecutor));
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            this.messageService = messageService ?? throw new ArgumentNullException(nameof(messageService));
            this.machineInfoProvider = machineInfoProvider;
            // The injected sequences are copied into lists so that later uses work on fixed
            // collections.
            this.interpreterExtensionProviders = new List<IInterpreterExtensionProvider>(interpreterExtensionProviders);
            this.simulationControllerExtensions = new List<ISimulationControllerExtension>(simulationControllerExtensions);
            // Id is built from a resource format and the component name, and it names this
            // controller in every log message.
            Id = string.Format(Resources.IntegratedSimulationControllerName, Component.Name);

            // From here on the field holds the executor that the component itself returns, so
            // every later use of krlRobotExecutor refers to that instance.
            this.krlRobotExecutor = Component.GetKrlExecutor() ?? throw new ArgumentException(@"KrlRobotExecutor not available", nameof(krlRobotExecutor));
            var programManager = this.krlRobotExecutor?.ProgramManager;
            if (programManager is null)
            {
                // Construction fails unless the resolved executor exposes a program manager, so
                // programManager is never null after the constructor.
                throw new ArgumentException(@"ProgramManager not available", nameof(krlRobotExecutor));
            }

            this.programManager = programManager;
            // The configuration is read once here; Initialize and the change subscriptions use
            // this same instance.
            SimulationConfiguration = this.programManager.SimulationConfiguration;

            // Extensions are told about the controller before Initialize, so at this point they
            // see a null KrlController.
            this.simulationControllerExtensions.ForEach(extension =>
            {
                Logger.Debug("Calling OnCreated from extension {0}", extension.GetType().Name);
                extension.OnCreated(this);
            });
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="IntegratedSimulationController" /> class.
        /// </summary>
        ~IntegratedSimulationController()
        {
            // The finalizer path passes false, so Dispose only marks the instance as disposed and
            // does no dispatcher work or unsubscription.
            Dispose(false);
        }
        #endregion

        #region Properties

        /// <inheritdoc />
        public event EventHandler<ControllerCapabilitiesChangedEventArgs> CapabilitiesChanged;

        /// <inheritdoc />
        public event EventHandler<InterpreterStateChangedEventArgs> InterpreterStopped;

        /// <inheritdoc />
        public event EventHandler<MessagesChangedEventArgs> MessageAdded;

        /// <inheritdoc />
        public event EventHandler ResetRequired;

        /// <inheritdoc />
        public ISimulationConfiguration SimulationConfiguration { get; }

        /// <inheritdoc />
        public ControllerCapability Capabilities => KrlController?.Capabilities ?? 0;

        /// <inheritdoc />
        public ISimComponent Component { get; }

        /// <inheritdoc />
        public string Id { get; }

        /// <inheritdoc />
        public IKrlController KrlController { get; private set; }

        /// <inheritdoc />
        public SimulationMode SimulationMode => SimulationMode.IntegratedNoVCInterpreters;

        /// <inheritdoc />
        public StepMode StepMode
        {
            // If there is no program interpreter, the getter reports Section instead of failing;
            // it still needs KrlController to be set.
            get => KrlController.GetInterpreter(InterpreterType.Program)?.StepMode ?? StepMode.Section;
            set
            {
                var programInterpreter = KrlController.GetInterpreter(InterpreterType.Program);
                // The setter does nothing when no program interpreter exists, and it writes only
                // when the value actually changes.
                if (programInterpreter != null && programInterpreter.StepMode != value)
                {
                    programInterpreter.StepMode = value;
                }
            }
        }
        #endregion

        /// <inheritdoc />
        public void Pause()
	    {
            // Submit interpreters are stopped first, then the robot interpreter; the
            // null-conditional call skips the robot when GetRobotInterpreter returns null.
            Logger.Info("Pause simulation on controller {0}", Id);

            // Pause submit interpreters
            KrlController.GetSubmitInterpreters().ForEach(interpreter => interpreter.Stop());

            // Pause robot interpreter
            KrlController.GetRobotInterpreter()?.Stop();
        }

        /// <inheritdoc />
        public void Continue()
        {
            // Submit interpreters in ExecutionDone are not restarted; every other submit
            // interpreter is started, then the robot interpreter if one is returned.
            Logger.Info("Continue simulation on controller {0}", Id);

            // Start paused submit interpreters
            KrlController.GetSubmitInterpreters().Where(interpreter => interpreter.State != InterpreterState.ExecutionDone).ForEach(interpreter => interpreter.Start());

            // Start robot interpreter
            KrlController.GetRobotInterpreter()?.Start();
        }

        #region Implementation of IDisposable

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            // Once cleanup has run explicitly, the finalizer is no longer needed.
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Dispose or finalize this controller.
        /// </summary>
        /// <param name="disposing">
        /// Dispose resources when true, otherwise attempt to finalize resources.
        /// </param>
        private void Dispose(bool disposing)
        {
            // Cleanup runs at most once and only on an explicit Dispose; disposed is set in both
            // paths, so a later call does nothing.
            if (!disposed && disposing)
            {
                // The teardown runs synchronously on the main application dispatcher, which is the
                // same thread Initialize used to build and wire the controller.
                WpfApplication.MainApplication.Dispatcher.Invoke(() =>
                {
                    if (KrlController != null)
                    {
                        // Handlers are detached before the controller is disposed, so a disposing
                        // controller cannot call back into this instance.
                        KrlController.Messages.Changed -= OnMessagesChanged;
                        KrlController.CapabilitiesChanged -= OnControllerCapabilitiesChanged;

                        var programInterpreter = KrlController.GetInterpreter(InterpreterType.Program);
                        if (programInterpreter != null)
                        {
                            programInterpreter.StateChanged -= OnInterpreterStateChanged;
                        }

                        // Motion execution is disposed before the controller that was built on top
                        // of it.
                        motionExecution?.Dispose();
                        KrlController.Dispose();

                        // Extensions are disposed after the controller that used them; ToList
                        // takes a snapshot before the disposal loop.
                        controllerExtensions?.OfType<IDisposable>().ToList().ForEach(extension => extension.Dispose());
                        interpreterExtensions?.OfType<IDisposable>().ToList().ForEach(extension => extension.Dispose());
                    }

                    // This runs even when KrlController is null, so program and configuration
                    // subscriptions are always removed.
                    SubscribeProgramChanges(false);

                    // Inform simulation controller extensions
                    simulationControllerExtensions.ForEach(extension => extension.OnDisposed(this));

                    // Free controller
                    (krlRobotExecutor as IKrlRobotExecutorInitializer)?.SetInterpreter(null, null);
                });
            }

            disposed = true;
        }

        /// <summary>
        /// Raised when the controller capabilities change.
        /// </summary>
        private void OnControllerCapabilitiesChanged(object sender, ControllerCapabilitiesChangedEventArgs args)
        {
            CapabilitiesChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Called when the state of the interpreter changes.
        /// </summary>
        /// <param name="sender">
        /// The sender of the event.
        /// </param>
        /// <param name="args">
        /// Event arguments.
        /// </param>
        private void OnInterpreterStateChanged(object sender, InterpreterStateChangedEventArgs args)
        {
            // InterpreterStopped is raised only when the program reaches its end by itself; an end
            // state raised while Stop is running is suppressed.
            if (args.CurrentState == InterpreterState.ProgramEndOfProgram && !stoppingInterpreterBySimulation)
            {
                InterpreterStopped?.Invoke(this, args);
            }
        }

        /// <summary>
        /// Called when a message is added to the message panel.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// The event arguments.
        /// </param>
        private void OnMessagesChanged(object sender, MessagesChangedEventArgs args)
        {
            // Only additions are forwarded; other kinds of message change are dropped.
            if (args.ChangeType == MessageChangeType.Added)
            {
                MessageAdded?.Invoke(this, args);
            }
        }

        /// <summary>
        /// Handles the Program changed event.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// Event arguments.
        /// </param>
        private void OnProgramChanged(object sender, ManagedProgramEventArgs args)
        {
            // Moving, changing, creating or deleting any program in the manager all lead to the
            // same reset request.
            Logger.Trace("Reset required due to changes in program {0}", args.Program.FullPath);
            RaiseResetRequired();
        }

        /// <summary>
        /// Called when a simulation configuration property changes.
        /// </summary>
        /// <param name="sender">
        /// Sender of the event.
        /// </param>
        /// <param name="args">
        /// Event Arguments.
        /// </param>
        private void OnSimulationConfigurationPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // A step mode change on the configuration is applied live without a reset; any other
            // configuration property requires a reset.
            var configuration = sender as ISimulationConfiguration;
            // The step mode is applied live only when the sender is an ISimulationConfiguration;
            // if a ProgramStepMode change comes from any other sender, a reset is requested
            // instead.
            if (configuration != null && string.Equals(args.PropertyName, nameof(ISimulationConfiguration.ProgramStepMode)))
            {
                StepMode = configuration.ProgramStepMode;
            }
            else
            {
                RaiseResetRequired();
            }
        }

        /// <summary>
        /// Raise the ResetRequired event.
        /// </summary>
        private void RaiseResetRequired()
        {
            ResetRequired?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Subscribe to and unsubscribe from changes to programs.
        /// </summary>
        /// <param name="attach">
        /// True to subscribe to changes, false to unsubscribe.
        /// </param>
        private void SubscribeProgramChanges(bool attach = true)
        {
            if (programManager != null)
            {
                if (attach)
                {
                    // One handler serves all four program events; this branch must match the
                    // detach branch exactly so that Dispose removes every handler.
                    programManager.ProgramMoved += OnProgramChanged;
                    programManager.ProgramChanged += OnProgramChanged;
                    programManager.ProgramCreated += OnProgramChanged;
                    programManager.ProgramDeleted += OnProgramChanged;

                    programManager.SimulationConfiguration.PropertyChanged += OnSimulationConfigurationPropertyChanged;
                }
                else
                {
                    programManager.ProgramMoved -= OnProgramChanged;
                    programManager.ProgramChanged -= OnProgramChanged;
                    programManager.ProgramCreated -= OnProgramChanged;
                    programManager.ProgramDeleted -= OnProgramChanged;

                    programManager.SimulationConfiguration.PropertyChanged -= OnSimulationConfigurationPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Initializes the simulation.
        /// </summary>
        public void Initialize(SimulationContext simulationContext, CancellationToken cancellationToken)
        {
            // Dispatcher.Invoke blocks until the work is done, so the rethrow in the catch block
            // reaches the caller of Initialize.
            WpfApplication.MainApplication.Dispatcher.Invoke(() =>
            {
                Logger.Info("Initialize simulation on controller {0}", Id);

                // Subscriptions are made before the controller is built, so changes made during
                // initialization already request a reset.
                SubscribeProgramChanges();
                try
                {
                    CreateKrlController(SimulationConfiguration);
                    // Submit programs are selected after the controller exists, because selection
                    // happens on KrlController.
                    InitializeSubmitInterpreters(SimulationConfiguration, programManager, KrlController, messageService, Component.Name);
                    KrlController.Messages.Changed += OnMessagesChanged;

                    // Inform simulation controller extensions
                    simulationControllerExtensions.ForEach(extension => extension.OnInitialized(this, simulationContext.Progress, cancellationToken));

                    // Only when a program module name is configured is the program interpreter
                    // looked up and passed to the executor; otherwise only submit interpreters are
                    // set up.
                    if (!string.IsNullOrEmpty(SimulationConfiguration.ProgramModuleName))
                    {
                        var interpreter = KrlController.GetInterpreter(InterpreterType.Program);
                        if (interpreter == null)
                        {
                            // A missing program interpreter turns the controller's error messages
                            // into the initialization exception.
                            throw GetInterpreterException(KrlController);
                        }

                        interpreter.StateChanged += OnInterpreterStateChanged;

                        (krlRobotExecutor as IKrlRobotExecutorInitializer)?.SetInterpreter(KrlController, interpreter);
                    }
                }
                catch (Exception ex)
                {
                    // On any failure, the objects created so far are disposed in the same order
                    // Dispose uses, and then the exception is rethrown.
                    Logger.Error("Initialization of IntegratedSimulationController failed.", ex);

                    motionExecution?.Dispose();
                    KrlController?.Dispose();

                    interpreterExtensions?.OfType<IDisposable>().ToList().ForEach(extension => extension.Dispose());
                    controllerExtensions?.OfType<IDisposable>().ToList().ForEach(extension => extension.Dispose());

                    throw;
                }
            });
        }

        /// <summary>
        /// Start the simulation.
        /// </summary>
        public void Start()
        {
            Logger.Info("Start simulation on controller {0}", Id);

            // Start submit interpreters
            KrlController.GetSubmitInterpreters().Where(interpreter => interpreter.State != InterpreterState.ExecutionDone).ForEach(interpreter => interpreter.Start());

            // Start robot interpreter
            KrlController.GetRobotInterpreter()?.Start();
        }

        /// <summary>
        /// Stop the simulation.
        /// </summary>
        public void Stop()
        {
            try
            {
                // This flag lets OnInterpreterStateChanged tell a stop requested here apart from a
                // natural end of program; it is true only until the finally block resets it.
                stoppingInterpreterBySimulation = true;

                Logger.Info("Stop simulation on controller {0}", Id);

                // Stop submit interpreters
                KrlController.GetSubmitInterpreters().ForEach(interpreter => interpreter.Stop());

                // Stop robot interpreter
                var interpreter = KrlController.GetRobotInterpreter();
                // The early return still runs the finally block, so the flag never stays set.
                if (interpreter == null)
                {
                    return;
                }

                interpreter.Stop();
            }
            finally
            {
                stoppingInterpreterBySimulation = false;
            }
        }

        /// <inheritdoc/>
        public ISimulationOperationContext GetOperationContext()
        {
            // This controller provides no operation context of its own, so it returns a new
            // NullSimulationOperationContext on every call.
            return new NullSimulationOperationContext();
        }

        /// <summary>
        /// Create a new <see cref="SimulationInitializationException"/> from the messages of an
        /// <see cref="IKrlController"/>.
        /// </summary>
        /// <param name="controller">The controller to access the messages from.</param>
        /// <returns>
        /// A <see cref="SimulationInitializationException"/> with the text of all error messages.
        /// </returns>
        private static SimulationInitializationException GetInterpreterException(IKrlController controller)
        {
            // Only messages with Error severity are collected; warnings and information messages
            // are ignored.
            var messages = controller.Messages.Where(m => m.Severity == MessageSeverity.Error).Select(m => m.Text).ToArray();

            if (messages.Length > 0)
            {
                // Each error text becomes its own line; for example, two errors "A" and "B" give
                // "A" and "B" separated by Environment.NewLine.
                return new SimulationInitializationException(string.Join(Environment.NewLine, messages));
            }

            // If the controller reported no errors, a fixed message is used instead.
            return new SimulationInitializationException("Failed to initialize interpreter.");
        }

        /// <summary>
        /// Initialize the submit interpreters.
        /// </summary>
        /// <param name="configuration">
        /// The Simulation Configuration.
        /// </param>
        /// <param name="programManager">
        /// The Program Manager.
        /// </param>
        /// <param name="krlController">
        /// The KrlController.
        /// </param>
        /// <param name="messageService">
        /// The Message Service used to display messages.
        /// </param>
        /// <param name="componentName">
        /// The Component name.
        /// </param>
        private static void InitializeSubmitInterpreters(ISimulationConfiguration configuration, IProgramManager programManager, IKrlController krlController, IMessageService messageService, string componentName)
        {
            // Every value of InterpreterType is visited except Program, which is handled
            // separately through ProgramModuleName.
            foreach (var interpreterType in Enum.GetValues(typeof(InterpreterType)).Cast<InterpreterType>().Where(type => type != InterpreterType.Program))
            {
                // Only the first StartSubmits entry for this type with a non-empty module name is
                // used; later entries for the same type are ignored.
                var startSubmit = configuration.StartSubmits.FirstOrDefault(s => s.InterpreterType == interpreterType && !string.IsNullOrEmpty(s.SubmitModuleName));
                if (startSubmit != null)
                {
                    var program = programManager.GetProgram(startSubmit.SubmitModuleName);
                    // A module is selected only if the manager finds it and it is a Submit
                    // program; a missing program or one of another type produces a warning instead
                    // of an exception.
                    if (program != null && program.ProgramType == ProgramType.Submit)
                    {
                        krlController.Select(interpreterType, program.FullPath);
                    }
                    else
                    {
                        // The warning includes the module name, the interpreter type as its
                        // integer value, and the component name.
                        var warnMsg = string.Format(Resources.SubmitNotFound, startSubmit.SubmitModuleName, (int)interpreterType, componentName);
                        // Inform the user
                        messageService.AppendMessage(warnMsg, MessageLevel.Warning);
                    }
                }
            }
        }

        /// <summary>
        /// Create a new KrlController from the given configuration.
        /// </summary>
        /// <param name="simulationConfiguration">
        /// The SimulationConfiguration.
        /// </param>
        private void CreateKrlController(ISimulationConfiguration simulationConfiguration)
        {
            // The time delegate turns the simulation's elapsed seconds into a TimeSpan; for
            // example, an Elapsed of 2.5 becomes 2.5 seconds.
            motionExecution = new LanviTixMotionExecution(krlRobotExecutor.OriginalExecutor, application, messageService, () => TimeSpan.FromSeconds(application.Simulation.Elapsed), machineInfoProvider, simulationConfiguration.MotionExecutionLog, Application.Current.Dispatcher);
            // Every provider's extensions for this component are flattened into one list, and
            // ToList fixes the instances so that the ones passed to the controller are the same
            // ones disposed later.
            controllerExtensions = interpreterExtensionProviders.SelectMany(provider => provider.GetControllerExtensions(Component)).ToList();
            interpreterExtensions = interpreterExtensionProviders.SelectMany(provider => provider.GetInterpreterExtensions(Component)).ToList();

            // The controller is built from the KRL model of the executor's active program manager,
            // together with the motion execution and both extension lists.
            KrlController = new KrlModelController(krlRobotExecutor.ActiveProgramManager.GetKrlModel(), motionExecution, controllerExtensions, interpreterExtensions, false)
            {
                LineNumberBehavior = LineNumberBehavior.FromKrlController,
                DisplayName = Component?.Name,
            };

            // Capability changes are forwarded through CapabilitiesChanged; Dispose removes this
            // handler before disposing the controller.
            KrlController.CapabilitiesChanged += OnControllerCapabilitiesChanged;
        }

        #region Fields

        private static readonly ILogger Logger = LoggerFactory.GetLogger<IntegratedSimulationController>();
        private readonly IApplication application;
        private readonly IEnumerable<IInterpreterExtensionProvider> interpreterExtensionProviders;
        private readonly IKrlRobotExecutor krlRobotExecutor;
        private readonly IMessageService messageService;
        private readonly IAdditionalMachineInfoProvider machineInfoProvider;
        private readonly IProgramManager programManager;
        private readonly List<ISimulationControllerExtension> simulationControllerExtensions;
        /// <summary>
        /// Set by CreateKrlController and null before Initialize; Dispose and the failure path in
        /// Initialize dispose its IDisposable members.
        /// </summary>
        private List<IKrlControllerExtension> controllerExtensions;
        /// <summary>
        /// Set to true by either Dispose path, so that repeated calls do nothing.
        /// </summary>
        private bool disposed;
        private List<IKrlInterpreterExtension> interpreterExtensions;
        /// <summary>
        /// Created by CreateKrlController; it is disposed before KrlController in both Dispose and
        /// the failure path in Initialize.
        /// </summary>
        private LanviTixMotionExecution motionExecution;
        /// <summary>
        /// True only while Stop is running, so that end-of-program states caused by Stop do not
        /// raise InterpreterStopped.
        /// </summary>
        private bool stoppingInterpreterBySimulation;
        #endregion
    }
}
