/*
 * Before an online simulation starts, checks each online-simulated controller's capability flags
 * against what its simulation mode needs and posts a warning for each controller that falls short.
 * When any controller falls short, it shows a Yes/No dialog on the UI thread, and a No answer
 * cancels start-up with an OperationCanceledException. While the dialog is open, capability-change
 * events keep the list of limited controllers current, and the dialog is closed from code once
 * that list becomes empty. Handlers and the list are cleared in a finally block, so each
 * initialization starts fresh whether it completes, is cancelled or throws.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using BelneVel.KrlController.Core;
using BelneVel.CoreUtil;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Online;
using LanviTix.ProgrammingCore.Simulation;
using LanviTix.Programming.Online.Properties;
using LanviTix.Progress;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Online.Simulation.Extensions
{
    /// <inheritdoc cref="ISimulationExtension"/>
    [Export(typeof(ISimulationExtension))]
    public class VerifyControllerCapabilitiesSimulationExtension : ISimulationExtension, IDisposable
    {
        #region Fields

        private readonly ILocalizationService localizationService;
        private readonly IMessageService messageService;
        /// <summary>
        /// Controllers found lacking capabilities in the current run. Parallel workers fill it
        /// under a lock, capability events grow or shrink it, and it is emptied at the end of each
        /// initialization; 5 is only the initial capacity.
        /// </summary>
        private readonly List<ISimulationController> limitedControllers = new List<ISimulationController>(5);
        private bool disposed;
        /// <summary>
        /// Kept in a field so the capability handler can close the dialog and the caller can read
        /// its result after it closes.
        /// </summary>
        private VcMessageBox messageBox;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VerifyControllerCapabilitiesSimulationExtension"/> class.
        /// </summary>
        /// <param name="localizationService">The localization service.</param>
        /// <param name="messageService">The message service.</param>
        [ImportingConstructor]
        public VerifyControllerCapabilitiesSimulationExtension(
            [Import]ILocalizationService localizationService,
        [Import]IMessageService messageService)
        {
            this.localizationService = localizationService ?? throw new ArgumentNullException(nameof(localizationService));
            this.messageService = messageService ?? throw new ArgumentNullException(nameof(messageService));
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="VerifyControllerCapabilitiesSimulationExtension"/> class.
        /// </summary>
        ~VerifyControllerCapabilitiesSimulationExtension()
        {
            this.Dispose(false);
        }

        #endregion

        #region Public Properties

        /// <inheritdoc />
        public string DependsOn => typeof(SimulationModeSimulationExtension).FullName;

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
            // Uses the same online-simulation test that later selects controllers in
            // OnSimulationInitialized; an empty sequence yields false.
            return components.Any(component => component.GetKrlExecutor().IsOnlineSimulation());
        }

        /// <inheritdoc />
        public void OnSimulationInitialized(
            IEnumerable<ISimulationController> simulationControllers, 
            IProgressReporter progressReporter,
            CancellationToken cancellationToken)
        {
            if (simulationControllers == null)
            {
                throw new ArgumentNullException(nameof(simulationControllers));
            }

            cancellationToken.ThrowIfCancellationRequested();

            var onlineControllers = simulationControllers.Where(controller => controller.Component.GetKrlExecutor().IsOnlineSimulation()).ToList();
            // Each controller is checked on a worker thread, and the list is locked because List
            // is not thread safe. The handler is attached whether or not the controller is
            // limited, so later changes in either direction are seen.
            Parallel.ForEach(
                onlineControllers,
                controller =>
                {
                    if (!IsSimulationSupported(controller))
                    {
                        lock (this.limitedControllers)
                        {
                            this.limitedControllers.Add(controller);
                        }

                        this.messageService.AppendMessage(string.Format(Resources.LimitedSimulationFeaturesMessageController, controller.Id),
                            MessageLevel.Warning);
                    }

                    controller.CapabilitiesChanged += this.OnControllerCapabilitiesChanged;
                });

            cancellationToken.ThrowIfCancellationRequested();

            // Check if any module has capabilities errors
            try
            {
                // The dialog appears only when at least one controller was found limited;
                // otherwise only the cleanup in the finally block runs.
                if (this.limitedControllers.Any())
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    // Invoke blocks this thread while the modal dialog is open, so the result
                    // check below runs only after the dialog has closed, whether the user or
                    // OnControllerCapabilitiesChanged closed it.
                    WpfApplication.MainWindow.Dispatcher.Invoke(() =>
                    {
                        this.messageBox = this.GetMessageBox();
                        this.messageBox.ShowDialog();
                    });

                    // Only an explicit No cancels; any other result lets the simulation continue
                    // with limited features.
                    if (this.messageBox.MessageBoxResult == MessageBoxResult.No)
                    {
                        throw new OperationCanceledException("Controller only supports limited simulation features. User cancelled simulation.");
                    }
                }
            }
            finally
            {
                // Runs even after cancellation or a No answer, so no handler outlives this call
                // and the next run starts with an empty list.
                foreach (ISimulationController controller in onlineControllers)
                {
                    controller.CapabilitiesChanged -= this.OnControllerCapabilitiesChanged;
                }

                this.limitedControllers.Clear();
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
                if (disposing)
                {
                    this.limitedControllers.Clear();
                }
            }

            this.disposed = true;
        }

        #endregion

        #region Private Methods

        private static bool IsSimulationSupported(ISimulationController simulationController)
        {
            return IsSimulationSupported(simulationController.KrlController.Capabilities, simulationController.SimulationMode);
        }

        /// <summary>
        /// Offline mode needs only the Offline flag, while Online mode needs Offline plus both
        /// advanced remote flags. For example, Offline | AdvancedRemoteBackups passes for Offline
        /// but fails for Online.
        /// </summary>
        private static bool IsSimulationSupported(ControllerCapability capabilities, SimulationMode simulationMode)
        {
            if (simulationMode == SimulationMode.Offline)
            {
                return capabilities.HasFlag(ControllerCapability.Offline);
            }

            return capabilities.HasFlag(ControllerCapability.AdvancedRemoteBackups) // Export diagnostics
                   && capabilities.HasFlag(ControllerCapability.AdvancedRemoteAssetManagementAndOperations) // Download tools and mastering configuration
                   && capabilities.HasFlag(ControllerCapability.Offline);
        }

        private VcMessageBox GetMessageBox()
        {
            return new VcMessageBox
            {
                Message = Resources.LimitedSimulationFeaturesMessage,
                Caption = Resources.LimitedSimulationFeaturesTitle,
                MessageBoxButton = MessageBoxButton.YesNo,
                MessageBoxIconPath = "MessageBox/Warning",
                MessageBoxImage = MessageBoxImage.Exclamation,
                YesButtonContent = this.localizationService.GetText("YesButton"),
                NoButtonContent = this.localizationService.GetText("NoButton"),
                CancelButtonContent = this.localizationService.GetText("cmnBtnCancel"),
                DefaultResult = MessageBoxResult.Yes
            };
        }

        /// <summary>
        /// Reacts only to transitions in the verdict: a controller going from unsupported to
        /// supported is removed, one going the other way is added, and a change that keeps the
        /// verdict leaves the list alone. For example, an online controller that already has the
        /// other two flags and gains AdvancedRemoteAssetManagementAndOperations is removed.
        /// </summary>
        private void OnControllerCapabilitiesChanged(object sender, ControllerCapabilitiesChangedEventArgs args)
        {
            var controller = sender as ISimulationController;
            if (controller == null)
            {
                return;
            }

            SimulationMode simulationMode = controller.SimulationMode;
            if (!IsSimulationSupported(args.PreviousCapability, simulationMode)
                && IsSimulationSupported(args.CurrentCapability, simulationMode))
            {
                this.limitedControllers?.Remove(controller);
            }
            else if (IsSimulationSupported(args.PreviousCapability, simulationMode)
                && !IsSimulationSupported(args.CurrentCapability, simulationMode))
            {
                this.limitedControllers?.Add(controller);
            }

            // When no limited controller remains, any open dialog is closed on the UI thread; if
            // no dialog was ever created, the ?. makes this a no-op.
            if (this.limitedControllers?.Any() == false)
            {
                WpfApplication.MainWindow.Dispatcher.Invoke(() =>
                {
                    this.messageBox?.Close();
                });
            }
        }

        #endregion
    }
}
