/*
 * Drives the KRL side of the 3D simulation from the application's simulation events and the
 * simulation control view model. Once the main window is shown it subscribes to those events. When
 * a run starts from the beginning, it builds one simulation controller per enabled KRL executor in
 * the world, runs the simulation extensions and initializes the controllers in parallel behind a
 * cancellable progress dialog. Later start, pause, continue and stop requests go out to all
 * controllers in parallel. Reset or Exit disposes them. The shared controller list and
 * SimulationState link the handlers, and Initialize must run first because it captures the
 * dispatcher that every handler relies on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using JetBrains.Annotations;
using Landalia.Logging;
using LanviTix.Programming.Properties;
using LanviTix.Programming.Simulation;
using LanviTix.Progress;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Online;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Simulation;
using LanviTix.Utils.Utilities;
using BelneVel.Krl2.Io;
using BelneVel.KrlController;
using BelneVel.KrlController.Core;
using BelneVel.KrlController.Core.Messaging;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using Caliburn.Micro;
using SimulationStateChangedEventArgs = TelveVo.UX.Shared.SimulationStateChangedEventArgs;

namespace LanviTix.Programming
{
    /// <summary>
    ///     Represents a controller for the Ux of simulation.
    /// </summary>
    [Export(typeof(ISimulationControl))]
    [Export(typeof(IPlugin))]
    public class SimulationControl : ISimulationControl, IPlugin, INotifyPropertyChanged
    {
        #region Constants   

        /// <summary>
        ///     Used logger.
        /// </summary>
        private static readonly ILogger Logger = LoggerFactory.GetLogger<SimulationControl>();

        #endregion

        #region Member Variables
        /// <summary>
        /// Lazy, so the provider is resolved on the first call to ProgramManagerProvider and not at
        /// composition time.
        /// </summary>
        private readonly Lazy<IProgramManagerProvider> programManagerProvider;
        /// <summary>
        /// Copied once at construction and asked in list order when a controller is built; the
        /// first factory that returns a controller wins.
        /// </summary>
        private readonly List<ISimulationControllerFactory> simulationControllerFactories;
        /// <summary>
        /// Lazy view model reached through SimulationControlModel; the subscription in
        /// OnMainWindowShown is the first access in the normal flow.
        /// </summary>
        private readonly Lazy<ISimulationControlViewModel> simulationControlModel;
        private readonly ISimulationExtensionProvider simulationExtensionProvider;
        private readonly ISimulationService simulationService;
        /// <summary>
        /// Controllers for the current run, one per enabled KRL executor.
        /// CreateSimulationControllers replaces the list and ResetSimulationControllers empties it.
        /// The UI thread, worker tasks and Parallel.ForEach bodies all read it.
        /// </summary>
        private List<ISimulationController> simulationControllers;
        /// <summary>
        /// Backing field for SimulationErrorStop; set by StopWithError and cleared only by a reset.
        /// </summary>
        private bool simulationErrorStop;
        /// <summary>
        /// Backing field for SimulationResetRequired; latched by a controller's ResetRequired event
        /// and cleared only by a reset.
        /// </summary>
        private bool simulationResetRequired;

        /// <summary>
        /// The dispatcher.
        /// </summary>
        private Dispatcher dispatcher;
        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="SimulationControl" /> class.
        /// </summary>
        /// <param name="application">
        ///     The <see cref="IApplication" />. Must not be <value>null</value>.
        /// </param>
        /// <param name="messageBoxService">
        ///     The <see cref="IMessageBoxService" />. Must not be <value>null</value>.
        /// </param>
        /// <param name="messageService">
        ///     The <see cref="IMessageService" />. Must not be <value>null</value>.
        /// </param>
        /// <param name="simulationControllerFactories">
        ///     The simulation contoller factories. Must not be <value>null</value>.
        /// </param>
        /// <param name="simulationControlModel">
        /// The simulation ControlModel.
        /// </param>
        /// <param name="simulationExtensionProvider">
        /// The simulation extension provider.
        /// </param>
        /// <param name="simulationService">
        /// The simulation service.
        /// </param>
        [ImportingConstructor]
        public SimulationControl(
	        [Import] IApplication application,
	        [Import] IMessageBoxService messageBoxService,
            [Import] IMessageService messageService, [ImportMany] IEnumerable<ISimulationControllerFactory> simulationControllerFactories,
	        [Import] Lazy<ISimulationControlViewModel> simulationControlModel,
	        [Import] Lazy<IProgramManagerProvider> programManagerProvider,
	        [Import] ISimulationExtensionProvider simulationExtensionProvider,
	        [Import] ISimulationService simulationService)
        {
	        // Only the extension provider and the simulation service are checked here; a null
	        // simulationService raises ArgumentException rather than ArgumentNullException.
	        this.simulationControlModel = simulationControlModel;
			this.programManagerProvider = programManagerProvider;
	        this.Application = application;
            this.MessageBoxService = messageBoxService;
            this.MessageService = messageService;
            // The imported sequence is enumerated exactly once here, so later changes to it do not
            // affect controller creation.
            this.simulationControllerFactories = new List<ISimulationControllerFactory>(simulationControllerFactories);
            this.simulationExtensionProvider = simulationExtensionProvider ?? throw new ArgumentNullException(nameof(simulationExtensionProvider));
	        this.simulationService = simulationService ?? throw new ArgumentException(nameof(simulationService));
	        // Starts empty rather than null, so Exit, ClearCurrentBases and the lookups can run
	        // before any simulation has been initialized.
	        this.simulationControllers = new List<ISimulationController>(5);
	        // The backing fields are already false, so these setter calls return early and raise
	        // no notifications.
	        this.SimulationResetRequired = false;
	        this.SimulationErrorStop = false;
        }

        #endregion     

        #region Public Events

        /// <summary>
        /// Occurs when the value of a property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Triggered when <see cref="SimulationResetRequired"/> changed.
        /// </summary>
        public event EventHandler SimulationResetRequiredChanged;

        /// <summary>
        ///     Triggered when the simulation state changed.
        /// </summary>
        public event EventHandler<LanviTix.ProgrammingCore.SimulationStateChangedEventArgs> SimulationStateChanged;

        /// <summary>
        ///     Trigged when the simulation state changing.
        /// </summary>
        public event EventHandler<SimulationStateChangingEventArgs> SimulationStateChanging;

        /// <summary>
        ///     Is triggered when the <see cref="SpeedFactor" /> is changed.
        /// </summary>
        public event EventHandler SpeedFactorChanged;
        #endregion

        #region Public Methods

        /// <summary>
        ///     Initializes the simulation control.
        /// </summary>
        public void Initialize()
        {
            // Event wiring waits until the main window exists; OnMainWindowShown performs it and
            // then unsubscribes itself.
            this.Application.MainWindowShown += this.OnMainWindowShown;
            // Every dispatcher.Invoke in this class uses this dispatcher, so any handler that runs
            // before Initialize would fail on a null reference.
            this.dispatcher = TelveVo.Create3D.WpfApplication.MainWindow.Dispatcher;
        }
        #endregion

        #region ISimulationControl Members

        /// <summary>
        ///     Shuts down the simulation.
        /// </summary>
        public void Exit()
        {
            // Detaches all the handlers attached in OnMainWindowShown, including the recording
            // handler that was added through SubscribeAsFirst.
            this.Application.Simulation.SimulationReset -= this.OnSimulationReset;
            this.Application.Simulation.SimulationStopped -= this.OnSimulationStopped;
            this.Application.Simulation.SimulationStarted -= this.OnSimulationStarted;
            this.Application.Simulation.SimulationStarted -= this.OnSimulationRecordingStarted;
            this.Application.Simulation.SpeedFactorChanged -= this.OnSpeedFactorChanged;
            this.SimulationControlModel.SimulationRunStateChanged -= this.OnSimulationRunStateChanged;

			// With a null reporter no progress is reported. The controllers are still unhooked,
			// disposed and removed from the list.
			this.ResetSimulationControllers(null);
        }

        /// <summary>
        /// Gets the current simulation state.
        /// </summary>
        public SimulationState SimulationState { get; private set; }

        /// <summary>
        /// Gets a value indicating whether any controller requires a reset.
        /// </summary>
        public bool SimulationResetRequired
        {
	        get { return this.simulationResetRequired; }
	        private set
	        {
		        // Skipping unchanged values means listeners hear only real transitions, not the
		        // repeated true values from several controllers.
		        if (this.simulationResetRequired == value)
		        {
			        return;
		        }

		        this.simulationResetRequired = value;
		        // Raises the dedicated event first, then PropertyChanged for bindings, both on the
		        // thread that changed the value.
		        this.SimulationResetRequiredChanged?.Invoke(this, EventArgs.Empty);
		        this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.SimulationResetRequired)));
	        }
        }

        /// <summary>
        /// True only while OnInitializeSimulation is building and initializing controllers,
        /// including the time the progress dialog is open.
        /// </summary>
        public bool IsInitializingSimulation { get; private set; }

        /// <summary>
        /// True while OnSimulationReset disposes controllers; the finally block clears it even if
        /// the reset throws.
        /// </summary>
        public bool IsResettingSimulation { get; private set; }

        /// <summary>
        /// Gets the speed factor. This factor influences the velocity of KRL and PLC program execution.
        /// </summary>
        public double SpeedFactor => this.Application.Simulation.SpeedFactor;

        /// <summary>
        /// Gets the elapsed simulation time.
        /// </summary>
        public TimeSpan SimulationTime => TimeSpan.FromSeconds(this.Application.Simulation.Elapsed);
        #endregion

        #region Non-public Methods (and some KRL-specific)

        /// <summary>
        /// Gets the KRL interpreter of a program.
        /// </summary>
        public IInterpreter GetKrlInterpreter(IManagedProgram program)
        {
            // Looks up the interpreter among the current controllers, so it is only meaningful
            // between initialization and the next reset.
            return simulationControllers.GetInterpreter(program);
        }

        public IInterpreter GetKrlInterpreter(IKrlFile file)
        {
            // Maps the file to its managed program; a file outside any program manager yields null
            // without searching the controllers.
            var managedProgram = ProgramManagerProvider.GetManagedProgram(file);
            if (managedProgram == null)
            {
                return null;
            }

            return GetKrlInterpreter(managedProgram);
        }

        public IKrlController GetKrlController(IKrlFile file)
        {
            // The null-conditional chain yields null when the file is unmanaged, has no manager,
            // or the manager has no component.
            var robotComponent = ProgramManagerProvider.GetManagedProgram(file)?.Manager?.Component;
            if (robotComponent == null)
            {
                return null;
            }

            return GetKrlController(robotComponent);
        }

        public IKrlController GetKrlController(ISimComponent robotComponent)
        {
			// Returns null when no controller exists for the component, for example before
			// initialization or after a reset has cleared the list.
			return this.simulationControllers.GetSimulationController(robotComponent)?.KrlController;
        }

        public void StopWithError(ISimComponent robotComponent, string errorMessage)
        {
            // Set on the caller's thread before the UI work, so a later continue request sees the
            // flag and forces a reset.
            SimulationErrorStop = true;
            // Invoke blocks the calling thread until the simulation is paused and the user has
            // closed the error box.
            this.dispatcher.Invoke(() =>
            {
                this.SimulationControlModel.PauseSimulation();
                MessageBoxService.Show(errorMessage, Resources.ErrorCaption, MessageBoxButton.OK, MessageBoxImage.Hand);
            });
        }

		public IApplication Application { get; }
		public IMessageService MessageService { get; }

		/// <summary>
		/// Gets a value indicating whether simulation is stopped due to a controller error.
		/// </summary>
		public bool SimulationErrorStop
		{
			get { return this.simulationErrorStop; }
			private set
			{
				// Unlike SimulationResetRequired, this raises only PropertyChanged and has no
				// dedicated event.
				if (this.simulationErrorStop == value) return;
				this.simulationErrorStop = value;
                this.PropertyChanged?.Invoke(this,
                    new PropertyChangedEventArgs(nameof(this.SimulationErrorStop)));
			}
		}

		private IMessageBoxService MessageBoxService { get; }

        private IProgramManagerProvider ProgramManagerProvider => this.programManagerProvider.Value;

        private ISimulationControlViewModel SimulationControlModel => this.simulationControlModel.Value;

        /// <summary>
        /// Only ever sets true; OnSimulationReset is the place that clears it.
        /// </summary>
        internal void OnResetRequired() => this.SimulationResetRequired = true;

		private void CreateSimulationControllers()
        {
            // A fresh list, so the controllers used by the later initialization steps are exactly
            // the ones built in this pass.
            this.simulationControllers = new List<ISimulationController>();

			// GetKrlExecutors is lazy, so the world components are scanned at this point.
			foreach (var robotController in GetKrlExecutors())
			{
				// Throws ArgumentOutOfRangeException when no factory accepts the executor;
				// OnInitializeSimulation catches that to abort the start.
				var controller = CreateSimulationController(this.simulationControllerFactories, robotController);
				if (controller != null)
				{
					this.simulationControllers.Add(controller);
					// ReSharper disable once PossibleNullReferenceException
					controller.ResetRequired += this.OnResetRequired;
					controller.MessageAdded += this.OnControllerMessageAdded;
					controller.InterpreterStopped += this.OnInterpreterStopped;
				}
			}
		}

		private ISimulationController CreateSimulationController(List<ISimulationControllerFactory> factories, IKrlRobotExecutor krlExecutor)
        {
            // Example: if factory A returns null and factory B returns a controller, B's
            // controller is used and factory C is never asked.
            foreach (var factory in factories)
            {
                var robotComponent = krlExecutor.Node.Component;
                // Logged once for each factory tried, so a component that needs several attempts
                // appears several times.
                Logger.Info($"Create simulation controller for component {robotComponent.Name}.");
                var controller = factory.GetController(krlExecutor);
                if (controller != null)
                {
                    return controller;
                }
            }

			// Also reached when the factory list is empty.
			throw new ArgumentOutOfRangeException(nameof(krlExecutor),
                "No suitable simulation controller provider for component found.");
        }

        private void InitializeSimulation([InstantHandle] IProgressReporter progress,
            [InstantHandle] CancellationToken cancellationToken)
        {
            // The parent progress is split: extensions fill 0 to 0.7, and controller
            // initialization fills 0.7 to 1.
            this.CallSimulationExtensions(new SubProgressReporter(progress, 0, 0.7), cancellationToken);

            // Checking between the phases stops a cancelled start before any controller
            // initialization task is queued.
            cancellationToken.ThrowIfCancellationRequested();

            this.InitializeSimulationControllers(new SubProgressReporter(progress, 0.7, 1), cancellationToken);
            //// somehow this sleep seems to prevent a random crash because the UI thread does
            //// not manages to dispatch from the main task to the UI thread - strange behavior...
            Task.Delay(50, cancellationToken).Wait(cancellationToken);
        }

        private void CallSimulationExtensions(IProgressReporter progress, CancellationToken cancellationToken)
        {
            // Extensions are chosen for the components of the controllers just created, so this
            // must run after CreateSimulationControllers.
            var components = simulationControllers.Select(c => c.Component).ToList();
            // The first selector gives each extension's DependsOn as a one-item dependency list,
            // or null when it has none; the second gives the full type name as its key.
            var extensions = this.simulationExtensionProvider.GetExtensions(components).Sort(x =>
            {
                if (x.DependsOn == null) return null;
                return new List<string>() {x.DependsOn};
            }, x => x.GetType().FullName);

            // One step per extension inside the 0 to 0.7 slice; for example, 4 extensions each
            // advance the overall bar by 0.175.
            var current = StepProgress.Create(extensions.Count, progress);
            foreach (var extension in extensions)
            {
                // Each extension receives the whole controller list and a child reporter for its
                // own step.
                extension.OnSimulationInitialized(simulationControllers, current.GetChildProgress(), cancellationToken);
                current.NextStep();
                // Cancellation is honoured between extensions; an extension already running
                // completes its call first.
                cancellationToken.ThrowIfCancellationRequested();
            }
        }

        /// <summary>
        /// Running is checked before paused; any other view model state maps to Reset.
        /// </summary>
        private SimulationState GetCurrentSimulationState()
        {
            if (SimulationControlModel.IsSimulationRunning)
            {
                return SimulationState.Run;
            }
            if (SimulationControlModel.IsSimulationPaused)
            {
                return SimulationState.Pause;
            }
            return SimulationState.Reset;
        }

        /// <summary>
        /// Yields executors one at a time as the world components are enumerated.
        /// </summary>
        private IEnumerable<IKrlRobotExecutor> GetKrlExecutors()
        {
            foreach (var component in this.Application.World.Components)
            {
				var robotController = component.GetKrlExecutor();          
                // An executor is used only if it exists, IsEnabled compares equal to true, and it
                // has a program manager.
                if (robotController != null && robotController.IsEnabled == true && robotController.ProgramManager != null)
                {
                    yield return robotController;
                }
            }
        }

        private void InitializeSimulationControllers(IProgressReporter progress, CancellationToken cancellationToken)
        {
            // One task per controller, so controllers initialize concurrently.
            var tasks = new List<Task>(this.simulationControllers.Count);
            progress.Report(Resources.InitializeSimulationControllers, 0);
            // Each controller gets its own child progress by index, which lets the parallel tasks
            // report independently.
            var stepProgress = ParallelStepProgress.Create(this.simulationControllers.Count, progress);

            int step = 0;
            foreach (var simulationController in this.simulationControllers)
            {
                // The copy gives each lambda its own index; capturing step directly would let the
                // tasks read a later incremented value.
                var step1 = step;
                // If the token is already cancelled, StartNew does not run the body, and the task
                // ends cancelled.
                var task = Task.Factory.StartNew(() =>
                        this.InitializeSimulationController(stepProgress.GetChildProgress(step1), simulationController,
                            cancellationToken),
                    cancellationToken);
                tasks.Add(task);
                step++;
            }

            // do not sleep when task is cancelled
            Task.WaitAll(tasks.ToArray(), cancellationToken);

            // Reached only when all tasks finished without throwing.
            progress.Report(Resources.InitializeSimulationControllers, 1);
        }

        private void InitializeSimulationController(IProgressReporter progress, ISimulationController controller,
            CancellationToken cancellationToken)
        {
            // Lets tasks queued after a cancellation end before touching the controller.
            cancellationToken.ThrowIfCancellationRequested();

            // The controller gets a NullProgressReporter, so only the Report(1) below moves this
            // controller's slice of the bar.
            var context = new SimulationContext(this, new NullProgressReporter(), cancellationToken);
            
            Logger.Info($"Prepare controller {controller.Component.Name}.");

            controller.Initialize(context, cancellationToken);
            // Marks this controller's child step as complete.
            progress.Report(1);
        }

        private bool IsRunningWithSingleStep(IEnumerable<ISimulationController> controllers)
        {
            foreach (var controller in controllers)
            {
                // Only the main interpreter of each controller is considered.
                var interpreter = controller.KrlController.GetInterpreter(InterpreterType.MainInterpreter);
                // Returns true on the first controller whose main interpreter has a step mode and
                // is currently single-stepping.
                if (interpreter != null
                    && interpreter.StepMode != StepMode.None
                    && interpreter.State == InterpreterState.SingleStepping)
                {
                    return true;
                }
            }
            return false;
        }

        private void OnContinueSimulation(SimulationStateChangedEventArgs args)
        {
            // Either flag turns a continue request into a reset followed by a fresh start.
            if (SimulationResetRequired || SimulationErrorStop)
            {
                var caption = Resources.SimulationReset;
                var description = SimulationResetRequired
                    ? Resources.SimulationResetDescription
                    : Resources.SimulationResetDueErrorDescription;
                // The message box blocks until it is closed, and only then is the reset and
                // restart scheduled.
                MessageBoxService.Show(description, caption, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                // After 150 ms on the thread pool, the reset runs on the UI thread; the chained
                // continuation then switches the run state, so the restart follows the reset.
                Task.Delay(150).ContinueWith(t =>
                            this.dispatcher.Invoke(() => SimulationControlModel.ResetSimulation(false)))
                    .ContinueWith(t => this.dispatcher.Invoke(() => SimulationControlModel.SwitchRunState()));
                // Cancelling the current continue request keeps the view model from entering the
                // run state before the reset.
                args.Cancel();
                return;
            }
            // Parallel.ForEach returns only after every controller's Continue call has returned.
            Parallel.ForEach(simulationControllers, controller => controller.Continue());
            // The state becomes Run only after all controllers have resumed.
            this.dispatcher.Invoke(() => SetSimulationState(SimulationState.Run));
        }

        private void OnControllerMessageAdded(object sender, MessagesChangedEventArgs args)
        {
            // Senders that are not simulation controllers are still logged, just without an id
            // prefix.
            var krlController = sender as ISimulationController;
            // Only Error severity maps to an error level; any other severity is logged as Info.
            var messageLevel = args.Message.Severity == MessageSeverity.Error
                ? MessageLevel.Error
                : MessageLevel.Info;
            // Example: a controller with Id R1 and the message text "Drive off" produce "R1: Drive
            // off".
            var messageText = krlController != null 
                ? $"{krlController.Id}: {args.Message.Text}" 
                : args.Message.Text;
            MessageService.AppendMessage(messageText, messageLevel);
            // Only an error that arrives while the simulation is running leads to a pause.
            if (messageLevel == MessageLevel.Error && SimulationControlModel.IsSimulationRunning)
            {
                // do not pause simulation if task interpreter in local mode is affected
                if (krlController?.SimulationMode == SimulationMode.OnlineSimulation) return;
                // Invoke blocks the thread that raised the message until the view model has
                // paused.
                this.dispatcher.Invoke(() => { SimulationControlModel.PauseSimulation(); });
            }
        }

        /// <summary>
        /// Turns exceptions from a failed start into a message-log entry and a message box,
        /// depending on the exception type.
        /// </summary>
        private static class ErrorHandling
        {
            public static void OnStart([NotNull] IMessageBoxService messageBoxService,
                [NotNull] IMessageService messageService, Exception exception)
            {
                if (messageBoxService == null) throw new ArgumentNullException(nameof(messageBoxService));
                if (messageService == null) throw new ArgumentNullException(nameof(messageService));

                // Unwraps one layer per call, so nested AggregateExceptions are peeled
                // recursively; one with a null inner exception falls through to the generic
                // branch.
                if (exception is AggregateException aggregateException && aggregateException.InnerException != null)
                {
                    OnStart(messageBoxService, messageService, aggregateException.InnerException);
                    return;
                }

                // it's cancelled by user if OperationCanceledException or
                // TaskCanceledException is thrown
                if (exception is TaskCanceledException || exception is OperationCanceledException)
                {
                    return;
                }
                if (exception is SimulationInitializationException initException)
                {
                    // AppendLine places a line break after the controller id prefix.
                    var sb = new StringBuilder();
                    if (initException.Controller != null)
                    {
                        sb.AppendLine(initException.Controller.Id + ": ");
                    }
                    sb.Append(exception.Message);
                    // For the message log the line breaks become spaces, so "R1: " plus a break
                    // plus "Timeout" is logged as "R1:  Timeout" on one line, while the box keeps
                    // the break.
                    messageService.AppendMessage(sb.ToString().Replace(Environment.NewLine, " "),
                        MessageLevel.Error);
                    messageBoxService.Show(sb.ToString(), Resources.StartSimulationCancelled, MessageBoxButton.OK,
                        MessageBoxImage.Hand);
                }
                else if (exception is System.ServiceModel.EndpointNotFoundException)
                {
                    if (exception.Message != null)
                    {
                        var sb = new StringBuilder();
                        sb.AppendLine(Resources.NoValidControllerFound);
                        messageService.AppendMessage(sb.ToString(), MessageLevel.Error);
                        messageBoxService.Show(sb.ToString(), Resources.ErrorCaption, MessageBoxButton.OK,
                            MessageBoxImage.Hand);
                    }
                }
                else if (exception.Message != null)
                {
                    // Any other exception shows a fixed heading followed by the exception message.
                    var sb = new StringBuilder();
                    sb.AppendLine(Resources.StartSimulationUnhandledError);
                    sb.AppendLine(exception.Message);
                    messageService.AppendMessage(sb.ToString(), MessageLevel.Error);
                    messageBoxService.Show(sb.ToString(), Resources.ErrorCaption, MessageBoxButton.OK,
                        MessageBoxImage.Hand);
                }
            }
        }

        private void OnInitializeSimulation(SimulationStateChangedEventArgs args)
        {
            // This method is invoked on the UI thread beforehand! 
            void OnErrorAction(bool isCanceled, Exception exception)
            {
                // A completed, uncancelled run with no exception needs no clean-up.
                if (!isCanceled && exception == null)
                {
                    return;
                }

                if (exception != null)
                {
                    Logger.Error("Initialize Simulation failed", exception);
                }

                // Cancelling args rejects the run-state change, then the controllers of this
                // attempt are disposed.
                args.Cancel();
                this.simulationControllers.ForEach(controller => controller.Dispose());
                this.dispatcher.Invoke(() =>
                {
                    // Resetting and showing the error happen on the UI thread. Passing
                    // InnerException hands over the first wrapped exception, and ErrorHandling
                    // unwraps it further.
                    this.SimulationControlModel.ResetSimulation();
                    if (exception != null) ErrorHandling.OnStart(this.MessageBoxService, this.MessageService, exception.InnerException);
                });
            }

            Logger.Trace("Initializing simulation.");

            this.IsInitializingSimulation = true;
            try
            {
                // Controllers are built synchronously on the calling thread before any progress
                // dialog appears.
                this.CreateSimulationControllers();
            }
            catch (ArgumentOutOfRangeException)
            {               
                // A missing factory is treated as a cancelled start. Calling OnErrorAction here
                // nests its own dispatcher.Invoke, which runs inline on the dispatcher thread.
                this.dispatcher.Invoke(()=>
                {
                    OnErrorAction(true, null);
                    MessageService.AppendMessage(Resources.OnlineViewOnlyNoAddress, MessageLevel.Error);
                });
                this.IsInitializingSimulation = false;
                return;
            }

            // With no controllers there is nothing to initialize, and the run proceeds without a
            // dialog.
            if (this.simulationControllers.Count > 0)
            {
                // The token source and the dialog are both disposed only after the dialog has been
                // closed.
                using (var cancellationTokenSource = new CancellationTokenSource())
                using (var progressDialog = ProgressDialog.Progress()
                    .WithDescription(Resources.InitializeSimulation)
                    .WithStatusInformation()
                    .WithCancellationToken(cancellationTokenSource))
                {
                    progressDialog.Report(Resources.StartInitializeSimulationForComponent);
                    // LongRunning asks for a dedicated thread, so the lengthy initialization does
                    // not hold a pool thread while the modal dialog keeps the UI pumping.
                    Task.Factory.StartNew(
                        () => this.InitializeSimulation(progressDialog, cancellationTokenSource.Token),
                            TaskCreationOptions.LongRunning)
                        .ContinueWith(
                            task => OnErrorAction(task.IsCanceled, task.Exception),
                            CancellationToken.None,
                            TaskContinuationOptions.NotOnRanToCompletion,
                            TaskScheduler.FromCurrentSynchronizationContext())
                        .ContinueWith((task, progress) => ((ProgressDialog) progress).Close(),
                            progressDialog,
                            CancellationToken.None);

                    // ShowDialog blocks until Close is called, so this method returns only after
                    // initialization has ended.
                    progressDialog.ShowDialog();
                }
            }

            // Reached after both a successful and a failed initialization; only the
            // missing-factory path returns earlier.
            this.IsInitializingSimulation = false;
            Logger.Trace("Simulation initialized.");
        }

        private void OnInterpreterStopped(object sender, InterpreterStateChangedEventArgs args)
        {
            // Stops are ignored while not running or when the sender is not a simulation
            // controller.
            if (!SimulationControlModel.IsSimulationRunning 
                || !(sender is ISimulationController simulationController))
            {
                return;
            }

            var interpreter = simulationController.KrlController.GetInterpreter(InterpreterType.MainInterpreter);
            // A stop while this controller's main interpreter is stepping is expected, so the run
            // is left alone.
            if (interpreter != null && interpreter.StepMode != StepMode.None)
            {
                return;
            }

            // Compares by reference to exclude the controller that raised the event.
            var otherControllers = simulationControllers.Where(controller => controller != simulationController);
            // While another robot is single-stepping, one interpreter stopping does not halt the
            // shared simulation.
            if (IsRunningWithSingleStep(otherControllers))
            {
                return;
            }
            // do not pause simulation if task interpreter in local mode is affected
            if (simulationController.SimulationMode == SimulationMode.OnlineSimulation)
            {
                return;
            }

            this.dispatcher.Invoke(() =>
            {
                // The settings view model is resolved from the IoC container each time a stop is
                // handled.
                var simulationSettingModel = IoC.Get<ISimulationSettingViewModel>();
                // Checked again on the UI thread because the run state may have changed between
                // the check on the raising thread and this dispatch.
                if (this.SimulationControlModel.IsSimulationRunning)
                {
	                // Switches the run state away from running, passing the configured run and
	                // warm-up times.
	                this.simulationService.SwitchRunState(
		                simulationSettingModel.SimulationRunTime,
		                simulationSettingModel.SimulationWarmUpTime);
                }

                // The warning is logged even if the simulation was no longer running by the time
                // this ran.
                MessageService.AppendMessage(
                    $"{simulationController.Id} {Resources.InterpreterStopped}",
                    MessageLevel.Warning);
            });
        }

        private void OnMainWindowShown(object sender, EventArgs e)
        {
            // Unsubscribing first makes this wiring happen only once, even if the window is shown
            // again.
            this.Application.MainWindowShown -= this.OnMainWindowShown;
            this.Application.Simulation.SimulationStarted += this.OnSimulationStarted;
            this.Application.Simulation.SimulationReset += this.OnSimulationReset;
            this.Application.Simulation.SimulationStopped += this.OnSimulationStopped;
            this.Application.Simulation.SpeedFactorChanged += this.OnSpeedFactorChanged;
            // The recording handler is registered separately through SubscribeAsFirst by event
            // name, apart from the ordinary subscription above.
            this.Application.Simulation.SubscribeAsFirst(nameof(ISimulation.SimulationStarted),
                new EventHandler<EventArgs>(this.OnSimulationRecordingStarted));
            this.SimulationControlModel.SimulationRunStateChanged += this.OnSimulationRunStateChanged;
            // The starting state comes from the view model, since the application may already be
            // paused or running when this runs.
            this.SimulationState = this.GetCurrentSimulationState();
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.SimulationState)));
        }

		private void OnPauseSimulation(SimulationStateChangedEventArgs args)
        {
            // Simulation pauses
            if (RaiseSimulationStateChanging(SimulationState.Pause))
            {
                args.Cancel();
                return;
            }
            // Parallel.ForEach returns after every controller has paused, and only then is the
            // state set.
            Parallel.ForEach(simulationControllers, controller => controller.Pause());
            this.dispatcher.Invoke(() => SetSimulationState(SimulationState.Pause));
        }

        private void OnResetRequired(object sender, EventArgs args)
        {
            // Adapts the controller's ResetRequired event signature to the internal latch.
            this.OnResetRequired();
        }

        private void OnSimulationRecordingStarted(object sender, EventArgs e)
        {
            Logger.Trace("Starting simulation, AnimationRecording is {0}", Application.Simulation.U3DRecorder.IsRecording);
            // While recording, the controllers are initialized here with fresh args that nobody
            // else observes, so a cancel inside them blocks nothing further.
            if (Application.Simulation.U3DRecorder.IsRecording)
            {
                OnInitializeSimulation(new SimulationStateChangedEventArgs());
                Logger.Trace("Initialized simulation before recording.");
            }
        }

        private void OnSimulationStarted(object sender, EventArgs args)
        {
            Logger.Debug("Simulation started.");
            // Invoke blocks until the bases are cleared and the state is Run, before the
            // controllers are started.
            this.dispatcher.Invoke(() =>
            {
                // Clear robot's CurrentBase to avoid inaccurate Cartesian jogging
                // and motion issues after simulation is resumed
                ClearCurrentBases();
                SetSimulationState(SimulationState.Run);
            });
            // Simulation starts
            Task.Factory.StartNew(() =>
            {
                Parallel.ForEach(simulationControllers, controller => controller.Start());
            }).ContinueWith(
                task => 
                { 
                    Logger.Error("Start simulation failed", task.Exception);
                },
                TaskContinuationOptions.OnlyOnFaulted);
        }

        private void OnSimulationReset(object sender, EventArgs e)
        {
            // no action required if already in this state
            if (SimulationState == SimulationState.Reset)
            {
                return;
            }

            Logger.Trace("Current SimulationState is {0}, resetting simulation.", SimulationState);
			
            // Listeners may veto other transitions but not a reset; a listener that sets Cancel
            // gets NotSupportedException thrown from this handler.
            if (RaiseSimulationStateChanging(SimulationState.Reset))
            {
                throw new NotSupportedException("Cancelling simulation reset is not supported.");
            }

            try
            {
                this.IsResettingSimulation = true;
                using (var progressDialog = ProgressDialog.Progress()
                    .WithDescription("Resetting simulation...")
                    .WithStatusInformation())
                {
                    // Disposal runs on a pool thread with the dialog as its reporter; the
                    // continuation closes the dialog whatever the outcome.
                    Task.Factory.StartNew(state => this.ResetSimulationControllers((IProgressReporter) state), progressDialog, CancellationToken.None)
                        .ContinueWith((task, progress) => ((ProgressDialog) progress).Close(),
                            progressDialog,
                            CancellationToken.None);

                    // ShowDialog blocks, so the flags below are cleared only after every
                    // controller has been disposed.
                    progressDialog.ShowDialog();
                }

                // Apart from the constructor, this is the only place where both flags return to
                // false, which lets the next continue request resume normally.
                SimulationResetRequired = false;
                SimulationErrorStop = false;
                this.dispatcher.Invoke(() => SetSimulationState(SimulationState.Reset));
                
            }
            finally
            {
                // In the finally block, so the flag clears even when disposal or the state change
                // throws.
                this.IsResettingSimulation = false;
                Logger.Trace("Simulation reset executed.");
            }
        }

        private void OnSimulationRunStateChanged(
            object sender,
            SimulationStateChangedEventArgs args)
        {
            // A request that another handler has already cancelled is not processed again.
            if (args.IsCanceled)
            {
                return;
            }

            // Three cases: at the start the controllers are initialized, when paused they
            // continue, and otherwise the running simulation is paused; each case first gives
            // listeners a chance to veto.
            if (SimulationControlModel.IsSimulationAtStart)
            {
                Logger.Debug("Initialize KRL simulation.");
                if (!RaiseSimulationStateChanging(SimulationState.Run))
                {
                    this.OnInitializeSimulation(args);
                }
                else
                {
                    args.Cancel();
                }
            }
            else if (SimulationControlModel.IsSimulationPaused)
            {
                Logger.Debug("Continue KRL simulation.");
                if (!RaiseSimulationStateChanging(SimulationState.Run))
                {
                    OnContinueSimulation(args);
                }
                else
                {
                    args.Cancel();
                }
            }
            else
            {
                Logger.Debug("Pause KRL simulation.");
                if (!RaiseSimulationStateChanging(SimulationState.Pause))
                {
                    OnPauseSimulation(args);
                }
                else
                {
                    args.Cancel();
                }
            }
        }

        private void OnSimulationStopped(object sender, EventArgs e)
        {
            // no action required if reset or paused and stop command issued 
            if (SimulationState == SimulationState.Reset || SimulationState == SimulationState.Pause)
            {
                return;
            }

            Logger.Trace("SimulationState is {0}, stopping simulation.", SimulationState);
            // Every controller stops before the state changes, and the state change happens on the
            // UI thread.
            Parallel.ForEach(simulationControllers, controller => controller.Stop());
            this.dispatcher.Invoke(() => SetSimulationState(SimulationState.Pause));
            Logger.Trace("Simulation stop executed.");
        }

        private void OnSpeedFactorChanged(object sender, SimulationSpeedFactorChangedEventArgs e)
        {
			// Forwards the application's change both as the dedicated event and as a SpeedFactor
			// property change.
			SpeedFactorChanged?.Invoke(this, EventArgs.Empty);
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.SpeedFactor)));
        }

        private bool RaiseSimulationStateChanging(SimulationState newSimulationState)
        {
            // The args carry the current and requested state; the returned Cancel reflects
            // whatever the handlers left in it after all of them ran.
            var e = new SimulationStateChangingEventArgs(SimulationState, newSimulationState);
            SimulationStateChanging?.Invoke(this, e);
            return e.Cancel;
        }

        /// <summary>
        /// Disposes existing simulation controllers.
        /// </summary>
        private void ResetSimulationControllers(IProgressReporter progressReporter)
        {
            // Count is captured once and the loop only runs when it is positive, so the division
            // below never divides by zero.
            for (int i = 0, count = this.simulationControllers.Count; i < count; i++)
            {
                ISimulationController controller = this.simulationControllers.ElementAt(i);
                // Fallback used when the component name cannot be read.
                string componentName = "Robot";
                try
                {
                    // Reading the name may throw when the robot is already gone from the world;
                    // the fallback name is then kept.
                    componentName = controller.Component.Name;
                }
                catch
                {
                    // robot may already be deleted from world so it doesn't matter
                }

                // Fractions run from 0 up to but not including 1; for example, 4 controllers
                // report 0, 0.25, 0.5 and 0.75.
                progressReporter?.Report(string.Format(Resources.ResettingSimulationEnvironment, componentName), i / (double)count);
                // ReSharper disable once PossibleNullReferenceException
                controller.ResetRequired -= this.OnResetRequired;
                controller.MessageAdded -= this.OnControllerMessageAdded;
                controller.InterpreterStopped -= this.OnInterpreterStopped;

                try
                {
                    // Exceptions from Dispose are swallowed so the remaining controllers are still
                    // processed.
                    controller.Dispose();
                }
                catch
                {
                    // Component cannot be always found, just ignore.
                }
            }

            // Cleared after the loop, so later lookups return null until the next initialization.
            simulationControllers.Clear();
        }

        private void SetSimulationState(SimulationState newSimulationState)
        {
            // The old state is kept for the event args; callers dispatch this method to the UI
            // thread, so the notifications are raised there.
            var oldSimulationState = SimulationState;
            SimulationState = newSimulationState;
            SimulationStateChanged?.Invoke(this, new LanviTix.ProgrammingCore.SimulationStateChangedEventArgs(oldSimulationState, SimulationState));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.SimulationState)));
        }

        // Reset robot's CurrentBase to clear all jogging and user frames culculations in simulation
        private void ClearCurrentBases()
		{
            // Nothing to clear when no simulation has been initialized.
            if (this.simulationControllers is null || this.simulationControllers.Count == 0) return;

            foreach (var controller in this.simulationControllers)
            {
                // Components without a robot, or robots without a controller, are skipped.
                var robotController = controller.Component.GetRobot()?.RobotController;
                     if (robotController != null)
                    robotController.CurrentBase = null;
            }
        }
        #endregion
    }
}
