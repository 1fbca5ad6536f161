/*
 * Wizard page view model that lets the user pick a robot controller from a refreshable list and,
 * on Next, opens a template project from that controller's device info. It owns a
 * ControllerSelectionListViewModel: OnActivate asks it to refresh, and its RefreshCompleted event
 * is turned into one warning naming the unreachable and invalid targets. A failure in Next sets
 * hasError, which blocks Next and Previous until the refresh command clears it. Dispose unhooks
 * the event and disposes the list view model.
 */
using System;
using System.Linq;
using System.Windows.Input;
using BelneVel.Controls.Wizard.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.RuntimeTools.Annotations;
using BelneVel.RuntimeTools.RobotExchange.Interfaces;
using BelneVel.RuntimeTools.RobotExchange.RobotExchangeWizard.View;
using BelneVel.RuntimeTools.Resources;

namespace BelneVel.RuntimeTools.RobotExchange.RobotExchangeWizard.ViewModels
{
    [ViewType(typeof(ControllerSelectionView))]
    public class ControllerSelectionViewModel : NotifyPropertyChanged, IWizardPageViewModel, IDisposable
    {
        #region Fields

        /// <summary>
        /// Runs Next and moves the wizard forward only when Next returns true; its can-execute
        /// predicate reads hasError alone.
        /// </summary>
        public ICommand NavigateNextCommand;
        private readonly INavigationWizard wizard;
        private bool disposed;
        /// <summary>
        /// Set when opening the template project fails and cleared only in RefreshControllersList;
        /// while true, CanDoNext, CanDoPrevious and NavigateNextCommand all report false.
        /// </summary>
        private bool hasError;
        private bool isCurrentPage;
        private RelayCommand refreshControllsCommand;
        private ControllerSelectionListItemViewModel selectedRobotController;

        #endregion

        #region Constructors

        public ControllerSelectionViewModel(INavigationWizard wizard, [NotNull] IContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            this.wizard = wizard;
            Container = container;
            // The "as" cast leaves this null when the wizard is not a RobotExchangeWizard.
            RobotExchangeWizard = wizard as RobotExchangeWizard;
            // The list view model gets the template service resolved at this moment; the
            // RobotExchangeTemplateService property resolves anew on each read.
            FilterRobotsViewModel = new ControllerSelectionListViewModel(container,
                RobotExchangeTemplateService);

            // Unsubscribed only in Dispose(true); the finalizer path leaves the handler attached.
            FilterRobotsViewModel.RefreshCompleted += TargetSearchCompleted;
            hasError = false;
            NavigateNextCommand = new RelayCommand(ExecuteNext, x => (!hasError));
        }

        /// <summary>
        /// Appends one localized text for unreachable targets and one for invalid targets, each
        /// list joined with ", ". For example, unreachable targets A and B give
        /// UnreachedControllers formatted with "A, B". When both lists are empty the message stays
        /// empty and nothing is shown.
        /// </summary>
        private void TargetSearchCompleted(object sender, RefreshTargetsEventArgs args)
        {
            var message = string.Empty;

            if (args.UnreachedTargets.Any())
            {
                message += string.Format(RuntimeToolsResources.UnreachedControllers,
                    string.Join(", ", args.UnreachedTargets));
            }

            if (args.InvalidTargets.Any())
            {
                message += string.Format(RuntimeToolsResources.InvalidTargets,
                    string.Join(", ", args.InvalidTargets));
            }

            if (!string.IsNullOrEmpty(message))
            {
                wizard.ShowMessage.Invoke(new Message(message,
                    Severity.Warning));
            }
        }

        /// <summary>
        /// Dispose(false) only sets the disposed flag and does not touch the list view model.
        /// </summary>
        ~ControllerSelectionViewModel()
        {
            Dispose(false);
        }

        #endregion

        #region INavigationPageViewModel

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public bool CanDoNext => SelectedRobotController != null && !hasError;

        public bool CanDoPrevious => !hasError;

        public bool CanFinish => false;

        public bool CanDoCancel => true;

        public bool IsCurrentPage
        {
            get { return isCurrentPage; }
            set
            {
                if (isCurrentPage == value)
                {
                    return;
                }

                isCurrentPage = value;
                FirePropertyChanged(() => IsCurrentPage);
            }
        }

        public string DisplayName => RuntimeToolsResources.RuntimeTools_ControllerSelectionTitle;

        public IWizard Wizard => wizard;

        /// <summary>
        /// hasError is never reset here, so after one failure this keeps returning false even when
        /// the open call later succeeds, until a refresh clears the flag.
        /// </summary>
        public bool Next()
        {
            try
            {
                RobotExchangeTemplateService.OpenTemplateProjectFromController(SelectedDeviceInfo);
            }
            catch (Exception e)
            {
                hasError = true;
                wizard.ShowMessage.Invoke(MessageHelper.CreateErrorMessage(e));
            }

            return !hasError;
        }

        public void OnActivate()
        {
            // The controller list is reloaded on every activation of the page.
            FilterRobotsViewModel.RefreshItems();
            IsCurrentPage = true;
        }

        public void OnCancel()
        {
        }

        public void OnLeave()
        {
            IsCurrentPage = false;
        }

        public bool Previous()
        {
            return false;
        }

        public bool Finish()
        {
            return false;
        }

        #endregion

        public IContainer Container { get; set; }

        public ControllerSelectionListViewModel FilterRobotsViewModel { get; set; }

        public ICommand RefreshControllersCommand
        {
            get
            {
                // Created on first read and cached; whether it can run is decided by
                // FilterRobotsViewModel.CanRefreshItems.
                return refreshControllsCommand ?? (refreshControllsCommand = new RelayCommand(RefreshControllersList,
                           param => FilterRobotsViewModel.CanRefreshItems()));
            }
        }

        public RobotExchangeWizard RobotExchangeWizard { get; set; }

        public ControllerSelectionListItemViewModel SelectedRobotController
        {
            get { return selectedRobotController; }
            set
            {
                if (selectedRobotController == value)
                {
                    return;
                }

                selectedRobotController = value;
                FirePropertyChanged(() => SelectedRobotController);
            }
        }

        public RobotExchangeViewModel SerialNummerViewModel { get; set; }

        internal FullDeviceInfo SelectedDeviceInfo
        {
            get
            {
                if (SelectedRobotController == null)
                {
                    return null;
                }

                return SelectedRobotController.FullDeviceInfo;
            }
        }

        /// <summary>
        /// Resolves from the container on every access; the result is null if the registered
        /// IRobotExchangeTemplateService is not a RobotExchangeTemplateService.
        /// </summary>
        private RobotExchangeTemplateService RobotExchangeTemplateService
        {
            get
            {
                var robotExchangeTemplateService =
                    Container.Resolve<IRobotExchangeTemplateService>() as RobotExchangeTemplateService;
                return robotExchangeTemplateService;
            }
        }

        /// <summary>
        /// The disposed flag makes repeated calls do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                FilterRobotsViewModel.RefreshCompleted -= TargetSearchCompleted;
                FilterRobotsViewModel.Dispose();
            }

            disposed = true;
        }

        private void ExecuteNext(object obj)
        {
            if (Next())
            {
                wizard.NavigateToNextPage();
            }
        }

        /// <summary>
        /// Clears a previous error and the shown message (null) before refreshing, which re-enables
        /// Next and Previous.
        /// </summary>
        private void RefreshControllersList(object obj)
        {
            if (hasError)
            {
                hasError = false;
                wizard.ShowMessage.Invoke(null);
            }

            FilterRobotsViewModel.RefreshItems();
        }
    }
}
