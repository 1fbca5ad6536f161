namespace BelneVel.WorkOnline.ViewModel
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;

    using BelneVel.CoreUtil.Windows;
    using BelneVel.CoreUtil.Windows.Input;
    using BelneVel.WorkOnline.Contracts;
    using BelneVel.WorkOnline.Properties;
    using BelneVel.WorkOnline.Synchronization;

    /// <summary>
    /// View model of the synchronization dialog: prepares the job (items, conflicts, actions) in
    /// the background, lists the items and runs the synchronization of the active ones.
    /// </summary>
    public class SyncJobViewModel : NotifyPropertyChanged, ISyncJobProgress, IDisposable
    {
        private readonly IDispatcher dispatcher;

        private readonly IMessageBox messageBox;

        private readonly SyncJob syncJob;

        private bool isBusy;

        private string progressMessage;

        private int progressPercentage;

        private RelayCommand synchronizeCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="SyncJobViewModel"/> class.
        /// </summary>
        /// <param name="syncJob">The job to prepare and run.</param>
        /// <param name="sourceDescription">Text describing the source.</param>
        /// <param name="targetDescription">Text describing the target.</param>
        /// <param name="dispatcher">The dispatcher of the dialog.</param>
        /// <param name="messageBox">Shows errors to the user.</param>
        public SyncJobViewModel(SyncJob syncJob, string sourceDescription, string targetDescription, IDispatcher dispatcher, IMessageBox messageBox)
        {
            if (syncJob == null)
            {
                throw new ArgumentNullException("syncJob");
            }

            this.syncJob = syncJob;
            this.SourceDescription = sourceDescription;
            this.TargetDescription = targetDescription;
            this.dispatcher = dispatcher;
            this.messageBox = messageBox;
            this.Items = new ObservableCollection<SyncItemViewModel>();
        }

        /// <summary>
        /// Raised when the dialog is to close; Cancel is set when nothing was synchronized.
        /// </summary>
        public event CancelEventHandler CloseRequest;

        /// <summary>
        /// Gets or sets what creates the command comparing a conflicting item's versions (set by the
        /// dialog's owner).
        /// </summary>
        public Func<SyncJobViewModel, string, ICommand> CreateDiffConflictCommand { get; set; }

        /// <summary>
        /// Gets or sets what creates the command merging a conflicting item's versions (set by the
        /// dialog's owner).
        /// </summary>
        public Func<SyncJobViewModel, string, ICommand> CreateMergeConflictCommand { get; set; }

        /// <summary>
        /// Gets the items of the job.
        /// </summary>
        public System.Collections.Generic.IList<SyncItemViewModel> SyncItems => this.Items;

        /// <summary>
        /// Gets a value indicating whether the job is being prepared or run.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return this.isBusy;
            }

            private set
            {
                if (this.isBusy != value)
                {
                    this.isBusy = value;
                    this.FirePropertyChanged("IsBusy");
                }
            }
        }

        /// <summary>
        /// Gets the items of the job.
        /// </summary>
        public ObservableCollection<SyncItemViewModel> Items { get; private set; }

        /// <summary>
        /// Gets the message of the running step.
        /// </summary>
        public string ProgressMessage
        {
            get
            {
                return this.progressMessage;
            }

            private set
            {
                this.progressMessage = value;
                this.FirePropertyChanged("ProgressMessage");
            }
        }

        /// <summary>
        /// Gets the progress of the running step in percent.
        /// </summary>
        public int ProgressPercentage
        {
            get
            {
                return this.progressPercentage;
            }

            private set
            {
                this.progressPercentage = value;
                this.FirePropertyChanged("ProgressPercentage");
            }
        }

        /// <summary>
        /// Gets the text describing the source.
        /// </summary>
        public string SourceDescription { get; private set; }

        /// <summary>
        /// Gets the command that synchronizes the active items.
        /// </summary>
        public ICommand SynchronizeCommand => this.synchronizeCommand ?? (this.synchronizeCommand = new RelayCommand(this.Synchronize, this.CanSynchronize));

        /// <summary>
        /// Gets a value indicating whether the job ran.
        /// </summary>
        public bool Synchronized { get; private set; }

        /// <summary>
        /// Gets the text describing the target.
        /// </summary>
        public string TargetDescription { get; private set; }

        /// <summary>
        /// Tells the progress of the preparation.
        /// </summary>
        /// <param name="precentage">Progress in percent.</param>
        /// <param name="message">The step running.</param>
        public void ProgressChanged(int precentage, string message)
        {
            this.Invoke(() =>
                {
                    this.ProgressPercentage = precentage;
                    this.ProgressMessage = message;
                });
        }

        /// <summary>
        /// Marks every item without an error for synchronisation.
        /// </summary>
        public void CheckAll()
        {
            foreach (var item in this.Items.Where(i => !i.Item.HasError))
            {
                item.IsActive = true;
            }
        }

        /// <summary>
        /// Takes every item out of the synchronisation.
        /// </summary>
        public void UncheckAll()
        {
            foreach (var item in this.Items)
            {
                item.IsActive = false;
            }
        }

        /// <summary>
        /// Tells that an item has a conflict: the item is not synchronized until the user solves it.
        /// </summary>
        /// <param name="syncItem">The item.</param>
        public void ConflictDetected(SyncItem syncItem)
        {
            var uploadItem = syncItem as UploadSyncItem;
            if (uploadItem != null && uploadItem.Conflict != null && !uploadItem.Conflict.Silent && uploadItem.Conflict.Solve == null)
            {
                syncItem.IsActive = false;
            }
        }

        /// <summary>
        /// Tells that the preparation created an item.
        /// </summary>
        /// <param name="syncItem">The item.</param>
        public void ItemCreated(SyncItem syncItem)
        {
        }

        /// <summary>
        /// Prepares the job in the background: items, conflicts and actions; then lists the items.
        /// </summary>
        /// <returns>The preparation.</returns>
        public Task RunPreparation()
        {
            this.IsBusy = true;
            return Task.Run(() =>
                {
                    try
                    {
                        this.ProgressChanged(0, Resources.ComputingDifferences);
                        this.syncJob.Preparation.ComputeSyncItems(this);
                        this.ProgressChanged(33, Resources.ComputingConflicts);
                        this.syncJob.Preparation.ComputeConflicts(this);
                        this.syncJob.Preparation.ComputeSyncActions(this);
                        this.ProgressChanged(100, string.Empty);
                        this.Invoke(this.FillItems);
                    }
                    catch (Exception ex)
                    {
                        this.ShowError(ex.Message);
                    }
                    finally
                    {
                        this.Invoke(() => this.IsBusy = false);
                    }
                });
        }

        /// <summary>
        /// Asks the dialog to close without synchronizing.
        /// </summary>
        public void RequestClose()
        {
            this.RaiseCloseRequest(!this.Synchronized);
        }

        /// <summary>
        /// Runs the synchronization of the active items; items that failed keep their result.
        /// </summary>
        public void Synchronize()
        {
            this.IsBusy = true;
            try
            {
                this.syncJob.Execute();
                this.Synchronized = true;
            }
            catch (Exception ex)
            {
                this.ShowError(ex.Message);
            }
            finally
            {
                this.IsBusy = false;
            }

            var failed = this.syncJob.SyncItems.Where(i => i.SynchronizationResult != null && i.SynchronizationResult.ResultType == SyncResultType.Error).ToList();
            if (failed.Count > 0)
            {
                this.ShowError(string.Join(Environment.NewLine, failed.Select(i => i.SynchronizationResult.Error)));
                return;
            }

            if (this.Synchronized)
            {
                this.RaiseCloseRequest(false);
            }
        }

        /// <summary>
        /// Releases the job.
        /// </summary>
        public void Dispose()
        {
            foreach (var item in this.Items)
            {
                item.IsSelected = false;
            }

            this.syncJob.Dispose();
        }

        /// <summary>
        /// Called by an item whose active state changed.
        /// </summary>
        /// <param name="item">The item.</param>
        internal void OnItemActiveChanged(SyncItemViewModel item)
        {
            this.FirePropertyChanged("Items");
        }

        private bool CanSynchronize()
        {
            return !this.IsBusy && !this.Synchronized && this.Items.Any(i => i.IsActive) && !this.Items.Any(i => i.IsActive && i.HasUnsolvedConflict);
        }

        private void FillItems()
        {
            this.Items.Clear();
            foreach (var item in this.syncJob.SyncItems)
            {
                var downloadItem = item as DownloadSyncItem;
                this.Items.Add(downloadItem != null ? new DownloadSyncItemViewModel(downloadItem, this) : new SyncItemViewModel(item, this));
            }
        }

        private void Invoke(Action action)
        {
            if (this.dispatcher == null)
            {
                action();
            }
            else
            {
                this.dispatcher.InvokeIfRequired(action);
            }
        }

        private void RaiseCloseRequest(bool cancel)
        {
            var handler = this.CloseRequest;
            if (handler != null)
            {
                handler(this, new CancelEventArgs(cancel));
            }
        }

        private void ShowError(string message)
        {
            if (this.messageBox != null)
            {
                this.Invoke(() => this.messageBox.Show(message, MessageType.Error));
            }
        }
    }
}
