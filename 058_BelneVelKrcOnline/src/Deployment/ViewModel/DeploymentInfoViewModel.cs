/*
 * Runs the deployment step of a wizard: when the page is activated it builds one deployment view
 * model per selected target, deploys each target on its own thread-pool task, and tracks
 * completion. OnActivate resets state and schedules DeployTargets on the UI context. DeployTargets
 * fills TargetViewModels and pendingTargets under resultLock and then starts the tasks. Each
 * task's continuation, OnTargetDeploymentCompleted, reports failures, records deployed controllers
 * and removes its target from pendingTargets. The handler that empties the list marks the page
 * finished and may move the wizard on. OnCancel signals the CancellationTokenSource whose token
 * every Deploy call receives.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;
using Syritia.Components;
using Syritia.ObjectStore.Model;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Interfaces.CodeGeneration;
using BelneVel.AtomsServices.Interfaces.Deployment;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.Contracts.Deployment;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Controls.Wizard.Contracts;
using BelneVel.DeploymentPackage;
using BelneVel.Online;
using BelneVel.OnlineServicesFacade;

namespace BelneVel.KrcOnline.Deployment.ViewModel
{
    [ViewType(typeof(View.DeploymentInfoView))]
    public class DeploymentInfoViewModel : DeploymentPageViewModel
    {
        private readonly ICredentialProvider credentialProvider;

        /// <summary>
        /// Set to true by any faulted target and reset to false on each activation.
        /// </summary>
        private bool hasErrors;
        /// <summary>
        /// Targets whose deployment has not completed yet; the completion handler removes entries,
        /// and the list becoming empty marks the run as finished.
        /// </summary>
        private IList<ITargetDeploymentViewModel> pendingTargets;
        /// <summary>
        /// Replaced on every activation, so each run has its own token.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;

        /// <summary>
        /// The lock used to avoid multithreading effects on the pendingTargets
        /// </summary>
        private readonly object resultLock = new object();
        private readonly MessageLogger userLogger = new MessageLogger("Online", "BelneVel.KrcOnline.Common");

        public DeploymentInfoViewModel(
            IAtomsServices atomsServices,
            IOnlineDevices onlineDevices,
            IWizard wizard,
            ICredentialProvider credentialProvider,
            ICommonResourceService2 resourceService)
            : base(wizard)
        {
            this.credentialProvider = credentialProvider;
            OnlineDevices = onlineDevices;
            Project = atomsServices.ObjectStore.Solution.WorkingProject.DisplayName;
            TargetViewModels = new ObservableCollection<ITargetDeploymentViewModel>();
            ResourceService = resourceService;
        }

        #region Properties

        /// <summary>
        /// Once IsFinished is set, the result image depends on HasErrors. A faulted target sets
        /// HasErrors before its handler can set IsFinished, so the final image reflects failures.
        /// </summary>
        public ImageSource AnimationImage
        {
            get
            {
                if (IsFinished)
                {
                    return HasErrors ? Gifs.DeploymentHadErrors : Gifs.DeploymentWasSuccessfull;
                }

                return Gifs.DeploymentInProgress;
            }
        }

        public override bool CanDoNext
        {
            get
            {
                // With three targets, one of them failed, Next stays disabled after the run. With
                // no targets, IsFinished is never set, so Next stays disabled as well.
                return IsFinished && TargetViewModels.All(dc => dc.State == TargetState.Success);
            }
        }

        public override bool CanDoPrevious
        {
            get { return false; }
        }

        public bool ControllersDeployed { get; private set; }

        public IList<IDeviceController> ControllersToDeploy
        {
            get
            {
                // Only controller targets are included, and a new list is built on every read.
                return DeploymentWizard.TargetsToDeploy
                    .OfType<DeviceControllerTargetViewModel>()
                    .Select(x => x.Controller).ToList();
            }
        }

        public bool HasErrors
        {
            get { return hasErrors; }
            set
            {
                if (hasErrors == value)
                {
                    return;
                }

                // Clearing the error flag also clears the message shown in the wizard.
                if (!value)
                {
                    ShowError(null);
                }

                hasErrors = value;
                FirePropertyChanged(() => HasErrors);
            }
        }

        public string Project { get; }

        public ObservableCollection<ITargetDeploymentViewModel> TargetViewModels { get; set; }

        protected IOnlineDevices OnlineDevices { get; }

        private bool IsFinished { get; set; }

        #endregion

        #region Methods

        public override void OnActivate()
        {
            ControllersDeployed = false;
            HasErrors = false;
            DeploymentWizard.DeployedTargets.Clear();
            cancellationTokenSource = new CancellationTokenSource();
            
            // The continuation runs on the captured synchronization context, so DeployTargets can
            // modify the bound TargetViewModels collection. Because of the delay, activation
            // returns before any deployment starts.
            Task.Delay(TimeSpan.FromMilliseconds(300)).ContinueWith(delay => { DeployTargets(); }, TaskScheduler.FromCurrentSynchronizationContext());
            
            base.OnActivate();
        }

        public override void OnCancel()
        {
            // Tasks that have not started are cancelled, and running Deploy calls receive the
            // token. Their continuations still run, so pendingTargets still drains.
            cancellationTokenSource.Cancel();
            ControllersDeployed = false;
        }

        public override void OnLeave()
        {
            ShowError(null);
            base.OnLeave();
        }

        /// <summary>
        /// Controller targets get a controller view model with their package and online state.
        /// Other targets that implement ICanDeployConfiguration get a generic view model. All
        /// remaining targets are skipped, so they are neither shown, deployed nor counted in
        /// pendingTargets.
        /// </summary>
        private IList<ITargetDeploymentViewModel> CreateViewModels(PackageInfo[] packages)
        {
            var deploymentVMs = new List<ITargetDeploymentViewModel>();

            foreach (ITargetInfo target in DeploymentWizard.TargetsToDeploy.Select(x => x.TargetInfo))
            {
                ITargetDeploymentViewModel viewModel;

                var controllerTarget = target as DeviceControllerTarget;
                if (controllerTarget != null)
                {
                    FullDeviceInfo deviceInfo = OnlineDevices.GetTargetDevice(controllerTarget.Controller);
                    // The package is matched by device id and is null when no package has that id.
                    PackageInfo package = packages.FirstOrDefault(p => p.DeviceId == deviceInfo.Id);

                    viewModel = new DeviceControllerTargetDeploymentViewModel(controllerTarget.Controller, package, deviceInfo, credentialProvider)
                    {
                        IsOnline = EnsureControllerIsOnline(deviceInfo)
                    };
                }
                else if (target is ICanDeployConfiguration)
                {
                    viewModel = new TargetDeploymentViewModel(target);
                }
                else
                {
                    continue;
                }

                deploymentVMs.Add(viewModel);
            }

            return deploymentVMs;
        }

        private void DeployTargets()
        {
            TargetViewModels.Clear();
            FirePropertyChanged(() => AnimationImage);

            var packages = GetPackages();
            // Completion handlers later change the same list instance under this lock.
            lock (resultLock)
            {
                pendingTargets = CreateViewModels(packages);

                foreach (var viewModel in pendingTargets)
                {
                    TargetViewModels.Add(viewModel);
                }
            }

            // If the run was cancelled before deployment began, the view models are shown but no
            // task is started.
            if (cancellationTokenSource.IsCancellationRequested)
            {
                return;
            }

            IsFinished = false;
            foreach (ITargetDeploymentViewModel viewModel in TargetViewModels)
            {
                // The view model is passed as the continuation state so the handler knows which
                // target finished. The UI refresh runs after each handler, not only after the last
                // one.
                Task.Run(() => { viewModel.Deploy(cancellationTokenSource.Token); }, cancellationTokenSource.Token)
                    .ContinueWith(OnTargetDeploymentCompleted, viewModel)
                    .ContinueWith(x => UpdateUserInterface());
            }
        }

        private bool EnsureControllerIsOnline(FullDeviceInfo deviceInfo)
        {
            // The online check is done for a list holding just this one device.
            return OnlineDevices.AllDeviceWatcher.TestOnline(new List<FullDeviceInfo> { deviceInfo });

        }
        private PackageInfo[] GetPackages()
        {
            return ProjectAccess.Instance.GetPackages(OnlineDevices.CurrentProject.Info);
        }

        /// <summary>
        /// Every exception goes to the debug log. Localized messages are shown in the wizard as
        /// they are; localizable ones are written to the user log and shown translated. Plug-in and
        /// all other exceptions are only written to the user log.
        /// </summary>
        private void HandleException(Exception exception)
        {
            DebugLogger.WriteError(exception);
            var aggregateException = exception as AggregateException;
            if (aggregateException != null && !ReferenceEquals(aggregateException.GetBaseException(), aggregateException))
            {
                // GetBaseException unwraps the exception thrown inside Deploy, so the branches
                // below match on its real type instead of the wrapper. An aggregate of several
                // exceptions is its own base exception and is handled as any other exception.
                HandleException(aggregateException.GetBaseException());
            }
            else if (exception is LocalizedException localizedException)
            {
                ShowError(localizedException.Message);
            }
            else if (exception is LocalizableException localizableException)
            {
                userLogger.AddError(localizableException);

                ShowError(ErrorMessages.GetTranslatedErrorMessage(localizableException));
            }
            else if (exception is PlugInException plugInException)
            {
                userLogger.AddError(ErrorMessages.GetResourceKey(ErrorCode.CodegenerationPlugIn), plugInException.Name);
            }
            else
            {
                userLogger.AddError(ErrorMessages.GetResourceKey(ErrorCode.Codegeneration), Path.GetFileNameWithoutExtension(TheApplication.CurrentProjectPath), exception.Message);
            }
        }

        /// <summary>
        /// Does aggregate the errors for all <see cref="ITargetDeploymentViewModel"/>.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <param name="state">The <see cref="ITargetDeploymentViewModel"/> as state.</param>
        private void OnTargetDeploymentCompleted(Task task, object state)
        {
            // The state object is the view model given to ContinueWith in DeployTargets.
            var vm = (ITargetDeploymentViewModel)state;

            if (task.IsFaulted)
            {
                HandleException(task.Exception);
                HasErrors = true;
                ControllersDeployed = false;
            }
            else if (vm is DeviceControllerTargetDeploymentViewModel controllerVM)
            {
                // Records a successful controller target in DeployedTargets, which OnActivate
                // cleared at the start of the run.
                DeploymentWizard.DeployedTargets.Add(new DeployedTarget(controllerVM.DeviceController, controllerVM.DeviceInfo));
            }

            bool isLastTarget;
            // Handlers run concurrently on thread-pool threads, so removing an entry and checking
            // the count must happen together. With three targets the counts go 2, 1, 0, and only
            // the handler that sees 0 goes on.
            lock (resultLock)
            {
                pendingTargets.Remove(vm);
                isLastTarget = pendingTargets.Count == 0;
                IsFinished = isLastTarget;
            }

            if (!isLastTarget)
            {
                return;
            }

            // Recomputed over all targets, so a single failed target leaves this false.
            ControllersDeployed = TargetViewModels.All(dc => dc.State == TargetState.Success);

            // Marshalled to the UI thread so command availability is evaluated again after the run
            // ends.
            TheApplication.Synchronize(CommandManager.InvalidateRequerySuggested);

            if (HasErrors || !DeploymentWizard.AutoNextEnabled)
            {
                return;
            }

            // With no errors and auto-next enabled, waits half a second on this thread-pool thread
            // before moving to the next page.
            Thread.Sleep(500);
            DeploymentWizard.NavigateToNextPage();
        }

        private void ShowError(string text)
        {
            // A null text clears the current message. If no ShowMessage handler is set, nothing
            // happens.
            DeploymentWizard.ShowMessage?.Invoke(text != null ? new Message(text, Severity.Error) : null);
        }

        private void UpdateUserInterface()
        {
            FirePropertyChanged(() => AnimationImage);
            FirePropertyChanged(() => CanDoNext);
            FirePropertyChanged(() => CanFinish);
        }

        #endregion
    }
}
