/*
 * Wraps an online KRL controller as a simulation controller whose Start, Stop, Pause and Continue
 * only log, so the controller is watched but never driven. The constructor resolves the
 * component's executor and program manager and notifies extensions. Initialize then subscribes to
 * program, configuration, message and main-interpreter events, which creates the lazily built
 * controller on first access. The handlers turn those outside changes into the
 * CapabilitiesChanged, InterpreterStopped, MessageAdded and ResetRequired events. Dispose removes
 * the subscriptions, disposes the controller only if it was ever created, and detaches the
 * interpreter from the executor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Landalia.Logging;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Online;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Simulation;
using LanviTix.Programming.Online.Properties;
using BelneVel.KrlController.Core;
using BelneVel.KrlController.Core.Messaging;
using TelveVo.Create3D;

namespace LanviTix.Programming.Online.Simulation
{
	/// <summary>
	/// An implementation of <see cref="ISimulationController"/> that provides read-only access to an online controller.
	/// </summary>
	/// <threadsafety instance="false" static="false"/>
	public class OnlineReadOnlySimulationController : ISimulationController
	{
		private static readonly ILogger Logger = LoggerFactory.GetLogger<OnlineReadOnlySimulationController>();
        /// <summary>
        /// Built on the first read of KrlController, so constructing this object does not create
        /// the online controller, and Dispose checks IsValueCreated so it never forces creation
        /// either.
        /// </summary>
        private readonly Lazy<IKrlController> krlController;
        private readonly List<ISimulationControllerExtension> simulationControllerExtensions;
        private readonly IKrlRobotExecutor krlExecutor;
        private readonly IProgramManager programManager;
        private bool disposed;

		/// <summary>
		/// Initializes a new instance of the <see cref="OnlineReadOnlySimulationController"/> class.
		/// </summary>
		/// <param name="component">The simulation component.</param>
        /// <param name="krlController">The (online) krl controller.</param>
		/// <param name="simulationControllerExtensions">The available simulation controller extensions.</param>
		/// <exception cref="ArgumentNullException"><paramref name="component"/> is <c>null</c> or
		/// <paramref name="krlController"/> is null.</exception>
		public OnlineReadOnlySimulationController(ISimComponent component, Lazy<IKrlController> krlController, IEnumerable<ISimulationControllerExtension> simulationControllerExtensions)
		{
			Component = component ?? throw new ArgumentNullException(nameof(component));
			this.krlController = krlController ?? throw new ArgumentNullException(nameof(krlController));
            // Copied into a list so the same extensions are notified at creation, initialization
            // and disposal; a null sequence makes the List constructor throw
            // ArgumentNullException.
            this.simulationControllerExtensions = new List<ISimulationControllerExtension>(simulationControllerExtensions);

			Id = string.Format(Resources.OnlineReadOnlySimulationControllerName, component.Name);
            // Both lookups throw ArgumentException naming component, so a constructed instance
            // always holds a non-null executor and program manager.
            krlExecutor = component.GetKrlExecutor() ?? throw new ArgumentException("KrlRobotExecutor not available", nameof(component));
            programManager = krlExecutor?.ProgramManager ?? throw new ArgumentException("ProgramManager not available", nameof(component));
            // Captured once here; later changes to the executor's mode do not reach this instance.
            SimulationMode = krlExecutor.OnlineSimulationMode;

		    // Runs after every field is set, so extensions can read Id, Component and
		    // SimulationMode from the instance passed in.
		    foreach (ISimulationControllerExtension extension in this.simulationControllerExtensions)
		    {
                Logger.Debug("Calling OnCreated from extension {0}", extension.GetType().Name);
		        extension.OnCreated(this);
            }
        }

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
		~OnlineReadOnlySimulationController() 
			=> Dispose(false);

        /// <inheritdoc/>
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
		public IKrlController KrlController
		{
			get
			{
				// Only the first access subscribes: reading Value inside the branch creates the
				// controller, so later calls skip the branch and the handler is attached once;
				// Capabilities and Initialize also go through this getter.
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
		public StepMode StepMode { get; set; }

		/// <inheritdoc/>
		public void Continue()
            => Logger.Debug(@"Controller {0} is running in {1} simulation mode. Continue interpreters is not allowed in this mode.", Id, SimulationMode);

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
			// A controller without a main interpreter is tolerated: no interpreter state is
			// forwarded and the executor is not given an interpreter.
			if (interpreter != null)
			{
				interpreter.StateChanged += OnInterpreterStateChanged;

                // Inform underlying simulation controller if supported
                if (krlExecutor is IKrlRobotExecutorInitializer krlExecutorInitializer)
                {
                    // Hands this controller and its main interpreter to the executor; Dispose
                    // clears them with SetInterpreter(null, null).
                    krlExecutorInitializer.SetInterpreter(KrlController, interpreter);
                }
            }
		}

        /// <inheritdoc/>
		public void Pause()
            => Logger.Debug(@"Controller {0} is running in {1} simulation mode. Pause interpreters is not allowed in this mode.", Id, SimulationMode);

        /// <inheritdoc/>
		public void Start()
            => Logger.Debug(@"Controller {0} is running in {1} simulation mode. Start interpreters is not allowed in this mode.", Id, SimulationMode);

        /// <inheritdoc/>
		public void Stop()
            => Logger.Debug(@"Controller {0} is running in {1} simulation mode. Stop interpreters is not allowed in this mode.", Id, SimulationMode);

        /// <inheritdoc/>
        public ISimulationOperationContext GetOperationContext()
            => new NullSimulationOperationContext();

		/// <summary>
		///  Disposes this instance.
		/// </summary>
		/// <param name="disposing"><see langword="true"/> to release both managed and unmanaged resources; <see langword="false" /> to release only unmanaged resources.</param>
		protected virtual void Dispose(bool disposing)
		{
			// Repeat calls do nothing because disposed is set unconditionally at the end; the
			// finalizer path (disposing false) releases nothing and only sets the flag.
			if (!disposed)
			{
				if (disposing)
				{
					// Skipping this block when the controller was never built avoids creating an
					// online controller just to dispose it, since the KrlController getter would
					// create it here.
					if (krlController.IsValueCreated)
					{
						KrlController.Messages.Changed -= OnMessagesChanged;
                        KrlController.CapabilitiesChanged -= OnControllerCapabilitiesChanged;
						// The main interpreter may be missing, as Initialize allows; it is
						// null-checked here as it is in Initialize.
						var mainInterpreter = KrlController.GetInterpreter(InterpreterType.Main);
						if (mainInterpreter != null)
						{
							mainInterpreter.StateChanged -= OnInterpreterStateChanged;
						}
                        // Disposed only after all of its event handlers are detached.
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
		    // Every transition into Stopped is forwarded, whatever caused it, because this
		    // controller never stops the interpreter itself.
		    if (args.CurrentState == InterpreterState.Stopped)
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
			// Any configuration property except RobotDataFolder requests a reset; a change to
			// RobotDataFolder alone raises nothing.
			if (args.PropertyName != @"RobotDataFolder")
			{
				RaiseResetRequired();
			}
		}

		private void RaiseResetRequired() 
            => ResetRequired?.Invoke(this, EventArgs.Empty);
    }
}
