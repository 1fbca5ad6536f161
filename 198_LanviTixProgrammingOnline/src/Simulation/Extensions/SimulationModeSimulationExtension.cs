/*
 * Before an online simulation starts, obtains operation access for each online-debugged controller
 * whose KRL controller is an IKrlOnlineController in Online mode. Requests run in parallel, and
 * the call blocks until every request returns. Each context is recorded with its controller and
 * has its AccessRevoked event subscribed, so a later revocation on any recorded context stops
 * every recorded controller and posts warnings. The record is rebuilt on each initialization and
 * released on disposal, with handlers removed both times. DependsOn orders this extension after
 * the upload extension.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Landalia.Logging;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Online;
using LanviTix.Programming.Online.KrlController;
using LanviTix.ProgrammingCore.Simulation;
using LanviTix.Programming.Online.Properties;
using LanviTix.Progress;
using TelveVo.Create3D;

namespace LanviTix.Programming.Online.Simulation.Extensions
{
    /// <inheritdoc cref="ISimulationExtension"/>
    [Export(typeof(ISimulationExtension))]
    public class SimulationModeSimulationExtension : ISimulationExtension, IDisposable
    {
        #region Fields

        private static readonly ILogger Logger = LoggerFactory.GetLogger<SimulationModeSimulationExtension>();
        private readonly IMessageService messageService;
        
        private bool disposed;
        
        /// <summary>
        /// Maps each operation context to the controller it came from; parallel workers add to it
        /// under a lock on the dictionary itself, and it is replaced wholesale at the start of each
        /// initialization.
        /// </summary>
        private Dictionary<ISimulationOperationContext, ISimulationController> operations = new Dictionary<ISimulationOperationContext, ISimulationController>();

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SimulationModeSimulationExtension"/> class.
        /// </summary>
        /// <param name="messageService">The message service.</param>
        /// <exception cref="ArgumentNullException"><paramref name="messageService"/> is <c>null</c>.</exception>
        [ImportingConstructor]
        public SimulationModeSimulationExtension([Import]IMessageService messageService)
        {
            this.messageService = messageService ?? throw new ArgumentNullException(nameof(messageService));
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="SimulationModeSimulationExtension"/> class.
        /// </summary>
        ~SimulationModeSimulationExtension()
        {
            this.Dispose(false);
        }

        #endregion

        #region Public Properties

        /// <inheritdoc />
        public string DependsOn => typeof(UploadProgramsSimulationExtension).FullName;

        #endregion

        #region Public Members

        /// <inheritdoc />
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc />
        public bool IsApplyable(IEnumerable<ISimComponent> components)
        {
            // True when at least one component's executor reports online simulation; an empty
            // sequence yields false.
            return components.Any(IsOnlineDebugging);
        }

        /// <inheritdoc />
        public void OnSimulationInitialized(
            IEnumerable<ISimulationController> simulationControllers,
            IProgressReporter progressReporter,
            CancellationToken cancellationToken)
        {
            progressReporter.Report(Resources.WaitingForRemoteAccessController);
            // Handlers from the previous run are removed before the dictionary is replaced, so
            // contexts from an earlier simulation can no longer stop controllers.
            foreach (ISimulationOperationContext operation in this.operations.Keys)
            {
                operation.AccessRevoked -= this.OnOperationAccessRevoked;
            }

            this.operations = new Dictionary<ISimulationOperationContext, ISimulationController>();

            // Start waiting the operation context for each controller.
            var controllersWithSpocRequired = simulationControllers
                .Where(controller => IsOnlineDebugging(controller.Component) && IsSpocRequired(controller))
                .ToList();
            
            if (controllersWithSpocRequired.Any())
            {
                // Parallel.ForEach returns only after every request has finished or thrown;
                // exceptions from the workers surface wrapped in an AggregateException.
                Parallel.ForEach(
                    controllersWithSpocRequired,
                    controller =>
                    {
                        this.RequestOperationAccess(controller, cancellationToken);
                    });
            }
        }

        #endregion

        #region Private Methods

        private static bool IsOnlineDebugging(ISimComponent component)
        {
            return component.GetKrlExecutor().IsOnlineSimulation();
        }

        private static bool IsSpocRequired(ISimulationController controller)
        {
            // True only for an IKrlOnlineController whose executor is in Online simulation mode;
            // the same test is repeated before requesting access.
            return controller.KrlController is IKrlOnlineController
                   && controller.Component.GetKrlExecutor().OnlineSimulationMode == SimulationMode.Online;
        }

        private void OnOperationAccessRevoked(object sender, EventArgs args)
        {
            // Events from contexts not in the current dictionary, such as ones left over from an
            // earlier run, are ignored. A recognized revocation stops all recorded controllers,
            // not only the one paired with the sender, and posts one warning per controller.
            if (sender is ISimulationOperationContext operation
                && this.operations.ContainsKey(operation))
            {
                foreach (ISimulationController controller in this.operations.Values)
                {
                    controller.Stop();
                    this.messageService.AppendMessage($"{controller.Id} {Resources.RemoteAccessRevoked}", MessageLevel.Warning);
                }
            }
        }

        private void RequestOperationAccess(ISimulationController controller, CancellationToken cancellationToken)
        {
            try
            {
                ISimulationOperationContext operation = controller.GetOperationContext();
                lock (this.operations)
                {
                    // The context is registered and its handler attached before access is
                    // requested, so a revocation raised during a long wait is already handled.
                    this.operations.Add(operation, controller);
                }
                
                operation.AccessRevoked += this.OnOperationAccessRevoked;

                // Request access.
                if (IsSpocRequired(controller)
                    && !operation.HasAccess())
                {
                    // May block until the access state changes or cancellation is requested; the
                    // callback turns each notification into a warning prefixed with the controller
                    // id, adding the message text only when it is not blank.
                    operation.RequestAccess(
                        message =>
                        {
                            string notification = $"{controller.Id} {Resources.WaitingForRemoteAccessController}";
                            if (!string.IsNullOrWhiteSpace(message))
                            {
                                notification += $" - {message}";
                            }

                            this.messageService.AppendMessage(notification, MessageLevel.Warning);
                        },
                        cancellationToken);
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Remote operation access was denied", ex);
                // Only access denial is rewrapped, with the original exception kept as the inner
                // exception; any other exception propagates unchanged through the bare throw.
                if (ex is OperationAccessDeniedException denied)
                {
                    // We could not access the actual component here, so we create a SimulationInitializationException.
                    throw new SimulationInitializationException(Resources.RemoteOperationAcessDenied, denied);
                }

                throw;
            }
        }

        /// <summary>
        /// Releases resources used by the operation.
        /// </summary>
        /// <param name="disposing">Indicates if managed resources must be disposed.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                // Handlers are removed and the dictionary cleared only on explicit disposal; the
                // finalizer path just marks the instance disposed.
                if (disposing)
                {
                    foreach (var operation in this.operations.Keys)
                    {
                        operation.AccessRevoked -= this.OnOperationAccessRevoked;
                    }

                    this.operations.Clear();
                }
            }

            this.disposed = true;
        }

        #endregion
    }
}
