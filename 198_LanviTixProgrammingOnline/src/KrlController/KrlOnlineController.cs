namespace LanviTix.Programming.Online.KrlController
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TelveVo.UX.Shared;
    using LanviTix.ProgrammingCore.Online;
    using LanviTix.ProgrammingCore.Simulation;
    using LanviTix.Programming.Online.Connection.ServiceHost;
    using LanviTix.Programming.Online.IO;
    using Landalia.Logging;
    using BelneVel.KrcOnline.SystemInfo.ViewModel;
    using BelneVel.KrlController;
    using BelneVel.KrlController.Core;
    using BelneVel.KrlController.Core.Memory;
    using BelneVel.KrlController.Core.Messaging;
    using BelneVel.KrlController.Core.Signals;
    using BelneVel.OnlineServicesFacade;
    using OperationMode = BelneVel.KrcOnline.SystemInfo.ViewModel.KrcEnumTypes.OperationMode;

    /// <summary>
    /// gives access to the currently connected online KRC
    /// </summary>
    public sealed class KrlOnlineController : IKrlOnlineController
    {
        /// <summary>
        /// Operation-mode changes re-run interpreter setup and recompute capabilities, so the
        /// controller tracks the live mode.
        /// </summary>
        private static readonly ILogger Logger = LoggerFactory.GetLogger<KrlOnlineController>();
        private readonly IOnlineConnectionHandler connectionHandler;

        private readonly List<IKrlControllerExtension> controllerExtensions;
        private readonly Dictionary<InterpreterType, Interpreter> interpreters;
        private readonly OnlineMessages messages;
        private readonly OnlinePositionData positionData;
        private readonly OnlineInputOutputs signals;
        private readonly OnlineVariables variables;

        private ControllerCapability capabilities;
        private bool disposed;
        private readonly IControllerConnector connector;

        /// <summary>
        /// Initializes a new instance of the <see cref="KrlOnlineController" /> class.
        /// </summary>
        /// <param name="connectionHandler">
        /// The connection handler for the controller.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="connectionHandler" /> is <see langword="null" />.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Could not get controller connector
        /// </exception>
        public KrlOnlineController(IOnlineConnectionHandler connectionHandler)
            : this(connectionHandler, Enumerable.Empty<IKrlControllerExtension>())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KrlOnlineController" /> class.
        /// </summary>
        /// <param name="connectionHandler">
        /// The connection handler for the controller.
        /// </param>
        /// <param name="controllerExtensions">
        /// The controller extensions to use for this controller.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="connectionHandler" /> is <see langword="null" />.
        /// or
        /// <paramref name="controllerExtensions" /> is <see langword="null" />.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Could not get controller connector
        /// </exception>
        public KrlOnlineController(
            IOnlineConnectionHandler connectionHandler,
            IEnumerable<IKrlControllerExtension> controllerExtensions)
        {
            this.connectionHandler = connectionHandler ?? throw new ArgumentNullException(nameof(connectionHandler));
            // The extensions are copied into a list, so later changes to the caller's sequence
            // have no effect.
            this.controllerExtensions = controllerExtensions?.ToList() ?? throw new ArgumentNullException(nameof(controllerExtensions));
            // Every component below is built on this connector, so a missing connector fails
            // construction immediately.
            connector = connectionHandler.GetControllerConnector() ?? throw new ArgumentException("Could not get controller connector", nameof(connectionHandler));

            // The handler is attached before anything else is built. A mode change raised during
            // construction therefore reaches a partly built instance.
            connector.Runtime.OperationModeChanged += OnOperationModeChanged;
            signals = new OnlineInputOutputs(connector);
            positionData = new OnlinePositionData(connector);
            variables = new OnlineVariables(connector);
            // One wrapper is created for every interpreter type, whether or not the controller
            // provides it. Missing ones simply receive no runtime interpreter.
            interpreters = new Dictionary<InterpreterType, Interpreter>(Enum.GetValues(typeof(InterpreterType)).Length);
            messages = new OnlineMessages(connector.Messages);

            foreach (InterpreterType interpreterTypeKey in Enum.GetValues(typeof(InterpreterType)))
            {
                // FileSystem is resolved through the connection handler each time it is read.
                interpreters.Add(interpreterTypeKey, new Interpreter(interpreterTypeKey, FileSystem));
            }

            // Extensions run before interpreters are attached. In OnControllerInitialized they see
            // wrappers that do not yet have runtime interpreters.
            InitializeExtensions();

            InitializeInterpreters();

            // Capabilities start at None. This assignment raises CapabilitiesChanged, although no
            // subscriber can exist yet.
            Capabilities = connector.Runtime.OperationMode.ToControllerCapability();

            // UpdatePosition is added when the connector allows it, even in AUT or EX mode.
            if (connector.CanUpdatePosition)
            {
                Capabilities |= ControllerCapability.UpdatePosition;
            }
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="KrlOnlineController" /> class.
        /// </summary>
        ~KrlOnlineController()
        {
            Dispose(false);
        }

        /// <summary>
        /// Occurs when the capabilities changed.
        /// </summary>
        public event EventHandler<ControllerCapabilitiesChangedEventArgs> CapabilitiesChanged;

        /// <summary>
        /// Occurs when one or more of the interpreters changed.
        /// </summary>
        public event EventHandler<InterpetersChangedEventArgs> InterpretersChanged;

        /// <summary>
        /// Disposes of all resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Selects the specified file for the specified <see cref="InterpreterType" />.
        /// </summary>
        /// <param name="interpreterType">
        /// Type of the interpreter.
        /// </param>
        /// <param name="path">
        /// The path to the file.
        /// </param>
        public void Select(InterpreterType interpreterType, string path)
        {
            // An unknown type is ignored silently, with no exception.
            if (interpreters.TryGetValue(interpreterType, out var interpreter))
            {
                interpreter.Select(path);
            }
        }

        public IInterpreter GetInterpreter(InterpreterType interpreterType)
        {
            // Returns null for a type that has no wrapper, including after Dispose has cleared the
            // dictionary.
            return interpreters.TryGetValue(interpreterType, out var interpreter) ? interpreter : null;
        }

        public void Reload()
        {
            throw new NotSupportedException("Reload not supported.");
        }

        /// <summary>
        /// Gets the signals that are exposed by the KRC.
        /// </summary>
        public ISignals Signals => signals;

        /// <summary>
        /// Gets the available <see cref="IInterpreter" />s.
        /// </summary>
        public IReadOnlyCollection<IInterpreter> Interpreters => interpreters.Values;

        /// <summary>
        /// Gets the capabilities of the controller.
        /// </summary>
        public ControllerCapability Capabilities
        {
            get => capabilities;
            private set
            {
                if (capabilities == value)
                {
                    return;
                }

                var previous = capabilities;
                capabilities = value;

                RaiseCapabilitiesChanged(previous, capabilities);
            }
        }

        /// <summary>
        /// Gets the current position data.
        /// </summary>
        public IPositionData PositionData => positionData;

        /// <summary>
        /// Gets a collection of the variables values.
        /// </summary>
        public IVariables Variables => variables;

        /// <summary>
        /// Gets the messages currently exposed by the controller.
        /// </summary>
        public IMessages Messages => messages;

        /// <summary>
        /// Gets the file system of this controller.
        /// </summary>
        public IOnlineKrlFileSystem FileSystem => connectionHandler.GetKrlFileSystem() as IOnlineKrlFileSystem;

        /// <summary>
        /// Gets the simulation operation context this controller.
        /// </summary>
        public ISimulationOperationContext OperationContext => connectionHandler.OperationContext;

        /// <summary>
        /// Gets if this controller is a simulation controller
        /// </summary>
        public bool IsSimulationEnvironment => connector.IsSimulationEnvironment ?? false;

        /// <summary>
        /// Disposes of all resources used by this instance.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources;
        /// <c>false</c> to release only unmanaged resources.
        /// </param>
        private void Dispose(bool disposing)
        {
            // Managed members are released only on an explicit Dispose. The finalizer path only
            // sets the flag.
            if (!disposed)
            {
                if (disposing)
                {
                    // Extensions are notified before the members they may still use are disposed.
                    controllerExtensions.ForEach(extension =>
                    {
                        extension.OnControllerDisposing(this);
                    });

                    signals.Dispose();
                    positionData.Dispose();
                    variables.Dispose();
                    interpreters.Values.ForEach(interpreter => interpreter.Dispose());
                    // Clearing the dictionary makes GetInterpreter return null afterwards.
                    interpreters.Clear();
                }
            }

            disposed = true;
        }

        /// <summary>
        /// Every extension is created before any is initialized. Initialization can therefore rely
        /// on all extensions being present.
        /// </summary>
        private void InitializeExtensions()
        {
            foreach (var controllerExtension in controllerExtensions)
            {
                controllerExtension.OnControllerCreated(this, null);
            }

            foreach (var controllerExtension in controllerExtensions)
            {
                controllerExtension.OnControllerInitialized(this);
            }
        }

        private void InitializeInterpreters()
        {
            foreach (var interpreter in interpreters)
            {
                try
                {
                    // A null Runtime leaves the wrapper without a runtime interpreter, and no
                    // exception is raised.
                    var runtimeInterpreter = connector.Runtime?.GetInterpreter(interpreter.Key.ToInterpreterType());

                    if (runtimeInterpreter != null)
                    {
                        interpreter.Value.SetRuntimeInterpreter(runtimeInterpreter);
                        // The second argument is true only for the Application interpreter.
                        connector.Runtime.Attach(runtimeInterpreter.Interpreter, interpreter.Key == InterpreterType.Application);
                    }
                }
                catch (Exception ex)
                {
                    // On failure the wrapper is reset to null, so a stale runtime interpreter from
                    // an earlier mode is not kept.
                    interpreter.Value.SetRuntimeInterpreter(null);
                    Logger.Warn("Error while getting the online interpreter for {0}. {1}", interpreter.Key, ex.Message);
                }
            }
        }

        /// <summary>
        /// Called when [operation mode changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="ValueChangedEventArgs{OperationMode}"/> instance containing the event data.</param>
        private void OnOperationModeChanged(object sender, ValueChangedEventArgs<OperationMode> args)
        {
            // Interpreters are attached again on every mode change, because their availability can
            // depend on the mode.
            InitializeInterpreters();

            // This first assignment may raise CapabilitiesChanged without UpdatePosition. A second
            // event follows when UpdatePosition is added back.
            Capabilities = args.Value.ToControllerCapability();
            if (connector.CanUpdatePosition)
            {
                Capabilities |= ControllerCapability.UpdatePosition;
            }
        }

        private void RaiseCapabilitiesChanged(ControllerCapability previous, ControllerCapability current)
        {
            CapabilitiesChanged?.Invoke(this, new ControllerCapabilitiesChangedEventArgs(previous, current));
        }

        private void RaiseInterpretersChanged(InterpetersChangedEventArgs args)
        {
            InterpretersChanged?.Invoke(this, args);
        }
    }
}
