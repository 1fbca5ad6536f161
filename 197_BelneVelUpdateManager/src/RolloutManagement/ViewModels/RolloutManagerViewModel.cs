/*
 * Presents one rollout's targets to a view and keeps them in step with the rollout. The
 * constructor builds target view models through the factory, subscribes to the rollout's state,
 * target and initialization-failure events, and takes the default collection view for sorting.
 * Target events add or remove view models, and state events copy the state, raise CloseRequest on
 * cancel and restart a background loop that asks WPF to requery commands every 500 ms while the
 * rollout runs. Initialization failures are logged and shown in a message box on the dispatcher.
 * Dispose unhooks the events, stops the loop and disposes the rollout unless it was canceled.
 */
namespace BelneVel.UpdateManager.RolloutManagement.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Input;

    using JetBrains.Annotations;

    using Controls.MessageBox;
    using CoreUtil.Logging;
    using CoreUtil.Windows;
    using BelneVel.Update.ClientUtils;
    using Update.ClientUtils.RolloutManagement;

    using MainWindow.Model;
    using Properties;
    using UpdateManager.Commands;
    using Utils;

    public class RolloutManagerViewModel : NotifyPropertyChanged, IDisposable, IContextDescriptor
    {
        #region Constructors

        public RolloutManagerViewModel(
            [NotNull] IRollout rollout,
            [NotNull] IViewModelFactory viewModelFactory,
            [NotNull] ILandaliaMessageBoxLauncher messageBox,
            [NotNull] IDispatcher dispatcher)
        {
            this.rollout = rollout ?? throw new ArgumentNullException(nameof(rollout));
            this.viewModelFactory = viewModelFactory ?? throw new ArgumentNullException(nameof(viewModelFactory));
            this.messageBox = messageBox ?? throw new ArgumentNullException(nameof(messageBox));
            this.dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));

            // State is copied before subscribing, so the first StateChanged event only has to
            // carry later changes.
            this.State = this.rollout.State;
            this.SelectedRolloutTargets = new List<RolloutTargetViewModel>();

            // Must run before GetDefaultView below, because RolloutTargets is null until this
            // assigns it.
            this.InitializeRolloutTargets();
            // Starts the requery loop at once if the rollout is already running; otherwise
            // OnStateChanged starts it later.
            this.StartUiUpdate();

            this.rollout.StateChanged += this.OnStateChanged;
            this.rollout.TargetsChanged += this.OnTargetsChanged;

            this.rollout.InizializationFailed += this.OnInitializationFailed;

            // The view is taken once and stays bound to this collection instance, so later target
            // changes must mutate the collection, as OnTargetsChanged does, rather than replace
            // it.
            this.RolloutTargetsCollectionView = CollectionViewSource.GetDefaultView(this.RolloutTargets);
        }

        #endregion

        #region Events

        [UsedImplicitly]
        public event EventHandler CloseRequest;

        #endregion

        #region Public Properties

        /// <summary>
        /// Exposes the rollout itself as the context; GetSelectedObjects returns whatever list was
        /// last assigned to SelectedRolloutTargets.
        /// </summary>
        public object Context => this.rollout;

        public IEnumerable<object> GetSelectedObjects() => this.SelectedRolloutTargets;

        /// <summary>
        /// Like the other command properties, this is never assigned in this class and stays null
        /// until set from outside.
        /// </summary>
        public ICommand AddTargetCommand { get; set; }

        public ICommand CancelRolloutCommand { get; set; }

        public ICommand CloneRolloutCommand { get; set; }

        public ICommand CollapseSelectionCommand { get; set; }

        /// <summary>
        /// Always collapsed, whatever the rollout state.
        /// </summary>
        public Visibility DebugVisibility => Visibility.Collapsed;

        public ICommand DeleteRolloutCommand { get; set; }

        public ICommand DeleteTargetCommand { get; set; }

        public ICommand EditRolloutCommand { get; set; }

        public ICommand ExpandSelectionCommand { get; set; }

        public bool HasTargets => this.RolloutTargets.Any();

        public ICommand ImportFileCommand { get; set; }

        public ICommand LoadSessionCommand { get; set; }

        public ICommand OpenUpdateBundleCommand { get; set; }

        /// <summary>
        /// Picks the change tooltip only when the instruction file name ends with ".scatterJob"
        /// (case-sensitive) and packages are provisioned from a file server; every other case gets
        /// the denied variant.
        /// </summary>
        public string PackageCredentialsToolTip
        {
            get
            {
                return (rollout.InstructionFile.EndsWith(".scatterJob")
                    && rollout.Settings.PackageProvisioningMethod == PackageProvisionMethod.FileServer)
                    ? Resources.ChangePackageCredentialsToolTip
                    : Resources.ChangePackageCredentialsToolTipWhenDenied;
            }
        }

        public ICommand ProvidePackagesCommand { get; set; }

        public ObservableCollection<RolloutTargetViewModel> RolloutTargets
        {
            get { return this.rolloutTargets; }
            private set
            {
                if (Equals(value, this.rolloutTargets))
                {
                    return;
                }

                this.rolloutTargets = value;
                this.FirePropertyChanged(() => this.RolloutTargets);
            }
        }

        public ICollectionView RolloutTargetsCollectionView { get; private set; }

        public IList<RolloutTargetViewModel> SelectedRolloutTargets { get; set; }

        public ICommand SetCredentialsCommand { get; set; }

        public ICommand SetPackageCredentialsCommand { get; set; }

        /// <summary>
        /// Shown only when there are no targets and the rollout still accepts additions; it is
        /// re-announced only where target changes raise its notice.
        /// </summary>
        public bool ShowAddTargetsHint => !this.HasTargets && this.rollout.CanAddTargets();

        public ICommand StartRolloutCommand { get; set; }

        public RolloutState State
        {
            get { return this.state; }
            set
            {
                if (value == this.state)
                {
                    return;
                }

                this.state = value;
                this.FirePropertyChanged(() => this.State);
            }
        }

        #endregion

        #region Public Methods

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Makes the clicked column the primary sort key and keeps at most one earlier key as
        /// secondary. With keys [Name asc, Status desc] and a descending click on Status, the
        /// second key matches the field, so the first, Name, is kept and the result is [Status
        /// desc, Name asc]. With [Name asc] and a click on Name, nothing is kept and Name alone
        /// remains.
        /// </summary>
        public void SortRollouts(
            ListSortDirection newDirection,
            object field,
            SortColumn sorted)
        {
            // field must not be null; a blank name leaves the current sort untouched.
            var fieldString = field.ToString();

            if (string.IsNullOrWhiteSpace(fieldString))
            {
                return;
            }

            if (this.RolloutTargetsCollectionView.SortDescriptions.Count > 1
                && this.RolloutTargetsCollectionView.SortDescriptions.ElementAt(1).PropertyName != null
                && this.RolloutTargetsCollectionView.SortDescriptions.ElementAt(1).PropertyName != fieldString)
            {
                this.sortDescription = this.RolloutTargetsCollectionView.SortDescriptions.ElementAt(1);
            }
            else if (this.RolloutTargetsCollectionView.SortDescriptions.Count > 0
                 && this.RolloutTargetsCollectionView.SortDescriptions.ElementAt(0).PropertyName != fieldString)
            {
                this.sortDescription = this.RolloutTargetsCollectionView.SortDescriptions.ElementAt(0);
            }
            else
            {
                // A null property name marks that no earlier key is carried over.
                this.sortDescription = new SortDescription(null, ListSortDirection.Ascending);
            }

            // Cleared before the NoSorted check, so that case leaves the view unsorted.
            this.RolloutTargetsCollectionView.SortDescriptions.Clear();

            if (sorted == SortColumn.NoSorted)
            {
                //nothing to do
                return;
            }

            //add target column again
            if (newDirection == ListSortDirection.Ascending)
            {
                this.RolloutTargetsCollectionView.SortDescriptions.Add(new SortDescription(fieldString, ListSortDirection.Ascending));
            }
            else
            {
                this.RolloutTargetsCollectionView.SortDescriptions.Add(new SortDescription(fieldString, ListSortDirection.Descending));
            }

            //add prior column to sort
            if (this.sortDescription.PropertyName != null)
            {
                this.RolloutTargetsCollectionView.SortDescriptions.Add(this.sortDescription);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Maps an initialization failure to whether it is a user error and the message to show.
        /// Missing package files report their resolved download URL, other missing files their file
        /// name, and a TargetInvocationException whose inner exception is an HttpListenerException
        /// reports access denied; anything else is an unknown error with false.
        /// </summary>
        internal static Tuple<bool, string> InterpretException(Exception exception)
        {
            switch(exception)
            {
                case PackageFileNotFoundException pce:
                    return Tuple.Create(true, string.Format(Resources.RolloutInitializationFileNotFound, pce.PackageFile.ResolvedDownloadUrl));
                case System.IO.FileNotFoundException fnf:
                    return Tuple.Create(true, string.Format(Resources.RolloutInitializationFileNotFound, fnf.FileName));
                case System.Reflection.TargetInvocationException tive when exception.InnerException is System.Net.HttpListenerException:
                    return Tuple.Create(true, Resources.RolloutInitializationAccessDenied);
                default:
                    return Tuple.Create(false, Resources.RolloutInitializationUnknownError);
            }
        }

        /// <summary>
        /// Cleanup runs only on the first call with disposing true; disposed is set even when
        /// disposing is false. A canceled rollout is left undisposed here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed & disposing)
            {
                foreach (var viewModel in this.RolloutTargets)
                {
                    viewModel.Dispose();
                }

                this.RolloutTargets.Clear();
                this.rollout.StateChanged -= this.OnStateChanged;
                this.rollout.TargetsChanged -= this.OnTargetsChanged;

                this.rollout.InizializationFailed -= this.OnInitializationFailed;

                // Stops the requery loop; it checks the token each pass, so it ends within one
                // pass, and because isUiUpdateInProgress then stays set, no new loop can start
                // afterwards.
                this.uiUpdateCancellationTokenSource.Cancel();

                if (this.rollout.State != RolloutState.Canceled)
                {
                    this.rollout.Dispose();
                }
            }

            this.disposed = true;
        }

        /// <summary>
        /// Runs on the dispatcher; every failure is shown to the user, but only unknown errors are
        /// written to the debug log.
        /// </summary>
        private void HandleInitializationError(Exception exception)
        {
            (bool isUserError, var message) = InterpretException(exception);

            this.messageBox.Show(
                message,
                Resources.RolloutInitializationFailed,
                LandaliaMessageBoxMessageType.Error,
                LandaliaMessageBoxButton.Ok);

            if (!isUserError)
            {
                DebugLogger.WriteError(exception);
            }
        }

        private void InitializeRolloutTargets()
        {
            using (this.logger.CreateBracket(TraceEventType.Information, "Initializing rollout targets"))
            {
                // Select is lazy, so the factory calls happen when the collection below enumerates
                // it, inside the logging bracket.
                var targetViewModels = this.rollout
                    .GetTargets()
                    .Select(t => this.viewModelFactory.CreateRolloutTargetViewModel(t));

                this.RolloutTargets = new ObservableCollection<RolloutTargetViewModel>(targetViewModels);
            }

            this.FirePropertyChanged(nameof(this.HasTargets));
            this.FirePropertyChanged(nameof(this.ShowAddTargetsHint));
        }

        /// <summary>
        /// The log lines run on whatever thread raised the event; only the message box is
        /// marshalled through the dispatcher.
        /// </summary>
        private void OnInitializationFailed(object sender, InitializationFailedEventArgs args)
        {
            this.logger.Info("Initialization of rollout {0} failed with error {1}", this.rollout.Name, args.Exception.Message);
            this.logger.Info(args.Exception.ToString());
            this.dispatcher.Invoke(new Action<Exception>(this.HandleInitializationError), args.Exception);
        }

        private void OnStateChanged(object sender, StateChangedEventArgs args)
        {
            // State is updated before CloseRequest, so close handlers see Canceled; StartUiUpdate
            // then starts a loop if the rollout is now running and does nothing if one is already
            // active.
            this.State = args.NewState;
            if (this.State == RolloutState.Canceled)
            {
                this.CloseRequest?.Invoke(this, EventArgs.Empty);
            }

            this.StartUiUpdate();
        }

        private void OnTargetsChanged(object sender, RolloutTargetsChangedEventArgs args)
        {
            foreach (var target in args.AddedTargets)
            {
                this.RolloutTargets.Add(this.viewModelFactory.CreateRolloutTargetViewModel(target));
            }

            foreach (var rolloutTarget in args.RemovedTargets)
            {
                // Matches by reference on Target; removed targets with no view model are ignored.
                var viewModel = this.RolloutTargets.FirstOrDefault(vm => vm.Target == rolloutTarget);
                if (viewModel != null)
                {
                    this.RolloutTargets.Remove(viewModel);
                }
            }

            this.FirePropertyChanged(nameof(this.HasTargets));
            this.FirePropertyChanged(nameof(this.ShowAddTargetsHint));
        }

        /// <summary>
        /// Starts the UI update. While the rollout is still running: Every 500ms <see cref="CommandManager.InvalidateRequerySuggested"/> is called to enforce a command reevaluation.
        /// </summary>
        private void StartUiUpdate()
        {
            // The lock makes the check and set of the flag atomic, so concurrent state events
            // start at most one loop.
            lock (this.uiUpdateLock)
            {
                if (this.isUiUpdateInProgress || !this.rollout.IsRunning)
                {
                    return;
                }

                this.isUiUpdateInProgress = true;
            }

            var cancellationToken = this.uiUpdateCancellationTokenSource.Token;

            Task.Run(() =>
            {
                while (this.rollout.IsRunning)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    // Invoke waits until the UI thread has run the requery, which paces the loop
                    // together with the 500 ms sleep.
                    this.dispatcher.Invoke(new System.Action(CommandManager.InvalidateRequerySuggested));

                    Thread.Sleep(500);
                }

                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                // One last requery after the rollout stops running, so commands reflect the
                // finished state before the flag is cleared.
                this.dispatcher.Invoke(new System.Action(CommandManager.InvalidateRequerySuggested));

                lock (this.uiUpdateLock)
                {
                    this.isUiUpdateInProgress = false;
                }
            }, cancellationToken).ConfigureAwait(false);
        }

        #endregion

        #region Fields

        private readonly CancellationTokenSource uiUpdateCancellationTokenSource = new CancellationTokenSource();

        private readonly IDispatcher dispatcher;

        /// <summary>
        /// Guards only isUiUpdateInProgress, which is set when a loop starts and cleared when it
        /// ends normally.
        /// </summary>
        private readonly object uiUpdateLock = new object();

        private bool isUiUpdateInProgress;

        private readonly ITraceLogger logger = LoggerFactory.GetLogger(typeof(RolloutManagerViewModel));
        private readonly ILandaliaMessageBoxLauncher messageBox;

        private readonly IRollout rollout;

        private readonly IViewModelFactory viewModelFactory;

        private bool disposed;

        private ObservableCollection<RolloutTargetViewModel> rolloutTargets;

        /// <summary>
        /// Holds the earlier key chosen during one SortRollouts call; it is recomputed on every
        /// call.
        /// </summary>
        private SortDescription sortDescription;

        private RolloutState state;

        #endregion
    }
}
