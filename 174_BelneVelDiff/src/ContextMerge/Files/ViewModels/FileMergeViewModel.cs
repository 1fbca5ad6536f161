/*
 * Acts as the view model for a two-sided directory merge tree: it holds the root node, the user's
 * visibility filters and the commands for opening, comparing, merging and resetting the selected
 * file. Changing the compare options or checking an entry in the diff context menu starts a
 * background re-comparison through the merger. When that finishes, the counts in the root
 * statistic feed the "exist" flags, the flags feed the Show filters, and the filters set each
 * node's IsVisible. Changing SelectedNode rebuilds the per-file action lists and re-queries every
 * command's CanExecute, which reads those lists, the refresh flag and the visibility state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Diff.ContextMerge.Files.Comparer;
using BelneVel.Diff.ContextMerge.Files.Nodes;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.MergeTools.DataContracts.Enums;
using BelneVel.Diff.MergeTools.ViewModels.Commands.CompareToolCommands;
using BelneVel.Diff.MergeTools.ViewModels.Commands.MergeToolCommands;
using BelneVel.Diff.MergeTools.ViewModels.Commands.OpenWithToolCommands;
using BelneVel.Diff.Properties;
using BelneVel.Merge;
using BelneVel.Merge.UI;

namespace BelneVel.Diff.ContextMerge.Files.ViewModels
{
    /// <summary>
    /// The <see cref="FileMergeViewModel"/> provides a All-In-One solution to use the <see cref="FileMergeUserControl"/>.
    /// Contains all View Commands, directory node, compare / merge tools, flags like <see cref="ShowUnchanged"/> or
    /// <see cref="ShowChanged"/> or <see cref="ShowAdded"/> or <see cref="ShowDeleted"/> to change the visibility of
    /// changes.
    /// </summary>
    internal class FileMergeViewModel : INotifyPropertyChanged
    {
        #region Fields

        private readonly RelayCommand compareCommand;
        private readonly RelayCommand gotoNextDifferenceCommand;
        private readonly RelayCommand gotoPrevDifferenceCommand;
        private readonly RelayCommand mergeCommand;
        /// <summary>
        /// Per-file open actions for the target side; a null entry stands for a menu separator and
        /// becomes a Separator when turned into menu items.
        /// </summary>
        private readonly IList<MergeCommand> openLeftActions;
        private readonly RelayCommand openLeftFileCommand;
        private readonly IList<MergeCommand> openRightActions;
        private readonly RelayCommand openRightFileCommand;
        private readonly RelayCommand resetLeftFileCommand;
        private readonly RelayCommand resetRightFileCommand;
        private readonly RelayCommand selectMergeAllCommand;
        private readonly RelayCommand selectMergeNoneCommand;

        private bool addedExist;
        private bool changedExist;
        private bool deletedExist;
        private bool detailedDiffInformationAvailable;
        /// <summary>
        /// Set by UpdateIsAnyChangedItem and read by the two goto-difference commands; it is a
        /// plain field, so those commands show a new value only after their CanExecuteChanged is
        /// raised.
        /// </summary>
        private bool isAnyChangeItem;
        private bool isLeftFileAvailable;
        private bool isRefreshing;
        private bool isRightFileAvailable;
        private IEnumerable<Control> leftMenuItems;
        private bool modifiedExist;
        /// <summary>
        /// Token source of the refresh currently in flight. A new refresh cancels it before
        /// replacing it, and a refresh that completes normally clears it to null.
        /// </summary>
        private CancellationTokenSource refreshCancelToken;

        private IEnumerable<Control> rightMenuItems;
        private IMergeNode selectedNode;
        /// <summary>
        /// The four show fields keep the user's choice on their own; the public Show properties
        /// combine each with its matching exist flag.
        /// </summary>
        private bool showAdded;
        private bool showChanged;
        private bool showDeleted;
        private bool showUnchanged;
        private bool unchangedExist;

        #endregion Fields

        #region Constructors

        /// <inheritdoc />
        /// <summary>
        /// Creates a new <see cref="FileMergeViewModel" />.
        /// </summary>
        /// <param name="rootMergeNode">The root merge node.</param>
        /// <param name="merger">The <see cref="FilesMerger" /> to use.</param>
        /// <param name="compareOptions">The <see cref="FileMergeComparerOptions" />.</param>
        /// <param name="externalTools">Reference to service <see cref="IExternalToolService"/>.</param>
        public FileMergeViewModel(DirectoryMergeNode rootMergeNode,
            FilesMerger merger,
            FileMergeComparerOptions compareOptions,
            [NotNull] IExternalToolService externalTools)
        {
            // All four arguments are required, because later members dereference them without
            // further null checks.
            if (rootMergeNode == null) {
                throw new ArgumentNullException(nameof(rootMergeNode));
            }

            if (merger == null) {
                throw new ArgumentNullException(nameof(merger));
            }

            if (compareOptions == null) {
                throw new ArgumentNullException(nameof(compareOptions));
            }

            if (externalTools == null) {
                throw new ArgumentNullException(nameof(externalTools));
            }

            RootMergeNode = rootMergeNode;
            Merger = merger;
            CompareOptions = compareOptions;
            // Any option change on the compare options re-runs the comparison through
            // RefreshCompare.
            CompareOptions.PropertyChanged += OnComparerOptionsChanged;
            ExternalTools = externalTools;

            // The action lists must exist before the Update calls below, because those calls clear
            // and refill them.
            openLeftActions = new ObservableCollection<MergeCommand>();
            openRightActions = new ObservableCollection<MergeCommand>();
            CompareActions = new ObservableCollection<ButtonContextMenuViewModel>();
            MergeActions = new ObservableCollection<ButtonContextMenuViewModel>();

            // Every filter starts on; a filter whose kind has no items still reads as false
            // through its Show property.
            showUnchanged = true;
            showChanged = true;
            showAdded = true;
            showDeleted = true;
            DetailedDiffInformationAvailable = false;

            // The open, compare and merge commands have no execute body of their own. Their
            // CanExecute only enables the button when no refresh is running and the matching
            // action list has at least one entry.
            openLeftFileCommand = new RelayCommand(ExecuteNone, o => !IsRefreshing && openLeftActions.Count > 0);
            openRightFileCommand = new RelayCommand(ExecuteNone, o => !IsRefreshing && openRightActions.Count > 0);
            compareCommand = new RelayCommand(ExecuteNone, o => !IsRefreshing && CompareActions.Count > 0);
            mergeCommand = new RelayCommand(ExecuteNone, o => !IsRefreshing && MergeActions.Count > 0);
            // Reset is enabled only when the selection is a file node whose temporary target copy
            // differs from the original; any other selection, including null, yields false.
            resetLeftFileCommand = new RelayCommand(ExecuteResetLeftFile,
                o => (SelectedNode as FileMergeNode)?.TargetTempDiffersToOriginal ?? false);
            resetRightFileCommand = new RelayCommand(ExecuteResetRightFile,
                o => (SelectedNode as FileMergeNode)?.SourceTempDiffersToOriginal ?? false);

            // Select all and select none need at least one modified item in the tree and no
            // running refresh.
            selectMergeAllCommand = new RelayCommand(ExecuteSelectMergeAll, o => ModifiedExist && !IsRefreshing);
            selectMergeNoneCommand = new RelayCommand(ExecuteSelectMergeNone, o => ModifiedExist && !IsRefreshing);
            // Navigation is enabled only when isAnyChangeItem is set, which requires a visible,
            // non-unchanged file node somewhere in the tree.
            gotoNextDifferenceCommand = new RelayCommand(GotoNextDifference, o => !IsRefreshing && isAnyChangeItem);
            gotoPrevDifferenceCommand = new RelayCommand(GotoPrevDifference, o => !IsRefreshing && isAnyChangeItem);

            // Order matters here: the exist flags must be set first, because the Show getters used
            // during visibility refresh depend on them.
            UpdateExistFlags();
            UpdateLeftRightFileAvailable();
            UpdateOpenActions();
            UpdateCompareActions();
            UpdateMergeActions();

            DiffButtonContextMenuEntries = new ObservableCollection<ButtonContextMenuViewModel>
            {
                new ButtonContextMenuViewModel
                {
                    // Each entry binds one boolean of the shared compare options through
                    // CheckedProperty; the comment-ignoring entry is created with IsEnabled false.
                    Header = Resources.IgnoreWhitespaces,
                    CheckedProperty = options => options.IgnoreBlanks,
                    ComparerOptions = CompareOptions,
                    IsEnabled = true
                },
                new ButtonContextMenuViewModel
                {
                    Header = Resources.IgnoreEmptyLines,
                    CheckedProperty = options => options.IgnoreEmptyLines,
                    ComparerOptions = CompareOptions,
                    IsEnabled = true
                },
                new ButtonContextMenuViewModel
                {
                    Header = Resources.IgnoreCaseSensitivity,
                    CheckedProperty = options => options.IgnoreUpperLowerCase,
                    ComparerOptions = CompareOptions,
                    IsEnabled = true
                },
                new ButtonContextMenuViewModel
                {
                    Header = Resources.IgnoreComments,
                    CheckedProperty = options => options.IgnoreComments,
                    ComparerOptions = CompareOptions,
                    IsEnabled = false
                }
            };

            // Toggling any entry's IsChecked starts a new comparison, just as a direct change on
            // CompareOptions does.
            DiffButtonContextMenuEntries.ForEach(contextMenu => contextMenu.PropertyChanged += (o, e) => {
                if(e.PropertyName == "IsChecked")
                {
                    RefreshCompare();
                }
            });

            // Applies the initial filters to every node so IsVisible matches the starting state
            // before the view binds.
            RefreshNodeVisibility();
        }

        #endregion Constructors

        #region Properties

        public ObservableCollection<ButtonContextMenuViewModel> DiffButtonContextMenuEntries { get; set; }

        /// <summary>
        /// Gets the value to indicates additions are existing.
        /// </summary>
        public bool AddedExist
        {
            get => addedExist;
            // Raises a change only on a real transition; the Show property built on this flag is
            // notified separately by UpdateExistFlags.
            private set {
                if (value == addedExist) {
                    return;
                }

                addedExist = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the value to indicates changes are existing.
        /// </summary>
        public bool ChangedExist
        {
            get => changedExist;
            private set {
                if (value == changedExist) {
                    return;
                }

                changedExist = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets a collection of actions to compare the selected node with an external compare utility tool.
        /// </summary>
        public ObservableCollection<ButtonContextMenuViewModel> CompareActions { get; }

        public ICommand CompareCommand => compareCommand;

        public FileMergeComparerOptions CompareOptions { get; }

        /// <summary>
        /// Gets the value to indicates deletions are existing.
        /// </summary>
        public bool DeletedExist
        {
            get => deletedExist;
            private set {
                if (value == deletedExist) {
                    return;
                }

                deletedExist = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets whether the file diff is available.
        /// </summary>
        public bool DetailedDiffInformationAvailable
        {
            get => detailedDiffInformationAvailable;
            // Publicly settable switch; raising MergeDiffInfo makes the view recompute or drop the
            // detailed diff.
            set
            {
                if (value == detailedDiffInformationAvailable) {
                    return;
                }

                detailedDiffInformationAvailable = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(MergeDiffInfo));
            }
        }

        /// <summary>
        /// The external tool service.
        /// </summary>
        public IExternalToolService ExternalTools { get; }

        public ICommand GotoNextDifferenceCommand => gotoNextDifferenceCommand;

        public ICommand GotoPrevDifferenceCommand => gotoPrevDifferenceCommand;

        /// <summary>
        /// Gets the value to indicate that the target file exists and can be opened for read.
        /// </summary>
        public bool IsLeftFileAvailable
        {
            get => isLeftFileAvailable;
            private set {
                if (value == isLeftFileAvailable) {
                    return;
                }

                isLeftFileAvailable = value;
                OnPropertyChanged();
            }
        }

        public bool IsRefreshing
        {
            get => isRefreshing;
            // Private setter; only RefreshCompare changes it, and the gating commands read it
            // through their CanExecute.
            private set {
                if (value == isRefreshing) {
                    return;
                }

                isRefreshing = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the value to indicate that the source file exists and can be opened for read.
        /// </summary>
        public bool IsRightFileAvailable
        {
            get => isRightFileAvailable;
            private set {
                if (value == isRightFileAvailable) {
                    return;
                }

                isRightFileAvailable = value;
                OnPropertyChanged();
            }
        }

        public IEnumerable<Control> LeftMenuItems
        {
            get => leftMenuItems;
            // TrasformToMenuItems returns a fresh iterator object on each call, so assigning its
            // result always counts as a change here.
            set {
                if (Equals(value, leftMenuItems)) {
                    return;
                }

                leftMenuItems = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets a collection of actions to merge the selected node with an external merge tool.
        /// </summary>
        public ObservableCollection<ButtonContextMenuViewModel> MergeActions { get; }

        public ICommand MergeCommand => mergeCommand;

        /// <summary>
        /// A new comparer is built from the current options on every access, so each comparison
        /// uses the latest option values.
        /// </summary>
        public FileMergeComparer MergeComparer => new FileMergeComparer(CompareOptions);

        /// <summary>
        /// Gets the diff information of the active file.
        /// </summary>
        public IDiffBuilderBase MergeDiffInfo {
            get {
                if (!DetailedDiffInformationAvailable) {
                    return null;
                }

                // Reads the backing field rather than the property, which gives the same value
                // here.
                if (!(selectedNode is FileMergeNode fileNode)) {
                    return null;
                }

                var targetFile = fileNode.TargetFile;
                var sourceFile = fileNode.SourceFile;
                if (targetFile == null || sourceFile == null) {
                    return null;
                }

                using (Stream targetStrm = targetFile.OpenRead())
                using (Stream sourceStrm = sourceFile.OpenRead())
                {
                    return MergeComparer.GetDifferences(targetFile.Name, targetStrm, sourceFile.Name, sourceStrm);
                }
            }
        }

        /// <summary>
        /// Gets the filesystem merger.
        /// </summary>
        public FilesMerger Merger { get; }

        /// <summary>
        /// Gets the value to indicates where modifications.
        /// </summary>
        public bool ModifiedExist
        {
            get => modifiedExist;
            private set {
                if (value == modifiedExist) {
                    return;
                }

                modifiedExist = value;
                OnPropertyChanged();
            }
        }

        public ICommand OpenLeftFileCommand => openLeftFileCommand;

        public ICommand OpenRightFileCommand => openRightFileCommand;

        public ICommand ResetLeftFileCommand => resetLeftFileCommand;

        public ICommand ResetRightFileCommand => resetRightFileCommand;

        public IEnumerable<Control> RightMenuItems
        {
            get => rightMenuItems;
            set {
                if (Equals(value, rightMenuItems)) {
                    return;
                }

                rightMenuItems = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the root node of merge tree.
        /// </summary>
        public DirectoryMergeNode RootMergeNode { get; }

        /// <summary>
        /// Gets or sets selected merge node.
        /// </summary>
        public IMergeNode SelectedNode
        {
            get => selectedNode;
            // On a real change, the diff info is re-announced and the file availability, compare,
            // merge and open action lists are rebuilt. UpdateCommands runs last, so every
            // CanExecute sees the refilled lists.
            set {
                if (Equals(value, selectedNode)) {
                    return;
                }

                selectedNode = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(MergeDiffInfo));
                UpdateLeftRightFileAvailable();
                UpdateCompareActions();
                UpdateMergeActions();
                UpdateOpenActions();
                UpdateCommands();
            }
        }

        /// <summary>
        /// Command to select all nodes for merge action.
        /// </summary>
        public ICommand SelectMergeAllCommand => selectMergeAllCommand;

        /// <summary>
        /// Command to unselect all nodes for merge action.
        /// </summary>
        public ICommand SelectMergeNoneCommand => selectMergeNoneCommand;

        /// <summary>
        /// Gets or sets whether to show added nodes.
        /// </summary>
        public bool ShowAdded
        {
            // Reads false whenever no added items exist, even if the user's choice is true.
            // Example: showAdded is true and AddedExist is false, so this returns false; after a
            // refresh finds an addition, UpdateExistFlags raises the change and the property reads
            // true again.
            get => showAdded && AddedExist;
            set {
                // Ignores the request when the value is unchanged or no added items exist, so the
                // stored preference cannot be changed while the filter is moot.
                if (value == showAdded || AddedExist == false) {
                    return;
                }

                showAdded = value;
                OnPropertyChanged();
                // Any filter change re-evaluates visibility for the whole tree, which also updates
                // isAnyChangeItem.
                RefreshNodeVisibility();
            }
        }

        /// <summary>
        /// Gets or sets whether to show changed nodes.
        /// </summary>
        public bool ShowChanged
        {
            get => showChanged && ChangedExist;
            set {
                if (value == showChanged || ChangedExist == false) {
                    return;
                }

                showChanged = value;
                OnPropertyChanged();
                RefreshNodeVisibility();
            }
        }

        /// <summary>
        /// Gets or sets whether to show deleted nodes.
        /// </summary>
        public bool ShowDeleted
        {
            get => showDeleted && DeletedExist;
            set {
                if (value == showDeleted || DeletedExist == false) {
                    return;
                }

                showDeleted = value;
                OnPropertyChanged();
                RefreshNodeVisibility();
            }
        }

        /// <summary>
        /// Gets or sets whether to show unchanged nodes.
        /// </summary>
        public bool ShowUnchanged
        {
            // The same rule as ShowAdded applies, for unchanged items.
            get => showUnchanged && UnchangedExist;
            set {
                if (value == showUnchanged || UnchangedExist == false) {
                    return;
                }

                showUnchanged = value;
                OnPropertyChanged();
                RefreshNodeVisibility();
            }
        }

        /// <summary>
        /// Gets the value to indicate unchanged files existing.
        /// </summary>
        public bool UnchangedExist
        {
            get => unchangedExist;
            private set {
                if (value == unchangedExist) {
                    return;
                }

                unchangedExist = value;
                OnPropertyChanged();
            }
        }

        #endregion Properties

        #region EventHandlers

        /// <inheritdoc />
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">The name of the changed property.</param>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // CallerMemberName fills in the calling property's name when no name is passed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private static bool IsNodeDiffSelectable(IMergeNode node)
        {
            // The test used for navigation: a node qualifies only if it exists, is currently
            // visible and has an action other than Unchanged.
            return node != null && node.MergeAction != MergeAction.Unchanged && node.IsVisible;
        }

        /// <summary>
        /// Deferred iterator: the controls are created only when the result is enumerated, by
        /// walking the action list as it is at that time. A null command yields a Separator; any
        /// other yields a MenuItem whose command is the action itself.
        /// </summary>
        private static IEnumerable<Control> TrasformToMenuItems(IEnumerable<MergeCommand> openActions)
        {
            foreach (var openPair in openActions) {
                if (openPair == null) {
                    yield return new Separator();
                } else {
                    yield return new MenuItem
                    {
                        Header = openPair.Name, Icon = openPair.Icon, Command = openPair
                    };
                }
            }
        }

        /// <summary>
        /// The action method for commands without an action.
        /// </summary>
        /// <param name="obj">Command argument.</param>
        private void ExecuteNone(object obj)
        {
        }

        /// <summary>
        /// Resets the current temporary files of the left file to it's original one.
        /// </summary>
        /// <param name="obj"></param>
        private void ExecuteResetLeftFile(object obj)
        {
            (SelectedNode as FileMergeNode)?.ResetTargetTempFile();
            // Re-querying the commands lets the reset buttons pick up the node's new temp-differs
            // state.
            UpdateCommands();
        }

        /// <summary>
        /// Resets the current temporary files of the right file to it's original one.
        /// </summary>
        /// <param name="obj"></param>
        private void ExecuteResetRightFile(object obj)
        {
            (SelectedNode as FileMergeNode)?.ResetSourceTempFile();
            UpdateCommands();
        }

        private void ExecuteSelectMergeAll(object o)
        {
            // Only the root's SourceSelected flag is set here; how the choice reaches other nodes
            // is left to the node type.
            RootMergeNode.SourceSelected = true;
        }

        private void ExecuteSelectMergeNone(object obj)
        {
            RootMergeNode.SourceSelected = false;
        }

        /// <summary>
        /// Jumps to the next changed item in the merge tree.
        /// </summary>
        /// <param name="obj">The action argument.</param>
        private void GotoNextDifference(object obj)
        {
            // The walker gets children through Children and the parent through Parent cast to a
            // directory node. The search starts at the selection, or at the root when nothing is
            // selected, and uses IsNodeDiffSelectable as its match.
            var walker = new
                MergeTreeWalker<DirectoryMergeNode, FileMergeNode, IMergeNode>(x => x.Children, x => x.Parent as DirectoryMergeNode);
            FileMergeNode findNode = walker.GotoNextDifference(SelectedNode ?? RootMergeNode, IsNodeDiffSelectable);
            // When no further difference exists, the method does nothing and the selection stays
            // where it was.
            if (findNode != null) {
                // Every node PathTooRoot yields for the hit is expanded, in reversed order, so the
                // found node sits in an expanded branch before it is marked selected.
                foreach (var expandNodeParent in walker.PathTooRoot(findNode).Reverse()) {
                    expandNodeParent.IsExpanded = true;
                }

                findNode.IsSelected = true;
            }
        }

        /// <summary>
        /// Jumps to the previous changed item in the merge tree.
        /// </summary>
        /// <param name="obj">The action argument.</param>
        private void GotoPrevDifference(object obj)
        {
            var walker = new
                MergeTreeWalker<DirectoryMergeNode, FileMergeNode, IMergeNode>(x => x.Children, x => x.Parent as DirectoryMergeNode);
            // Mirrors GotoNextDifference, searching backwards from the selection or the root.
            FileMergeNode findNode = walker.GotoPrevDifference(SelectedNode ?? RootMergeNode, IsNodeDiffSelectable);
            if (findNode != null) {
                foreach (var expandNodeParent in walker.PathTooRoot(findNode).Reverse()) {
                    expandNodeParent.IsExpanded = true;
                }

                findNode.IsSelected = true;
            }
        }

        private bool IsNodeVisible(IMergeNode node)
        {
            // A node whose own action passes its filter is visible at once; otherwise directories
            // get a second chance below. Any MergeAction outside the four handled values throws.
            switch (node.MergeAction) {
                case MergeAction.Unchanged:
                    if (ShowUnchanged) {
                        return true;
                    }

                    break;
                case MergeAction.Changed:
                    if (ShowChanged) {
                        return true;
                    }

                    break;
                case MergeAction.Added:
                    if (ShowAdded) {
                        return true;
                    }

                    break;
                case MergeAction.Deleted:
                    if (ShowDeleted) {
                        return true;
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // A directory also stays visible if its statistic counts any item of a kind that is
            // shown. Example: a directory marked Unchanged while ShowUnchanged is false, with
            // ChangedCount 2 and ShowChanged true, is still visible.
            if (node is DirectoryMergeNode directoryNode) {
                if (directoryNode.Statistic.UnchangedCount > 0 && ShowUnchanged) {
                    return true;
                }

                if (directoryNode.Statistic.ChangedCount > 0 && ShowChanged) {
                    return true;
                }

                if (directoryNode.Statistic.AddedCount > 0 && ShowAdded) {
                    return true;
                }

                if (directoryNode.Statistic.DeletedCount > 0 && ShowDeleted) {
                    return true;
                }
            }

            // A file node whose action is filtered out is hidden.
            return false;
        }

        private void OnComparerOptionsChanged(object sender, PropertyChangedEventArgs e)
        {
            RefreshCompare();
        }

        /// <summary>
        /// async void, so callers do not wait on it. Each call cancels the previous run and starts
        /// a new one, so only the most recent options lead to a final refresh.
        /// </summary>
        private async void RefreshCompare()
        {
            IsRefreshing = true;
            UpdateCommands();
            refreshCancelToken?.Cancel();
            refreshCancelToken = new CancellationTokenSource();
            // Captures this run's token source locally, because the field may be replaced by a
            // newer call before this run finishes.
            CancellationTokenSource runCancelToken = refreshCancelToken;
            // Passing the token to Task.Run means a run canceled before it starts ends canceled
            // without calling Update.
            Task workerTask = Task.Run(() => { Merger.Update(RootMergeNode, MergeComparer, runCancelToken.Token); },
                runCancelToken.Token);
            try {
                await workerTask;
            } catch (OperationCanceledException) {
                // A canceled run leaves IsRefreshing, the token field and the flags alone, because
                // the newer run that canceled it owns them and will reset them when it completes.
                return;
            }

            // Runs back on the caller's context after the await; the flags are recomputed from the
            // refreshed statistics before visibility, because IsNodeVisible reads the Show getters
            // that depend on them.
            IsRefreshing = false;
            refreshCancelToken = null;
            UpdateExistFlags();
            UpdateCommands();
            RefreshNodeVisibility();
            OnPropertyChanged(nameof(MergeDiffInfo));
        }

        /// <summary>
        /// Refreshes the visibility of the complete node tree.
        /// </summary>
        private void RefreshNodeVisibility()
        {
            // Every descendant is re-evaluated, not the root itself, then the navigation flag is
            // recomputed from the new visibility.
            foreach (IFilesMergeNode childNode in RootMergeNode.Descendants) {
                childNode.IsVisible = IsNodeVisible(childNode);
            }

            UpdateIsAnyChangedItem();
        }

        /// <summary>
        /// Updates the commands by sending the new execute states.
        /// </summary>
        private void UpdateCommands()
        {
            // Each command re-evaluates its CanExecute predicate after this; without it, buttons
            // keep their old enabled state after a selection or refresh change.
            openLeftFileCommand.RaiseCanExecuteChanged();
            openRightFileCommand.RaiseCanExecuteChanged();
            compareCommand.RaiseCanExecuteChanged();
            mergeCommand.RaiseCanExecuteChanged();
            resetLeftFileCommand.RaiseCanExecuteChanged();
            resetRightFileCommand.RaiseCanExecuteChanged();
            selectMergeAllCommand.RaiseCanExecuteChanged();
            selectMergeNoneCommand.RaiseCanExecuteChanged();
            gotoPrevDifferenceCommand.RaiseCanExecuteChanged();
            gotoNextDifferenceCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Updates available actions to compare selected file.
        /// </summary>
        private void UpdateCompareActions()
        {
            // Cleared first so tools for a previous selection never remain. Compare tools are
            // offered only for a selected file node whose action is Changed, filtered by the tool
            // service for that file name.
            CompareActions.Clear();
            if (SelectedNode is FileMergeNode fileMergeNode && fileMergeNode.MergeAction == MergeAction.Changed) {
                foreach (var commandInfo in ExternalTools.GetCommands<CompareFileInfoWithToolCommand>(
                    ExternalToolType.Compare, fileMergeNode.Name)) {
                    CompareActions.Add(new ButtonContextMenuViewModel
                    {
                        Header = commandInfo.DisplayName,
                        Icon = new Controls.Imaging.IconSource(commandInfo.Icon),
                        Command = new FileMergeCommand(commandInfo, fileMergeNode),
                        IsEnabled = true
                    });
                }
            }

            // Null-conditional because the command field may not yet be assigned when this runs;
            // in the constructor the commands are created before this is called.
            compareCommand?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Updates the appearance of existing changes kinds in the complete tree.
        /// </summary>
        private void UpdateExistFlags()
        {
            // ModifiedCount only gates the select-all and select-none commands; the four kind
            // counts below drive both the exist flags and the Show properties.
            ModifiedExist = RootMergeNode.Statistic.ModifiedCount > 0;

            UnchangedExist = RootMergeNode.Statistic.UnchangedCount > 0;
            // Each Show property reads its exist flag, so its change is raised explicitly after
            // the flag is set.
            OnPropertyChanged(nameof(ShowUnchanged));

            ChangedExist = RootMergeNode.Statistic.ChangedCount > 0;
            OnPropertyChanged(nameof(ShowChanged));

            AddedExist = RootMergeNode.Statistic.AddedCount > 0;
            OnPropertyChanged(nameof(ShowAdded));

            DeletedExist = RootMergeNode.Statistic.DeletedCount > 0;
            OnPropertyChanged(nameof(ShowDeleted));
        }

        /// <summary>
        /// Updates if any changed item available in navigation flattern order.
        /// </summary>
        private void UpdateIsAnyChangedItem()
        {
            var walker = new
                MergeTreeWalker<DirectoryMergeNode, FileMergeNode, IMergeNode>(x => x.Children, x => x.Parent as DirectoryMergeNode);
            // True when at least one file node in the walker's enumeration from the root is
            // visible and not unchanged; directory nodes never count.
            isAnyChangeItem = walker.EnumerateChildNodes(RootMergeNode)
                .Any(x => x is FileMergeNode && IsNodeDiffSelectable(x));
        }

        /// <summary>
        /// Updates the availability of the opening left / right files from the selected node.
        /// </summary>
        private void UpdateLeftRightFileAvailable()
        {
            // Without a file-node selection, neither side can be opened.
            if (!(selectedNode is FileMergeNode fileMergeNode)) {
                IsLeftFileAvailable = false;
                IsRightFileAvailable = false;
                return;
            }

            // The left side maps to the target file and the right side to the source file; for
            // example, an added file may have only one of the two.
            IsLeftFileAvailable = fileMergeNode.TargetFile != null;
            IsRightFileAvailable = fileMergeNode.SourceFile != null;
        }

        /// <summary>
        /// Fills the <see cref="MergeActions"/> list with the merge tools (if available) to call for
        /// the <see cref="SelectedNode"/>.
        /// </summary>
        private void UpdateMergeActions()
        {
            // Same rule as the compare list: only a selected Changed file node gets merge tools,
            // looked up by its name.
            MergeActions.Clear();
            if (SelectedNode is FileMergeNode fileMergeNode
                && fileMergeNode.MergeAction == MergeAction.Changed) {
                foreach (var commandInfo in ExternalTools.GetCommands<MergeFileInfoWithToolCommand>(
                    ExternalToolType.Merge, fileMergeNode.Name)) {
                    MergeActions.Add(new ButtonContextMenuViewModel
                    {
                        Header = commandInfo.DisplayName,
                        Icon = new Controls.Imaging.IconSource(commandInfo.Icon),
                        Command = new FileMergeCommand(commandInfo, fileMergeNode),
                        IsEnabled = true
                    });
                }
            }

            mergeCommand?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Fills the <see cref="openLeftActions"/> and <see cref="openRightActions"/> with the external tools
        /// and standrd app (if available).
        /// </summary>
        private void UpdateOpenActions()
        {
            // Both lists are cleared even when the new selection is not a file node, so the open
            // commands then disable through their Count check.
            openLeftActions.Clear();
            openRightActions.Clear();
            if (SelectedNode is FileMergeNode fileMergeNode) {
                foreach (var commandInfo in ExternalTools.GetCommands<OpenFileInfoWithToolCommand>(
                    ExternalToolType.TextEditors, fileMergeNode.Name)) {
                    // A tool is added only for a side that has a file. Example: target present,
                    // source missing, two editors: left gets editor, editor, separator, standard
                    // (4 entries) and right gets separator, standard (2).
                    if (fileMergeNode.TargetFile != null) {
                        openLeftActions.Add(new FileOpenCommand(commandInfo, fileMergeNode, false));
                    }

                    if (fileMergeNode.SourceFile != null) {
                        openRightActions.Add(new FileOpenCommand(commandInfo, fileMergeNode, true));
                    }
                }

                // The separator and the standard open command are added to both sides for any file
                // node, so a file selection always leaves both lists non-empty. The bool passed is
                // false for the left or target side and true for the right or source side.
                openLeftActions.Add(null);
                openLeftActions.Add(new OpenWithStandardCommand(fileMergeNode, false));
                openRightActions.Add(null);
                openRightActions.Add(new OpenWithStandardCommand(fileMergeNode, true));
                // The menu items are regenerated only for a file-node selection; for other
                // selections the previous menu item sequences stay assigned.
                LeftMenuItems = TrasformToMenuItems(openLeftActions);
                RightMenuItems = TrasformToMenuItems(openRightActions);
            }
        }

        #endregion EventHandlers
    }
}
