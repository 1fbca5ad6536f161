/*
 * Main-window view model for the list of update targets. Each added update target view model is
 * registered with an UpdateTargetRefresher, which gets a delayed start whenever a target arrives
 * while it is inactive. Removing a target or disposing the view model takes targets and the
 * refresher down again. Targets come from single adds, from an import dialog or from a loaded
 * session; the latter two run one shared add operation inside a progress dialog, which collects
 * the entries it could not add. Saving snapshots the current targets under the name of the last
 * loaded or saved session. SortTargets keeps one earlier sort key as a secondary key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using JetBrains.Annotations;
using Landalia.Logging;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.CoreUtil.Misc;
using BelneVel.Update.UiBase;
using BelneVel.UpdateManager.MainWindow.Model;
using BelneVel.UpdateManager.Persistence.Data;
using BelneVel.UpdateManager.SessionManagement;
using BelneVel.UpdateManager.Utils;
using BelneVel.WorkVisualCommonUI.Progress;

namespace BelneVel.UpdateManager.MainWindow.ViewModel
{
    using System.Diagnostics.CodeAnalysis;

    public class UpdateManagerViewModel : ManagerViewModel
    {
        private readonly DelayInvoker startRefresher;

        private readonly IUpdateSessionManager updateSessionManager;

        private readonly IViewModelFactory viewModelFactory;
        private ICommand importCsvCommand;
        private ICommand loadFromFileCommand;
        private ICommand saveToFileCommand;
        private SortDescription sortDescription;
        /// <summary>
        /// The last session loaded or saved. Its Name is carried into the next save.
        /// </summary>
        private IUpdateTargets targets;

        /// <summary>
        /// Targets added are refreshed by the update target refresher, started one second after the first one.
        /// </summary>
        public UpdateManagerViewModel(
            [NotNull] BelneVel.AFApplicationCore.Contracts.ITheApplication theApplication,
            [NotNull] IUpdateSessionManager updateSessionManager,
            [NotNull] IViewModelFactory viewModelFactory,
            [NotNull] IDispatcher dispatcher,
            [NotNull] IDialogService dialogService,
            [NotNull] IProgressDialogFactory progressDialogFactory)
            : base(theApplication, dispatcher, viewModelFactory, dialogService, progressDialogFactory)
        {
            this.updateSessionManager = updateSessionManager ?? throw new ArgumentNullException(nameof(updateSessionManager));
            this.viewModelFactory = viewModelFactory;
            Refresher = new UpdateTargetRefresher();
            // The refresher is created here but only started through this delayed invoker, from
            // OnTargetAdded.
            startRefresher = new DelayInvoker(Refresher.Start, TimeSpan.FromSeconds(1));
        }

        [UsedImplicitly]
        public ICommand CreateRolloutCommand { get; set; }

        [UsedImplicitly]
        public ICommand ImportCsvCommand
        {
            get { return importCsvCommand ?? (importCsvCommand = new RelayCommand(o => ImportFile())); }
        }

        [UsedImplicitly]
        public ICommand LoadFromFileCommand
        {
            get { return loadFromFileCommand ?? (loadFromFileCommand = new RelayCommand(o => LoadSession(), o => true)); }
        }

        [UsedImplicitly]
        public ICommand SaveToFileCommand
        {
            get
            {
                // The save command is enabled only while at least one target exists.
                return saveToFileCommand ?? (saveToFileCommand = new RelayCommand(o => updateSessionManager.Save(GetOrCreateUpdateTargets()), o => CanSave()));
            }
        }

        private UpdateTargetRefresher Refresher { get; }

        public override bool AddTarget(TargetConnectionInfo connectionInfo)
        {
            // A duplicate is detected by an exact, case-sensitive address match, and no view model
            // is created for it. Otherwise the method returns the result of the overload that
            // takes the new view model.
            return !Targets.Any(x => string.Equals(x.TargetInfo.Address, connectionInfo.Address, StringComparison.InvariantCulture)) &&
                    AddTarget(viewModelFactory.CreateUpdateTargetViewModel(connectionInfo));
        }

        [UsedImplicitly]
        public void ImportFile()
        {
            if (!DialogService.ImportFileDialog.TryGetConnectionInfos(out var targetInfos))
            {
                return;
            }

            // AddTargets yields the entries that were not added, either duplicates or entries
            // whose address raised UriFormatException.
            var remainingTargetInfos = AddTargets(targetInfos, CommonResources.UpdateManagerViewModel_ImportFile).ToList();

            if (!remainingTargetInfos.Any())
            {
                return;
            }

            var warning = new StringBuilder();
            // Each skipped entry becomes one line. A server name N with address A shows as "N
            // (A)"; an entry without a name shows only its address.
            remainingTargetInfos
                    .ForEach(x => warning.AppendLine(string.IsNullOrEmpty(x.ServerName)
                            ? x.Address
                            : $"{x.ServerName} ({x.Address})"));
            DialogService.MessageBox.Show(warning.ToString(), CommonResources.Controllers_NotAdded_Because_AlreadyHere);
        }

        [UsedImplicitly]
        public void RefreshView()
        {
            // The view refresh runs through the dispatcher rather than directly on the caller's
            // thread.
            Dispatcher.Invoke(new Action(CollectionView.Refresh));
        }

        public override bool RemoveTarget(TargetViewModel targetToRemove)
        {
            if (targetToRemove is UpdateTargetViewModel updateTarget)
            {
                // The target is taken out of the refresher first, so it is no longer polled once
                // it leaves the list.
                Refresher.RemoveItem(updateTarget);
            }

            return base.RemoveTarget(targetToRemove);
        }

        public void SortTargets(ListSortDirection newDirection, object field, SortColumn sorted)
        {
            var prop = field.ToString();

            if (string.IsNullOrWhiteSpace(prop))
            {
                return;
            }

            // Picks one earlier sort key to keep as the secondary key: the second key if it is
            // named and differs from the new column, else the first key if it differs, else none.
            // Example: with [ServerName desc, Address asc], sorting by Address keeps ServerName,
            // giving [Address, ServerName].
            if (CollectionView.SortDescriptions.Count > 1 && CollectionView.SortDescriptions.ElementAt(1).PropertyName != null && CollectionView.SortDescriptions.ElementAt(1).PropertyName != prop)
            {
                sortDescription = CollectionView.SortDescriptions.ElementAt(1);
            }
            else if (CollectionView.SortDescriptions.Count > 0 && CollectionView.SortDescriptions.ElementAt(0).PropertyName != prop)
            {
                sortDescription = CollectionView.SortDescriptions.ElementAt(0);
            }
            else { sortDescription = new SortDescription(null, ListSortDirection.Ascending); }

            CollectionView.SortDescriptions.Clear();

            // NoSorted leaves the view with no sort description at all, including the kept
            // secondary key.
            if (sorted == SortColumn.NoSorted)
            {
                return;
            }

            if (newDirection == ListSortDirection.Ascending)
            {
                CollectionView.SortDescriptions.Add(new SortDescription(prop, ListSortDirection.Ascending));
            }
            else
            {
                CollectionView.SortDescriptions.Add(new SortDescription(prop, ListSortDirection.Descending));
            }

            if (sortDescription.PropertyName != null)
            {
                CollectionView.SortDescriptions.Add(sortDescription);
            }
        }

        protected override void DisposeOverride()
        {
            base.DisposeOverride();
            Refresher?.Dispose();
        }

        protected override void OnTargetAdded(TargetViewModel viewModel)
        {
            base.OnTargetAdded(viewModel);

            if (!(viewModel is UpdateTargetViewModel updateTargetViewModel))
            {
                return;
            }

            Refresher.AddItem(updateTargetViewModel);

            // Only an inactive refresher gets a delayed start. While the refresher is active, the
            // item is only added to its list.
            if (!Refresher.IsActive)
            {
                startRefresher.CallActionDelayed();
            }
        }

        private IEnumerable<TargetConnectionInfo> AddTargets(ICollection<TargetConnectionInfo> connectionInfos, string headerText)
        {
            var progressBar = ProgressDialogFactory.Create(headerText, new ProgressDialogSettings { ShowCancelButton = false });

            Func<IProgressReporter, ProgressResult> operation = GetAddTargetsOperation(progressBar, connectionInfos);

            var progressResult = progressBar.Execute(operation);

            // The operation's result is the list of entries it did not add.
            return progressResult.Result as IEnumerable<TargetConnectionInfo>;
        }

        private bool CanSave()
        {
            if (updateSessionManager == null)
            {
                return false;
            }

            // A null Targets collection also compares as false here, which disables saving.
            return Targets?.Count > 0;
        }

        private IUpdateTargets CreateUpdateTargets(IEnumerable<TargetViewModel> viewModels, string name)
        {
            var targetInfos = viewModels.Select(x => x.TargetInfo).ToArray();
            return new UpdateTargets { Name = name, TargetInfos = targetInfos };
        }

        private Func<IProgressReporter, ProgressResult> GetAddTargetsOperation(
            IProgressReporter reporter,
            ICollection<TargetConnectionInfo> connectionInfos)
        {
            return progressReporter =>
            {
                var remainingTargetInfos = new List<TargetConnectionInfo>();

                var i = 1;
                // Each entry advances the bar by an equal share. With 4 entries, prog is 25, so
                // the reports are 25 ("1 of 4"), 50, 75 and 100 ("4 of 4"). Each report is sent
                // before its entry is added.
                double prog = 100d / connectionInfos.Count;

                foreach (var connectionInfo in connectionInfos)
                {
                    reporter.Progress(i++ * prog, $"{i - 1} of {connectionInfos.Count}");
                    // Only UriFormatException is caught, so a malformed address counts as not
                    // added. Any other exception ends the whole operation.
                    try
                    {
                        if (!AddTarget(connectionInfo))
                        {
                            remainingTargetInfos.Add(connectionInfo);
                        }
                    }
                    catch (UriFormatException)
                    {
                        remainingTargetInfos.Add(connectionInfo);
                    }
                }

                return new ProgressResult { Result = remainingTargetInfos };
            };
        }

        private IUpdateTargets GetOrCreateUpdateTargets()
        {
            // Every save builds a new snapshot from the current targets. The name stays null until
            // a loaded session supplies one.
            targets = CreateUpdateTargets(Targets, targets?.Name);

            return targets;
        }

        private void LoadSession()
        {
            // The field is assigned before the null check, so a load that returns null also drops
            // the remembered session name.
            targets = updateSessionManager.Load();

            if (targets == null)
            {
                return;
            }

            // The current targets and the refresher's items are cleared before the loaded ones are
            // added, so the list is replaced, not merged.
            ClearTargets();
            Refresher.Clear();

            var progressBar = ProgressDialogFactory.Create(CommonResources.UpdateManagerViewModel_LoadSession, new ProgressDialogSettings { ShowCancelButton = false });
            Func<IProgressReporter, ProgressResult> operation = GetAddTargetsOperation(progressBar, targets.TargetInfos);
            // Unlike ImportFile, this path does not report the entries that could not be added.
            progressBar.Execute(operation);
        }
    }
}
